using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Control statements in the C++ lines: which statement a line starts, the braces that VB needs for its
/// blocks, switch fall-through and goto labels.
/// </summary>
internal static class Statements
{
	/// <summary>
	/// Marks a converted label that ConvertLabel puts back into the lines; StatementConverter.ClassifyBraceLine
	/// writes it out as it is.
	/// </summary>
	internal const string ConvertedLabelPrefix = "ConverterLabel ";

	/// <summary>
	/// Upper bound on the lines StatementEnd scans for the end of a plain statement. When no line
	/// within it ends one, the statement is taken to be its first line alone.
	/// </summary>
	private const int MaximumStatementLines = 200;

	/// <summary>
	/// Compared ordinally, so case matters: "NOTHING" or "THIS" does not count.
	/// </summary>
	private static readonly HashSet<string> ReferenceOperands = new HashSet<string>(StringComparer.Ordinal) { "NULL", "nullptr", "Nothing", "Me", "this", "MyBase" };

	public static bool IsIf(string line)
	{
		return StartsWithKeywordAndParenthesis(line.TrimStart(), CppKeywords.If);
	}

	public static bool IsElseIf(string line)
	{
		string code = line.TrimStart();
		return TextHelper.StartsWithToken(code, 0, CppKeywords.Else, false, true, true) && StartsWithKeywordAndParenthesis(code.Substring(CppKeywords.Else.Length).TrimStart(), CppKeywords.If);
	}

	public static bool IsFor(string line)
	{
		string code = line.TrimStart();
		if (!TextHelper.StartsWithToken(code, 0, "for", false, true, true))
		{
			return false;
		}
		// 3 is the length of "for". The "for each (" form counts as a for loop too.
		string rest = code.Substring(3).TrimStart();
		return rest.StartsWith("(", StringComparison.Ordinal) || StartsWithKeywordAndParenthesis(rest, "each");
	}

	/// <summary>
	/// Whether the line starts a while loop (isWhile) or ends a do-while loop ("} while (c)", isDoWhileEnd).
	/// </summary>
	public static bool IsWhile(string line, out bool isWhile, out bool isDoWhileEnd)
	{
		string code = line.TrimStart();
		isWhile = StartsWithKeywordAndParenthesis(code, CppKeywords.While);
		// A "}" before the while marks the end of a do loop, not a new loop, so StatementEnd does
		// not brace it as one.
		isDoWhileEnd = code.StartsWith("}", StringComparison.Ordinal) && StartsWithKeywordAndParenthesis(code.Substring(1).TrimStart(), CppKeywords.While);
		return isWhile || isDoWhileEnd;
	}

	private static bool StartsWithKeywordAndParenthesis(string code, string keyword)
	{
		return TextHelper.StartsWithToken(code, 0, keyword, false, true, true) && code.Substring(keyword.Length).TrimStart().StartsWith("(", StringComparison.Ordinal);
	}

	/// <summary>
	/// Puts braces around the body of the if, for, while, do (or lock) statement at the index when it is a single
	/// statement, so that the body becomes a block. For an if the bodies of its else-if and else branches are braced
	/// too; for a do loop the closing brace joins the "while (c);" line.
	/// </summary>
	public static void AddBraces(List<string> lines, int index)
	{
		// StatementEnd braces the bodies as a side effect; its returned index is not needed here.
		if (CodeScanner.FirstWord(CodeOf(lines[index])) == "do")
		{
			BraceDoBody(lines, index);
		}
		else
		{
			StatementEnd(lines, index);
		}
	}

	/// <summary>
	/// The code of the line without its comment, trimmed.
	/// </summary>
	private static string CodeOf(string line)
	{
		Comments.SplitComment(ref line, out _);
		return line.Trim();
	}

