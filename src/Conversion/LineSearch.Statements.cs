using System;
using System.Collections.Generic;

/// <summary>
/// Final-pass line operations over the converted VB lines.
/// </summary>
internal static partial class LineSearch
{
	private static readonly string[] ContinuingStarts = { "&", "+", "*", "/", "\\", "=", "<>", ".", ")", "AndAlso ", "OrElse ", "And ", "Or ", "Xor ", "Mod " };

	private static readonly string[] ContinuedEnds = { ",", "(", "&", "+", "-", "*", "/", "=", " AndAlso", " OrElse", " And", " Or", " Xor", " Mod" };

	/// <summary>
	/// Joins a statement that goes on on the next line onto that line (returns true; the next line is converted then,
	/// with this line's comment at its end): when the next line starts with a binary operator, which VB cannot
	/// continue on, or when implicit line continuation is off and this line ends with an operator, comma or "(".
	/// </summary>
	public static bool JoinContinuedLine(string line, List<string> lines, ref int index, string lineComment)
	{
		int next = index + 1;
		while (next < lines.Count && lines[next] == "ignore")
		{
			next++;
		}
		if (next >= lines.Count)
		{
			return false;
		}
		string nextCode = lines[next];
		Comments.SplitComment(ref nextCode, out string nextComment);
		nextCode = nextCode.Trim();
		string code = line.Trim();
		if (nextCode.Length == 0 || code.Length == 0 || nextCode.StartsWith("#", StringComparison.Ordinal) || code.EndsWith(" _", StringComparison.Ordinal))
		{
			return false;
		}
		bool join = false;
		foreach (string start in ContinuingStarts)
		{
			join |= nextCode.StartsWith(start, StringComparison.Ordinal) && !nextCode.StartsWith("..", StringComparison.Ordinal);
		}
		if (!Options.VBOptions.ImplicitLineContinuations)
		{
			foreach (string end in ContinuedEnds)
			{
				join |= code.EndsWith(end, StringComparison.Ordinal) && !code.EndsWith("++", StringComparison.Ordinal) && !code.EndsWith("--", StringComparison.Ordinal);
			}
		}
		if (!join)
		{
			return false;
		}
		string comment = (lineComment.Trim() + " " + nextComment.Trim()).Trim();
		lines[next] = TextHelper.GetIndentation(line) + code + " " + nextCode + (comment.Length > 0 ? " " + Comments.VbMarker + " " + comment : "");
		return true;
	}

	/// <summary>
	/// Final pass: an If condition with a step or compound assignment in it ("If (x += 1) > 5 Then", "If ++i &gt; n
	/// Then") gets the statement before it, and the condition uses the variable.
	/// </summary>
	public static void ConvertAssignmentsInConditions(ref string line)
	{
		string indentation = TextHelper.GetIndentation(line);
		string code = line.Trim();
		if (!code.StartsWith(VbKeywords.If + " ", StringComparison.Ordinal) || !code.EndsWith(" " + VbKeywords.Then, StringComparison.Ordinal))
		{
			return;
		}
		string condition = code.Substring(3, code.Length - 3 - 5);
		List<string> before = new List<string>();
		for (int open = condition.IndexOf('('); open > -1; open = condition.IndexOf('(', open + 1))
		{
			int close = Brackets.FindClosingParen(condition, open);
			if (close == -1 || CodeScanner.FollowsOperand(condition, open))
			{
				continue;
			}
			string inner = condition.Substring(open + 1, close - open - 1).Trim();
			foreach (string operatorText in new[] { "+=", "-=", "*=", "/=", "&=" })
			{
				int index = TextHelper.IndexOfToken(inner, operatorText, 0, false);
				string target = index > 0 ? inner.Substring(0, index).Trim() : "";
				if (target.Length > 0 && CodeScanner.OperandEnd(target, 0) == target.Length)
				{
					before.Add(inner);
					condition = condition.Substring(0, open + 1) + target + condition.Substring(close);
					break;
				}
			}
		}
		List<string> after = new List<string>();
		string rest = ExpressionRewriter.ExtractSideEffects(condition, before, after, false);
		if (before.Count == 0 || after.Count > 0)
		{
			return;
		}
		line = "";
		foreach (string statement in before)
		{
			line += indentation + statement + "\r\n";
		}
		line += indentation + VbKeywords.If + " " + rest.Trim() + " " + VbKeywords.Then;
	}
}
