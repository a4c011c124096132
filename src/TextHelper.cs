using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Token-aware string operations on C++ and VB code: searches and replacements skip string and
/// character literals and comments unless told otherwise.
/// </summary>
internal static class TextHelper
{
	/// <summary>
	/// The indentation of the line being converted.
	/// </summary>
	public static string CurrentIndentation = "";

	/// <summary>
	/// Returns the end (exclusive) of the string or character literal or the comment that starts at index,
	/// or index itself when code starts there. A quote that does not open a C++ character literal starts a VB comment.
	/// </summary>
	public static int SkipNonCode(string text, int index)
	{
		char c = text[index];
		if (c == '/' && index + 1 < text.Length)
		{
			if (text[index + 1] == '/')
			{
				return LineEnd(text, index);
			}
			if (text[index + 1] == '*')
			{
				int end = text.IndexOf("*/", index + 2, StringComparison.Ordinal);
				return end == -1 ? text.Length : end + 2;
			}
		}
		if (c == '"')
		{
			if (index > 0 && text[index - 1] == 'R')
			{
				int open = text.IndexOf('(', index);
				if (open > -1)
				{
					string terminator = ")" + text.Substring(index + 1, open - index - 1) + "\"";
					int end = text.IndexOf(terminator, open, StringComparison.Ordinal);
					return end == -1 ? text.Length : end + terminator.Length;
				}
			}
			for (int i = index + 1; i < text.Length; i++)
			{
				if (text[i] == '\\' && i + 1 < text.Length && text[i + 1] != '\r' && text[i + 1] != '\n')
				{
					i++;
				}
				else if (text[i] == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"')
					{
						i++;
					}
					else
					{
						return i + 1;
					}
				}
				else if (text[i] == '\n')
				{
					return i;
				}
			}
			return text.Length;
		}
		if (c == '\'')
		{
			int end = CharLiteralEnd(text, index);
			return end > -1 ? end : LineEnd(text, index);
		}
		return index;
	}

	private static int LineEnd(string text, int index)
	{
		int end = text.IndexOfAny(new[] { '\r', '\n' }, index);
		return end == -1 ? text.Length : end;
	}

	private static int CharLiteralEnd(string text, int index)
	{
		int i = index + 1;
		if (i < text.Length && text[i] == '\\')
		{
			i += 2;
			while (i < text.Length && i < index + 12 && text[i] != '\'')
			{
				i++;
			}
		}
		else if (i < text.Length && text[i] != '\'' && text[i] != '\n')
		{
			i++;
		}
		else
		{
			return -1;
		}
		return i < text.Length && text[i] == '\'' ? i + 1 : -1;
	}

	private static bool MatchesAt(string text, int index, string token, bool ignoreCase, bool wholeWord)
	{
		if (token.Length == 0 || index + token.Length > text.Length || string.Compare(text, index, token, 0, token.Length, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) != 0)
		{
			return false;
		}
		if (wholeWord)
		{
			if (Identifiers.IsIdentifierChar(token[0]) && index > 0 && Identifiers.IsIdentifierChar(text[index - 1]))
			{
				return false;
			}
			int after = index + token.Length;
			if (Identifiers.IsIdentifierChar(token[token.Length - 1]) && after < text.Length && Identifiers.IsIdentifierChar(text[after]))
			{
				return false;
			}
		}
		return true;
	}

