/// <summary>
/// Converts one snippet or file: Convert takes InputCode through preprocessing, four
/// symbol-collection passes and code conversion, appends macro text and a footer, then finalizes
/// and formats the result into OutputCode. SetInputCode lets one instance be reused for new input.
/// </summary>
public class SnippetConverter {
  private readonly bool _isFileConversion;
  public string FileName { get; private set; } = "";
  public string FolderPath { get; private set; } = "";
  public string InputCode { get; private set; } = "";
  public string OutputCode { get; private set; } = "";
  public SnippetConverter(string inputCode, bool isFileConversion, string fileName, string folderPath) {
    InputCode = inputCode;
    _isFileConversion = isFileConversion;
    FileName = fileName;
    FolderPath = folderPath;
  }
  public void SetInputCode(string inputCode) {
    InputCode = inputCode;
  }
  /// <summary>
  /// Empty input, or App.Cancelled becoming true after any stage, returns early and leaves
  /// OutputCode at its previous value.
  /// </summary>
  public void Convert() {
    if (InputCode.Length > 0) {
      var lines = new System.Collections.Generic.List<string>(TextUtils.SplitLines(InputCode));
      bool hasMemberDefinitions = false;
      var typeTracker = new TypeTracker();
      var importTracker = new ImportTracker();
      // hasMemberDefinitions is set here by reference and is later passed to the Members pass and
      // to ConvertCode, and the two trackers are handed to ConvertCode as well.
      string code = Preprocessor.Process(lines, true, _isFileConversion, FileName, FolderPath, ref hasMemberDefinitions, typeTracker, importTracker);
      if (App.Cancelled)
        return;
      ConversionPhase.Current = ConversionPhase.Conversion;
      code = Preprocessor.Finish(code, true, FileName);
      if (App.Cancelled)
        return;
      bool isHeaderCode = SymbolCollector.IsHeaderCode(code);
      // The four passes run in a fixed order over the same code, each with its own symbol kind,
      // and only the Members pass receives hasMemberDefinitions.
      SymbolCollector.Collect(code, SymbolKind.TypesAndStaticMembers, isHeaderCode, false, FileName);
      if (App.Cancelled)
        return;
      SymbolCollector.Collect(code, SymbolKind.BaseClasses, isHeaderCode, false, FileName);
      if (App.Cancelled)
        return;
      SymbolCollector.Collect(code, SymbolKind.Members, isHeaderCode, hasMemberDefinitions, FileName);
      if (App.Cancelled)
        return;
      SymbolCollector.Collect(code, SymbolKind.BaseClassMembers, isHeaderCode, false, FileName);
      if (App.Cancelled)
        return;
      var requiredImports = new System.Collections.Generic.HashSet<string>();
      code = CodeConverter.ConvertCode(code, false, false, isHeaderCode, hasMemberDefinitions, FileName, requiredImports, typeTracker, importTracker);
      if (App.Cancelled)
        return;
      // Macro texts are joined by blank lines and appended after one more blank line, so macros A
      // and B give the code, a blank line, A, a blank line, then B.
      if (MacroRegistry.HasMacros) {
        string macroText = "";
        foreach (string macroName in MacroRegistry.MacroNames) {
          if (macroText.Length > 0)
            macroText += "\r\n\r\n";
          macroText += MacroRegistry.GetMacroText(macroName, false);
        }
        code += "\r\n\r\n" + macroText;
      }
      code += ConversionNotes.Footer;
      string result = CodeConverter.FinalizeCode(code, requiredImports, FileName, _isFileConversion);
      if (App.Cancelled)
        return;
      OutputFormatter.Format(ref result);
      OutputCode = result;
    }
  }
}
