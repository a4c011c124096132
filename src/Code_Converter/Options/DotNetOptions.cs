/*
 * Exposes .NET output settings as static properties that read and write TangibleSettings values by
 * key with fixed read defaults. The globals option also moves a value still stored under an older
 * key name over to its current key whenever it is read.
 */
using System;
namespace Options;
internal static class DotNetOptions
{
	const string ConvertContractsKey = "convert_contracts";
	public static bool ConvertContracts { get => TangibleSettings.ReadBoolean(ConvertContractsKey, true); set => TangibleSettings.WriteBoolean(ConvertContractsKey, value); }
	const string ConvertPublicFieldsToAutoPropertiesKey = "convert_public_fields_to_auto_properties";
	public static bool ConvertPublicFieldsToAutoProperties { get => TangibleSettings.ReadBoolean(ConvertPublicFieldsToAutoPropertiesKey, false); set => TangibleSettings.WriteBoolean(ConvertPublicFieldsToAutoPropertiesKey, value); }
	const string CombineNestedNamespacesKey = "combine_nested_namespaces";
	public static bool CombineNestedNamespaces { get => TangibleSettings.ReadBoolean(CombineNestedNamespacesKey, false); set => TangibleSettings.WriteBoolean(CombineNestedNamespacesKey, value); }
	const string KeepGlobalsInASingleFileKey = "keep_globals_in_a_single_file";
	/// <summary>
	/// The old key is read as a string with "missing" as a sentinel. If a real value comes back,
	/// the old key is deleted first and its value is then rewritten under the new key via
	/// Convert.ToBoolean. Convert.ToBoolean throws FormatException for text other than true or
	/// false in any letter case. The new key is then read with default true.
	/// </summary>
	public static bool KeepGlobalsInASingleFile { get { var keepGlobalMembersInASingleFileValue = TangibleSettings.ReadString("keep_global_members_in_a_single_file", "missing"); if (keepGlobalMembersInASingleFileValue != "missing")
			{ TangibleSettings.DeleteKey("keep_global_members_in_a_single_file"); TangibleSettings.WriteBoolean(KeepGlobalsInASingleFileKey, System.Convert.ToBoolean(keepGlobalMembersInASingleFileValue)); } return TangibleSettings.ReadBoolean(KeepGlobalsInASingleFileKey, true); } set => TangibleSettings.WriteBoolean(KeepGlobalsInASingleFileKey, value); }
	const string DefaultNamespaceKey = "default_namespace";
	public static string DefaultNamespace { get => TangibleSettings.ReadString(DefaultNamespaceKey, ""); set => TangibleSettings.WriteString(DefaultNamespaceKey, value); }
}
