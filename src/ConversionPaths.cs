/// <summary>
/// The source and destination folders of the running folder conversion.
/// </summary>
internal static class ConversionPaths
{
	public static string Source = "";
	public static string Destination = "";
}
