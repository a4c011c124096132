/// <summary>
/// Names of the members that the conversion creates in place of C++ constructs.
/// </summary>
internal static class TempConversionNames
{
	/// <summary>
	/// The method that a copy assignment operator becomes.
	/// </summary>
	public const string CopyFrom = "CopyFrom";
}
