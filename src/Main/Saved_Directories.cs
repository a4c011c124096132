public static class SavedDirectories
{
	// Saved for next time this app loads
		private const string LastConversionFolderKey = "Last Conversion Folder";
		public static string LastConversionFolder
		{
			get
			{
				return DorbevoSettings.GetSetting(LastConversionFolderKey, "");
			}
			set
			{
				DorbevoSettings.SaveSetting(LastConversionFolderKey, value);
			}
		}

		private const string LastCppFileDirKey = "Last CPP File Dir";
		public static string LastCppFileDir
		{
			get
			{
				return DorbevoSettings.GetSetting(LastCppFileDirKey, "");
			}
			set
			{
				DorbevoSettings.SaveSetting(LastCppFileDirKey, value);
			}
		}

		private const string LastHeaderFileDirKey = "Last Header File Dir";
		public static string LastHeaderFileDir
		{
			get
			{
				return DorbevoSettings.GetSetting(LastHeaderFileDirKey, "");
			}
			set
			{
				DorbevoSettings.SaveSetting(LastHeaderFileDirKey, value);
			}
		}

		private const string LastAddIncludeFolderKey = "Last Add Include Folder";
		public static string LastAddIncludeFolder
		{
			get
			{
				return DorbevoSettings.GetSetting(LastAddIncludeFolderKey, "");
			}
			set
			{
				DorbevoSettings.SaveSetting(LastAddIncludeFolderKey, value);
			}
		}
}
