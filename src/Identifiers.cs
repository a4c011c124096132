/// <summary>
/// Reading and checking identifiers.
/// </summary>
internal static class Identifiers
{
	public static bool IsIdentifierChar(char c)
	{
		return char.IsLetterOrDigit(c) || c == '_';
	}

	/// <summary>
	/// The identifier at the index, after any whitespace; "" when none starts there.
	/// </summary>
	public static string ReadIdentifier(string text, int index)
	{
		while (index < text.Length && char.IsWhiteSpace(text[index]))
		{
			index++;
		}
		int start = index;
		while (index < text.Length && IsIdentifierChar(text[index]))
		{
			index++;
		}
		return start < text.Length && char.IsDigit(text[start]) ? "" : text.Substring(start, index - start);
	}

	public static bool IsIdentifier(string text)
	{
		return text.Length > 0 && ReadIdentifier(text, 0) == text;
	}

	/// <summary>
	/// A segment of a name qualified with "::" or "."; a negative index counts from the end.
	/// </summary>
	public static string GetLastSegment(string qualifiedName, int index)
	{
		string[] segments = qualifiedName.Replace("::", ".").Split('.');
		if (index < 0)
		{
			index += segments.Length;
		}
		return index >= 0 && index < segments.Length ? segments[index] : "";
	}
}
