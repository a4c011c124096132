using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Statements that VB writes as several statements.
/// </summary>
internal static class StatementRewriter
{
	/// <summary>
	/// An expression statement made of several expressions joined by the comma operator ("a = 1, b = 2", "i++, j--")
	/// becomes one statement per expression, put back into the lines to be converted (rewritten: the caller drops
	/// this line). Each part must do something: assign, step or call.
	/// </summary>
	public static void TryRewrite(ref string line, StringBuilder output, List<string> lines, int index, bool closesDoWhile, out bool rewritten)
	{
		rewritten = false;
		if (closesDoWhile || line.IndexOf(',') == -1)
		{
			return;
		}
		string code = line.Trim();
		string word = CodeScanner.FirstWord(code);
		if (word.Length > 0 && word != "this" && word != "Me" && (VbKeywords.Reserved.ContainsKey(word) || CppKeywords.All.Contains(word)) || code.StartsWith("(", StringComparison.Ordinal))
		{
			return;
		}
		List<string> parts = CodeScanner.SplitTopLevel(code, ",");
		if (parts.Count < 2)
		{
			return;
		}
		foreach (string part in parts)
		{
			string text = part.Trim();
			bool hasEffect = CodeScanner.TopLevelAssignments(text).Count > 0 || text.IndexOf("++", StringComparison.Ordinal) > -1 || text.IndexOf("--", StringComparison.Ordinal) > -1 || text.IndexOf("+=", StringComparison.Ordinal) > -1 || text.IndexOf("-=", StringComparison.Ordinal) > -1 || text.EndsWith(")", StringComparison.Ordinal) && !text.StartsWith("(", StringComparison.Ordinal);
			if (text.Length == 0 || !hasEffect || text.IndexOf('<') > -1)
			{
				return;
			}
		}
		string indentation = TextHelper.GetIndentation(line);
		string original = lines[index];
		Comments.SplitComment(ref original, out string comment);
		List<string> statements = new List<string>();
		foreach (string part in parts)
		{
			statements.Add(indentation + part.Trim() + ";");
		}
		if (comment.Length > 0)
		{
			statements[statements.Count - 1] += " " + Comments.CppMarker + comment;
		}
		lines.InsertRange(index + 1, statements);
		rewritten = true;
	}
}
