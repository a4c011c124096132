/// <summary>
/// Converts an argument passed to a parameter of a known type: a function passed to a function pointer parameter
/// is passed with AddressOf, and the address taken for a pointer parameter goes (VB passes it ByRef).
/// </summary>
internal sealed class ArgumentConverter
{
	private readonly string typeName;
	private readonly string arraySuffix;
	private readonly bool isPointer;

	public ArgumentConverter(string typeName, string templateArguments, string arraySuffix, bool isPointer)
	{
		this.typeName = typeName + templateArguments;
		this.arraySuffix = arraySuffix;
		this.isPointer = isPointer;
	}

	/// <summary>
	/// Converts the argument; with keepAddress a '&amp;' in front of it stays.
	/// </summary>
	public void Convert(ref string argument, bool keepAddress)
	{
		string trimmed = argument.Trim();
		if (MemberRegistry.Instance.GetTypeCategory(typeName) == TypeCategory.FunctionPointerType)
		{
			string functionName = trimmed.TrimStart('&', ' ');
			if (Identifiers.IsIdentifier(functionName) && MemberRegistry.Instance.IsFunctionName(functionName))
			{
				argument = "AddressOf " + functionName;
			}
		}
		else if (isPointer && arraySuffix.Length == 0 && !keepAddress && trimmed.Length > 1 && trimmed[0] == '&' && trimmed[1] != '&')
		{
			argument = trimmed.Substring(1).TrimStart();
		}
	}
}
