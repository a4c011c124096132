/*
 * Exposes C++ conversion options as static properties that read and write named entries through
 * TangibleSettings, each getter supplying a default when nothing is stored. Two groups behave
 * differently. The char array and char pointer options take their default from a separate shared
 * key. The file extension list is normalized when written and padded with .h and .hpp when read.
 * FileExtensionArray splits that stored list so callers can work with one extension at a time.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Security.Cryptography;

using System;
using System.Linq;
using System.IO;

namespace Options
{
	/// <summary>
	/// These are the C++ options.
	/// </summary>
	public static class CPlusPlusOptions
	{
		private const string ConvertAnonymousEnumValuesToIntegerConstantsKey = "convert_anonymous_enum_values_to_integer_constants";
		/// <summary>
		/// Each bool option here pairs a private key constant with a property. Its getter returns
		/// the stored value, or the default passed to GetBoolSetting when nothing is stored, and
		/// its setter writes back under the same key; for this one the default is true.
		/// </summary>
		public static bool ConvertAnonymousEnumValuesToIntegerConstants
		{
			get
			{
				return TangibleSettings.GetBoolSetting(ConvertAnonymousEnumValuesToIntegerConstantsKey, true);
			}
			set
			{
				TangibleSettings.SetBoolSetting(ConvertAnonymousEnumValuesToIntegerConstantsKey, value);
			}
		}

		private const string ConvertTrueFalseMacrosToBoolLiteralsKey = "convert_true_false_macros_to_bool_literals";
		public static bool ConvertTrueFalseMacrosToBoolLiterals
		{
			get
			{
				return TangibleSettings.GetBoolSetting(ConvertTrueFalseMacrosToBoolLiteralsKey, true);
			}
			set
			{
				TangibleSettings.SetBoolSetting(ConvertTrueFalseMacrosToBoolLiteralsKey, value);
			}
		}

		private const string ConvertBoolTypedefToBooleanKey = "convert_bool_typedef_to_boolean";
		public static bool ConvertBoolTypedefToBoolean
		{
			get
			{
				return TangibleSettings.GetBoolSetting(ConvertBoolTypedefToBooleanKey, true);
			}
			set
			{
				TangibleSettings.SetBoolSetting(ConvertBoolTypedefToBooleanKey, value);
			}
		}

		private const string AssumeUsingNamespaceStdForSnippetsKey = "assume_using_namespace_std_for_snippets";
		public static bool AssumeUsingNamespaceStdForSnippets
		{
			get
			{
				return TangibleSettings.GetBoolSetting(AssumeUsingNamespaceStdForSnippetsKey, true);
			}
			set
			{
				TangibleSettings.SetBoolSetting(AssumeUsingNamespaceStdForSnippetsKey, value);
			}
		}

		private const string ConvertCharArraysToStringsKey = "convert_char_and_wchar_t_arrays_to_strings";
		/// <summary>
		/// Reads the key convert_wchar_t_arrays_and_pointers_to_strings, defaulting to true; it has
		/// no setter and supplies the default for the two options below.
		/// </summary>
		private static bool LegacyConvertWcharToStrings
		{
			get
			{
				return TangibleSettings.GetBoolSetting("convert_wchar_t_arrays_and_pointers_to_strings", true);
			}
		}

		public static bool ConvertCharArraysToStrings
		{
			get
			{
				// If the new key was never written, the value under the shared key carries over,
				// so a user who had turned that off keeps it off; with neither key stored the
				// result is true.
				return TangibleSettings.GetBoolSetting(ConvertCharArraysToStringsKey, LegacyConvertWcharToStrings);
			}
			set
			{
				TangibleSettings.SetBoolSetting(ConvertCharArraysToStringsKey, value);
			}
		}

		private const string ConvertCharPointersToStringsKey = "convert_char_and_wchar_t_pointers_to_strings";
		public static bool ConvertCharPointersToStrings
		{
			get
			{
				// Falls back the same way as ConvertCharArraysToStrings, so both options start
				// from the one shared value.
				return TangibleSettings.GetBoolSetting(ConvertCharPointersToStringsKey, LegacyConvertWcharToStrings);
			}
			set
			{
				TangibleSettings.SetBoolSetting(ConvertCharPointersToStringsKey, value);
			}
		}
        
		public const string OriginalFileOptionStart = "Tangible Original File Option Start";
		
		public const string OriginalFileOptionEnd = "Tangible Original File Option End";

		private const string IncludeOriginalFileNotesKey = "include_original_file_notes";
		public static bool IncludeOriginalFileNotes
		{
			get
			{
				// Defaults to false, as do EmbedAllHeaderFiles and
				// EmbedAllNonAngleBracketHeaderFiles, unlike most other options here.
				return TangibleSettings.GetBoolSetting(IncludeOriginalFileNotesKey, false);
			}
			set
			{
				TangibleSettings.SetBoolSetting(IncludeOriginalFileNotesKey, value);
			}
		}
	    
		private const string DetectCopyAssignmentOrConstructionKey = "detect_copy_assignment_or_construction";
		public static bool DetectCopyAssignmentOrConstruction
		{
			get
			{
				return TangibleSettings.GetBoolSetting(DetectCopyAssignmentOrConstructionKey, true);
			}
			set
			{
				TangibleSettings.SetBoolSetting(DetectCopyAssignmentOrConstructionKey, value);
			}
		}

		private const string ExpandMacrosKey = "expand_macros";
		public static bool ExpandMacros
		{
			get
			{
				return TangibleSettings.GetBoolSetting(ExpandMacrosKey, true);
			}
			set
			{
				TangibleSettings.SetBoolSetting(ExpandMacrosKey, value);
			}
		}

		private const string IncludeCommentedDefineMacrosKey = "include_commented_define_macros";
		public static bool IncludeCommentedDefineMacros
		{
			get
			{
				return TangibleSettings.GetBoolSetting(IncludeCommentedDefineMacrosKey, true);
			}
			set
			{
				TangibleSettings.SetBoolSetting(IncludeCommentedDefineMacrosKey, value);
			}
		}
		
		private const string ConvertDefinesKey = "convert_defines";
		public static bool ConvertDefines
		{
			get
			{
				return TangibleSettings.GetBoolSetting(ConvertDefinesKey, true);
			}
			set
			{
				TangibleSettings.SetBoolSetting(ConvertDefinesKey, value);
			}
		}

		private const string PromptForHeaderFilesKey = "prompt_for_header_files";
		public static bool PromptForHeaderFiles
		{
			get
			{
				return TangibleSettings.GetBoolSetting(PromptForHeaderFilesKey, true);
			}
			set
			{
				TangibleSettings.SetBoolSetting(PromptForHeaderFilesKey, value);
			}
		}
		
		private const string EmbedAllHeaderFilesKey = "embed_all_header_files";
		public static bool EmbedAllHeaderFiles
		{
			get
			{
				return TangibleSettings.GetBoolSetting(EmbedAllHeaderFilesKey, false);
			}
			set
			{
				TangibleSettings.SetBoolSetting(EmbedAllHeaderFilesKey, value);
			}
		}

		private const string EmbedAllNonAngleBracketHeaderFilesKey = "embed_all_non_angle_bracket_header_files";
		public static bool EmbedAllNonAngleBracketHeaderFiles
		{
			get
			{
				return TangibleSettings.GetBoolSetting(EmbedAllNonAngleBracketHeaderFilesKey, false);
			}
			set
			{
				TangibleSettings.SetBoolSetting(EmbedAllNonAngleBracketHeaderFilesKey, value);
			}
		}

        /// <summary>
        /// Used both when nothing is stored and when the setter is given a value that is empty
        /// after RemoveWhitespace.
        /// </summary>
        private const string DefaultFileExtensions = ".cpp;.c;.cc;.cxx;.cppm;.hpp;.h;.hh;.hxx;.inc;.inl";
		private const string FileExtensionsKey = "file_extensions";
        public static string FileExtensions
        {
            get
            {
                // The getter pads only .h and .hpp, while the setter also ensures .c and .cpp.
                // Contains matches substrings, so a stored ".cpp;.hxx" already counts as having
                // .h; only ";.hpp" is appended, giving ".cpp;.hxx;.hpp".
                string extensions = TangibleSettings.GetSetting(FileExtensionsKey, DefaultFileExtensions);

                // Always make sure we parse .h and .hpp
                if (!extensions.Contains(".h"))
                {
                    extensions += ";.h";
                }

                if (!extensions.Contains(".hpp"))
                {
                    extensions += ";.hpp";
                }

                return extensions;
            }

            set
            {
                string extensions = value;
                extensions = StringHelper.RemoveWhitespace(extensions);

                // It's fine for them to be missing the "."
                if (extensions.Length == 0)
                {
                    // An empty value resets to the default list rather than storing an empty
                    // string.
                    extensions = DefaultFileExtensions;
                }
                else
                {
                    // Wildcard forms such as "*.cpp" become ".cpp" before the value is split on
                    // semicolons.
                    extensions = extensions.Replace("*.", ".");
                    string[] parts = extensions.Split(';');
                    extensions = string.Empty;
                    bool hasC = false;
                    bool hasCpp = false;
                    bool hasHpp = false;
                    bool hasH = false;
                    for (int i = 0; i < parts.Length; i++)
                    {
                        parts[i] = parts[i].Trim();
                        // Empty entries from doubled or trailing semicolons, and a bare ".", are
                        // dropped.
                        if (parts[i].Length == 0 || parts[i] == ".")
                        {
                            continue;
                        }

                        if (!StringHelper.StartsWithChar(parts[i], '.'))
                        {
                            // An entry without a leading dot gets one, so "cpp" becomes ".cpp".
                            parts[i] = "." + parts[i];
                        }

                        // These comparisons are exact and case-sensitive, so ".CPP" does not count
                        // as .cpp and .cpp gets added again below.
                        if (parts[i] == ".c")
                        {
                            hasC = true;
                        }
                        else if (parts[i] == ".cpp")
                        {
                            hasCpp = true;
                        }
                        else if (parts[i] == ".h")
                        {
                            hasH = true;
                        }
                        else if (parts[i] == ".hpp")
                        {
                            hasHpp = true;
                        }

                        extensions += parts[i];
                        // A separator follows every entry except the last part; if that last part
                        // was skipped, a trailing ';' is left, which the TrimEnd below removes.
                        if (i < parts.Length - 1)
                        {
                            extensions += ";";
                        }
                    }

                    extensions = extensions.TrimEnd(';');

                    // Always make sure we parse .h and .hpp
                    if (!hasH)
                    {
                        // Missing required extensions are prepended in the order .h, .hpp, .c,
                        // .cpp, each landing before the previous one; input "hxx" is stored as
                        // ".cpp;.c;.hpp;.h;.hxx".
                        extensions = ".h;" + extensions;
                    }

                    if (!hasHpp)
                    {
                        extensions = ".hpp;" + extensions;
                    }

                    if (!hasC)
                    {
                        extensions = ".c;" + extensions;
                    }

                    if (!hasCpp)
                    {
                        extensions = ".cpp;" + extensions;
                    }
                }

                TangibleSettings.SetSetting(FileExtensionsKey, extensions);
            }
        }

        public static string[] FileExtensionArray
		{
			get
			{
				// Each call reads the setting again through FileExtensions, so the array includes
				// the .h and .hpp padding the getter adds.
				return FileExtensions.Split(';');
			}
		}
	}
}
