using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Reads expressions in a line of code (C++ or VB) for the statement conversions: operand bounds,
/// top-level splits and replacements that skip string and character literals.
/// </summary>
internal static class CodeScanner
{
	/// <summary>
	/// The index of the last character before index that is not whitespace, or -1.
	/// </summary>
	public static int PreviousCodeIndex(string text, int index)
	{
		int i = index - 1;
		while (i >= 0 && char.IsWhiteSpace(text[i]))
		{
			i--;
		}
		return i;
	}

	/// <summary>
	/// The index of the first character at or after index that is not whitespace (text.Length when none).
	/// </summary>
	public static int NextCodeIndex(string text, int index)
	{
		int i = index;
		while (i < text.Length && char.IsWhiteSpace(text[i]))
		{
			i++;
		}
		return i;
	}

	/// <summary>
	/// The word that ends right before index (after skipping whitespace), or "".
	/// </summary>
	public static string PreviousWord(string text, int index)
	{
		int end = PreviousCodeIndex(text, index) + 1;
		int start = end;
		while (start > 0 && Identifiers.IsIdentifierChar(text[start - 1]))
		{
			start--;
		}
		return text.Substring(start, end - start);
	}

	/// <summary>
	/// Whether the code before index ends an operand (an identifier, a number, a literal or a closing bracket),
	/// so that an operator at index is binary. Keywords that start an expression do not end an operand.
	/// </summary>
	public static bool FollowsOperand(string text, int index)
	{
		int previous = PreviousCodeIndex(text, index);
		if (previous < 0)
		{
			return false;
		}
		char c = text[previous];
		if (c == ')' || c == ']' || c == '"' || c == '\'')
		{
			return true;
		}
		if (!Identifiers.IsIdentifierChar(c))
		{
			return false;
		}
		string word = PreviousWord(text, index);
		switch (word)
		{
			case "return":
			case "Return":
			case "throw":
			case "Throw":
			case "case":
			case "Case":
			case "If":
			case "ElseIf":
			case "While":
			case "Until":
			case "Not":
			case "And":
			case "Or":
			case "AndAlso":
			case "OrElse":
			case "Xor":
			case "Mod":
			case "Is":
			case "IsNot":
			case "New":
			case "AddressOf":
			case "To":
			case "Step":
			case "Then":
				return false;
		}
		return true;
	}

	/// <summary>
	/// The end (exclusive) of the operand that starts at index: prefix operators, then a literal, an identifier chain
	/// or a bracketed group, with its member accesses, calls and indexes.
	/// </summary>
	public static int OperandEnd(string text, int index)
	{
		int i = NextCodeIndex(text, index);
		while (i < text.Length && (text[i] == '-' || text[i] == '+' || text[i] == '!' || text[i] == '~' || text[i] == '*' || text[i] == '&'))
		{
			i = NextCodeIndex(text, i + 1);
		}
		foreach (string prefix in new[] { "Not ", "New ", "AddressOf " })
		{
			if (string.CompareOrdinal(text, i, prefix, 0, prefix.Length) == 0)
			{
				return OperandEnd(text, i + prefix.Length);
			}
		}
		if (i >= text.Length)
		{
			return i;
		}
		int literalEnd = TextHelper.SkipNonCode(text, i);
		if (literalEnd != i && (text[i] == '"' || text[i] == '\''))
		{
			i = literalEnd;
			if (i < text.Length && text[i] == 'c' && (i + 1 >= text.Length || !Identifiers.IsIdentifierChar(text[i + 1])))
			{
				i++;
			}
		}
		else if (text[i] == '(' || text[i] == '[' || text[i] == '{')
		{
			int close = Brackets.FindClosingParen(text, i);
			if (close == -1)
			{
				return text.Length;
			}
			i = close + 1;
		}
		else if (Identifiers.IsIdentifierChar(text[i]) || text[i] == '.')
		{
			i++;
			while (i < text.Length && (Identifiers.IsIdentifierChar(text[i]) || text[i] == '.' && (i + 1 >= text.Length || !char.IsDigit(text[i - 1]) || char.IsDigit(text[i + 1]))))
			{
				i++;
			}
		}
		else
		{
			return i;
		}
		while (i < text.Length)
		{
			int next = i;
			if (text[next] == '(' || text[next] == '[')
			{
				int close = Brackets.FindClosingParen(text, next);
				if (close == -1)
				{
					return text.Length;
				}
				i = close + 1;
			}
			else if (text[next] == '.' && next + 1 < text.Length && (Identifiers.IsIdentifierChar(text[next + 1]) || text[next + 1] == '~'))
			{
				i = next + 2;
				while (i < text.Length && Identifiers.IsIdentifierChar(text[i]))
				{
					i++;
				}
			}
			else if (next + 1 < text.Length && (text[next] == ':' && text[next + 1] == ':' || text[next] == '-' && text[next + 1] == '>'))
			{
				i = next + 2;
				while (i < text.Length && (Identifiers.IsIdentifierChar(text[i]) || text[i] == '~'))
				{
					i++;
				}
			}
			else
			{
				break;
			}
		}
		return i;
	}

