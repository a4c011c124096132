using System.Text;

/// <summary>
/// Ordinal string operations.
/// </summary>
internal static class StringHelper
{
	public static string RemoveWhitespace(string text)
	{
		StringBuilder result = new StringBuilder(text.Length);
		foreach (char c in text)
		{
			if (!char.IsWhiteSpace(c))
			{
				result.Append(c);
			}
		}
		return result.ToString();
	}

	public static bool StartsWithChar(string text, char c)
	{
		return text.Length > 0 && text[0] == c;
	}
}
