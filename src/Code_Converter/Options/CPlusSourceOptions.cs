/*
 * Exposes C++ source conversion settings as static properties. Each property reads and writes a
 * value by string key through TangibleSettings and passes a fixed default on every read. The two
 * separate char/wchar_t array and pointer options take their default from an older combined key.
 * The file-extension list is cleaned up when written and patched when read, so the returned text
 * always contains .h and .hpp.
 */
using System;
namespace Options;
internal static class CPlusSourceOptions
{
	/// <summary>
	/// Each boolean option pairs a private key constant with a static property. The getter passes
	/// the key and a default to TangibleSettings.ReadBoolean, and the setter writes the value back
	/// under the same key.
	/// </summary>
	const string ConvertTrueFalseMacrosToBoolLiteralsKey = "convert_true_false_macros_to_bool_literals";
	public static bool ConvertTrueFalseMacrosToBoolLiterals { get => TangibleSettings.ReadBoolean(ConvertTrueFalseMacrosToBoolLiteralsKey, true); set => TangibleSettings.WriteBoolean(ConvertTrueFalseMacrosToBoolLiteralsKey, value); }
	const string ConvertBoolTypedefToBooleanKey = "convert_bool_typedef_to_boolean";
	public static bool ConvertBoolTypedefToBoolean { get => TangibleSettings.ReadBoolean(ConvertBoolTypedefToBooleanKey, true); set => TangibleSettings.WriteBoolean(ConvertBoolTypedefToBooleanKey, value); }
	const string AssumeUsingNamespaceStdForSnippetsKey = "assume_using_namespace_std_for_snippets";
	public static bool AssumeUsingNamespaceStdForSnippets { get => TangibleSettings.ReadBoolean(AssumeUsingNamespaceStdForSnippetsKey, true); set => TangibleSettings.WriteBoolean(AssumeUsingNamespaceStdForSnippetsKey, value); }
	/// <summary>
	/// Private, read-only setting under an older combined key. Its value, read with default true,
	/// is passed as the read default for the separate array and pointer options below.
	/// </summary>
	static bool ConvertWCharTArraysAndPointersToStrings { get => TangibleSettings.ReadBoolean("convert_wchar_t_arrays_and_pointers_to_strings", true); }
	const string ConvertCharAndWCharTArraysToStringsKey = "convert_char_and_wchar_t_arrays_to_strings";
	public static bool ConvertCharAndWCharTArraysToStrings { get => TangibleSettings.ReadBoolean(ConvertCharAndWCharTArraysToStringsKey, ConvertWCharTArraysAndPointersToStrings); set => TangibleSettings.WriteBoolean(ConvertCharAndWCharTArraysToStringsKey, value); }
	const string ConvertCharAndWCharTPointersToStringsKey = "convert_char_and_wchar_t_pointers_to_strings";
	public static bool ConvertCharAndWCharTPointersToStrings { get => TangibleSettings.ReadBoolean(ConvertCharAndWCharTPointersToStringsKey, ConvertWCharTArraysAndPointersToStrings); set => TangibleSettings.WriteBoolean(ConvertCharAndWCharTPointersToStringsKey, value); }
	public const string OriginalFileOptionStart = "Brightline Original File Option Start";
	public const string OriginalFileOptionEnd = "Brightline Original File Option End";
	const string IncludeOriginalFileNotesKey = "include_original_file_notes";
	/// <summary>
	/// Unlike most options here, this one reads with default false, as do both header-embedding
	/// options below.
	/// </summary>
	public static bool IncludeOriginalFileNotes { get => TangibleSettings.ReadBoolean(IncludeOriginalFileNotesKey, false); set => TangibleSettings.WriteBoolean(IncludeOriginalFileNotesKey, value); }
	const string DetectCopyAssignmentOrConstructionKey = "detect_copy_assignment_or_construction";
	public static bool DetectCopyAssignmentOrConstruction { get => TangibleSettings.ReadBoolean(DetectCopyAssignmentOrConstructionKey, true); set => TangibleSettings.WriteBoolean(DetectCopyAssignmentOrConstructionKey, value); }
	const string ExpandMacrosKey = "expand_macros";
	public static bool ExpandMacros { get => TangibleSettings.ReadBoolean(ExpandMacrosKey, true); set => TangibleSettings.WriteBoolean(ExpandMacrosKey, value); }
	const string IncludeCommentedDefineMacrosKey = "include_commented_define_macros";
	public static bool IncludeCommentedDefineMacros { get => TangibleSettings.ReadBoolean(IncludeCommentedDefineMacrosKey, true); set => TangibleSettings.WriteBoolean(IncludeCommentedDefineMacrosKey, value); }
	const string PromptForHeaderFilesKey = "prompt_for_header_files";
	public static bool PromptForHeaderFiles { get => TangibleSettings.ReadBoolean(PromptForHeaderFilesKey, true); set => TangibleSettings.WriteBoolean(PromptForHeaderFilesKey, value); }
	const string EmbedAllHeaderFilesKey = "embed_all_header_files";
	public static bool EmbedAllHeaderFiles { get => TangibleSettings.ReadBoolean(EmbedAllHeaderFilesKey, false); set => TangibleSettings.WriteBoolean(EmbedAllHeaderFilesKey, value); }
	const string EmbedAllNonAngleBracketHeaderFilesKey = "embed_all_non_angle_bracket_header_files";
	public static bool EmbedAllNonAngleBracketHeaderFiles { get => TangibleSettings.ReadBoolean(EmbedAllNonAngleBracketHeaderFilesKey, false); set => TangibleSettings.WriteBoolean(EmbedAllNonAngleBracketHeaderFilesKey, value); }
	/// <summary>
	/// Passed as the read default, and also stored by the setter when an assigned value normalizes
	/// to an empty string.
	/// </summary>
	const string DefaultFileExtensions = ".cpp;.c;.cc;.cxx;.cppm;.hpp;.h;.hh;.hxx;.inc;.inl";
	const string FileExtensionsKey = "file_extensions";
	/// <summary>
	/// The getter appends ";.h" and then ";.hpp" when the stored text lacks them, without writing
	/// the result back. The setter normalizes the input and turns "*." into ".". It then trims each
	/// ";"-separated entry, drops empty and "." entries, adds a missing leading dot and rebuilds
	/// the list; e.g. "*.cxx; inl" becomes ".cxx;.inl".
	/// </summary>
	public static string FileExtensions { get { var extensions = TangibleSettings.ReadString(FileExtensionsKey, DefaultFileExtensions); if (!extensions.Contains(".h"))
				extensions += ";.h"; if (!extensions.Contains(".hpp"))
				extensions += ";.hpp"; return extensions; } set { var extensions = value; extensions = StringHelper.Normalize(extensions); if (extensions.Length == 0)
				extensions = DefaultFileExtensions; else
			{ extensions = extensions.Replace("*.", "."); var parts = extensions.Split(';'); extensions = ""; var cExtensionIsPresent = false; var cppExtensionIsPresent = false; var hppExtensionIsPresent = false; var hExtensionIsPresent = false; for (var i = 0; i < parts.Length; i++)
				{ parts[i] = parts[i].Trim(); if (parts[i].Length == 0 || parts[i] == ".")
						continue; if (!StringHelper.StartsWithChar(parts[i], '.'))
						parts[i] = "." + parts[i]; if (parts[i] == ".c")
						cExtensionIsPresent = true; else if (parts[i] == ".cpp")
						cppExtensionIsPresent = true; else if (parts[i] == ".h")
						hExtensionIsPresent = true; else if (parts[i] == ".hpp")
						hppExtensionIsPresent = true; extensions += parts[i]; if (i < parts.Length - 1)
						extensions += ";";
				}
				// A skipped final entry leaves a trailing ";" from the entry before it, hence the
				// TrimEnd. Missing .h, .hpp, .c and .cpp are then prepended in that order, so they
				// sit ahead of the user's entries. With all four missing, ".cxx;.inl" is stored as
				// ".cpp;.c;.hpp;.h;.cxx;.inl".
				extensions = extensions.TrimEnd(';'); if (!hExtensionIsPresent)
				extensions = ".h;" + extensions; if (!hppExtensionIsPresent)
				extensions = ".hpp;" + extensions; if (!cExtensionIsPresent)
				extensions = ".c;" + extensions; if (!cppExtensionIsPresent)
				extensions = ".cpp;" + extensions; }
			// Both branches store through this single write, so the default list is persisted when
			// the input normalizes to empty.
			TangibleSettings.WriteString(FileExtensionsKey, extensions); } }
	/// <summary>
	/// Splits the getter's result on ";", including any .h or .hpp it appended, with no removal of
	/// duplicates.
	/// </summary>
	public static string[] FileExtensionArray { get => FileExtensions.Split(';'); }
}
