/// <summary>
/// The return type of the method being converted: its VB name and whether C++ returns a pointer or a reference.
/// </summary>
internal sealed class ReturnTypeInfo
{
	public string TypeName = "";
	public bool IsPointer;
	public bool IsReference;
}