	/// <summary>
	/// Braces the body of the header at the index and returns the index of the body's last line.
	/// </summary>
	private static int BraceBody(List<string> lines, int headerIndex)
	{
		int next = LineSearch.NextCodeLine(lines, headerIndex + 1, true);
		// A header ending in ';' holds its whole statement on its own line, e.g. "while (p());".
		// It is then its own last line, unless a lone ';' follows as its body.
		bool hasEmptyBody = CodeOf(lines[headerIndex]).EndsWith(";", StringComparison.Ordinal);
		if (next == -1 || hasEmptyBody && lines[next].Trim() != ";")
		{
			return headerIndex;
		}
		if (lines[next].Trim().StartsWith("{", StringComparison.Ordinal))
		{
			int close = BlockScanner.FindClosingBrace(lines, next);
			// With no matching brace the opening line is taken as the end.
			return close == -1 ? next : close;
		}
		int end = StatementEnd(lines, next);
		string indentation = TextHelper.GetIndentation(lines[headerIndex]);
		// The closing brace goes in first so that end + 1 still points past the body; inserting
		// "{" then moves it down one. With next = 5 and end = 7 the body sits at 6 to 8 and the
		// "}" at 9, which is end + 2.
		lines.Insert(end + 1, indentation + "}");
		lines.Insert(next, indentation + "{");
		return end + 2;
	}

	/// <summary>
	/// The index of the last line of the statement that starts at the index (bracing the bodies it contains).
	/// </summary>
	private static int StatementEnd(List<string> lines, int start)
	{
		string code = CodeOf(lines[start]);
		string word = CodeScanner.FirstWord(code);
		if (code.StartsWith("{", StringComparison.Ordinal))
		{
			int close = BlockScanner.FindClosingBrace(lines, start);
			return close == -1 ? start : close;
		}
		if (IsIf(code))
		{
			int end = BraceBody(lines, start);
			// Follows the chain: each else branch is braced, an else-if goes on to the next
			// branch, and a plain else ends the statement.
			while (true)
			{
				int next = LineSearch.NextCodeLine(lines, end + 1, true);
				if (next == -1 || !TextHelper.StartsWithToken(CodeOf(lines[next]), 0, CppKeywords.Else, false, true, true))
				{
					return end;
				}
				end = BraceBody(lines, next);
				if (!IsElseIf(CodeOf(lines[next])))
				{
					return end;
				}
			}
		}
		// "} while (c)" ends a do loop and has no body to brace.
		if (IsFor(code) || IsWhile(code, out _, out _) && !code.StartsWith("}", StringComparison.Ordinal) || word == "lock")
		{
			return BraceBody(lines, start);
		}
		if (word == "do")
		{
			return BraceDoBody(lines, start);
		}
		if (word == "switch" || word == "try" || word == "__try")
		{
			int open = LineSearch.NextCodeLine(lines, start + 1, true);
			int end = open == -1 ? start : BlockScanner.FindClosingBrace(lines, open);
			end = end == -1 ? start : end;
			// Only try blocks go on into their catch, __except or __finally handlers; a switch
			// ends at the closing brace of its block.
			while (word != "switch")
			{
				int next = LineSearch.NextCodeLine(lines, end + 1, true);
				if (next == -1 || !TextHelper.StartsWithToken(CodeOf(lines[next]), 0, CppKeywords.Catch, false, true, true) && CodeScanner.FirstWord(CodeOf(lines[next])) != "__except" && CodeScanner.FirstWord(CodeOf(lines[next])) != "__finally")
				{
					break;
				}
				int handlerOpen = LineSearch.NextCodeLine(lines, next + 1, true);
				int close = handlerOpen == -1 ? -1 : BlockScanner.FindClosingBrace(lines, handlerOpen);
				if (close == -1)
				{
					break;
				}
				end = close;
			}
			return end;
		}
		// A plain statement ends at the first line ending in ';', '}' or ':' (a label); lines
		// marked "ignore" count as empty.
		for (int i = start; i < lines.Count && i < start + MaximumStatementLines; i++)
		{
			string statement = lines[i] == "ignore" ? "" : CodeOf(lines[i]);
			if (statement.EndsWith(";", StringComparison.Ordinal) || statement.EndsWith("}", StringComparison.Ordinal) || statement.EndsWith(":", StringComparison.Ordinal))
			{
				return i;
			}
		}
		return start;
	}

