/// <summary>
/// Where #include files are looked for: the folder of the file being converted, and the root of a folder conversion.
/// </summary>
internal static class IncludePaths
{
	public static string CurrentDirectory = "";
	public static string RootDirectory = "";
}
