// SKELETON (not to be committed as is): signatures from the call sites; bodies are placeholders to be replaced.
using System;
using System.Collections.Generic;
using System.Text;
using CPlusPlusToVBConverter.NET;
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

internal static class GlobalsModule
{
	public static void Activate(ref StringBuilder output) {  } // SKELETON
	public static bool IsActive(StringBuilder output) { return false; } // SKELETON
	public static void QualifyType(ref string line, string declaredType) {  } // SKELETON
}

internal static partial class SourceLayout
{
	public static void ConvertConditionalDirective(string directive, List<string> lines, int index, Stack<ConverterInfo> savedInfos, ref ConverterInfo info, Stack<TypeScope> savedScopes) { } // SKELETON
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
		/// <summary>The #define-constants module alone (without the helper modules): a folder conversion writes it as DefineConstants.vb.</summary>
		public static string DefineConstants { get { return ""; } } // SKELETON (asked by helper E)
	}

	internal static class OutputFormatter
	{
		public static void Format(ref string code) {  } // SKELETON
	}
}
