/// <summary>
/// How a class header inherits, beyond its base types: the kinds of inheritance VB has no equivalent for.
/// </summary>
internal sealed class InheritanceInfo
{
	public bool HasPrivateBase;
	public bool HasProtectedBase;
	public bool HasVirtualBase;
}
