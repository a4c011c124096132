using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Statements with side effects inside an expression (increments and decrements, assignments in a condition):
/// VB has no such expressions, so the side effects become statements of their own.
/// </summary>
internal static class ExpressionRewriter
{
	private static readonly HashSet<string> ControlWords = new HashSet<string>(StringComparer.Ordinal)
	{
		"If", "ElseIf", "Else", "While", "For", "Select", "Case", "Loop", "Do", "Catch", "SyncLock", "Throw", "throw", "GoTo"
	};

	/// <summary>
	/// An increment or decrement inside a statement ("a[i++] = x", "y = ++n") is taken out: pre-increments go before
	/// the statement, post-increments after it. The statements are put back into the lines to be converted
	/// (rewritten: the caller drops this line). Control statements and the end of a do-while loop are left alone.
	/// </summary>
	public static void TryRewrite(ref string line, StringBuilder output, List<string> lines, int index, bool closesDoWhile, out bool rewritten)
	{
		rewritten = false;
		if (closesDoWhile || line.IndexOf("++", StringComparison.Ordinal) == -1 && line.IndexOf("--", StringComparison.Ordinal) == -1)
		{
			return;
		}
		string code = line.Trim();
		string word = CodeScanner.FirstWord(code);
		if (ControlWords.Contains(word))
		{
			return;
		}
		List<string> before = new List<string>();
		List<string> after = new List<string>();
		string statement = ExtractSideEffects(code, before, after, false);
		if (before.Count + after.Count == 0 || CodeScanner.OperandEnd(statement, 0) == statement.Length && before.Count + after.Count == 1 || (word == "return" || word == VbKeywords.Return) && after.Count > 0)
		{
			return;
		}
		string indentation = TextHelper.GetIndentation(line);
		string original = lines[index];
		Comments.SplitComment(ref original, out string comment);
		List<string> statements = new List<string>();
		foreach (string step in before)
		{
			statements.Add(indentation + step + ";");
		}
		if (word == VbKeywords.Dim)
		{
			statements.Add(indentation + Expressions.ConvertWrittenCode(statement) + (comment.Length > 0 ? " " + Comments.VbMarker + comment : ""));
		}
		else
		{
			statements.Add(indentation + statement + ";" + (comment.Length > 0 ? " " + Comments.CppMarker + comment : ""));
		}
		foreach (string step in after)
		{
			statements.Add(indentation + step + ";");
		}
		lines.InsertRange(index + 1, statements);
		rewritten = true;
	}

	/// <summary>
	/// Takes the side effects out of the expression and returns what is left: "++x" adds "x += 1" to before and
	/// leaves x, "x++" adds "x += 1" to after; with hoistAssignments an assignment in parentheses ("(c = f())") goes
	/// to before and leaves "(c)".
	/// </summary>
	internal static string ExtractSideEffects(string expression, List<string> before, List<string> after, bool hoistAssignments)
	{
		if (hoistAssignments)
		{
			for (int open = expression.IndexOf('('); open > -1; open = expression.IndexOf('(', open + 1))
			{
				int close = Brackets.FindClosingParen(expression, open);
				if (close == -1 || CodeScanner.FollowsOperand(expression, open))
				{
					continue;
				}
				string inner = expression.Substring(open + 1, close - open - 1);
				List<int> assignments = CodeScanner.TopLevelAssignments(inner);
				if (assignments.Count != 1)
				{
					continue;
				}
				string target = inner.Substring(0, assignments[0]).Trim();
				if (target.Length == 0 || CodeScanner.OperandEnd(target, 0) != target.Length)
				{
					continue;
				}
				before.Add(inner.Trim());
				expression = expression.Substring(0, open + 1) + target + expression.Substring(close);
			}
		}
		while (true)
		{
			int plus = TextHelper.IndexOfToken(expression, "++", 0, false);
			int minus = TextHelper.IndexOfToken(expression, "--", 0, false);
			int index = plus == -1 ? minus : minus == -1 ? plus : Math.Min(plus, minus);
			if (index == -1)
			{
				return expression;
			}
			string step = expression[index] == '+' ? " += 1" : " -= 1";
			if (CodeScanner.FollowsOperand(expression, index))
			{
				int start = CodeScanner.OperandStart(expression, index);
				string target = expression.Substring(start, index - start).Trim();
				if (target.Length == 0)
				{
					return expression;
				}
				after.Add(target + step);
				expression = expression.Substring(0, start) + target + expression.Substring(index + 2);
			}
			else
			{
				int end = CodeScanner.OperandEnd(expression, index + 2);
				string target = expression.Substring(index + 2, end - index - 2).Trim();
				if (target.Length == 0)
				{
					return expression;
				}
				before.Add(target + step);
				expression = expression.Substring(0, index) + target + expression.Substring(end);
			}
		}
	}
}
