using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using CPlusPlusToVBConverter.NET;
using ConverterInfo = Converter.ConverterInfo;

/// <summary>
/// Types defined inside a method body, which VB does not allow there: their lines are deferred to after the method,
/// where they are converted as a nested type that is private to the enclosing type.
/// </summary>
internal static class DeferredLines
{
	/// <summary>
	/// The names of the local types moved out of their method, whose headers are still to be written.
	/// </summary>
	private static readonly HashSet<string> MovedTypes = new HashSet<string>(StringComparer.Ordinal);

	/// <summary>
	/// A type definition inside a method ("struct Local { ... };") moves, with its body, to after the closing brace of
	/// the method; the line is left empty.
	/// </summary>
	public static void Prepare(ref string line, List<string> lines, int index, ref int insertIndex, ConverterInfo info, StringBuilder result)
	{
		if (!info.InsideMethod || !LineClassifier.TryParseTypeHeader(line.Trim(), out string keyword, out string name, out _, out string afterName) || name.Length == 0)
		{
			return;
		}
		int open = LineSearch.NextCodeLine(lines, index + 1, true);
		if (open == -1 || lines[open].Trim() != "{")
		{
			return;
		}
		int close = BlockScanner.FindClosingBrace(lines, open);
		int openBlocks = 0;
		foreach (Block block in info.Blocks)
		{
			openBlocks++;
			if (block.Kind == BlockKind.SubBlock || block.Kind == BlockKind.FunctionBlock || block.Kind == BlockKind.OperatorBlock || block.Kind == BlockKind.PropertyBlock)
			{
				break;
			}
		}
		if (close == -1 || openBlocks == 0)
		{
			return;
		}
		int methodEnd = -1;
		int depth = openBlocks;
		for (int i = close + 1; i < lines.Count; i++)
		{
			string code = lines[i];
			Comments.SplitComment(ref code, out _);
			code = code.Trim();
			if (code == "{")
			{
				depth++;
			}
			else if (code.StartsWith("}") && !code.StartsWith("} while") && !code.StartsWith("}while"))
			{
				depth--;
				if (depth == 0)
				{
					methodEnd = i;
					break;
				}
			}
		}
		if (methodEnd == -1)
		{
			return;
		}
		List<string> moved = new List<string>();
		moved.Add(line);
		for (int i = index + 1; i <= close; i++)
		{
			moved.Add(lines[i]);
		}
		lines.InsertRange(methodEnd + 1, moved);
		for (int i = index + 1; i <= close; i++)
		{
			lines[i] = "ignore";
		}
		line = "";
		MovedTypes.Add(name);
	}

	/// <summary>
	/// Writes the header of a moved local type as a private nested type; false for every other line.
	/// </summary>
	public static bool TryAppend(ref string line, StringBuilder output, ConverterInfo info)
	{
		if (MovedTypes.Count == 0)
		{
			return false;
		}
		Match header = Regex.Match(line, @"^(?<indentation>\s*)(?<access>(Public|Private|Protected|Friend)\s+)?(?<rest>((MustInherit|NotInheritable)\s+)?(Class|Structure|Enum)\s+(?<name>\w+).*)$");
		bool isEnum = header.Success && header.Groups["rest"].Value.StartsWith("Enum");
		if (!header.Success || TypeScope.Current.TypeDepth < (isEnum ? 1 : 2) || !MovedTypes.Remove(header.Groups["name"].Value))
		{
			return false;
		}
		line = header.Groups["indentation"].Value + VbKeywords.Private + " " + header.Groups["rest"].Value;
		output.Append((output.Length > 0 ? "\r\n\r\n" : "") + line);
		return true;
	}
}
