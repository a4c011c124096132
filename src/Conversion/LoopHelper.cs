using System.Collections.Generic;

/// <summary>
/// Loops without statements of their own.
/// </summary>
internal static class LoopHelper
{
	/// <summary>
	/// A while loop whose body is only the empty statement ("while (*p++ == ' ');") gets an empty VB body: the ";"
	/// lines of the body are dropped.
	/// </summary>
	public static void ConvertEmptyLoop(ref string line, List<string> lines, int index)
	{
		int open = LineSearch.NextCodeLine(lines, index + 1, true);
		if (open == -1 || lines[open].Trim() != "{")
		{
			return;
		}
		int close = BlockScanner.FindClosingBrace(lines, open);
		List<int> emptyStatements = new List<int>();
		for (int i = open + 1; i < close; i++)
		{
			string code = lines[i];
			Comments.SplitComment(ref code, out _);
			code = code.Trim();
			if (code == ";")
			{
				emptyStatements.Add(i);
			}
			else if (code.Length > 0 && code != "ignore")
			{
				return;
			}
		}
		foreach (int emptyStatement in emptyStatements)
		{
			lines[emptyStatement] = "ignore";
		}
	}

	/// <summary>
	/// A loop header without a body ("for (...);") gets an empty block after it.
	/// </summary>
	public static void InsertEmptyBody(ref string line, List<string> lines, int index, bool needsBody)
	{
		if (!needsBody)
		{
			return;
		}
		string indentation = TextHelper.GetIndentation(lines[index]);
		lines.Insert(index + 1, indentation + "}");
		lines.Insert(index + 1, indentation + "{");
	}
}
