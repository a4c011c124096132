/*
 * Shortens VB conversion calls within one line of text. Simplify first rewrites each two-argument
 * CType whose target is a key of Functions into that key's function. It then walks each function
 * in turn and strips the calls that IsRedundant judges needless. A CType rewritten in the first
 * loop can therefore be dropped in the second.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Conversions between types in the VB code.
/// </summary>
internal static class TypeConversions
{
	/// <summary>
	/// Matching is ordinal, so only exact-case type names in a CType are rewritten.
	/// </summary>
	private static readonly Dictionary<string, string> Functions = new Dictionary<string, string>(StringComparer.Ordinal)
	{
		{ "Integer", "CInt" }, { "UInteger", "CUInt" }, { "Short", "CShort" }, { "UShort", "CUShort" }, { "Long", "CLng" }, { "ULong", "CULng" },
		{ "Byte", "CByte" }, { "SByte", "CSByte" }, { "Single", "CSng" }, { "Double", "CDbl" }, { "Decimal", "CDec" }, { "Boolean", "CBool" },
		{ "String", "CStr" }, { "Char", "CChar" }, { "Object", "CObj" }, { "Date", "CDate" }
	};

	/// <summary>
	/// Final pass: redundant conversions go. "CType(x, Integer)" is "CInt(x)", a conversion of its own result
	/// ("CInt(CInt(x))") is done once, and a literal that already has the type ("CStr("a")", "CInt(5)") needs none.
	/// </summary>
	public static void Simplify(ref string line)
	{
		if (line.IndexOf('(') == -1)
		{
			return;
		}
		int index = TextHelper.IndexOfToken(line, "CType(", 0, true);
		while (index > -1)
		{
			int open = index + "CType".Length;
			int close = Brackets.FindClosingParen(line, open);
			// An unclosed CType yields no arguments, so the loop just moves on.
			string[] arguments = close == -1 ? new string[0] : TextHelper.SplitTopLevel(line.Substring(open + 1, close - open - 1), ',', false);
			if (arguments.Length == 2 && Functions.TryGetValue(arguments[1].Trim(), out string function))
			{
				line = line.Substring(0, index) + function + "(" + arguments[0].Trim() + ")" + line.Substring(close + 1);
			}
			// The search resumes just past the start of the replaced call, so a CType nested in
			// its first argument is still found.
			index = TextHelper.IndexOfToken(line, "CType(", index + 1, true);
		}
		foreach (string function in Functions.Values)
		{
			index = TextHelper.IndexOfToken(line, function + "(", 0, true);
			while (index > -1)
			{
				int open = index + function.Length;
				int close = Brackets.FindClosingParen(line, open);
				// A name preceded by '.' is a member call such as obj.CInt(x), not the conversion,
				// so it is skipped.
				if (close == -1 || index > 0 && line[index - 1] == '.')
				{
					index = TextHelper.IndexOfToken(line, function + "(", index + 1, true);
					continue;
				}
				string argument = line.Substring(open + 1, close - open - 1).Trim();
				if (IsRedundant(function, argument))
				{
					line = line.Substring(0, index) + argument + line.Substring(close + 1);
					// The search restarts at the same index because the inserted argument may
					// begin with the same function: CInt(CInt(x)) becomes CInt(x), which is
					// checked again.
					index = TextHelper.IndexOfToken(line, function + "(", index, true);
					continue;
				}
				index = TextHelper.IndexOfToken(line, function + "(", index + 1, true);
			}
		}
	}

	private static bool IsRedundant(string function, string argument)
	{
		// The closing parenthesis must be the argument's last character, so CInt(CInt(x) + 1) is
		// kept.
		if (argument.StartsWith(function + "(", StringComparison.Ordinal) && Brackets.FindClosingParen(argument, function.Length) == argument.Length - 1)
		{
			return true;
		}
		switch (function)
		{
			case "CStr":
				return argument.Length > 1 && argument[0] == '"' && argument[argument.Length - 1] == '"' && TextHelper.SkipNonCode(argument, 0) == argument.Length;
			case "CChar":
				return argument.Length > 3 && argument[0] == '"' && argument.EndsWith("\"c", StringComparison.Ordinal);
			case "CInt":
				// The length limit caps literals at nine digits; 999999999 still fits Integer.
				return CodeScanner.IsIntegerLiteral(argument) && argument.Length < 10;
			case "CBool":
				return argument == "True" || argument == "False";
		}
		return false;
	}
}
