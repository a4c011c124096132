/// <summary>
/// Distinguishes code from user code, custom assemblies or system assemblies.
/// </summary>
internal enum CodeOrigin
{
	UserCode, CustomAssemblyCode, SystemAssemblyCode,
}
