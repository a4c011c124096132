using System;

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

	/// <summary>
	/// Set when the user cancels a conversion: the passes stop and return nothing.
	/// </summary>
	public static bool CancelRequested;

	/// <summary>
	/// True while a snippet (the window's code pane, a sample or a single file) is converted, false in a folder conversion.
	/// </summary>
	public static bool IsSnippet;

	/// <summary>
	/// This build has no licence: it is the free edition, which converts only the first lines of each conversion.
	/// </summary>
	public const bool IsTrialVersion = true;

	public const int TrialLineLimit = 100;

	/// <summary>
	/// The line being converted, as the converter last checked it (the notes quote it as the original line).
	/// </summary>
	public static string CurrentLine = "";

	/// <summary>
	/// The number of lines the main pass has converted since the last reset.
	/// </summary>
	public static int LinesConverted;

	public static void CheckLine(string line)
	{
		CurrentLine = line.Trim();
	}

	/// <summary>
	/// Whether the free edition's line limit is passed at this line; if so, says so at the end of the result.
	/// </summary>
	public static bool TrialLimitReached(int lineNumber, System.Text.StringBuilder result)
	{
		if (lineNumber <= TrialLineLimit)
		{
			return false;
		}

		result.Append("\r\n\r\n' " + ProductName.ToUpper() + " NOTE: The free edition of " + ProductName + " converts the first " + TrialLineLimit + " lines of each conversion only.");
		return true;
	}

	public static void ReportProgress(string line)
	{
		LinesConverted++;
	}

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

	/// <summary>
	/// The language the converted code is written in: this program writes VB only.
	/// </summary>
	public static readonly bool IsVB = true;
	public static readonly bool IsCSharp = false;
	public static readonly bool IsJava = false;
	public static readonly bool IsOtherTarget = false;

	public const string SourceCommentMarker = "//";
	public const string TargetCommentMarker = "'";

	/// <summary>
	/// The comment marker of the code being worked on: the C++ one while a file is preprocessed, else the VB one.
	/// </summary>
	public static string CommentMarker = TargetCommentMarker;

	/// <summary>
	/// An action the window put off until the running conversion ends.
	/// </summary>
	public static Action PendingAction;

	public static bool HasPendingAction
	{
		get
		{
			return PendingAction != null;
		}
	}

	public static void RunPendingAction()
	{
		Action action = PendingAction;
		PendingAction = null;
		action();
	}
}
