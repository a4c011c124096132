using System;

/// <summary>
/// What a folder conversion wrote: the files, and the methods, constants and classes in them, counted from the converted VB text.
/// </summary>
internal static class ConversionStatistics
{
	private static int files;
	private static int methods;
	private static int constants;
	private static int classes;

	private static readonly string[] Modifiers = { "Public", "Private", "Protected", "Friend", "Shared", "Overrides", "Overridable", "NotOverridable", "MustOverride", "Overloads", "Shadows", "Partial", "MustInherit", "NotInheritable", "Default", "ReadOnly", "Async", "Iterator" };

	public static void Reset()
	{
		files = 0;
		methods = 0;
		constants = 0;
		classes = 0;
	}

	/// <summary>
	/// Counts one converted file: its Sub and Function declarations, its Const declarations and #Const directives, and its classes, structures, modules and interfaces.
	/// </summary>
	public static void Count(string code)
	{
		files++;
		foreach (string line in TextHelper.SplitLines(code))
		{
			string keyword = DeclarationKeyword(line.Trim());
			if (keyword == "Sub" || keyword == "Function")
			{
				methods++;
			}
			else if (keyword == "Const" || keyword == "#Const")
			{
				constants++;
			}
			else if (keyword == "Class" || keyword == "Structure" || keyword == "Module" || keyword == "Interface")
			{
				classes++;
			}
		}
	}

	/// <summary>
	/// The first word of the line after its modifiers.
	/// </summary>
	private static string DeclarationKeyword(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		foreach (string word in words)
		{
			if (Array.IndexOf(Modifiers, word) == -1)
			{
				return word;
			}
		}
		return "";
	}

	public static void GetCounts(out int methodCount, out int constantCount, out int classCount)
	{
		methodCount = methods;
		constantCount = constants;
		classCount = classes;
	}

	public static string Summary
	{
		get
		{
			return "Conversion complete: " + files + " files written, with " + methods + " methods, " + constants + " constants and " + classes + " classes.";
		}
	}
}
