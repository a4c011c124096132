/// <summary>
/// Kinds of type: class, interface, enum, delegate, or None.
/// </summary>
public enum TypeKind
{
	ClassType,
	InterfaceType,
	EnumType,
	DelegateType,
	None
}
