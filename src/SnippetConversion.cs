/// <summary>
/// Conversion of the code in the C++ pane of the main window into its VB pane.
/// </summary>
internal static class SnippetConversion
{
	/// <summary>
	/// Converts the C++ pane into the VB pane; the file name and folder tell the preprocessor where the code comes from
	/// (its #include files are looked for there).
	/// </summary>
	public static void ConvertFile(string fileName, string folder, bool fullConversion)
	{
		ConversionState.Reset();
		Startup.MainForm.ConvertedCode = CPlusToVBConverter.LanguageConverterAsync.Convert(Startup.MainForm.SourceCode, fullConversion, fileName, folder);
	}

	/// <summary>
	/// Clears what a folder conversion left behind, so that the next conversion in the window does not see its files and names.
	/// </summary>
	public static void Cleanup()
	{
		IncludePaths.CurrentDirectory = "";
		IncludePaths.RootDirectory = "";
		ConversionState.Reset();
	}
}
