/// <summary>
/// Classifies an identifier as a private field, other field, method, local or none.
/// </summary>
internal enum IdentifierKind
{
	PrivateField, NonPrivateField, Method, Local, None,
}
