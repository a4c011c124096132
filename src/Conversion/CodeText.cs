using System.Collections.Generic;

/// <summary>
/// Text searches the member definitions need and the shared helpers (TextHelper, Brackets, Identifiers) lack:
/// looking backwards from a position, and reading the qualifier in front of a name.
/// </summary>
internal static class CodeText
{
	/// <summary>
	/// The last character at or before the index that is not whitespace, or '\0'.
	/// </summary>
	public static char PreviousNonWhitespaceChar(string text, int index)
	{
		for (int i = System.Math.Min(index, text.Length - 1); i >= 0; i--)
		{
			if (!char.IsWhiteSpace(text[i]))
			{
				return text[i];
			}
		}
		return '\0';
	}

	/// <summary>
	/// Whether the token ends at endIndex (its last character stands there, or, when skipWhitespace, before the whitespace that ends there).
	/// </summary>
	public static bool EndsWithTokenAt(string text, int endIndex, string token, bool skipWhitespace, bool caseSensitive, bool wholeWord)
	{
		if (skipWhitespace)
		{
			while (endIndex >= 0 && endIndex < text.Length && char.IsWhiteSpace(text[endIndex]))
			{
				endIndex--;
			}
		}
		int start = endIndex - token.Length + 1;
		if (start < 0 || endIndex >= text.Length)
		{
			return false;
		}
		return TextHelper.StartsWithToken(text, start, token, false, caseSensitive, wholeWord);
	}

	/// <summary>
	/// The name qualified with '.' or "::" at the index, after any whitespace ("ns.Type" for "ns::Type").
	/// </summary>
	public static string ReadQualifiedIdentifier(string text, int index)
	{
		while (index < text.Length && char.IsWhiteSpace(text[index]))
		{
			index++;
		}
		string name = "";
		while (true)
		{
			string segment = Identifiers.ReadIdentifier(text, index);
			if (segment.Length == 0)
			{
				return name;
			}
			name += segment;
			index += segment.Length;
			if (index < text.Length && text[index] == '.')
			{
				index++;
			}
			else if (index + 1 < text.Length && text[index] == ':' && text[index + 1] == ':')
			{
				index += 2;
			}
			else
			{
				return name;
			}
			if (Identifiers.ReadIdentifier(text, index).Length == 0)
			{
				return name;
			}
			name += ".";
		}
	}

	/// <summary>
	/// The expression that qualifies the name at nameIndex, with its trailing '.' ("obj.", "Me.", "a(i).b."), or "" when none;
	/// start is where the qualifier begins (nameIndex when there is none).
	/// </summary>
	public static string ReadQualifier(string text, int nameIndex, out int start)
	{
		start = nameIndex;
		int i = nameIndex - 1;
		while (i >= 0 && char.IsWhiteSpace(text[i]))
		{
			i--;
		}
		if (i < 0 || text[i] != '.')
		{
			return "";
		}
		int qualifierStart = i;
		i--;
		while (i >= 0)
		{
			while (i >= 0 && char.IsWhiteSpace(text[i]))
			{
				i--;
			}
			if (i < 0)
			{
				break;
			}
			if (text[i] == ')' || text[i] == ']')
			{
				int open = text[i] == ')' ? Brackets.FindOpeningBracket(text, i) : text.LastIndexOf('[', i);
				if (open < 0)
				{
					break;
				}
				i = open - 1;
				while (i >= 0 && char.IsWhiteSpace(text[i]))
				{
					i--;
				}
				if (i < 0 || !Identifiers.IsIdentifierChar(text[i]))
				{
					qualifierStart = open;
					break;
				}
			}
			if (!Identifiers.IsIdentifierChar(text[i]))
			{
				break;
			}
			while (i >= 0 && Identifiers.IsIdentifierChar(text[i]))
			{
				i--;
			}
			qualifierStart = i + 1;
			int before = i;
			while (before >= 0 && char.IsWhiteSpace(text[before]))
			{
				before--;
			}
			if (before >= 0 && text[before] == '.')
			{
				i = before - 1;
			}
			else
			{
				break;
			}
		}
		start = qualifierStart;
		return text.Substring(qualifierStart, nameIndex - qualifierStart).Replace(" ", "");
	}
}
