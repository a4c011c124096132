/// <summary>
/// The static state of the conversion engine: cleared before a conversion, and per file.
/// </summary>
internal static class ConversionState
{
	/// <summary>
	/// Clears what a previous conversion left: the cancel request, the gathered helper code and globals, the helper modules marked used,
	/// the header pairing and the variables above classes, and the state of a single file.
	/// </summary>
	public static void Reset()
	{
		App.CancelRequested = false;
		CPlusToVBConverter.HelperCode.Reset();
		HelperClassRegistry.ResetAll();
		CPlusToVBConverter.ConversionFooter.Reset();
		GlobalsModule.ClearGlobalNames();
		PreprocessedFiles.Reset();
		ModuleVariables.Clear();
		// Reset ends with Initialize, so a full reset also clears the state of a single file.
		Initialize();
	}

	/// <summary>
	/// Clears the state of a single file before it is converted: the type scope, the local variables, the macros,
	/// the notes waiting for a line and the indentation of the current line.
	/// </summary>
	public static void Initialize()
	{
		TypeScope.Current.Reset();
		LocalVariables.ClearTypeScope();
		LocalVariables.ClearAll();
		Macros.Reset();
		ConversionNotes.ResetLine();
		TextHelper.CurrentIndentation = "";
	}
}
