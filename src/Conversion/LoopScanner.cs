using System;
using System.Collections.Generic;

/// <summary>
/// Finds the ends of VB loops in the converted lines.
/// </summary>
internal static class LoopScanner
{
	/// <summary>
	/// The index of the "Loop While" line that ends the Do loop starting at doIndex (nested Do loops are skipped),
	/// or -1 when that loop ends otherwise or not at all.
	/// </summary>
	public static int FindLoopEnd(List<string> lines, int doIndex)
	{
		int depth = 0;
		for (int i = doIndex + 1; i < lines.Count; i++)
		{
			string code = lines[i].Trim();
			if (code == "Do" || code.StartsWith("Do ", StringComparison.Ordinal))
			{
				depth++;
			}
			else if (code == "Loop" || code.StartsWith("Loop ", StringComparison.Ordinal))
			{
				if (depth == 0)
				{
					return code.StartsWith("Loop While ", StringComparison.Ordinal) ? i : -1;
				}
				depth--;
			}
		}
		return -1;
	}
}