	/// <summary>
	/// The start of the operand that ends (exclusive) at end: an identifier chain with its member accesses, calls
	/// and indexes, a bracketed group or a literal.
	/// </summary>
	public static int OperandStart(string text, int end)
	{
		int i = PreviousCodeIndex(text, end);
		while (i >= 0)
		{
			char c = text[i];
			if (c == ')' || c == ']' || c == '}')
			{
				int open = Brackets.FindOpeningBracket(text, i);
				if (open == -1)
				{
					return i + 1;
				}
				i = open - 1;
				if (i >= 0 && (Identifiers.IsIdentifierChar(text[i]) || text[i] == ')' || text[i] == ']'))
				{
					continue;
				}
				return open;
			}
			if (c == '"')
			{
				int start = text.LastIndexOf('"', Math.Max(i - 1, 0));
				while (start > 0 && text[start - 1] == '"')
				{
					start = text.LastIndexOf('"', Math.Max(start - 2, 0));
				}
				return Math.Max(start, 0);
			}
			if (c == 'c' && i > 0 && text[i - 1] == '"')
			{
				i--;
				continue;
			}
			if (Identifiers.IsIdentifierChar(c))
			{
				while (i > 0 && Identifiers.IsIdentifierChar(text[i - 1]))
				{
					i--;
				}
				if (i > 1 && text[i - 1] == '.' && (Identifiers.IsIdentifierChar(text[i - 2]) || text[i - 2] == ')' || text[i - 2] == ']'))
				{
					i -= 2;
					continue;
				}
				if (i > 2 && text[i - 1] == ':' && text[i - 2] == ':')
				{
					i -= 3;
					continue;
				}
				return i;
			}
			return i + 1;
		}
		return 0;
	}

	/// <summary>
	/// The indexes of the characters that stand outside literals, comments and brackets (brackets themselves left out).
	/// </summary>
	public static IEnumerable<int> TopLevelIndexes(string text)
	{
		int depth = 0;
		for (int i = 0; i < text.Length; i++)
		{
			int end = TextHelper.SkipNonCode(text, i);
			if (end != i)
			{
				i = end - 1;
				continue;
			}
			char c = text[i];
			if (c == '(' || c == '[' || c == '{')
			{
				depth++;
			}
			else if ((c == ')' || c == ']' || c == '}') && depth > 0)
			{
				depth--;
			}
			else if (depth == 0)
			{
				yield return i;
			}
		}
	}

	/// <summary>
	/// Splits the text at each occurrence of the separator that stands outside literals and brackets.
	/// </summary>
	public static List<string> SplitTopLevel(string text, string separator)
	{
		List<string> parts = new List<string>();
		int partStart = 0;
		foreach (int i in TopLevelIndexes(text))
		{
			if (i >= partStart && string.CompareOrdinal(text, i, separator, 0, separator.Length) == 0)
			{
				parts.Add(text.Substring(partStart, i - partStart));
				partStart = i + separator.Length;
			}
		}
		parts.Add(text.Substring(partStart));
		return parts;
	}

	/// <summary>
	/// The indexes of the top-level assignment operators '=' (not '==', '!=', '&lt;=', '&gt;=') outside literals and brackets.
	/// </summary>
	public static List<int> TopLevelAssignments(string text)
	{
		List<int> found = new List<int>();
		foreach (int i in TopLevelIndexes(text))
		{
			if (text[i] == '=' && (i + 1 == text.Length || text[i + 1] != '=') && (i == 0 || "=!<>".IndexOf(text[i - 1]) == -1))
			{
				found.Add(i);
			}
		}
		return found;
	}

	/// <summary>
	/// Whether the parentheses that open at the start of the text close at its end.
	/// </summary>
	public static bool IsEnclosedInParentheses(string text)
	{
		text = text.Trim();
		return text.Length > 1 && text[0] == '(' && Brackets.FindClosingParen(text, 0) == text.Length - 1;
	}

	/// <summary>
	/// The text without one pair of enclosing parentheses.
	/// </summary>
	public static string StripParentheses(string text)
	{
		text = text.Trim();
		return IsEnclosedInParentheses(text) ? text.Substring(1, text.Length - 2).Trim() : text;
	}

	/// <summary>
	/// Applies the replacement to each piece of code between the literals of the line; the literals stay as they are.
	/// </summary>
	public static string MapCode(string text, Func<string, string> map)
	{
		StringBuilder result = new StringBuilder(text.Length);
		int codeStart = 0;
		for (int i = 0; i < text.Length; i++)
		{
			int end = TextHelper.SkipNonCode(text, i);
			if (end != i)
			{
				result.Append(map(text.Substring(codeStart, i - codeStart)));
				result.Append(text, i, end - i);
				codeStart = end;
				i = end - 1;
			}
		}
		result.Append(map(text.Substring(codeStart)));
		return result.ToString();
	}

	/// <summary>
	/// Whether the text is an integer literal.
	/// </summary>
	public static bool IsIntegerLiteral(string text)
	{
		text = text.Trim();
		if (text.Length == 0)
		{
			return false;
		}
		foreach (char c in text)
		{
			if (!char.IsDigit(c))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The first word of the code of the line (after its indentation).
	/// </summary>
	public static string FirstWord(string text)
	{
		return Identifiers.ReadIdentifier(text, 0);
	}
}
