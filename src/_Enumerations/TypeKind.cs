/// <summary>
/// Classifies a type as a class, struct, interface, enum, delegate or none.
/// </summary>
internal enum TypeKind
{
	ClassType, DotNetStructType, InterfaceType, EnumType, DelegateType, None,
}
