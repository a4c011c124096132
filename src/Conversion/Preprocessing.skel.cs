// SKELETON (not to be committed as is): signatures from the call sites.
using System;
using System.Collections.Generic;
using System.Text;
using ConverterInfo = Converter.ConverterInfo;

internal static class Preprocessor
{
	public static string Preprocess(string source, out int lineCount, bool isSnippet, bool fullConversion, string fileName, string folder, ref bool useGlobalsModule, List<string> headerFiles, MacroExpander macroExpander, DefineTracker defineTracker) { lineCount = 0; return source; } // SKELETON
	public static bool IsManagedCode(string content, out string managedLine) { managedLine = ""; return false; } // SKELETON
	public static string NormalizeSource(string source, bool isSnippet, string fileName) { return source; } // SKELETON
}

internal sealed class MacroExpander
{
	public bool TryExpand(ref string line, List<string> pendingDirectives, bool insideConditional, out bool keepConverting) { keepConverting = false; return false; } // SKELETON
}

internal sealed class DefineTracker
{
	public bool IsDefinedInConditional(string symbol) { return false; } // SKELETON
}

internal static class Macros
{
	public static void Reset() {  } // SKELETON
	public static void Expand(ref string line) {  } // SKELETON
}

internal static class ConditionalDirectives
{
	// SourceLayout.ConvertConditionalDirective(string directive, List<string> lines, int index, Stack<ConverterInfo> savedInfos, ref ConverterInfo info, Stack<TypeScope> savedScopes)
}

internal static class ConversionNotes
{
	public static void Add(NoteKind kind) {  } // SKELETON
	public static void Add(NoteKind kind, string detail) {  } // SKELETON
	public static void AppendTo(StringBuilder output) {  } // SKELETON
	public static void AppendToList(List<string> lines) {  } // SKELETON
	public static void ResetLine() {  } // SKELETON
	public static void AppendError(StringBuilder output, bool isFragment, Exception exception) {  } // SKELETON
	public static void AppendFinalPassError(StringBuilder output) {  } // SKELETON
}

namespace CPlusToVBConverter
{
	internal static class HelperCode
	{
		public static bool HasHelperCode { get { return false; } } // SKELETON
		public static IEnumerable<string> HelperNames { get { return default(IEnumerable<string>); } } // SKELETON
		public static string GetHelperCode(string name, bool isCSharp) { return ""; } // SKELETON
		public static string GetDefinitions() { return ""; } // SKELETON
		public static void Reset() {  } // SKELETON
	}

	internal static class ConversionFooter
	{
		public static string Code { get { return ""; } } // SKELETON
	}

	internal static class OutputFormatter
	{
		public static void Format(ref string code) {  } // SKELETON
	}
}

internal static class ConversionState
{
	public static void Reset() {  } // SKELETON
	public static void Initialize() {  } // SKELETON
}