	/// <summary>
	/// Braces the body of the do loop at the index; the closing brace goes onto the "while (c);" line. Returns the
	/// index of that line.
	/// </summary>
	private static int BraceDoBody(List<string> lines, int doIndex)
	{
		int next = LineSearch.NextCodeLine(lines, doIndex + 1, true);
		if (next == -1)
		{
			return doIndex;
		}
		int close;
		if (lines[next].Trim().StartsWith("{", StringComparison.Ordinal))
		{
			close = BlockScanner.FindClosingBrace(lines, next);
			if (close == -1)
			{
				return next;
			}
		}
		else
		{
			int end = StatementEnd(lines, next);
			// Inserting "{" moves the statement down one line, so its last line is end + 1. No "}"
			// line is inserted; the brace goes in front of the while line instead.
			lines.Insert(next, TextHelper.GetIndentation(lines[doIndex]) + "{");
			close = end + 1;
			int whileIndex = LineSearch.NextCodeLine(lines, close + 1, true);
			if (whileIndex == -1)
			{
				return close;
			}
			// Gives "} while (c);", which IsWhile reports as a do-while end.
			lines[whileIndex] = TextHelper.GetIndentation(lines[doIndex]) + "} " + lines[whileIndex].Trim();
			return whileIndex;
		}
		if (CodeOf(lines[close]) == "}")
		{
			int whileIndex = LineSearch.NextCodeLine(lines, close + 1, true);
			if (whileIndex > -1 && IsWhile(CodeOf(lines[whileIndex]), out bool isWhile, out _) && isWhile)
			{
				lines[close] = TextHelper.GetIndentation(lines[close]) + "} " + lines[whileIndex].Trim();
				// The line is blanked with the "ignore" marker instead of removed so that the
				// indices the callers hold stay valid; StatementEnd and PreviousCodeLine skip it.
				lines[whileIndex] = "ignore";
			}
		}
		return close;
	}

	/// <summary>
	/// Whether the closing brace on the line ends its statement on the same line ("};"): then no declarator of a
	/// type that it closes follows on the next line.
	/// </summary>
	public static void CheckInlineStatement(ref string line, out bool isInline)
	{
		string code = line.Trim();
		// Normalizes "} ;" to "};".
		isInline = code.Length > 1 && code[0] == '}' && code.Substring(1).Trim() == ";";
		if (isInline)
		{
			line = TextHelper.GetIndentation(line) + "};";
		}
	}

	/// <summary>
	/// Whether the statements of the case before the case (or default) label at the index go on into it: the
	/// previous section is not empty and does not end with break, return, throw, continue or goto.
	/// </summary>
	public static bool HasFallThrough(string line, List<string> lines, int index)
	{
		int previous = PreviousCodeLine(lines, index - 1);
		if (previous == -1)
		{
			return false;
		}
		string code = CodeOf(lines[previous]);
		// After a closed block the line before its "}" decides. A block holding nothing ("{" right
		// above) does not fall through.
		if (code == "}" || code == "};")
		{
			previous = PreviousCodeLine(lines, previous - 1);
			if (previous == -1)
			{
				return false;
			}
			code = CodeOf(lines[previous]);
			if (code == "{")
			{
				return false;
			}
		}
		// The label is the first in the switch, or another label stands right above it and both
		// share the same statements.
		if (code == "{" || code.EndsWith(":", StringComparison.Ordinal) && !code.EndsWith("::", StringComparison.Ordinal))
		{
			return false;
		}
		switch (CodeScanner.FirstWord(code))
		{
			case "break":
			case "return":
			case "throw":
			case "continue":
			case "goto":
			case "exit":
				return false;
		}
		return true;
	}

