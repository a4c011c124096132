using System.Text;

/// <summary>
/// Clean-up of the whole converted text.
/// </summary>
internal static class OutputCleanup
{
	/// <summary>
	/// Trailing blanks go from every line, leading blank lines go, and runs of blank lines become one blank line.
	/// </summary>
	public static void Clean(ref string text)
	{
		string[] lines = TextHelper.SplitLines(text);
		StringBuilder result = new StringBuilder(text.Length);
		bool previousBlank = true;
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i].TrimEnd();
			bool isBlank = line.Length == 0;
			bool isLast = i == lines.Length - 1;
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
