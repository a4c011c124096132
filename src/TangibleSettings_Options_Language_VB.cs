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
            if (line.Trim() == "{" && currentLine < lines.Count - 1 && lines[currentLine + 1].Trim().Length > 0 && currentLine > 0 && lines[currentLine - 1].Trim().Length > 0)
            {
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
    }
}
