/// <summary>
/// Program-wide state of the converter.
/// </summary>
internal static class App
{
	public const string ProductName = "C++ to VB Converter";
}
