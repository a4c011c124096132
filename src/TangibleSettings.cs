using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The settings store: every option and remembered folder, kept as key/value lines in a plain file
/// in the user's application-data folder, so that they are there after a restart.
/// </summary>
internal static class TangibleSettings
{
	private static readonly object sync = new object();
	private static Dictionary<string, string> settings;

	private static string SettingsFilePath
	{
		get
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CPlusPlusToVBConverter", "settings.txt");
		}
	}

	private static Dictionary<string, string> Settings
	{
		get
		{
			if (settings == null)
			{
				settings = new Dictionary<string, string>();
				if (File.Exists(SettingsFilePath))
				{
					foreach (string line in File.ReadAllLines(SettingsFilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0)
						{
							settings[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
					}
				}
			}
			return settings;
		}
	}

	private static void Save()
	{
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> setting in Settings)
		{
			lines.Add(setting.Key + "\t" + setting.Value);
		}
		Directory.CreateDirectory(Path.GetDirectoryName(SettingsFilePath));
		File.WriteAllLines(SettingsFilePath, lines);
	}

	public static string GetSetting(string key, string defaultValue)
	{
		lock (sync)
		{
			string value;
			return Settings.TryGetValue(key, out value) ? value : defaultValue;
		}
	}

	public static void SetSetting(string key, string value)
	{
		lock (sync)
		{
			Settings[key] = (value ?? "").Replace("\r", " ").Replace("\n", " ");
			Save();
		}
	}

	public static bool GetBoolSetting(string key, bool defaultValue)
	{
		bool value;
		return bool.TryParse(GetSetting(key, ""), out value) ? value : defaultValue;
	}

	public static void SetBoolSetting(string key, bool value)
	{
		SetSetting(key, value.ToString());
	}

	public static void RemoveSetting(string key)
	{
		lock (sync)
		{
			if (Settings.Remove(key))
			{
				Save();
			}
		}
	}

	private const string OmittedFilesKeyPrefix = "Omitted Files|";
	private const string ConversionKeyPrefix = "Conversion|";

	/// <summary>
	/// The files of the source folder that the user left out of its folder conversions.
	/// </summary>
	public static List<string> GetOmittedFiles(string sourceDirectory)
	{
		List<string> files = new List<string>();
		foreach (string file in GetSetting(OmittedFilesKeyPrefix + sourceDirectory, "").Split('\t'))
		{
			if (file.Length > 0)
			{
				files.Add(file);
			}
		}
		return files;
	}

	public static void SetOmittedFiles(string sourceDirectory, List<string> files)
	{
		if (files.Count == 0)
		{
			RemoveSetting(OmittedFilesKeyPrefix + sourceDirectory);
		}
		else
		{
			SetSetting(OmittedFilesKeyPrefix + sourceDirectory, string.Join("\t", files));
		}
	}

	/// <summary>
	/// Records the last conversion of the source folder: where it went and what it held.
	/// </summary>
	public static void SaveConversion(string sourceDirectory, string destinationDirectory, int methods, int constants, int classes)
	{
		SetSetting(ConversionKeyPrefix + sourceDirectory, methods + "|" + constants + "|" + classes + "|" + destinationDirectory);
	}
}
