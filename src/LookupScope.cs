/// <summary>
/// Lists lookup scopes, from none and field initializers to base-class members.
/// </summary>
internal enum LookupScope
{
	None_CPlusToCSharp, FieldInitializers_CPlusToCSharp, TypesAndStaticMembers, BaseClasses, Members, BaseClassMembers,
}
