using System.Collections.Generic;

/// <summary>
/// Variables that a C++ file declares above a class, kept per class (the name qualified with its namespace, "N.C")
/// so that a folder conversion writes them into a class file of their own ("N.C.vb").
/// </summary>
internal static class ModuleVariables
{
	private static readonly List<string> classNames = new List<string>();
	private static readonly Dictionary<string, List<string>> variablesByClass = new Dictionary<string, List<string>>();

	public static IEnumerable<string> ClassNames
	{
		get
		{
			return classNames;
		}
	}

	/// <summary>
	/// Records a converted variable declaration found above the class (called by the main pass).
	/// </summary>
	public static void Add(string className, string declaration)
	{
		if (!variablesByClass.ContainsKey(className))
		{
			classNames.Add(className);
			variablesByClass.Add(className, new List<string>());
		}
		variablesByClass[className].Add(declaration.Trim());
	}

	/// <summary>
	/// Appends the variables of the class, one per line, indented one level inside the class.
	/// </summary>
	public static void AppendVariables(ref string classContent, string className, string classIndent)
	{
		foreach (string declaration in variablesByClass[className])
		{
			classContent += "\r\n" + classIndent + SourceLayout.IndentUnit + declaration;
		}
	}

	public static void Clear()
	{
		classNames.Clear();
		variablesByClass.Clear();
	}
}
