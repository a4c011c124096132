using System.Collections.Generic;

/// <summary>
/// Searches over the lines of the code being converted.
/// </summary>
internal static partial class LineSearch
{
	/// <summary>
	/// The index of the first line at or after start that holds code (skipping comment-only lines when skipComments), or -1.
	/// </summary>
	public static int NextCodeLine(List<string> lines, int start, bool skipComments)
	{
		for (int i = start; i < lines.Count; i++)
		{
			string line = lines[i].Trim();
			if (line.Length == 0 || line == "ignore")
			{
				continue;
			}
			if (skipComments && (line.StartsWith(Comments.CppMarker) || line.StartsWith(Comments.VbMarker) || line.StartsWith("/*")))
			{
				continue;
			}
			return i;
		}
		return -1;
	}

	/// <summary>
	/// Whether the line after a closing brace is a converted (VB) comment that belongs to the block: indented deeper than the brace.
	/// </summary>
	public static bool TryGetAttachedLine(List<string> lines, int braceIndex, out int attachedIndex)
	{
		attachedIndex = braceIndex + 1;
		if (attachedIndex >= lines.Count)
		{
			return false;
		}
		string line = lines[attachedIndex];
		return line.Trim().StartsWith(Comments.VbMarker) && TextHelper.GetIndentation(line).Length > TextHelper.GetIndentation(lines[braceIndex]).Length;
	}

}
