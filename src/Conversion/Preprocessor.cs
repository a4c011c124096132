using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using CPlusToVBConverter;

/// <summary>
/// The steps over the whole C++ text before the line-by-line conversion: Preprocess (line joins, comments, directives,
/// #define macros and constants, globals), NormalizeSource (the line layout the main pass relies on) and the C++/CLI check.
/// </summary>
internal static partial class Preprocessor
{
	/// <summary>
	/// Prepares the C++ text of a snippet or of a file: backslash-continued lines joined, /* */ comments made // comments,
	/// the include guard and #pragma once removed, #pragma region made #Region; a file's own header (a name of headerFiles,
	/// e.g. FOO for foo.cpp with #include "foo.h") is embedded between original-file markers. The #define directives are
	/// recorded for the main pass (macroExpander, defineTracker) and their value constants for the DefineConstants module;
	/// all directives stay in the text. useGlobalsModule tells whether the code has free functions or global variables;
	/// lineCount is the number of lines of the source. (fullConversion concerns only the final pass.)
	/// </summary>
	public static string Preprocess(string source, out int lineCount, bool isSnippet, bool fullConversion, string fileName, string folder, ref bool useGlobalsModule, List<string> headerFiles, MacroExpander macroExpander, DefineTracker defineTracker)
	{
		App.IsSnippet = isSnippet;
		lineCount = TextHelper.SplitLines(source).Length;
		HelperCode.Reset();
		if (isSnippet)
		{
			ConversionFooter.Reset();
			GlobalsModule.ClearGlobalNames();
		}

		List<string> lines = PrepareLines(source);
		if (!isSnippet && headerFiles != null && headerFiles.Count > 0)
		{
			EmbedOwnHeader(lines, fileName, folder, headerFiles);
		}
		RecordDefines(lines, macroExpander, defineTracker);
		string text = string.Join("\r\n", lines);
		useGlobalsModule = HasGlobalMembers(NormalizeSource(text, isSnippet, fileName), isSnippet);
		return text;
	}

	/// <summary>
	/// Whether the code is C++/CLI (#using, ref/value/interface classes, gcnew, ^ handles); managedLine is the line that shows it.
	/// </summary>
	public static bool IsManagedCode(string content, out string managedLine)
	{
		foreach (string line in TextHelper.SplitLines(content))
		{
			string code = CodeOf(line);
			if (TextHelper.StartsWithToken(code, 0, "#using", true, true, false) || IsManagedCodeLine(code))
			{
				managedLine = line.Trim();
				return true;
			}
		}
		managedLine = "";
		return false;
	}

