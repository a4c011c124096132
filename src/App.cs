/// <summary>
/// Program-wide state of the converter.
/// </summary>
internal static class App
{
	public const string ProductName = "C++ to VB Converter";

	public const string PreprocessingPhase = "Preprocessing";
	public const string ConversionPhase = "Converting";

	public static bool IsConverting;
	public static bool IsLoadingSample;
	public static string CurrentPhase = "";

	// SKELETON members (to be written):
	public static bool CancelRequested;
	public static bool IsSnippet;
	public static bool IsTrialVersion;
	public static string CurrentLine = "";
	public static void CheckLine(string line) { }
	public static bool TrialLimitReached(int lineNumber, System.Text.StringBuilder result) { return false; }
	public static void ReportProgress(string line) { }

	/// <summary>
	/// The target language's name in the note texts.
	/// </summary>
	public const string VBTargetString = "VB";

	/// <summary>
	/// The extension of the VB files that a conversion writes.
	/// </summary>
	public const string TargetFileExtension = ".vb";

	/// <summary>
	/// Whether the options have every #define macro ignored: neither converted to a constant nor expanded in-line.
	/// </summary>
	public static bool IgnoreAllDefineMacros
	{
		get
		{
			return !Options.CPlusPlusOptions.ConvertDefines && !Options.CPlusPlusOptions.ExpandMacros;
		}
	}
}
