/// <summary>
/// Distinguishes original code from converted code, with OriginalCode as the default value.
/// </summary>
internal enum CodeVersion
{
	OriginalCode, ConvertedCode,
}
