using System.Collections.Generic;

/// <summary>
/// Bracket matching that skips literals and comments.
/// </summary>
internal static class Brackets
{
	/// <summary>
	/// The index of the bracket that closes the one at openIndex ('(', '[', '{' or '&lt;'), or -1.
	/// </summary>
	public static int FindClosingParen(string text, int openIndex)
	{
		char open = text[openIndex];
		char close = open == '(' ? ')' : open == '[' ? ']' : open == '{' ? '}' : '>';
		int depth = 0;
		for (int i = openIndex; i < text.Length; i++)
		{
			int end = TextHelper.SkipNonCode(text, i);
			if (end != i)
			{
				i = end - 1;
			}
			else if (text[i] == open)
			{
				depth++;
			}
			else if (text[i] == close && --depth == 0)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// The text inside the brackets that open at openIndex (to the end of the text when they are not closed).
	/// </summary>
	public static string GetParenthesizedText(string text, int openIndex)
	{
		int closeIndex = FindClosingParen(text, openIndex);
		return closeIndex == -1 ? text.Substring(openIndex + 1) : text.Substring(openIndex + 1, closeIndex - openIndex - 1);
	}

	/// <summary>
	/// The index of the bracket that opens the one that closes at closeIndex, or -1. Literals are skipped.
	/// </summary>
	public static int FindOpeningBracket(string text, int closeIndex)
	{
		char close = text[closeIndex];
		char open = close == ')' ? '(' : close == ']' ? '[' : '{';
		int depth = 0;
		int opening = -1;
		List<int> stack = new List<int>();
		for (int i = 0; i <= closeIndex; i++)
		{
			int end = TextHelper.SkipNonCode(text, i);
			if (end != i)
			{
				i = end - 1;
				continue;
			}
			if (text[i] == open)
			{
				stack.Add(i);
				depth++;
			}
			else if (text[i] == close && depth > 0)
			{
				depth--;
				opening = stack[stack.Count - 1];
				stack.RemoveAt(stack.Count - 1);
				if (i == closeIndex)
				{
					return opening;
				}
			}
		}
		return -1;
	}
}
