/*
 * Holds VB output formatting settings as static properties, each backed by a TangibleSettings key
 * with its own read default. It also provides one helper that adds blank lines around brace lines,
 * either by inserting into the caller's line list or by appending to the output builder.
 */
using System.Collections.Generic;
using System.Text;
namespace Options;
internal static class VBOptions
{
	/// <summary>
	/// Read defaults differ per option: ImplicitLineContinuations, IncludeNextTags, UseAsNew and
	/// UseImplicitArrayCreation use true, and the rest use false.
	/// </summary>
	const string OmitByValKey = "omit_byval";
	public static bool OmitByVal { get => TangibleSettings.ReadBoolean(OmitByValKey, false); set => TangibleSettings.WriteBoolean(OmitByValKey, value); }
	const string ArraySpecifierAfterTypeKey = "array_specifier_after_type";
	public static bool ArraySpecifierAfterType { get => TangibleSettings.ReadBoolean(ArraySpecifierAfterTypeKey, false); set => TangibleSettings.WriteBoolean(ArraySpecifierAfterTypeKey, value); }
	const string ImplicitLineContinuationsKey = "implicit_line_continuations";
	public static bool ImplicitLineContinuations { get => TangibleSettings.ReadBoolean(ImplicitLineContinuationsKey, true); set => TangibleSettings.WriteBoolean(ImplicitLineContinuationsKey, value); }
	const string IncludeNextTagsKey = "include_next_tags";
	public static bool IncludeNextTags { get => TangibleSettings.ReadBoolean(IncludeNextTagsKey, true); set => TangibleSettings.WriteBoolean(IncludeNextTagsKey, value); }
	const string UseGenerousLineSpacingKey = "use_generous_line_spacing";
	public static bool UseGenerousLineSpacing { get => TangibleSettings.ReadBoolean(UseGenerousLineSpacingKey, false); set => TangibleSettings.WriteBoolean(UseGenerousLineSpacingKey, value); }
	/// <summary>
	/// When the trimmed line is "{" and both neighbouring lines exist and are non-blank, the helper
	/// bumps insertIndex and inserts an empty string at that position. This changes the caller's
	/// list and its ref index; e.g. lines ["a","{","b"] with lineIndex 1 and insertIndex 1 give
	/// insertIndex 2 and ["a","{","","b"]. A "{" on the first or last line gets nothing. For "}",
	/// "};" and lines that StringHelper.StartsWithText matches to "} while" or "}while", it appends
	/// CRLF to output when the previous line is non-blank.
	/// </summary>
	public static void ApplyGenerousLineSpacing(string line, List<string> lines, int lineIndex, ref int insertIndex, StringBuilder output) { var trimmedLine = line.Trim(); if (trimmedLine == "{")
		{ if (lineIndex < lines.Count - 1 && lines[lineIndex + 1].Trim().Length > 0 && lineIndex > 0 && lines[lineIndex - 1].Trim().Length > 0)
				{ insertIndex++; lines.Insert(insertIndex, ""); }
		} else if (trimmedLine == "}" || trimmedLine == "};" || StringHelper.StartsWithText(trimmedLine, "} while") || StringHelper.StartsWithText(trimmedLine, "}while")) { if (lineIndex > 0 && lines[lineIndex - 1].Trim().Length > 0)
				output.Append("\r\n"); } }
	const string UseAsNewKey = "use_as_new";
	public static bool UseAsNew { get => TangibleSettings.ReadBoolean(UseAsNewKey, true); set => TangibleSettings.WriteBoolean(UseAsNewKey, value); }
	const string UseImplicitArrayCreationKey = "use_implicit_array_creation";
	public static bool UseImplicitArrayCreation { get => TangibleSettings.ReadBoolean(UseImplicitArrayCreationKey, true); set => TangibleSettings.WriteBoolean(UseImplicitArrayCreationKey, value); }
	const string SingleLineIfStatementsKey = "single_line_if_statements";
	public static bool SingleLineIfStatements { get => TangibleSettings.ReadBoolean(SingleLineIfStatementsKey, false); set => TangibleSettings.WriteBoolean(SingleLineIfStatementsKey, value); }
	const string OmitParenthesesOnDefaultConstructorCallsKey = "omit_parentheses_on_default_constructor_calls";
	public static bool OmitParenthesesOnDefaultConstructorCalls { get => TangibleSettings.ReadBoolean(OmitParenthesesOnDefaultConstructorCallsKey, false); set => TangibleSettings.WriteBoolean(OmitParenthesesOnDefaultConstructorCallsKey, value); }
}
