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

	// SKELETON members (to be written):
	public static bool CancelRequested;
	public static bool IsSnippet;
	public static bool IsTrialVersion;
	public static string CurrentLine = "";
	public static void CheckLine(string line) { }
	public static bool TrialLimitReached(int lineNumber, System.Text.StringBuilder result) { return false; }
	public static void ReportProgress(string line) { }

	/// <summary>
	/// The language the converted code is written in: this program writes VB only.
	/// </summary>
	public static readonly bool IsVB = true;
	public static readonly bool IsCSharp = false;
	public static readonly bool IsJava = false;
	public static readonly bool IsOtherTarget = false;

	public const string SourceCommentMarker = "//";
	public const string TargetCommentMarker = "'";
	public const string TargetFileExtension = ".vb";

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