	private static int PreviousCodeLine(List<string> lines, int start)
	{
		for (int i = start; i >= 0; i--)
		{
			string code = lines[i] == "ignore" ? "" : CodeOf(lines[i]);
			if (code.Length > 0)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// A goto label: VB writes it the same way. The label goes back into the lines, marked as converted, at the
	/// place of the C++ label (the caller drops the C++ line).
	/// </summary>
	public static void ConvertLabel(ref string line, List<string> lines, int index)
	{
		// "end: ;" and "end:" both give "end".
		string label = line.Trim().TrimEnd(';', ' ');
		if (label.EndsWith(":", StringComparison.Ordinal))
		{
			label = label.Substring(0, label.Length - 1).Trim();
		}
		string original = lines[index];
		// The comment of the C++ line moves to the inserted line, behind Comments.CppMarker.
		Comments.SplitComment(ref original, out string comment);
		line = TextHelper.GetIndentation(line) + label + ":";
		lines.Insert(index + 1, TextHelper.GetIndentation(line) + ConvertedLabelPrefix + label + ":" + (comment.Length > 0 ? " " + Comments.CppMarker + comment : ""));
	}

	/// <summary>
	/// Whether the comparison operator at the index has Nothing (NULL, nullptr) or Me as an operand: VB compares
	/// references with Is and IsNot.
	/// </summary>
	internal static bool ComparesReference(string line, int index, int operatorLength)
	{
		int leftStart = CodeScanner.OperandStart(line, index);
		string left = line.Substring(leftStart, index - leftStart).Trim();
		int rightEnd = CodeScanner.OperandEnd(line, index + operatorLength);
		string right = line.Substring(index + operatorLength, rightEnd - index - operatorLength).Trim();
		// Parentheses are stripped first, so "(NULL)" counts too.
		return ReferenceOperands.Contains(CodeScanner.StripParentheses(left)) || ReferenceOperands.Contains(CodeScanner.StripParentheses(right));
	}

	/// <summary>
	/// The bound moved by delta: "9" and -1 give "8", "n + 1" and -1 give "n", "n" and -1 give "n - 1".
	/// </summary>
	internal static string AdjustBound(string bound, int delta)
	{
		bound = bound.Trim();
		// A literal bound is folded: "-1" and +1 give "0".
		if (TryParseInteger(bound, out long value))
		{
			return (value + delta).ToString(CultureInfo.InvariantCulture);
		}
		// Scans right to left for the last top-level '+' or '-', skipping bracketed groups so that
		// "a[i + 1]" keeps its index. Index 0 is never taken as an operator, so a leading sign is
		// not.
		for (int i = bound.Length - 1; i > 0; i--)
		{
			char c = bound[i];
			if (c == ')' || c == ']')
			{
				i = Brackets.FindOpeningBracket(bound, i);
				// A group that reaches the start leaves the bound whole: "(n + 1)" and -1 give "(n
				// + 1) - 1".
				if (i <= 0)
				{
					break;
				}
				continue;
			}
			// Only a binary '+' or '-' qualifies; "++" and "--" are passed over.
			if ((c == '+' || c == '-') && CodeScanner.FollowsOperand(bound, i) && bound[i - 1] != c && (i + 1 >= bound.Length || bound[i + 1] != c))
			{
				if (TryParseInteger(bound.Substring(i + 1), out long term))
				{
					long total = (c == '+' ? term : -term) + delta;
					string head = bound.Substring(0, i).TrimEnd();
					// "n - 2" and +1 give "n - 1". A total of 0 drops the term, so "n + 1" and -1
					// give "n".
					return total == 0 ? head : head + (total > 0 ? " + " : " - ") + Math.Abs(total).ToString(CultureInfo.InvariantCulture);
				}
				// A term that is not an integer ends the scan: "n + m" and -1 give "n + m - 1".
				break;
			}
			if (c == '<' || c == '>' || c == '=' || c == '&' || c == '|' || c == '?')
			{
				// An appended term would bind to one side of this operator, so the whole bound is
				// parenthesized: "a ? b : c" and -1 give "(a ? b : c) - 1".
				bound = "(" + bound + ")";
				break;
			}
		}
		return bound + (delta < 0 ? " - " : " + ") + Math.Abs(delta).ToString(CultureInfo.InvariantCulture);
	}

	private static bool TryParseInteger(string text, out long value)
	{
		text = text.Trim();
		value = 0;
		if (text.StartsWith("-", StringComparison.Ordinal) && CodeScanner.IsIntegerLiteral(text.Substring(1)))
		{
			return long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value);
		}
		// long.TryParse with NumberStyles.None reads only plain digits. A suffix, a hex form or a
		// value beyond the range of long gives false, and the bound is then treated as an
		// expression.
		return CodeScanner.IsIntegerLiteral(text) && long.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out value);
	}
}