	private static int Find(string text, string token, int start, bool ignoreCase, bool wholeWord, bool outsideLiterals)
	{
		for (int i = Math.Max(start, 0); i < text.Length; i++)
		{
			if (outsideLiterals)
			{
				int end = SkipNonCode(text, i);
				if (end != i)
				{
					i = end - 1;
					continue;
				}
			}
			if (MatchesAt(text, i, token, ignoreCase, wholeWord))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Whether the text has the token at index (after the leading whitespace when skipWhitespace), as a whole word when wholeWord.
	/// </summary>
	public static bool StartsWithToken(string text, int index, string token, bool skipWhitespace, bool caseSensitive, bool wholeWord)
	{
		if (skipWhitespace)
		{
			while (index < text.Length && char.IsWhiteSpace(text[index]))
			{
				index++;
			}
		}
		return MatchesAt(text, index, token, !caseSensitive, wholeWord);
	}

	public static bool StartsWithToken(string text, int index, char token, bool skipWhitespace)
	{
		return StartsWithToken(text, index, token.ToString(), skipWhitespace, true, false);
	}

	/// <summary>
	/// The index of the token outside literals and comments (as a whole word when wholeWord), or -1.
	/// </summary>
	public static int IndexOfToken(string text, string token, int start, bool wholeWord)
	{
		return Find(text, token, start, false, wholeWord, true);
	}

	public static int IndexOfTokenExact(string text, string token, int start, bool ignoreCase, bool wholeWord)
	{
		return Find(text, token, start, ignoreCase, wholeWord, true);
	}

	/// <summary>
	/// The index of the last occurrence of the text outside literals and comments that starts before the given index, or -1.
	/// </summary>
	public static int LastIndexOfCode(string text, string token, int before)
	{
		int last = -1;
		for (int i = Find(text, token, 0, false, false, true); i > -1 && i < before; i = Find(text, token, i + 1, false, false, true))
		{
			last = i;
		}
		return last;
	}

	/// <summary>
	/// The index of a preprocessor directive that opens a line, outside comments, or -1.
	/// </summary>
	public static int IndexOfDirective(string text, string directive, int start, bool wholeWord)
	{
		for (int i = Find(text, directive, start, false, wholeWord, true); i > -1; i = Find(text, directive, i + 1, false, wholeWord, true))
		{
			int lineStart = i;
			while (lineStart > 0 && (text[lineStart - 1] == ' ' || text[lineStart - 1] == '\t'))
			{
				lineStart--;
			}
			if (lineStart == 0 || text[lineStart - 1] == '\n' || text[lineStart - 1] == '\r')
			{
				return i;
			}
		}
		return -1;
	}

	public static string ReplaceText(string text, string oldText, string newText, bool replaceAll, bool ignoreCase, bool outsideLiterals)
	{
		return Replace(text, oldText, newText, replaceAll, ignoreCase, false, outsideLiterals);
	}

	/// <summary>
	/// Replaces the word (a whole word, case-sensitive): its first occurrence, or all when replaceAll.
	/// </summary>
	public static string ReplaceWord(string text, string oldText, string newText, bool replaceAll, bool outsideLiterals)
	{
		return Replace(text, oldText, newText, replaceAll, false, true, outsideLiterals);
	}

	private static string Replace(string text, string oldText, string newText, bool replaceAll, bool ignoreCase, bool wholeWord, bool outsideLiterals)
	{
		int index = Find(text, oldText, 0, ignoreCase, wholeWord, outsideLiterals);
		while (index > -1)
		{
			text = text.Substring(0, index) + newText + text.Substring(index + oldText.Length);
			if (!replaceAll)
			{
				break;
			}
			index = Find(text, oldText, index + newText.Length, ignoreCase, wholeWord, outsideLiterals);
		}
		return text;
	}

	public static string GetIndentation(string text)
	{
		int i = 0;
		while (i < text.Length && (text[i] == ' ' || text[i] == '\t'))
		{
			i++;
		}
		return text.Substring(0, i);
	}

	/// <summary>
	/// The indentation in tabs: every four leading spaces become a tab.
	/// </summary>
	public static string NormalizeIndentation(string text)
	{
		string indentation = GetIndentation(text);
		if (indentation.IndexOf(' ') == -1)
		{
			return text;
		}
		int columns = 0;
		foreach (char c in indentation)
		{
			columns = c == '\t' ? (columns / 4 + 1) * 4 : columns + 1;
		}
		return new string('\t', columns / 4) + new string(' ', columns % 4) + text.Substring(indentation.Length);
	}

	public static string[] SplitLines(string text)
	{
		return text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
	}

	/// <summary>
	/// Removes the last occurrence of the character.
	/// </summary>
	public static string RemoveLast(string text, char c)
	{
		int index = text.LastIndexOf(c);
		return index == -1 ? text : text.Remove(index, 1);
	}

	/// <summary>
	/// Splits at the separator where it stands outside brackets, literals and comments.
	/// </summary>
	public static string[] SplitTopLevel(string text, char separator, bool keepEmpty)
	{
		List<string> parts = new List<string>();
		Stack<char> open = new Stack<char>();
		int partStart = 0;
		for (int i = 0; i < text.Length; i++)
		{
			int end = SkipNonCode(text, i);
			if (end != i)
			{
				i = end - 1;
				continue;
			}
			char c = text[i];
			if (c == '(' || c == '[' || c == '{' || c == '<' && IsTemplateOpen(text, i))
			{
				open.Push(c);
			}
			else if (open.Count > 0 && (c == ')' && open.Peek() == '(' || c == ']' && open.Peek() == '[' || c == '}' && open.Peek() == '{' || c == '>' && open.Peek() == '<' && IsTemplateClose(text, i)))
			{
				open.Pop();
			}
			else if (c == separator && open.Count == 0)
			{
				parts.Add(text.Substring(partStart, i - partStart).Trim());
				partStart = i + 1;
			}
		}
		parts.Add(text.Substring(partStart).Trim());
		if (!keepEmpty)
		{
			parts.RemoveAll(part => part.Length == 0);
		}
		return parts.ToArray();
	}

	private static bool IsTemplateOpen(string text, int index)
	{
		return index > 0 && (Identifiers.IsIdentifierChar(text[index - 1]) || text[index - 1] == ' ') && text.IndexOf('>', index) > -1 && (index + 1 >= text.Length || text[index + 1] != '<' && text[index + 1] != '=');
	}

	private static bool IsTemplateClose(string text, int index)
	{
		return index + 1 >= text.Length || text[index + 1] != '=';
	}

	/// <summary>
	/// Collapses runs of spaces outside literals into one space (the indentation stays).
	/// </summary>
	public static void CollapseSpaces(ref string text)
	{
		string indentation = GetIndentation(text);
		StringBuilder result = new StringBuilder(indentation);
		for (int i = indentation.Length; i < text.Length; i++)
		{
			int end = SkipNonCode(text, i);
			if (end != i)
			{
				result.Append(text, i, end - i);
				i = end - 1;
			}
			else if (text[i] != ' ' || result.Length == 0 || result[result.Length - 1] != ' ')
			{
				result.Append(text[i]);
			}
		}
		text = result.ToString();
	}

	public static bool EqualsIgnoreCase(string first, string second)
	{
		return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// The first character at or after the index that is not whitespace, or '\0'.
	/// </summary>
	public static char NextNonWhitespaceChar(string text, int index)
	{
		for (int i = index; i < text.Length; i++)
		{
			if (!char.IsWhiteSpace(text[i]))
			{
				return text[i];
			}
		}
		return '\0';
	}
}
