using System;
using System.Collections.Generic;

/// <summary>
/// Searches over the blocks of the C++ lines: where a block opens and closes, and lines inside it.
/// </summary>
internal static class BlockScanner
{
	/// <summary>
	/// Whether a block ("{" line) follows the line: a statement that ends with ";" has none.
	/// </summary>
	public static bool IsFollowedByBlock(string line, List<string> lines, int index)
	{
		string code = line;
		Comments.SplitComment(ref code, out _);
		if (code.TrimEnd().EndsWith(";", StringComparison.Ordinal))
		{
			return false;
		}
		int next = LineSearch.NextCodeLine(lines, index + 1, true);
		return next > -1 && lines[next].TrimStart().StartsWith("{", StringComparison.Ordinal);
	}

	/// <summary>
	/// The index of the line with the brace that closes the first "{" at or after openIndex, or -1.
	/// Braces in literals and comments do not count.
	/// </summary>
	public static int FindClosingBrace(List<string> lines, int openIndex)
	{
		int depth = 0;
		bool opened = false;
		for (int i = openIndex; i < lines.Count; i++)
		{
			string line = lines[i];
			if (line == "ignore")
			{
				continue;
			}
			for (int j = 0; j < line.Length; j++)
			{
				int end = TextHelper.SkipNonCode(line, j);
				if (end != j)
				{
					j = end - 1;
				}
				else if (line[j] == '{')
				{
					depth++;
					opened = true;
				}
				else if (line[j] == '}' && opened && --depth == 0)
				{
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Looks for a line with the text from start on (backwards when searchBackwards): the whole code of the line
	/// (trimmed when trim) equals it, or starts with it when matchStart. Comments do not count. The search stops at
	/// a line that starts with stopText (when not "").
	/// </summary>
	public static bool FindLine(List<string> lines, string text, int start, bool trim, bool matchStart, out int foundIndex, string stopText, bool searchBackwards)
	{
		foundIndex = -1;
		string wanted = StringHelper.RemoveWhitespace(text);
		for (int i = start; i >= 0 && i < lines.Count; i += searchBackwards ? -1 : 1)
		{
			string code = lines[i];
			if (code == "ignore")
			{
				continue;
			}
			Comments.SplitComment(ref code, out _);
			if (trim)
			{
				code = code.Trim();
			}
			if (stopText.Length > 0 && code.TrimStart().StartsWith(stopText, StringComparison.Ordinal))
			{
				return false;
			}
			string compact = StringHelper.RemoveWhitespace(code);
			if (matchStart ? compact.StartsWith(wanted, StringComparison.Ordinal) : compact == wanted)
			{
				foundIndex = i;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Adds to found the lines of the block that opens at or after start which begin with the token (as a word).
	/// Unless includeNested, the lines of nested switch statements are not looked at; with skipComments comment
	/// lines are not.
	/// </summary>
	public static void CollectBlockLines(List<string> lines, string token, int start, bool includeNested, bool skipComments, List<string> found)
	{
		int close = FindClosingBrace(lines, start);
		if (close == -1)
		{
			return;
		}
		for (int i = start; i < close; i++)
		{
			string line = lines[i];
			string code = line.Trim();
			if (code == "ignore" || skipComments && (code.StartsWith(Comments.CppMarker, StringComparison.Ordinal) || code.StartsWith(Comments.VbMarker, StringComparison.Ordinal)))
			{
				continue;
			}
			if (!includeNested && i > start && TextHelper.StartsWithToken(code, 0, CppKeywords.Switch, false, true, true))
			{
				int nestedClose = FindClosingBrace(lines, i);
				if (nestedClose > -1)
				{
					i = nestedClose;
					continue;
				}
			}
			if (TextHelper.StartsWithToken(code, 0, token, false, true, true))
			{
				found.Add(line);
			}
		}
	}

	/// <summary>
	/// Comments out a block: the line at the index (into line) and every line of its braces.
	/// </summary>
	public static void CommentOutBlock(ref string line, List<string> lines, int index)
	{
		line = Comments.CommentOut(line);
		int close = FindClosingBrace(lines, index);
		for (int i = index + 1; i <= close; i++)
		{
			if (lines[i] != "ignore" && lines[i].Trim().Length > 0)
			{
				lines[i] = Comments.CommentOut(lines[i]);
			}
		}
	}
}
