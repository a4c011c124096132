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
}
