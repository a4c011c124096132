/*
 * Holds general conversion options as static properties over TangibleSettings, each getter
 * returning a stored value or a default. KeepGlobalsInASingleFile moves a value found under a
 * differently named key onto its own key when it is read. GetConflictName builds a renamed
 * identifier from ConflictRenamingTag and ConflictRenamingIsSuffix. IsValidRenamingTag checks the
 * characters of a candidate tag.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;

using System;

namespace Options
{
    /// <summary>
    /// These are the language options
    /// </summary>
    public static class LanguageOptions
    {
        private const string ConvertContractsKey = "convert_contracts";
        /// <summary>
        /// As with each bool option here, the getter returns the stored value or its default, and
        /// the setter writes under the same key.
        /// </summary>
        public static bool ConvertContracts
        {
            get
            {
                return TangibleSettings.GetBoolSetting(ConvertContractsKey, true);
            }

            set
            {
                TangibleSettings.SetBoolSetting(ConvertContractsKey, value);
            }
        }

        private const string ConvertPublicFieldsToAutoPropertiesKey = "convert_public_fields_to_auto_properties";
        public static bool ConvertPublicFieldsToAutoProperties
        {
            get
            {
                return TangibleSettings.GetBoolSetting(ConvertPublicFieldsToAutoPropertiesKey, false);
            }

            set
            {
                TangibleSettings.SetBoolSetting(ConvertPublicFieldsToAutoPropertiesKey, value);
            }
        }

        private const string CombineNestedNamespacesKey = "combine_nested_namespaces";
        public static bool CombineNestedNamespaces
        {
            get
            {
                return TangibleSettings.GetBoolSetting(CombineNestedNamespacesKey, false);
            }

            set
            {
                TangibleSettings.SetBoolSetting(CombineNestedNamespacesKey, value);
            }
        }

        private const string KeepGlobalsInASingleFileKey = "keep_globals_in_a_single_file";
        public static bool KeepGlobalsInASingleFile
        {
            get
            {
                // The sentinel "missing" tells an absent keep_global_members_in_a_single_file
                // entry apart from any stored value.
                string keep_global_members_in_a_single_file = TangibleSettings.GetSetting("keep_global_members_in_a_single_file", "missing");
                if (keep_global_members_in_a_single_file != "missing")
                {
                    // Once found, that entry is removed and its value rewritten under
                    // KeepGlobalsInASingleFileKey, so later reads skip this branch.
                    // Convert.ToBoolean throws FormatException unless the text is "True" or
                    // "False", ignoring case.
                    TangibleSettings.RemoveSetting("keep_global_members_in_a_single_file");
                    TangibleSettings.SetBoolSetting(KeepGlobalsInASingleFileKey, Convert.ToBoolean(keep_global_members_in_a_single_file));
                }

                // Defaults to true when neither key holds a value.
                return TangibleSettings.GetBoolSetting(KeepGlobalsInASingleFileKey, true);
            }

            set
            {
                TangibleSettings.SetBoolSetting(KeepGlobalsInASingleFileKey, value);
            }
        }

        private const string DefaultNamespaceKey = "default_namespace";
        public static string DefaultNamespace
        {
            get
            {
                return TangibleSettings.GetSetting(DefaultNamespaceKey, "");
            }

            set
            {
                TangibleSettings.SetSetting(DefaultNamespaceKey, value);
            }
        }

        private const string ConflictRenamingTagKey = "conflict_renaming_tag";
        public static string ConflictRenamingTag
        {
            get
            {
                // The default tag is "_Renamed".
                return TangibleSettings.GetSetting(ConflictRenamingTagKey, "_Renamed");
            }

            set
            {
                TangibleSettings.SetSetting(ConflictRenamingTagKey, value);
            }
        }

        private const string ConflictRenamingIsSuffixKey = "conflict_renaming_is_suffix";
        public static bool ConflictRenamingIsSuffix
        {
            get
            {
                return TangibleSettings.GetBoolSetting(ConflictRenamingIsSuffixKey, true);
            }

            set
            {
                TangibleSettings.SetBoolSetting(ConflictRenamingIsSuffixKey, value);
            }
        }

        /// <summary>
        /// The name an identifier takes when VB would not tell it apart from another name: the name with the conflict renaming tag added as suffix or prefix.
        /// </summary>
        public static string GetConflictName(string name)
        {
            // With the defaults, "count" becomes "count_Renamed"; with the suffix option off it
            // becomes "_Renamedcount".
            if (ConflictRenamingIsSuffix)
            {
                return name + ConflictRenamingTag;
            }
            return ConflictRenamingTag + name;
        }

        public static bool IsValidRenamingTag(string tag)
        {
            // An empty tag is rejected because it would leave the name unchanged; a null tag
            // throws here.
            if (tag.Length == 0)
            {
                return false;
            }

            foreach (char c in tag)
            {
                // Only letters, digits and underscores pass. char.IsLetterOrDigit also accepts
                // non-ASCII letters and digits, so "_Old2" passes and "-old" fails.
                if (!char.IsLetterOrDigit(c) && c != '_')
                {
                    return false;
                }
            }

            return true;
        }

        private const string CopyNonCodeFilesKey = "copy_non_code_files";
        public static bool CopyNonCodeFiles
        {
            get
            {
                // Off by default, like ConvertPublicFieldsToAutoProperties,
                // CombineNestedNamespaces and SkipRenamesInGlobals.
                return TangibleSettings.GetBoolSetting(CopyNonCodeFilesKey, false);
            }

            set
            {
                TangibleSettings.SetBoolSetting(CopyNonCodeFilesKey, value);
            }
        }

        private const string SkipRenamesInGlobalsKey = "skip_renames_in_globals";
        public static bool SkipRenamesInGlobals
        {
            get
            {
                return TangibleSettings.GetBoolSetting(SkipRenamesInGlobalsKey, false);
            }

            set
            {
                TangibleSettings.SetBoolSetting(SkipRenamesInGlobalsKey, value);
            }
        }
    }
}
