/*
 * Holds VB output options as static properties over TangibleSettings, plus helpers that reshape
 * generated VB lines. AddGenerousLineSpacing inserts a blank entry into a line list next to a lone
 * opening brace and tracks the shift through a caller-held counter. FormatComment puts one space
 * after a comment's leading apostrophe. ConvertInlineComments uses Comments.SplitComment to
 * separate a comment from a line's code and appends it as a trailing VB comment. Three constants
 * hold fixed marker texts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;

using System;
using System.Collections.Generic;

namespace Options
{
    /// <summary>
    /// These are the VB options.
    /// </summary>
    public static class VBOptions
    {
        private const string OmitByValKey = "omit_byval";
        /// <summary>
        /// Like the other bool options here, the getter returns the stored value or its default,
        /// and the setter writes under the same key; most of them default to false.
        /// </summary>
        public static bool OmitByVal
        {
            get
            {
                return TangibleSettings.GetBoolSetting(OmitByValKey, false);
            }

            set
            {
                TangibleSettings.SetBoolSetting(OmitByValKey, value);
            }
        }

        private const string ArraySpecifierAfterTypeKey = "array_specifier_after_type";
        public static bool ArraySpecifierAfterType
        {
            get
            {
                return TangibleSettings.GetBoolSetting(ArraySpecifierAfterTypeKey, false);
            }

            set
            {
                TangibleSettings.SetBoolSetting(ArraySpecifierAfterTypeKey, value);
            }
        }

        private const string ImplicitLineContinuationsKey = "implicit_line_continuations";
        public static bool ImplicitLineContinuations
        {
            get
            {
                // On by default, as are IncludeNextTags, UseAsNew and UseImplicitArrayCreation.
                return TangibleSettings.GetBoolSetting(ImplicitLineContinuationsKey, true);
            }

            set
            {
                TangibleSettings.SetBoolSetting(ImplicitLineContinuationsKey, value);
            }
        }

        private const string IncludeNextTagsKey = "include_next_tags";
        public static bool IncludeNextTags
        {
            get
            {
                return TangibleSettings.GetBoolSetting(IncludeNextTagsKey, true);
            }

            set
            {
                TangibleSettings.SetBoolSetting(IncludeNextTagsKey, value);
            }
        }

        private const string UseGenerousLineSpacingKey = "use_generous_line_spacing";
        public static bool UseGenerousLineSpacing
        {
            get
            {
                return TangibleSettings.GetBoolSetting(UseGenerousLineSpacingKey, false);
            }

            set
            {
                TangibleSettings.SetBoolSetting(UseGenerousLineSpacingKey, value);
            }
        }

        public static void AddGenerousLineSpacing(string line, List<string> lines, int currentLine, ref int linesAdded)
        {
            // All checks must hold: the trimmed line is exactly "{", currentLine is neither the
            // first nor the last index, and both neighboring entries are non-blank. Each bound
            // test comes before the lookup it guards, so && short-circuiting keeps the indexes in
            // range. A brace at index 0, or next to an empty line, gets no spacing.
            if (line.Trim() == "{" && currentLine < lines.Count - 1 && lines[currentLine + 1].Trim().Length > 0 && currentLine > 0 && lines[currentLine - 1].Trim().Length > 0)
            {
                // The blank entry goes at index linesAdded after the increment, not at
                // currentLine. For example, linesAdded 4 becomes 5 and "" is inserted at index 5,
                // shifting that entry and all later ones down. Insert throws if the new index
                // exceeds lines.Count.
                linesAdded += 1;
                lines.Insert(linesAdded, "");
            }
        }

        private const string UseAsNewKey = "use_as_new";
        public static bool UseAsNew
        {
            get
            {
                return TangibleSettings.GetBoolSetting(UseAsNewKey, true);
            }

            set
            {
                TangibleSettings.SetBoolSetting(UseAsNewKey, value);
            }
        }

        private const string UseImplicitArrayCreationKey = "use_implicit_array_creation";
        public static bool UseImplicitArrayCreation
        {
            get
            {
                return TangibleSettings.GetBoolSetting(UseImplicitArrayCreationKey, true);
            }

            set
            {
                TangibleSettings.SetBoolSetting(UseImplicitArrayCreationKey, value);
            }
        }

        private const string SingleLineIfStatementsKey = "single_line_if_statements";
        public static bool SingleLineIfStatements
        {
            get
            {
                return TangibleSettings.GetBoolSetting(SingleLineIfStatementsKey, false);
            }

            set
            {
                TangibleSettings.SetBoolSetting(SingleLineIfStatementsKey, value);
            }
        }

        private const string OmitParenthesesOnDefaultConstructorCallsKey = "omit_parentheses_on_default_constructor_calls";
        public static bool OmitParenthesesOnDefaultConstructorCalls
        {
            get
            {
                return TangibleSettings.GetBoolSetting(OmitParenthesesOnDefaultConstructorCallsKey, false);
            }

            set
            {
                TangibleSettings.SetBoolSetting(OmitParenthesesOnDefaultConstructorCallsKey, value);
            }
        }

        private const string ShowDetailsInEndCommentsKey = "show_details_in_end_comments";
        public static bool ShowDetailsInEndComments
        {
            get
            {
                return TangibleSettings.GetBoolSetting(ShowDetailsInEndCommentsKey, false);
            }

            set
            {
                TangibleSettings.SetBoolSetting(ShowDetailsInEndCommentsKey, value);
            }
        }

        private const string ConvertToShortCircuitKey = "convert_to_short_circuit";
        public static bool ConvertToShortCircuit
        {
            get
            {
                return TangibleSettings.GetBoolSetting(ConvertToShortCircuitKey, false);
            }

            set
            {
                TangibleSettings.SetBoolSetting(ConvertToShortCircuitKey, value);
            }
        }

        private const string HeaderTextKey = "header_text";
        public static string HeaderText
        {
            get
            {
                return TangibleSettings.GetSetting(HeaderTextKey, "");
            }

            set
            {
                TangibleSettings.SetSetting(HeaderTextKey, value);
            }
        }

        public const string NoteMarker = "C++ TO VB CONVERTER";

        public const string OriginalCodeMarker = "ORIGINAL LINE:";

        public const string SkippedCodeMarker = "Dorbevo ";

        /// <summary>
        /// A whole-line comment with one space after the comment marker.
        /// </summary>
        public static string FormatComment(string comment)
        {
            // The indentation is the leading whitespace, measured as the length lost by TrimStart.
            string indentation = comment.Substring(0, comment.Length - comment.TrimStart().Length);
            string text = comment.TrimStart();
            // A space is added only when the text starts with one apostrophe followed by anything
            // other than another apostrophe or a space. "'note" becomes "' note", while "' note",
            // "''doc", a lone "'" and an all-whitespace line come back unchanged.
            if (text.Length > 1 && text[0] == '\'' && text[1] != '\'' && text[1] != ' ')
            {
                return indentation + "' " + text.Substring(1);
            }

            return comment;
        }

        /// <summary>
        /// Moves a C++ block comment left inside the code of a line to a comment at the end of the line.
        /// </summary>
        public static void ConvertInlineComments(ref string line, List<string> lines, int lineIndex)
        {
            string comment;
            string code = line;
            // SplitComment works on a copy of line, so line changes only through the assignment
            // below.
            Comments.SplitComment(ref code, out comment);
            // A line that has no comment, or that holds only a comment, stays as it is. Otherwise
            // the trimmed comment follows the code after " ' ": code "x = 1" with comment "count "
            // gives "x = 1 ' count".
            if (comment.Length > 0 && code.Trim().Length > 0)
            {
                line = code + " ' " + comment.Trim();
            }
        }
    }
}