	private static bool IsManagedCodeLine(string code)
	{
		foreach (string word in new[] { "ref", "value", "interface" })
		{
			int index = TextHelper.IndexOfToken(code, word, 0, true);
			if (index > -1 && (TextHelper.StartsWithToken(code, index + word.Length, "class", true, true, true) || TextHelper.StartsWithToken(code, index + word.Length, "struct", true, true, true)))
			{
				return true;
			}
		}
		if (TextHelper.IndexOfToken(code, "gcnew", 0, true) > -1)
		{
			return true;
		}
		// A handle: "String^ s", "List<int^>", "f(Object^)"; an exclusive or has an operand after the ^.
		for (int index = TextHelper.IndexOfToken(code, "^", 0, false); index > 0; index = TextHelper.IndexOfToken(code, "^", index + 1, false))
		{
			if ((Identifiers.IsIdentifierChar(code[index - 1]) || code[index - 1] == '>') && index + 1 < code.Length && (code[index + 1] == ' ' && Identifiers.ReadIdentifier(code, index + 1).Length > 0 && LooksLikeDeclaration(code, index) || code[index + 1] == '>' || code[index + 1] == ')' || code[index + 1] == ',' || code[index + 1] == '%'))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Whether "Type^ name" at the ^ is followed by what ends a declarator (;, =, ), comma or end of line).
	/// </summary>
	private static bool LooksLikeDeclaration(string code, int caretIndex)
	{
		string name = Identifiers.ReadIdentifier(code, caretIndex + 1);
		int after = code.IndexOf(name, caretIndex + 1, StringComparison.Ordinal) + name.Length;
		char next = TextHelper.NextNonWhitespaceChar(code, after);
		return next == ';' || next == '=' || next == ')' || next == ',' || next == '\0';
	}

	/// <summary>
	/// The code of a line without its comment.
	/// </summary>
	private static string CodeOf(string line)
	{
		for (int i = 0; i < line.Length; i++)
		{
			int end = TextHelper.SkipNonCode(line, i);
			if (end != i && line[i] == '/')
			{
				return line.Substring(0, i);
			}
			i = Math.Max(i, end - 1);
		}
		return line;
	}

	/// <summary>
	/// The text as lines, with continued lines joined, comments in // form, the include guard, #pragma once and
	/// #pragma hdrstop removed and #pragma region/endregion made #Region/#End Region.
	/// </summary>
	private static List<string> PrepareLines(string source)
	{
		List<string> lines = JoinContinuedLines(TextHelper.SplitLines(source));
		lines = new List<string>(TextHelper.SplitLines(ConvertBlockComments(string.Join("\n", lines))));
		RemoveIncludeGuard(lines);
		for (int i = lines.Count - 1; i >= 0; i--)
		{
			string directive = lines[i].Trim();
			if (!directive.StartsWith("#") || Identifiers.ReadIdentifier(directive, 1) != "pragma")
			{
				continue;
			}
			string pragma = Identifiers.ReadIdentifier(directive, directive.IndexOf("pragma") + "pragma".Length);
			string argument = directive.Substring(directive.IndexOf(pragma, directive.IndexOf("pragma") + "pragma".Length) + pragma.Length).Trim();
			if (pragma == "once" || pragma == "hdrstop")
			{
				lines.RemoveAt(i);
			}
			else if (pragma == "region")
			{
				lines[i] = TextHelper.GetIndentation(lines[i]) + "#Region \"" + CodeOf(argument).Trim().Replace("\"", "") + "\"";
			}
			else if (pragma == "endregion")
			{
				lines[i] = TextHelper.GetIndentation(lines[i]) + "#End Region";
			}
		}
		return lines;
	}

	private static List<string> JoinContinuedLines(string[] sourceLines)
	{
		List<string> lines = new List<string>(sourceLines.Length);
		for (int i = 0; i < sourceLines.Length; i++)
		{
			string line = sourceLines[i];
			while (line.TrimEnd().EndsWith("\\") && i + 1 < sourceLines.Length)
			{
				string before = line.TrimEnd();
				before = before.Substring(0, before.Length - 1);
				string next = sourceLines[++i];
				if (before.Length > 0 && char.IsWhiteSpace(before[before.Length - 1]) || next.Length > 0 && char.IsWhiteSpace(next[0]))
				{
					line = (before.TrimEnd() + " " + next.TrimStart()).TrimEnd();
				}
				else
				{
					line = before + next;
				}
			}
			lines.Add(line);
		}
		return lines;
	}

	/// <summary>
	/// Rewrites each /* */ comment as // comments: a comment inside or before code moves to the end of its line,
	/// and each line of a comment over several lines becomes a // line (without the * that decorate them).
	/// </summary>
	private static string ConvertBlockComments(string text)
	{
		List<string> output = new List<string>();
		StringBuilder code = new StringBuilder();
		List<string> comments = new List<string>();
		bool hadBlockComment = false;
		int i = 0;
		while (i < text.Length)
		{
			char c = text[i];
			if (c == '\n')
			{
				EndCommentedLine(output, code, comments, ref hadBlockComment);
				i++;
				continue;
			}
			int end = TextHelper.SkipNonCode(text, i);
			if (end != i && c == '/' && text[i + 1] == '*')
			{
				int close = text.IndexOf("*/", i + 2, StringComparison.Ordinal);
				string body = close == -1 ? text.Substring(i + 2) : text.Substring(i + 2, close - i - 2);
				string[] parts = body.Split('\n');
				for (int part = 0; part < parts.Length; part++)
				{
					string partText = parts[part];
					if (part > 0)
					{
						EndCommentedLine(output, code, comments, ref hadBlockComment);
						code.Append(TextHelper.GetIndentation(partText));
						partText = partText.TrimStart();
					}
					hadBlockComment = true;
					partText = partText.TrimStart('*');
					if (part == parts.Length - 1)
					{
						partText = partText.TrimEnd().TrimEnd('*');
					}
					if (partText.Trim().Length > 0)
					{
						comments.Add(partText.TrimEnd());
					}
				}
				i = close == -1 ? text.Length : close + 2;
				if (code.Length == 0 || char.IsWhiteSpace(code[code.Length - 1]))
				{
					while (i < text.Length && (text[i] == ' ' || text[i] == '\t'))
					{
						i++;
					}
				}
			}
			else if (end != i && c == '/' && comments.Count > 0)
			{
				comments.Add(text.Substring(i + 2, end - i - 2).TrimEnd());
				i = end;
			}
			else if (end != i)
			{
				code.Append(text, i, end - i);
				i = end;
			}
			else
			{
				code.Append(c);
				i++;
			}
		}
		EndCommentedLine(output, code, comments, ref hadBlockComment);
		return string.Join("\n", output);
	}

	private static void EndCommentedLine(List<string> output, StringBuilder code, List<string> comments, ref bool hadBlockComment)
	{
		string line = code.ToString().TrimEnd('\r');
		if (comments.Count > 0)
		{
			string comment = Comments.CppMarker + comments[0];
			for (int i = 1; i < comments.Count; i++)
			{
				comment += " " + comments[i].Trim();
			}
			line = line.Trim().Length > 0 ? line.TrimEnd() + " " + comment : line + comment;
		}
		else if (hadBlockComment && line.Trim().Length == 0)
		{
			line = null;
		}
		if (line != null)
		{
			output.Add(line);
		}
		code.Clear();
		comments.Clear();
		hadBlockComment = false;
	}

	/// <summary>
	/// Removes "#ifndef X / #define X ... #endif" around the whole text (or "#if !defined(X)").
	/// </summary>
	private static void RemoveIncludeGuard(List<string> lines)
	{
		int first = NextDirectiveOrCode(lines, 0, 1);
		int second = first == -1 ? -1 : NextDirectiveOrCode(lines, first + 1, 1);
		int last = NextDirectiveOrCode(lines, lines.Count - 1, -1);
		if (second == -1 || last <= second)
		{
			return;
		}
		string guard = lines[first].Trim();
		string symbol;
		if (guard.StartsWith("#") && Identifiers.ReadIdentifier(guard, 1) == "ifndef")
		{
			symbol = Identifiers.ReadIdentifier(guard, guard.IndexOf("ifndef") + "ifndef".Length);
		}
		else if (guard.StartsWith("#") && Identifiers.ReadIdentifier(guard, 1) == "if" && StringHelper.RemoveWhitespace(CodeOf(guard)).StartsWith("#if!defined"))
		{
			symbol = StringHelper.RemoveWhitespace(CodeOf(guard)).Substring("#if!defined".Length).Trim('(', ')');
		}
		else
		{
			return;
		}
		MacroDefinition definition = MacroDefinition.Parse(lines[second]);
		string end = lines[last].Trim();
		if (symbol.Length == 0 || definition == null || definition.Name != symbol || definition.Body.Length > 0 || definition.IsFunctionLike || !end.StartsWith("#") || Identifiers.ReadIdentifier(end, 1) != "endif")
		{
			return;
		}
		int depth = 0;
		for (int i = first; i <= last; i++)
		{
			string keyword = lines[i].Trim().StartsWith("#") ? Identifiers.ReadIdentifier(lines[i].Trim(), 1) : "";
			if (keyword == "if" || keyword == "ifdef" || keyword == "ifndef")
			{
				depth++;
			}
			else if (keyword == "endif" && --depth == 0 && i < last)
			{
				return;
			}
		}
		lines.RemoveAt(last);
		lines.RemoveAt(second);
		lines.RemoveAt(first);
	}

	/// <summary>
	/// The index of the next line (step 1) or previous line (step -1) that is neither blank nor a comment, or -1.
	/// </summary>
	private static int NextDirectiveOrCode(List<string> lines, int start, int step)
	{
		for (int i = start; i >= 0 && i < lines.Count; i += step)
		{
			string line = lines[i].Trim();
			if (line.Length > 0 && !line.StartsWith(Comments.CppMarker))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Replaces the #include of the file's own header (foo.h in foo.cpp, when headerFiles names FOO) by the header's text,
	/// between the original-file markers that the main pass reads for "Type originates from" notes.
	/// </summary>
	private static void EmbedOwnHeader(List<string> lines, string fileName, string folder, List<string> headerFiles)
	{
		string baseName = Path.GetFileNameWithoutExtension(fileName);
		if (!headerFiles.Contains(baseName.ToUpper()) || string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
		{
			return;
		}
		for (int i = 0; i < lines.Count; i++)
		{
			string directive = lines[i].Trim();
			if (!directive.StartsWith("#") || Identifiers.ReadIdentifier(directive, 1) != "include")
			{
				continue;
			}
			int open = directive.IndexOfAny(new[] { '"', '<' });
			int close = open == -1 ? -1 : directive.IndexOfAny(new[] { '"', '>' }, open + 1);
			if (close == -1)
			{
				continue;
			}
			string includeName = directive.Substring(open + 1, close - open - 1).Trim();
			string includeFile = Path.GetFileName(includeName);
			string partialPath = includeName.LastIndexOf('.') > -1 ? includeName.Substring(0, includeName.LastIndexOf('.')) : includeName;
			if (!string.Equals(partialPath, baseName, StringComparison.OrdinalIgnoreCase))
			{
				continue;
			}
			string headerPath = FindHeader(folder, fileName, includeFile);
			if (headerPath == null || PreprocessedFiles.IsOmittedFile(includeFile))
			{
				return;
			}
			List<string> headerLines = PrepareLines(File.ReadAllText(headerPath));
			headerLines.Insert(0, Comments.CppMarker + Options.CPlusPlusOptions.OriginalFileOptionStart + " " + includeFile);
			headerLines.Add(Comments.CppMarker + Options.CPlusPlusOptions.OriginalFileOptionEnd + " " + includeFile);
			lines.RemoveAt(i);
			lines.InsertRange(i, headerLines);
			PreprocessedFiles.RegisterSourceFile(Path.Combine(IncludePaths.CurrentDirectory, fileName));
			return;
		}
	}

	/// <summary>
	/// The header file under the folder: the one beside the source file when there are several.
	/// </summary>
	private static string FindHeader(string folder, string fileName, string headerFileName)
	{
		string[] candidates = Directory.GetFiles(folder, headerFileName, SearchOption.AllDirectories);
		foreach (string candidate in candidates)
		{
			if (File.Exists(Path.Combine(Path.GetDirectoryName(candidate), fileName)))
			{
				return candidate;
			}
		}
		return candidates.Length > 0 ? candidates[0] : null;
	}

	/// <summary>
	/// Records each #define for the main pass (in source order) and, for each name #defined in several conditional branches,
	/// the define tracker; a literal value (number, simple string, bool) becomes a DefineConstants constant, the first time its name is #defined.
	/// </summary>
	private static void RecordDefines(List<string> lines, MacroExpander macroExpander, DefineTracker defineTracker)
	{
		List<MacroDefinition> definitions = new List<MacroDefinition>();
		Dictionary<string, HashSet<int>> branchesByName = new Dictionary<string, HashSet<int>>(StringComparer.Ordinal);
		Stack<int> branches = new Stack<int>();
		int branchCount = 0;
		foreach (string line in lines)
		{
			string directive = line.Trim();
			if (!directive.StartsWith("#"))
			{
				continue;
			}
			switch (Identifiers.ReadIdentifier(directive, 1))
			{
				case "if":
				case "ifdef":
				case "ifndef":
					branches.Push(++branchCount);
					break;
				case "elif":
				case "else":
					if (branches.Count > 0)
					{
						branches.Pop();
						branches.Push(++branchCount);
					}
					break;
				case "endif":
					if (branches.Count > 0)
					{
						branches.Pop();
					}
					break;
				case "define":
					MacroDefinition definition = MacroDefinition.Parse(directive);
					if (definition != null)
					{
						definitions.Add(definition);
						if (branches.Count > 0)
						{
							HashSet<int> nameBranches;
							if (!branchesByName.TryGetValue(definition.Name, out nameBranches))
							{
								nameBranches = new HashSet<int>();
								branchesByName.Add(definition.Name, nameBranches);
							}
							nameBranches.Add(branches.Peek());
							if (defineTracker != null)
							{
								defineTracker.Record(definition.Name, branches.Peek());
							}
						}
					}
					break;
			}
		}

		foreach (MacroDefinition definition in definitions)
		{
			HashSet<int> nameBranches;
			definition.InMultipleConditionals = branchesByName.TryGetValue(definition.Name, out nameBranches) && nameBranches.Count > 1;
			bool isBoolMacro = Options.CPlusPlusOptions.ConvertTrueFalseMacrosToBoolLiterals && (definition.Name == "TRUE" || definition.Name == "FALSE");
			string typeName, value;
			if (!definition.IsFunctionLike && !definition.InMultipleConditionals && !isBoolMacro && !ConversionFooter.HasConstant(definition.Name) && TryGetConstant(definition.Body, out typeName, out value))
			{
				definition.IsConstant = true;
				ConversionFooter.AddConstant(definition.Name, typeName, value);
			}
			if (macroExpander != null)
			{
				macroExpander.Record(definition);
			}
		}
	}

	/// <summary>
	/// The VB type and literal of a #define value that is a single literal: an integer (Integer or Long; hexadecimal and octal
	/// as &amp;H and &amp;O), a floating-point number (Double, or Single with the f suffix), a string without escapes other
	/// than \" and \\, or true/false.
	/// </summary>
	private static bool TryGetConstant(string body, out string typeName, out string value)
	{
		typeName = "";
		value = "";
		string text = body.Trim();
		while (text.StartsWith("(") && text.EndsWith(")") && Brackets.FindClosingParen(text, 0) == text.Length - 1)
		{
			text = text.Substring(1, text.Length - 2).Trim();
		}
		if (text.Length == 0)
		{
			return false;
		}
		if (text == "true" || text == "false")
		{
			typeName = "Boolean";
			value = text == "true" ? "True" : "False";
			return true;
		}
		if (text[0] == '"' || text.StartsWith("L\""))
		{
			string literal = text[0] == 'L' ? text.Substring(1) : text;
			if (TextHelper.SkipNonCode(literal, 0) != literal.Length || literal.Length < 2)
			{
				return false;
			}
			string content = literal.Substring(1, literal.Length - 2).Replace("\\\\", "\u0001").Replace("\\\"", "\"\"");
			if (content.IndexOf('\\') > -1)
			{
				return false;
			}
			typeName = "String";
			value = "\"" + content.Replace("\u0001", "\\") + "\"";
			return true;
		}
		string sign = "";
		if (text[0] == '-' || text[0] == '+')
		{
			sign = text[0] == '-' ? "-" : "";
			text = text.Substring(1).Trim();
		}
		if (text.Length == 0 || !char.IsDigit(text[0]) && !(text[0] == '.' && text.Length > 1 && char.IsDigit(text[1])))
		{
			return false;
		}
		string lower = text.ToLowerInvariant();
		if (lower.StartsWith("0x"))
		{
			string digits = lower.Substring(2).TrimEnd('u', 'l');
			long number;
			if (digits.Length == 0 || !long.TryParse(digits, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out number))
			{
				return false;
			}
			bool isLong = number > int.MaxValue;
			typeName = isLong ? "Long" : "Integer";
			value = sign + "&H" + digits.ToUpperInvariant() + (isLong ? "L" : "");
			return true;
		}
		if (lower.IndexOf('.') > -1 || lower.IndexOf('e') > -1)
		{
			bool isSingle = lower.EndsWith("f");
			string digits = lower.TrimEnd('f', 'l');
			double number;
			if (!double.TryParse(digits, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				return false;
			}
			typeName = isSingle ? "Single" : "Double";
			value = sign + digits.ToUpperInvariant() + (isSingle ? "F" : "");
			return true;
		}
		string integerDigits = lower.TrimEnd('u', 'l');
		long integer;
		if (!long.TryParse(integerDigits, NumberStyles.None, CultureInfo.InvariantCulture, out integer))
		{
			return false;
		}
		bool isOctal = integerDigits.Length > 1 && integerDigits[0] == '0';
		bool isLongValue = integer > int.MaxValue;
		typeName = isLongValue ? "Long" : "Integer";
		value = sign + (isOctal ? "&O" + integerDigits.Substring(1) : integerDigits) + (isLongValue ? "L" : "");
		return true;
	}
}
