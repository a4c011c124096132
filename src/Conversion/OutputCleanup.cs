using System.Collections.Generic;
using System.Text;

/// <summary>
/// Clean-up of the whole converted text.
/// </summary>
internal static class OutputCleanup
{
	/// <summary>
	/// Trailing blanks go from every line, leading blank lines go, and runs of blank lines become one blank line.
	/// An Imports statement after code (one that came with an appended helper module) joins those at the top.
	/// </summary>
	public static void Clean(ref string text)
	{
		List<string> lines = new List<string>(TextHelper.SplitLines(text));
		int topImports = 0;
		while (topImports < lines.Count && (lines[topImports].StartsWith("Imports ") || lines[topImports].StartsWith("Option ") || lines[topImports].Trim().Length == 0))
		{
			topImports++;
		}
		for (int i = topImports; i < lines.Count; i++)
		{
			if (lines[i].StartsWith("Imports "))
			{
				string imports = lines[i].TrimEnd();
				lines.RemoveAt(i--);
				if (!lines.GetRange(0, topImports).Exists(line => line.TrimEnd() == imports))
				{
					lines.Insert(0, imports);
					topImports++;
					i++;
				}
			}
		}
		StringBuilder result = new StringBuilder(text.Length);
		bool previousBlank = true;
		for (int i = 0; i < lines.Count; i++)
		{
			string line = lines[i].TrimEnd();
			bool isBlank = line.Length == 0;
			bool isLast = i == lines.Count - 1;
			if (isBlank && previousBlank && !isLast)
			{
				continue;
			}
			result.Append(line);
			if (!isLast)
			{
				result.Append("\r\n");
			}
			previousBlank = isBlank;
		}
		text = result.ToString();
	}
}
