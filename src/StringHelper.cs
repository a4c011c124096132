using System;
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

	public static int IndexOfOrdinal(string text, string value)
	{
		return text.IndexOf(value, StringComparison.Ordinal);
	}

	public static bool StartsWithOrdinal(string text, string value)
	{
		return text.StartsWith(value, StringComparison.Ordinal);
	}

	public static bool EndsWithOrdinal(string text, string value)
	{
		return text.EndsWith(value, StringComparison.Ordinal);
	}

	/// <summary>
	/// Whether the last character before any trailing whitespace is the given one.
	/// </summary>
	public static bool EndsWithChar(string text, char c)
	{
		string trimmed = text.TrimEnd();
		return trimmed.Length > 0 && trimmed[trimmed.Length - 1] == c;
	}

	/// <summary>
	/// Replaces the given range of the text.
	/// </summary>
	public static string Splice(string text, int start, int length, string replacement)
	{
		return text.Substring(0, start) + replacement + text.Substring(start + length);
	}
}
