using System;

/// <summary>
/// Comment markers and the splitting of a line's trailing comment.
/// </summary>
internal static class Comments
{
	public const string VbMarker = "'";
	public const string CppMarker = "//";

	/// <summary>
	/// The line as a VB comment, its indentation kept.
	/// </summary>
	public static string CommentOut(string line)
	{
		return TextHelper.GetIndentation(line) + VbMarker + line.Trim();
	}

	/// <summary>
	/// Takes the comment off the line (a C++ // or /* */ comment, or a VB comment) and returns its text.
	/// A line that is only a comment keeps its indentation.
	/// </summary>
	public static void SplitComment(ref string line, out string comment)
	{
		comment = "";
		for (int i = 0; i < line.Length; i++)
		{
			int end = TextHelper.SkipNonCode(line, i);
			int markerLength;
			// Skipped as code: positions that SkipNonCode does not move past, string literals, and
			// a span of 3 to 12 characters that starts and ends with a single quote, which is
			// taken as a character literal rather than a VB comment.
			if (end == i || line[i] == '"' || line[i] == '\'' && end - i >= 3 && end - i <= 12 && line[end - 1] == '\'')
			{
				// i lands on the last skipped character, so the loop's increment resumes right
				// after the span. Math.Max keeps i from moving back.
				i = Math.Max(i, end - 1);
				continue;
			}
			markerLength = line[i] == '\'' ? 1 : 2;
			string text = line.Substring(i + markerLength, end - i - markerLength);
			if (markerLength == 2 && line[i + 1] == '*' && text.EndsWith("*/"))
			{
				text = text.Substring(0, text.Length - 2);
			}
			// Several comments on one line are joined with a space.
			comment = comment.Length > 0 ? comment + " " + text.Trim() : text;
			string code = line.Substring(0, i).TrimEnd();
			string rest = line.Substring(end).Trim();
			// A line that holds only a comment keeps just its indentation.
			if (code.Trim().Length == 0 && rest.Length == 0)
			{
				line = TextHelper.GetIndentation(line);
				return;
			}
			// A comment before code, such as a leading block comment: the code after it moves up
			// to the indentation, and scanning resumes at its first character.
			if (code.Trim().Length == 0)
			{
				code = TextHelper.GetIndentation(line);
				line = code + rest;
				i = code.Length - 1;
				continue;
			}
			// The code and the rest are joined by one space. Scanning resumes at code.Length, the
			// joining space or the end of the line.
			line = rest.Length > 0 ? code + " " + rest : code;
			i = code.Length;
		}
	}
}

/// <summary>
/// Formats a whole-line VB comment in the final pass.
/// </summary>
internal static class CommentFormatter
{
	/// <summary>
	/// "	 ' text" becomes "	' text"; a C++ documentation comment (///) becomes a VB one (''').
	/// </summary>
	public static void Convert(ref string line, ref string comment)
	{
		string indentation = TextHelper.GetIndentation(line);
		string text = line.Substring(indentation.Length);
		// One trailing space goes, so "\t ' text" becomes "\t' text".
		if (indentation.EndsWith(" "))
		{
			indentation = indentation.Substring(0, indentation.Length - 1);
		}
		// The // became ' and the third slash remains: "'/ Summary" becomes "''' Summary".
		if (text.StartsWith(Comments.VbMarker + "/"))
		{
			text = Comments.VbMarker + Comments.VbMarker + Comments.VbMarker + text.Substring(2);
		}
		line = TextHelper.NormalizeIndentation(indentation + text);
	}
}
