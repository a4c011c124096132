/// <summary>
/// Stores the last-used folders for conversion output, C++ source files, header files and added
/// include folders through TangibleSettings, each under its own fixed key. Each getter passes an
/// empty string as the default to use when nothing is stored.
/// </summary>
internal static class ConversionFolderSettings
{
	/// <summary>
	/// These key strings are the stored setting names, so renaming one makes values saved under the
	/// old name unreachable.
	/// </summary>
	private const string LastConversionFolderKey = "Last Conversion Folder";
	public static string LastConversionFolder
	{
		get
		{
			return TangibleSettings.GetSetting(LastConversionFolderKey, "");
		}
		set
		{
			TangibleSettings.SetSetting(LastConversionFolderKey, value);
		}
	}

	private const string LastCppFileDirKey = "Last CPP File Dir";
	public static string LastCppFileDir
	{
		get
		{
			return TangibleSettings.GetSetting(LastCppFileDirKey, "");
		}
		set
		{
			TangibleSettings.SetSetting(LastCppFileDirKey, value);
		}
	}

	private const string LastHeaderFileDirKey = "Last Header File Dir";
	public static string LastHeaderFileDir
	{
		get
		{
			return TangibleSettings.GetSetting(LastHeaderFileDirKey, "");
		}
		set
		{
			TangibleSettings.SetSetting(LastHeaderFileDirKey, value);
		}
	}

	private const string LastAddIncludeFolderKey = "Last Add Include Folder";
	public static string LastAddIncludeFolder
	{
		get
		{
			return TangibleSettings.GetSetting(LastAddIncludeFolderKey, "");
		}
		set
		{
			TangibleSettings.SetSetting(LastAddIncludeFolderKey, value);
		}
	}
}
