using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Conversion of statement lines: the statements that VB writes differently, literals, new/delete, casts,
/// comparisons and the scope operator.
/// </summary>
internal static partial class LineConverter
{
	/// <summary>
	/// The VB conversion function for each built-in C++ type (and for the VB type names they become).
	/// </summary>
	private static readonly Dictionary<string, string> ConversionFunctions = new Dictionary<string, string>(StringComparer.Ordinal)
	{
		{ "int", "CInt" }, { "signed", "CInt" }, { "signed int", "CInt" }, { "long", "CInt" }, { "long int", "CInt" }, { "int32_t", "CInt" }, { "Integer", "CInt" },
		{ "unsigned", "CUInt" }, { "unsigned int", "CUInt" }, { "unsigned long", "CUInt" }, { "uint32_t", "CUInt" }, { "size_t", "CUInt" }, { "DWORD", "CUInt" }, { "UInteger", "CUInt" },
		{ "short", "CShort" }, { "short int", "CShort" }, { "int16_t", "CShort" }, { "Short", "CShort" },
		{ "unsigned short", "CUShort" }, { "uint16_t", "CUShort" }, { "WORD", "CUShort" }, { "UShort", "CUShort" },
		{ "long long", "CLng" }, { "__int64", "CLng" }, { "int64_t", "CLng" }, { "Long", "CLng" },
		{ "unsigned long long", "CULng" }, { "uint64_t", "CULng" }, { "ULong", "CULng" },
		{ "float", "CSng" }, { "Single", "CSng" },
		{ "double", "CDbl" }, { "long double", "CDbl" }, { "Double", "CDbl" },
		{ "bool", "CBool" }, { "Boolean", "CBool" },
		{ "unsigned char", "CByte" }, { "uint8_t", "CByte" }, { "BYTE", "CByte" }, { "Byte", "CByte" },
		{ "signed char", "CSByte" }, { "int8_t", "CSByte" }, { "SByte", "CSByte" },
		{ "char", "ChrW" }, { "wchar_t", "ChrW" }, { "Char", "ChrW" },
		{ "string", "CStr" }, { "std::string", "CStr" }, { "String", "CStr" },
		{ "Decimal", "CDec" }, { "Object", "CObj" }
	};

	/// <summary>
	/// The size in bytes of the built-in C++ types (what sizeof gives).
	/// </summary>
	private static readonly Dictionary<string, int> TypeSizes = new Dictionary<string, int>(StringComparer.Ordinal)
	{
		{ "char", 1 }, { "signed char", 1 }, { "unsigned char", 1 }, { "bool", 1 }, { "int8_t", 1 }, { "uint8_t", 1 }, { "BYTE", 1 },
		{ "short", 2 }, { "short int", 2 }, { "unsigned short", 2 }, { "wchar_t", 2 }, { "char16_t", 2 }, { "int16_t", 2 }, { "uint16_t", 2 }, { "WORD", 2 },
		{ "int", 4 }, { "unsigned", 4 }, { "unsigned int", 4 }, { "long", 4 }, { "unsigned long", 4 }, { "float", 4 }, { "char32_t", 4 }, { "int32_t", 4 }, { "uint32_t", 4 }, { "DWORD", 4 },
		{ "long long", 8 }, { "unsigned long long", 8 }, { "__int64", 8 }, { "double", 8 }, { "long double", 8 }, { "int64_t", 8 }, { "uint64_t", 8 }
	};

	/// <summary>
	/// The .NET exceptions that stand for the standard C++ exceptions.
	/// </summary>
	private static readonly Dictionary<string, string> ExceptionTypes = new Dictionary<string, string>(StringComparer.Ordinal)
	{
		{ "exception", "Exception" }, { "runtime_error", "Exception" }, { "logic_error", "Exception" }, { "system_error", "Exception" },
		{ "invalid_argument", "ArgumentException" }, { "domain_error", "ArgumentException" }, { "length_error", "ArgumentException" },
		{ "out_of_range", "ArgumentOutOfRangeException" }, { "overflow_error", "OverflowException" }, { "underflow_error", "ArithmeticException" },
		{ "range_error", "ArithmeticException" }, { "bad_alloc", "OutOfMemoryException" }, { "bad_cast", "InvalidCastException" }
	};

	/// <summary>
	/// The console output streams and what VB writes to.
	/// </summary>
	private static readonly Dictionary<string, string> OutputStreams = new Dictionary<string, string>(StringComparer.Ordinal)
	{
		{ "cout", "Console" }, { "wcout", "Console" }, { "cerr", "Console.Error" }, { "wcerr", "Console.Error" }, { "clog", "Console.Error" }, { "wclog", "Console.Error" }
	};

	/// <summary>
	/// The stream manipulators that are left out of a console output statement, with a note.
	/// </summary>
	private static readonly Dictionary<string, NoteKind> OutputManipulators = new Dictionary<string, NoteKind>(StringComparer.Ordinal)
	{
		{ "boolalpha", NoteKind.CoutBoolAlpha }, { "noboolalpha", NoteKind.CoutNoBoolAlpha }, { "oct", NoteKind.CoutOct },
		{ "showbase", NoteKind.CoutShowBase }, { "noshowbase", NoteKind.CoutNoShowBase }, { "showpoint", NoteKind.CoutShowPoint },
		{ "noshowpoint", NoteKind.CoutNoShowPoint }, { "showpos", NoteKind.CoutShowPos }, { "noshowpos", NoteKind.CoutNoShowPos },
		{ "unitbuf", NoteKind.CoutUnitBuf }, { "nounitbuf", NoteKind.CoutNoUnitBuf }, { "uppercase", NoteKind.CoutUppercase },
		{ "nouppercase", NoteKind.CoutNoUppercase }, { "flush", NoteKind.CoutFlush }, { "internal", NoteKind.CoutInternal },
		{ "setbase", NoteKind.CoutSetBase }, { "setfill", NoteKind.CoutSetFill }
	};

	/// <summary>
	/// The stream manipulators that are left out of a console input statement, with a note.
	/// </summary>
	private static readonly Dictionary<string, NoteKind> InputManipulators = new Dictionary<string, NoteKind>(StringComparer.Ordinal)
	{
		{ "boolalpha", NoteKind.CinBoolAlpha }, { "noboolalpha", NoteKind.CinNoBoolAlpha }, { "hex", NoteKind.CinHex }, { "oct", NoteKind.CinOct }
	};

	/// <summary>
	/// getline(cin, s): a line read into s.
	/// </summary>
	private static readonly Regex ReadLine = new Regex(@"^(std::)?getline\s*\(\s*(std::)?w?cin\s*,\s*(?<target>[^,]+?)\s*\)$");

	private static readonly string[] RemovedStatementStarts = { "(void)", "static_cast<void>", "static_cast(Of void)", "UNREFERENCED_PARAMETER(", "Q_UNUSED(", "va_end(", "__noop" };

	/// <summary>
	/// Statements that are handled completely here (the line is then finished): inline assembly, static_assert and
	/// coroutine statements become commented-out lines with a note, __leave becomes Exit Try. "if constexpr" and
	/// "if consteval" lose the keyword (with a note) and go on as plain if statements. The variable arguments of a
	/// "..." parameter list are the ParamArray "args": va_start(x) sets the index x to 0, va_arg(x, T) reads args(x) as
	/// a T and moves the index on.
	/// </summary>
	public static bool ConvertSpecialStatement(ref string line, bool insideMethod, List<string> lines, int index)
	{
		// Both the stream conversion and va_arg insert at index + 1, so the line inserted last
		// comes first: a va_arg index increment lands before a stream continuation.
		ConvertStreamStatement(ref line, lines, index);
		string word = CodeScanner.FirstWord(line);
		int vaArgIndex = TextHelper.IndexOfToken(line, "va_arg", 0, true);
		int vaArgOpen = vaArgIndex == -1 ? -1 : CodeScanner.NextCodeIndex(line, vaArgIndex + "va_arg".Length);
		if (vaArgOpen > -1 && line[vaArgOpen] == '(' && Brackets.FindClosingParen(line, vaArgOpen) > -1)
		{
			string[] parts = TextHelper.SplitTopLevel(Brackets.GetParenthesizedText(line, vaArgOpen), ',', false);
			if (parts.Length == 2)
			{
				// va_arg(ap, T) becomes a C-style cast to T of args[ap], and a following line
				// "ap++;" moves the index on. Only a call with exactly two arguments and a closing
				// parenthesis is rewritten.
				line = line.Substring(0, vaArgIndex) + "(" + parts[1] + ")args[" + parts[0] + "]" + line.Substring(Brackets.FindClosingParen(line, vaArgOpen) + 1);
				lines.Insert(index + 1, TextHelper.GetIndentation(line) + parts[0] + "++;");
			}
		}
		switch (word)
		{
			case "va_start":
				// va_start(ap, last) keeps only its first argument, the index, and sets it to 0.
				line = TextHelper.GetIndentation(line) + TextHelper.SplitTopLevel(Brackets.GetParenthesizedText(line, line.IndexOf('(')), ',', false)[0] + " = 0";
				return true;
			case "asm":
			case "_asm":
			case "__asm":
				ConversionNotes.Add(NoteKind.TargetLanguageDoesNotAllowEmbeddedAssemblyInstructions);
				CommentOutFollowingBlock(lines, index);
				line = Comments.CommentOut(line);
				return true;
			case "static_assert":
				ConversionNotes.Add(NoteKind.StaticAssert);
				line = Comments.CommentOut(line);
				return true;
			case "co_await":
			case "co_yield":
			case "co_return":
				ConversionNotes.Add(NoteKind.CPlus20Coroutines);
				line = Comments.CommentOut(line);
				return true;
			case "__leave":
				line = TextHelper.GetIndentation(line) + "Exit Try";
				return true;
			case "if":
				int afterIf = CodeScanner.NextCodeIndex(line, line.IndexOf("if", StringComparison.Ordinal) + 2);
				string qualifier = Identifiers.ReadIdentifier(line, afterIf);
				if (qualifier == "constexpr" || qualifier == "consteval")
				{
					ConversionNotes.Add(qualifier == "constexpr" ? NoteKind.IfConstexpr : NoteKind.IfConsteval);
					line = line.Substring(0, afterIf) + line.Substring(afterIf + qualifier.Length).TrimStart();
				}
				// The line is not finished: with its qualifier gone, the if statement goes through
				// the usual conversions.
				return false;
		}
		return false;
	}

	/// <summary>
	/// A statement on the console streams: "cout &lt;&lt; a &lt;&lt; b &lt;&lt; endl" writes "Console.WriteLine(a &amp; b)" (Write where
	/// no endl, '\n' or closing "\n" ends the line; cerr and clog write to Console.Error), "cin &gt;&gt; x" reads the variable
	/// with the ConsoleInput module (marked used), converted to its declared type, and getline(cin, s) is "s = Console.ReadLine()".
	/// What the statement writes after an endl, or reads after its first variable, goes on as a statement of its own on the
	/// next line. Manipulators without a VB counterpart are left out, with a note.
	/// </summary>
	private static void ConvertStreamStatement(ref string line, List<string> lines, int index)
	{
		string code = line.Trim();
		string word = CodeScanner.FirstWord(code);
		if (word != "std" && word != "getline" && !OutputStreams.ContainsKey(word) && word != "cin" && word != "wcin")
		{
			return;
		}
		string indentation = TextHelper.GetIndentation(line);
		Match readLine = ReadLine.Match(code);
		if (readLine.Success)
		{
			line = indentation + readLine.Groups["target"].Value + " = Console.ReadLine()";
			return;
		}
		List<string> parts = CodeScanner.SplitTopLevel(code, "<<");
		string writer;
		// The first item must name a console stream. "std" alone passes the filter above, so
		// "std::x << n" is left as a shift.
		if (parts.Count > 1 && OutputStreams.TryGetValue(StreamItem(parts[0]), out writer))
		{
			List<string> pieces = new List<string>();
			bool endsLine = false;
			int next = 1;
			while (next < parts.Count && !endsLine)
			{
				string piece = parts[next++].Trim();
				// An endl, '\n' or "\n" item ends the loop. Items after it are left for the
				// continuation line, so cout << a << endl << b writes a, then "cout << b;" follows
				// as the next line.
				if (StreamItem(piece) == "endl" || piece == "'\\n'" || piece == "\"\\n\"")
				{
					endsLine = true;
				}
				else if (next == parts.Count && piece.EndsWith("\\n\"") && !piece.EndsWith("\\\\n\"") && piece.StartsWith("\"") && TextHelper.SkipNonCode(piece, 0) == piece.Length)
				{
					endsLine = true;
					pieces.Add(piece.Substring(0, piece.Length - 3) + "\"");
				}
				else if (!IsManipulator(piece, OutputManipulators))
				{
					pieces.Add(piece);
				}
			}
			ContinueOnNextLine(parts, next, "<<", indentation, lines, index);
			line = indentation + writer + (endsLine ? ".WriteLine(" : ".Write(") + string.Join(" " + Expressions.AmpersandToken + " ", pieces.ToArray()) + ")";
			return;
		}
		parts = CodeScanner.SplitTopLevel(code, ">>");
		string stream = parts.Count > 1 ? StreamItem(parts[0]) : "";
		if (stream == "cin" || stream == "wcin")
		{
			int next = 1;
			while (next < parts.Count && IsManipulator(parts[next], InputManipulators))
			{
				next++;
			}
			// A statement made only of manipulators, such as cin >> hex, leaves a blank line.
			if (next == parts.Count)
			{
				line = indentation;
				return;
			}
			// Only the first variable is read here. "cin >> a >> b" reads a, and "cin >> b;"
			// becomes the next line, which is converted when it is reached.
			string target = parts[next++].Trim();
			ContinueOnNextLine(parts, next, ">>", indentation, lines, index);
			line = indentation + target + " = " + ConsoleRead(target);
			HelperClassRegistry.MarkUsed(HelperClassType.ConsoleInput);
		}
	}

	/// <summary>
	/// An item of a stream statement without its std:: qualifier.
	/// </summary>
	private static string StreamItem(string item)
	{
		item = item.Trim();
		return item.StartsWith("std::", StringComparison.Ordinal) ? item.Substring("std::".Length).TrimStart() : item;
	}

	/// <summary>
	/// Whether the item is one of the manipulators (called with arguments or not); if so its note is added.
	/// </summary>
	private static bool IsManipulator(string item, Dictionary<string, NoteKind> manipulators)
	{
		string name = StreamItem(item);
		string manipulator = Identifiers.ReadIdentifier(name, 0);
		string arguments = name.Substring(manipulator.Length).Trim();
		NoteKind note;
		// A manipulator counts only alone or followed by a parenthesized argument list, as in
		// setfill('*'). A name followed by other text is kept as an output item.
		if (manipulators.TryGetValue(manipulator, out note) && (arguments.Length == 0 || CodeScanner.IsEnclosedInParentheses(arguments)))
		{
			ConversionNotes.Add(note);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Puts the stream statement made of the stream (parts[0]) and the parts from first on as the next line to convert.
	/// </summary>
	private static void ContinueOnNextLine(List<string> parts, int first, string streamOperator, string indentation, List<string> lines, int index)
	{
		if (first < parts.Count)
		{
			// The stream item is repeated, so the new line is again a complete stream statement.
			// Its ";" may double one already on the last part; ConvertStatementEnd removes all of
			// them.
			lines.Insert(index + 1, indentation + parts[0].Trim() + " " + streamOperator + " " + string.Join(" " + streamOperator + " ", parts.GetRange(first, parts.Count - first).ToArray()).Trim() + ";");
		}
	}

	/// <summary>
	/// The ConsoleInput call that reads the next word into the target, converted to the target's declared type where it is known.
	/// </summary>
	private static string ConsoleRead(string target)
	{
		string read = HelperClasses.ConsoleInputClassName + ".ReadToWhiteSpace(True)";
		string function;
		// An unknown type, a string or an object target takes the word as read, with no conversion
		// function.
		if (!ConversionFunctions.TryGetValue(TypeNames.ToVb(MemberRegistry.Current.GetExpressionType(target)), out function) || function == "CStr" || function == "CObj")
		{
			return read;
		}
		// a char reads the first character of the word
		return (function == "ChrW" ? "CChar" : function) + "(" + read + ")";
	}

	private static void CommentOutFollowingBlock(List<string> lines, int index)
	{
		// Only a lone "{" on the next code line opens a block to comment out. Lines marked
		// "ignore" keep their marker. When no closing brace is found, close is -1 and the loop
		// does not run.
		int open = LineSearch.NextCodeLine(lines, index + 1, true);
		if (open > -1 && lines[open].Trim() == "{")
		{
			int close = BlockScanner.FindClosingBrace(lines, open);
			for (int i = open; i > -1 && i <= close; i++)
			{
				if (lines[i] != "ignore")
				{
					lines[i] = TextHelper.GetIndentation(lines[i]) + Comments.CppMarker + lines[i].Trim();
				}
			}
		}
	}

	/// <summary>
	/// A lock statement becomes a SyncLock header (the caller opens the block): "lock (x)" and the C++/CLI
	/// "msclr::lock name(x);", whose lock lasts to the end of the enclosing block.
	/// </summary>
	public static bool ConvertLock(ref string line, List<string> lines, int index)
	{
		string code = line.Trim();
		string indentation = TextHelper.GetIndentation(line);
		if (code.StartsWith("msclr::", StringComparison.Ordinal))
		{
			code = code.Substring("msclr::".Length);
		}
		if (!TextHelper.StartsWithToken(code, 0, "lock", false, true, true))
		{
			return false;
		}
		string rest = code.Substring(4).Trim();
		string lockedObject;
		// "lock (x)" is the whole rest of the line in one pair of parentheses. Anything else has
		// to be a name followed by a parenthesized argument.
		if (rest.StartsWith("(", StringComparison.Ordinal) && Brackets.FindClosingParen(rest, 0) == rest.Length - 1)
		{
			lockedObject = CodeScanner.StripParentheses(rest);
			Statements.AddBraces(lines, index);
		}
		else
		{
			string variable = Identifiers.ReadIdentifier(rest, 0);
			string arguments = rest.Substring(variable.Length).Trim();
			if (variable.Length == 0 || !CodeScanner.IsEnclosedInParentheses(arguments))
			{
				return false;
			}
			lockedObject = CodeScanner.StripParentheses(arguments);
			// The msclr form holds the lock to the end of the enclosing block, so a "{" goes after
			// this line and a "}" before that block's closing brace. The later line is inserted
			// first, because an insert at index + 1 would move blockEnd down by one.
			int blockEnd = EnclosingBlockEnd(lines, index);
			if (blockEnd == -1)
			{
				// Without an enclosing closing brace the line is not converted.
				return false;
			}
			lines.Insert(blockEnd, indentation + "}");
			lines.Insert(index + 1, indentation + "{");
		}
		ArrayHandling.ReplaceSelfReferences(ref lockedObject, "Me");
		ConvertScopeOperator(ref lockedObject);
		line = indentation + "SyncLock " + lockedObject;
		return true;
	}

	private static int EnclosingBlockEnd(List<string> lines, int index)
	{
		int depth = 0;
		// Braces are counted from the next line on. The first "}" that takes the depth below zero
		// closes the block holding the line.
		for (int i = index + 1; i < lines.Count; i++)
		{
			string code = lines[i].Trim();
			if (code == "ignore")
			{
				continue;
			}
			foreach (char c in code)
			{
				if (c == '{')
				{
					depth++;
				}
				else if (c == '}')
				{
					depth--;
					if (depth < 0)
					{
						return i;
					}
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Character literals become VB Char literals: 'a' becomes "a"c, escapes become ControlChars constants
	/// ('\n' becomes ControlChars.Lf) or ChrW codes. Prefixes (L, u, U, u8) are dropped.
	/// </summary>
	public static void ConvertCharacterLiterals(ref string line, bool insideAttribute)
	{
		if (line.IndexOf('\'') == -1)
		{
			return;
		}
		StringBuilder result = new StringBuilder(line.Length);
		for (int i = 0; i < line.Length; i++)
		{
			// SkipNonCode returns i unchanged for a plain code character. Otherwise it skips a
			// whole literal or comment, which is copied or converted in one step.
			int end = TextHelper.SkipNonCode(line, i);
			if (end == i)
			{
				result.Append(line[i]);
				continue;
			}
			string literal = line.Substring(i, end - i);
			// At least quote, one character, quote. A literal whose content CharLiteral cannot
			// convert is copied unchanged.
			if (line[i] == '\'' && literal.Length >= 3 && literal[literal.Length - 1] == '\'')
			{
				string converted = CharLiteral(literal.Substring(1, literal.Length - 2));
				if (converted != null)
				{
					// A prefix already copied to result is taken off again, so L'a' becomes "a"c.
					RemoveLiteralPrefix(result);
					result.Append(converted);
					i = end - 1;
					continue;
				}
			}
			result.Append(literal);
			i = end - 1;
		}
		line = result.ToString();
	}

	private static void RemoveLiteralPrefix(StringBuilder result)
	{
		int length = result.Length;
		foreach (string prefix in new[] { "u8", "L", "u", "U" })
		{
			// The letters count as a prefix only when they start a word, so a name ending in L or
			// u right before a quote keeps its letters.
			if (length >= prefix.Length && result.ToString(length - prefix.Length, prefix.Length) == prefix && (length == prefix.Length || !Identifiers.IsIdentifierChar(result[length - prefix.Length - 1])))
			{
				result.Length = length - prefix.Length;
				return;
			}
		}
	}

	/// <summary>
	/// The VB form of the content of a C++ character literal, or null when it holds more than one character.
	/// </summary>
	private static string CharLiteral(string content)
	{
		if (content.Length == 1)
		{
			if (content == "\"")
			{
				// A double quote is doubled inside a VB literal: '"' becomes """"c.
				return "\"\"\"\"c";
			}
			return "\"" + content + "\"c";
		}
		if (content.Length < 2 || content[0] != '\\')
		{
			return null;
		}
		string escape = content.Substring(1);
		switch (escape)
		{
			case "n":
				return "ControlChars.Lf";
			case "r":
				return "ControlChars.Cr";
			case "t":
				return "ControlChars.Tab";
			case "0":
				return "ControlChars.NullChar";
			case "b":
				return "ControlChars.Back";
			case "f":
				return "ControlChars.FormFeed";
			case "v":
				return "ControlChars.VerticalTab";
			case "a":
				return "ChrW(7)";
			case "\\":
				return "\"" + LineAdjustments.BackslashToken + "\"c";
			case "'":
				return "\"'\"c";
			case "\"":
				return "\"\"\"\"c";
			case "?":
				return "\"?\"c";
		}
		int code = EscapeCode(escape);
		return code == -1 ? null : "ChrW(" + code.ToString(CultureInfo.InvariantCulture) + ")";
	}

	/// <summary>
	/// The character code of a hexadecimal (xHH) or octal (ooo) escape, or -1.
	/// </summary>
	private static int EscapeCode(string escape)
	{
		try
		{
			if (escape[0] == 'x' && escape.Length > 1)
			{
				// A single "x" has no hex digits and falls through to the octal parse, where it
				// fails.
				return Convert.ToInt32(escape.Substring(1), 16);
			}
			return Convert.ToInt32(escape, 8);
		}
		catch (FormatException)
		{
			return -1;
		}
		catch (ArgumentException)
		{
			return -1;
		}
	}

	/// <summary>
	/// Numeric literals in VB form: 0x1F becomes &amp;H1F, 017 becomes &amp;O17, 0b101 becomes &amp;B101, and the
	/// suffixes change (10u is 10UI, 10ull is 10UL, 1.5f is 1.5F, 1. is 1.0). The &amp;-prefixes are written as
	/// placeholder words until LineAdjustments.RestoreSpecialTokens, so that the operator conversions leave them alone.
	/// </summary>
	public static void ConvertNumericLiterals(ref string line)
	{
		line = CodeScanner.MapCode(line, ConvertNumbersInCode);
	}

	private static string ConvertNumbersInCode(string code)
	{
		StringBuilder result = new StringBuilder(code.Length);
		for (int i = 0; i < code.Length; i++)
		{
			char c = code[i];
			// A number can start with a point: .5 is read as a literal.
			bool startsNumber = char.IsDigit(c) || c == '.' && i + 1 < code.Length && char.IsDigit(code[i + 1]);
			// Digits that go on from a name (x1), follow a dot, or follow a VB & prefix already
			// written are not a new number.
			if (!startsNumber || i > 0 && (Identifiers.IsIdentifierChar(code[i - 1]) || code[i - 1] == '.' || code[i - 1] == '&'))
			{
				result.Append(c);
				continue;
			}
			int end = i;
			// The scan takes digits, suffix letters, dots, and a sign right after e or E. In a hex
			// literal e is a digit, so 0x1e+5 stops before the "+", while 1.5e-3f is read whole.
			while (end < code.Length && (Identifiers.IsIdentifierChar(code[end]) || code[end] == '.' || (code[end] == '+' || code[end] == '-') && (code[end - 1] == 'e' || code[end - 1] == 'E') && !IsHexStart(code, i)))
			{
				end++;
			}
			result.Append(NumericLiteral(code.Substring(i, end - i)));
			i = end - 1;
		}
		return result.ToString();
	}

	private static bool IsHexStart(string code, int index)
	{
		return index + 1 < code.Length && code[index] == '0' && (code[index + 1] == 'x' || code[index + 1] == 'X');
	}

	private static string NumericLiteral(string literal)
	{
		string lower = literal.ToLowerInvariant();
		if (lower.StartsWith("0x", StringComparison.Ordinal) || lower.StartsWith("0b", StringComparison.Ordinal))
		{
			bool isHex = lower[1] == 'x';
			int digitsEnd = 2;
			while (digitsEnd < lower.Length && (isHex ? Uri.IsHexDigit(lower[digitsEnd]) : lower[digitsEnd] == '0' || lower[digitsEnd] == '1'))
			{
				digitsEnd++;
			}
			string digits = literal.Substring(2, digitsEnd - 2).ToUpperInvariant();
			string suffix = IntegerSuffix(lower.Substring(digitsEnd));
			// An unknown suffix leaves the literal unchanged.
			if (suffix == null)
			{
				return literal;
			}
			// A hex literal without a suffix takes the smallest VB type that holds it, because
			// eight hex digits with the top bit set would be a negative Integer in VB. 0x7FFFFFFF
			// stays Integer, 0xFFFFFFFF gets UI, and 0x100000000 (nine significant digits) gets L.
			// Leading zeros do not count.
			if (suffix.Length == 0 && isHex && digits.TrimStart('0').Length == 8 && digits.TrimStart('0')[0] >= '8')
			{
				suffix = "UI";
			}
			else if (suffix.Length == 0 && isHex && digits.TrimStart('0').Length > 8)
			{
				suffix = "L";
			}
			return (isHex ? LineAdjustments.HexToken : LineAdjustments.BinaryToken) + digits + suffix;
		}
		bool isFloating = lower.IndexOf('.') > -1 || lower.IndexOf('e') > -1 && !lower.StartsWith("0x", StringComparison.Ordinal);
		int numberEnd = 0;
		while (numberEnd < lower.Length && (char.IsDigit(lower[numberEnd]) || lower[numberEnd] == '.' || lower[numberEnd] == 'e' || (lower[numberEnd] == '+' || lower[numberEnd] == '-') && numberEnd > 0 && lower[numberEnd - 1] == 'e'))
		{
			numberEnd++;
		}
		string number = literal.Substring(0, numberEnd).Replace('e', 'E');
		string suffixText = lower.Substring(numberEnd);
		if (isFloating)
		{
			// VB needs a digit after the point, so 1. becomes 1.0.
			if (number.EndsWith(".", StringComparison.Ordinal))
			{
				number += "0";
			}
			if (suffixText == "f")
			{
				return number + "F";
			}
			// The l suffix (long double) is dropped; other suffixes on a floating literal leave it
			// unchanged.
			return suffixText.Length == 0 || suffixText == "l" ? number : literal;
		}
		string integerSuffix = IntegerSuffix(suffixText);
		if (integerSuffix == null)
		{
			return literal;
		}
		// A leading zero followed only by octal digits makes an octal literal: 017 becomes the
		// octal prefix plus 17, which is 15. "0" alone stays decimal, and 08 is left as written.
		if (number.Length > 1 && number[0] == '0' && number.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7').Length == 0)
		{
			return LineAdjustments.OctalToken + number.Substring(1) + integerSuffix;
		}
		return number + integerSuffix;
	}

	/// <summary>
	/// The VB suffix for a C++ integer suffix, or null when it is none.
	/// </summary>
	private static string IntegerSuffix(string suffix)
	{
		// The suffix arrives in lower case, so 10ULL and 10ull both give UL.
		switch (suffix)
		{
			case "":
				return "";
			case "u":
				return "UI";
			case "l":
			case "ll":
			case "i64":
				return "L";
			case "ul":
			case "lu":
			case "ull":
			case "llu":
			case "ui64":
				return "UL";
		}
		return null;
	}

	/// <summary>
	/// Whether the statement has no VB counterpart and is left out: casts to void, UNREFERENCED_PARAMETER and the like,
	/// va_end. A comment on the line is kept on a line of its own.
	/// </summary>
	public static bool IsRemovedStatement(string line, List<string> lines, int index)
	{
		// Whitespace is removed from the line and from each start, so "( void ) x;" matches
		// "(void)".
		string code = StringHelper.RemoveWhitespace(line);
		foreach (string start in RemovedStatementStarts)
		{
			if (code.StartsWith(StringHelper.RemoveWhitespace(start), StringComparison.Ordinal))
			{
				// The comment is taken from the stored line lines[index]. It goes on the next line
				// behind Comments.CppMarker, at the indentation of line.
				string original = lines[index];
				Comments.SplitComment(ref original, out string comment);
				if (comment.Length > 0)
				{
					lines.Insert(index + 1, TextHelper.GetIndentation(line) + Comments.CppMarker + comment);
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// new expressions: "new X(a)" becomes "New X(a)", "new X" becomes "New X()", "new int[n]" becomes "New int(n - 1){}"
	/// (VB gives the upper bound), "new int[3]{1, 2, 3}" becomes "New int() {1, 2, 3}".
	/// </summary>
	public static void ConvertNewExpressions(ref string line)
	{
		int index = TextHelper.IndexOfToken(line, "new", 0, true);
		while (index > -1)
		{
			int typeStart = CodeScanner.NextCodeIndex(line, index + 3);
			// A new directly followed by "(" is left as it is.
			if (typeStart >= line.Length || line[typeStart] == '(')
			{
				index = TextHelper.IndexOfToken(line, "new", index + 3, true);
				continue;
			}
			int typeEnd = ReadTypeEnd(line, typeStart);
			string typeName = line.Substring(typeStart, typeEnd - typeStart).Trim().TrimEnd('*', ' ');
			foreach (string keyword in new[] { "struct ", "class " })
			{
				if (typeName.StartsWith(keyword, StringComparison.Ordinal))
				{
					typeName = typeName.Substring(keyword.Length).Trim();
				}
			}
			int position = CodeScanner.NextCodeIndex(line, typeEnd);
			string creation;
			// Only the first bracket gives a size. Each further dimension adds "()", so new
			// int[n][4] becomes a jagged array with upper bound n - 1.
			if (position < line.Length && line[position] == '[')
			{
				StringBuilder bounds = new StringBuilder();
				bool first = true;
				string size = "";
				while (position < line.Length && line[position] == '[')
				{
					int close = Brackets.FindClosingParen(line, position);
					if (close == -1)
					{
						break;
					}
					if (first)
					{
						size = line.Substring(position + 1, close - position - 1).Trim();
					}
					else
					{
						bounds.Append("()");
					}
					first = false;
					position = CodeScanner.NextCodeIndex(line, close + 1);
				}
				// Empty value-initializing parentheses after the brackets, as in new int[5](), are
				// skipped.
				if (position < line.Length && line[position] == '(' && Brackets.FindClosingParen(line, position) == CodeScanner.NextCodeIndex(line, position + 1))
				{
					position = Brackets.FindClosingParen(line, position) + 1;
				}
				position = CodeScanner.NextCodeIndex(line, position);
				if (position < line.Length && line[position] == '{')
				{
					int close = Brackets.FindClosingParen(line, position);
					// An initializer without a closing brace takes the rest of the line.
					close = close == -1 ? line.Length - 1 : close;
					creation = "New " + typeName + "()" + bounds + " " + line.Substring(position, close - position + 1);
					position = close + 1;
				}
				else
				{
					creation = "New " + typeName + "(" + Statements.AdjustBound(size, -1) + ")" + bounds + "{}";
				}
			}
			else if (position < line.Length && (line[position] == '(' || line[position] == '{'))
			{
				int close = Brackets.FindClosingParen(line, position);
				close = close == -1 ? line.Length - 1 : close;
				// Braces become parentheses: new X{a} is New X(a).
				creation = "New " + typeName + "(" + line.Substring(position + 1, close - position - 1).Trim() + ")";
				position = close + 1;
			}
			else
			{
				creation = "New " + typeName + "()";
				position = typeEnd;
			}
			line = line.Substring(0, index) + creation + line.Substring(position);
			index = TextHelper.IndexOfToken(line, "new", index + creation.Length, true);
		}
	}

	/// <summary>
	/// The end of the type name that starts at index: words, "::", ".", template arguments and pointer stars.
	/// </summary>
	private static int ReadTypeEnd(string line, int index)
	{
		int i = index;
		while (i < line.Length)
		{
			char c = line[i];
			// A space belongs to the type only before a star or another built-in word, so
			// "unsigned long long" is read whole.
			if (Identifiers.IsIdentifierChar(c) || c == '.' || c == '*' || c == ' ' && i + 1 < line.Length && (Identifiers.IsIdentifierChar(line[i + 1]) && IsTypeWordContinuation(line, i + 1) || line[i + 1] == '*'))
			{
				i++;
			}
			else if (c == ':' && i + 1 < line.Length && line[i + 1] == ':')
			{
				i += 2;
			}
			else if (c == '<')
			{
				int close = Brackets.FindClosingParen(line, i);
				if (close == -1)
				{
					break;
				}
				i = close + 1;
			}
			else if (c == '(' && line.Substring(i).StartsWith("(Of ", StringComparison.Ordinal))
			{
				i = Brackets.FindClosingParen(line, i) + 1;
				// FindClosingParen gave -1, so the type ends here.
				if (i == 0)
				{
					break;
				}
			}
			else
			{
				break;
			}
		}
		return i;
	}

	private static bool IsTypeWordContinuation(string line, int index)
	{
		string word = Identifiers.ReadIdentifier(line, index);
		return word == "int" || word == "long" || word == "short" || word == "char" || word == "double";
	}

	/// <summary>
	/// A delete statement releases the reference: "delete p" and "delete[] p" become "p = Nothing"; "delete this"
	/// becomes "Me.Dispose()", and "delete[] p" of objects with a destructor disposes of each with the ArrayHelper module
	/// (marked used): "Arrays.DeleteArray(p)".
	/// </summary>
	public static void ConvertDeleteStatements(ref string line)
	{
		if (!TextHelper.StartsWithToken(line, 0, "delete", true, true, true))
		{
			return;
		}
		string target = line.Trim().Substring("delete".Length).Trim();
		bool isArray = target.StartsWith("[", StringComparison.Ordinal);
		if (isArray)
		{
			int close = target.IndexOf(']');
			// "delete[] p" drops the brackets. Then "delete (p);" loses its parentheses and
			// semicolon.
			target = close == -1 ? target : target.Substring(close + 1).Trim();
		}
		target = CodeScanner.StripParentheses(target.TrimEnd(';', ' '));
		if (target.Length == 0)
		{
			return;
		}
		string indentation = TextHelper.GetIndentation(line);
		if (target == "this" || target == "Me")
		{
			line = indentation + "Me.Dispose()";
		}
		else if (isArray && HasDisposableElements(target))
		{
			line = indentation + HelperClasses.ArrayHelperClassName + "." + HelperClasses.DeleteArrayMethodName + "(" + target + ")";
			HelperClassRegistry.MarkUsed(HelperClassType.ArrayHelper);
		}
		else
		{
			line = indentation + target + " = Nothing";
		}
	}

	/// <summary>
	/// Whether the array's elements are objects of a class with a destructor (that VB disposes).
	/// </summary>
	private static bool HasDisposableElements(string array)
	{
		// The element type comes from the array's VB type. When the type is unknown, the target is
		// set to Nothing instead of disposing each element.
		string elementType = Identifiers.ReadIdentifier(Identifiers.GetLastSegment(TypeNames.ToVb(MemberRegistry.Current.GetExpressionType(array)), -1), 0);
		TypeInfo type = elementType.Length == 0 ? null : MemberRegistry.Current.FindType(elementType, 0);
		return type != null && (type.HasDestructor || type.ImplementsDispose);
	}

	/// <summary>
	/// sizeof: the array length idiom "sizeof(a) / sizeof(a[0])" becomes "a.Length" (with a note), and the size of a
	/// built-in type becomes its byte count. Other uses stay (the final pass adds a note).
	/// </summary>
	public static void ConvertSizeof(ref string line)
	{
		int index = TextHelper.IndexOfToken(line, "sizeof", 0, true);
		while (index > -1)
		{
			int operandEnd = SizeofEnd(line, index, out string operand);
			if (operandEnd == -1)
			{
				return;
			}
			string replacement = null;
			int replacedEnd = operandEnd;
			int slash = CodeScanner.NextCodeIndex(line, operandEnd);
			if (slash < line.Length && line[slash] == '/' && TextHelper.StartsWithToken(line, slash + 1, "sizeof", true, true, true))
			{
				int divisorStart = TextHelper.IndexOfToken(line, "sizeof", slash, true);
				int divisorEnd = SizeofEnd(line, divisorStart, out string divisor);
				string compactOperand = StringHelper.RemoveWhitespace(operand);
				string compactDivisor = StringHelper.RemoveWhitespace(divisor);
				// The two operands are compared without whitespace, so sizeof(a) / sizeof( a [0] )
				// and sizeof(a) / sizeof(*a) both give a.Length.
				if (divisorEnd > -1 && (compactDivisor == compactOperand + "[0]" || compactDivisor == "*" + compactOperand))
				{
					replacement = operand + ".Length";
					replacedEnd = divisorEnd;
					ConversionNotes.Add(NoteKind.SizeOfRatioWasReplaced);
				}
			}
			if (replacement == null)
			{
				// Runs of spaces become single spaces to match the TypeSizes keys: sizeof(unsigned
				// int) is 4, and sizeof(x) is left for the final pass.
				string typeName = StringHelper.RemoveWhitespace(operand) == operand.Trim() ? operand.Trim() : string.Join(" ", operand.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
				if (TypeSizes.TryGetValue(typeName, out int size))
				{
					replacement = size.ToString(CultureInfo.InvariantCulture);
				}
			}
			if (replacement != null)
			{
				line = line.Substring(0, index) + replacement + line.Substring(replacedEnd);
			}
			// An unconverted sizeof is stepped over by its own length, so the loop always moves
			// forward.
			index = TextHelper.IndexOfToken(line, "sizeof", index + (replacement ?? "sizeof").Length, true);
		}
	}

	/// <summary>
	/// The end of the sizeof expression at index and its operand (without parentheses), or -1.
	/// </summary>
	private static int SizeofEnd(string line, int index, out string operand)
	{
		int start = CodeScanner.NextCodeIndex(line, index + "sizeof".Length);
		if (start < line.Length && line[start] == '(')
		{
			int close = Brackets.FindClosingParen(line, start);
			if (close == -1)
			{
				operand = "";
				return -1;
			}
			operand = line.Substring(start + 1, close - start - 1).Trim();
			return close + 1;
		}
		// sizeof without parentheses: the operand ends where CodeScanner.OperandEnd says.
		int end = CodeScanner.OperandEnd(line, start);
		operand = line.Substring(start, end - start).Trim();
		return end;
	}

	/// <summary>
	/// this becomes Me ("this->x" has become "this.x" and so "Me.x"; "*this" is Me too).
	/// </summary>
	public static void ConvertThis(ref string line)
	{
		ArrayHandling.ReplaceSelfReferences(ref line, "Me");
	}

	/// <summary>
	/// A static local variable stays a local that keeps its value between calls: VB's Static declaration.
	/// </summary>
	public static void ConvertStaticLocals(ref string line, StringBuilder output, ref bool staticLocalsEmitted, out bool handled)
	{
		handled = false;
		string code = line.TrimStart();
		string word = CodeScanner.FirstWord(code);
		if (word != "static" && word != "Static")
		{
			return;
		}
		string declaration = code.Substring(word.Length).TrimStart();
		if (TextHelper.StartsWithToken(declaration, 0, VbKeywords.Dim, false, true, true))
		{
			declaration = declaration.Substring(VbKeywords.Dim.Length).TrimStart();
		}
		// Only a declaration already in VB form, with " As ", is converted. Otherwise handled
		// stays false.
		if (TextHelper.IndexOfToken(declaration, " " + VbKeywords.As + " ", 0, false) == -1)
		{
			return;
		}
		line = TextHelper.GetIndentation(line) + "Static " + declaration;
		staticLocalsEmitted = true;
		handled = true;
	}

	/// <summary>
	/// The scope operator becomes a dot: "A::B" is "A.B"; the std namespace and a leading global "::" are dropped.
	/// </summary>
	public static void ConvertScopeOperator(ref string line)
	{
		if (line.IndexOf("::", StringComparison.Ordinal) == -1)
		{
			return;
		}
		line = CodeScanner.MapCode(line, code =>
		{
			StringBuilder result = new StringBuilder(code.Length);
			for (int i = 0; i < code.Length; i++)
			{
				if (code[i] == ':' && i + 1 < code.Length && code[i + 1] == ':')
				{
					string previousWord = CodeScanner.PreviousWord(result.ToString(), result.Length);
					int previous = CodeScanner.PreviousCodeIndex(result.ToString(), result.Length);
					// "std::" is dropped only when std is a whole word directly before the "::",
					// so "std::vector" becomes "vector".
					if (previousWord == "std" && (result.Length == 3 || !Identifiers.IsIdentifierChar(result[result.Length - 4]) && result[result.Length - 4] != '.'))
					{
						result.Length -= 3;
					}
					else if (previous > -1 && (Identifiers.IsIdentifierChar(result[previous]) || result[previous] == '>' || result[previous] == ')'))
					{
						result.Append('.');
					}
					i++;
					continue;
				}
				result.Append(code[i]);
			}
			return result.ToString();
		});
	}

	/// <summary>
	/// Calls of a base class's member written with the base name ("Base::f()", "__super::f()", by now "Base.f()")
	/// become calls through MyBase (or the given qualifier). Static methods have no MyBase; in a declaration only the
	/// initializer is looked at.
	/// </summary>
	public static void QualifyMembers(ref string line, List<string> baseTypeNames, bool isStaticMethod, string qualifier, bool isDeclaration)
	{
		if (isStaticMethod)
		{
			return;
		}
		string prefix = qualifier.Length > 0 ? qualifier : "MyBase";
		int codeStart = 0;
		if (isDeclaration)
		{
			List<int> assignments = CodeScanner.TopLevelAssignments(line);
			if (assignments.Count == 0)
			{
				return;
			}
			// In a declaration only the text after the first top-level "=" is qualified. A
			// declaration without an initializer is left.
			codeStart = assignments[0] + 1;
		}
		List<string> names = new List<string> { "__super" };
		if (baseTypeNames != null)
		{
			foreach (string baseTypeName in baseTypeNames)
			{
				// The base names are compared in the same dotted form as the line.
				names.Add(baseTypeName.Replace("::", "."));
			}
		}
		string head = line.Substring(0, codeStart);
		string code = line.Substring(codeStart);
		foreach (string name in names)
		{
			int index = TextHelper.IndexOfToken(code, name + ".", 0, true);
			while (index > -1)
			{
				int memberStart = index + name.Length + 1;
				int memberEnd = memberStart;
				while (memberEnd < code.Length && (Identifiers.IsIdentifierChar(code[memberEnd]) || code[memberEnd] == '~' && memberEnd == memberStart))
				{
					memberEnd++;
				}
				// Only calls are qualified: "Base.f()" becomes "MyBase.f()", and "Base.x" is left.
				// A leading "~" is allowed, so "Base.~Base()" becomes "MyBase.~Base()".
				bool isCall = memberEnd > memberStart && CodeScanner.NextCodeIndex(code, memberEnd) < code.Length && code[CodeScanner.NextCodeIndex(code, memberEnd)] == '(';
				// "a.Base.f()" is already qualified by a and is left.
				bool isQualified = index > 0 && code[index - 1] == '.';
				if (isCall && !isQualified)
				{
					code = code.Substring(0, index) + prefix + "." + code.Substring(memberStart);
					index += prefix.Length + 1;
				}
				else
				{
					index = memberStart;
				}
				index = TextHelper.IndexOfToken(code, name + ".", index, true);
			}
		}
		line = head + code;
	}

	/// <summary>
	/// A static (Shared) method has no instance: Me and MyBase qualifiers left on its members are dropped.
	/// </summary>
	public static void QualifyStaticMembers(ref string line, bool isStaticMethod)
	{
		if (!isStaticMethod)
		{
			return;
		}
		foreach (string qualifier in new[] { "Me.", "MyBase." })
		{
			int index = TextHelper.IndexOfToken(line, qualifier, 0, true);
			while (index > -1)
			{
				// A qualifier after a dot is part of a longer name and is kept.
				if (index > 0 && line[index - 1] == '.')
				{
					index = TextHelper.IndexOfToken(line, qualifier, index + qualifier.Length, true);
					continue;
				}
				line = line.Remove(index, qualifier.Length);
				// After the removal the text has moved left, so the search starts again at the
				// same index.
				index = TextHelper.IndexOfToken(line, qualifier, index, true);
			}
		}
	}

	/// <summary>
	/// "==" becomes "=" and "!=" becomes "&lt;&gt;". A comparison with Nothing (NULL, nullptr) or with Me stays for
	/// StatementConverter.ConvertEqualityOperators, which writes Is / IsNot.
	/// </summary>
	public static void ConvertComparisons(ref string line)
	{
		foreach (string[] pair in new[] { new[] { "==", "=" }, new[] { "!=", "<>" } })
		{
			int index = TextHelper.IndexOfToken(line, pair[0], 0, false);
			while (index > -1)
			{
				if (Statements.ComparesReference(line, index, pair[0].Length))
				{
					index = TextHelper.IndexOfToken(line, pair[0], index + pair[0].Length, false);
					continue;
				}
				string before = line.Substring(0, index).TrimEnd();
				string after = line.Substring(index + pair[0].Length).TrimStart();
				// The operator gets single spaces around it: "a==b" becomes "a = b". The search
				// then goes on after " = " (before.Length + 1 + 2).
				line = before + " " + pair[1] + " " + after;
				index = TextHelper.IndexOfToken(line, pair[0], before.Length + pair[1].Length + 2, false);
			}
		}
	}

	/// <summary>
	/// Explicit destructor calls become Dispose calls: "x.~Foo()" is "x.Dispose()". Inside the destructor itself,
	/// a call of its own destructor is dropped.
	/// </summary>
	public static void ConvertDestructorCalls(ref string line, bool hasDestructor)
	{
		int index = TextHelper.IndexOfToken(line, "~", 0, false);
		while (index > -1)
		{
			string name = Identifiers.ReadIdentifier(line, index + 1);
			int nameEnd = index + 1 + name.Length;
			int open = CodeScanner.NextCodeIndex(line, nameEnd);
			// Only an empty argument list makes a destructor call. Otherwise "~" is the bitwise
			// complement and is left.
			bool isCall = name.Length > 0 && open < line.Length && line[open] == '(' && Brackets.FindClosingParen(line, open) == CodeScanner.NextCodeIndex(line, open + 1);
			bool isMember = index > 0 && line[index - 1] == '.';
			bool startsStatement = line.Substring(0, index).Trim().Length == 0;
			if (isCall && (isMember || startsStatement))
			{
				string target = isMember ? line.Substring(CodeScanner.OperandStart(line, index - 1), index - 1 - CodeScanner.OperandStart(line, index - 1)) : "Me";
				// With hasDestructor set, a destructor call on Me or this clears the whole line,
				// keeping only its indentation.
				if (hasDestructor && (target == "Me" || target == "this"))
				{
					line = TextHelper.GetIndentation(line);
					return;
				}
				int callEnd = Brackets.FindClosingParen(line, open) + 1;
				line = line.Substring(0, index) + "Dispose()" + line.Substring(callEnd);
			}
			index = TextHelper.IndexOfToken(line, "~", index + 1, false);
		}
	}

	/// <summary>
	/// A constant used as the condition of If, ElseIf, While or Loop While becomes a Boolean: 1 (or TRUE) is True,
	/// 0 (or FALSE) is False.
	/// </summary>
	public static void ConvertConditions(ref string line)
	{
		string code = line.Trim();
		foreach (string keyword in new[] { "Loop While ", "ElseIf ", "If ", "While " })
		{
			if (!code.StartsWith(keyword, StringComparison.Ordinal))
			{
				continue;
			}
			string condition = code.Substring(keyword.Length);
			string tail = "";
			// A trailing Then is kept: "If (1) Then" becomes "If True Then".
			if (condition.EndsWith(" " + VbKeywords.Then, StringComparison.Ordinal))
			{
				tail = " " + VbKeywords.Then;
				condition = condition.Substring(0, condition.Length - tail.Length);
			}
			string constant = CodeScanner.StripParentheses(condition);
			string converted = null;
			if (constant == "1" || constant == "true" || constant == "TRUE")
			{
				converted = "True";
			}
			else if (constant == "0" || constant == "false" || constant == "FALSE")
			{
				converted = "False";
			}
			if (converted != null)
			{
				line = TextHelper.GetIndentation(line) + keyword + converted + tail;
			}
			// Only the first matching keyword is looked at, whether or not its condition is a
			// constant.
			return;
		}
	}

	/// <summary>
	/// Casts: "(int)x" and "static_cast&lt;int&gt;(x)" become "CInt(x)" (and the other conversion functions),
	/// casts to other types become CType(x, T); dynamic_cast becomes TryCast; reinterpret_cast and const_cast get a note.
	/// Functional casts of built-in types ("double(x)") become conversion functions too, and a temporary object of a class of
	/// the converted code ("Vec2(x, y)") is created with New.
	/// </summary>
	public static void ConvertCasts(ref string line)
	{
		ConvertNamedCasts(ref line);
		ConvertCStyleCasts(ref line);
		ConvertFunctionalCasts(ref line);
	}

	private static void ConvertNamedCasts(ref string line)
	{
		foreach (string cast in new[] { "static_cast", "dynamic_cast", "reinterpret_cast", "const_cast", "safe_cast" })
		{
			int index = TextHelper.IndexOfToken(line, cast, 0, true);
			while (index > -1)
			{
				int typeOpen = CodeScanner.NextCodeIndex(line, index + cast.Length);
				int typeClose;
				string typeName;
				if (typeOpen < line.Length && line[typeOpen] == '<')
				{
					// Type arguments come in C++ brackets or in the VB form "(Of T)", whose
					// opening is four characters long.
					typeClose = Brackets.FindClosingParen(line, typeOpen);
					typeName = typeClose == -1 ? "" : line.Substring(typeOpen + 1, typeClose - typeOpen - 1);
				}
				else if (line.Substring(typeOpen).StartsWith("(Of ", StringComparison.Ordinal))
				{
					typeClose = Brackets.FindClosingParen(line, typeOpen);
					typeName = typeClose == -1 ? "" : line.Substring(typeOpen + 4, typeClose - typeOpen - 4);
				}
				else
				{
					index = TextHelper.IndexOfToken(line, cast, index + cast.Length, true);
					continue;
				}
				int argumentOpen = typeClose == -1 ? -1 : CodeScanner.NextCodeIndex(line, typeClose + 1);
				int argumentClose = argumentOpen > -1 && argumentOpen < line.Length && line[argumentOpen] == '(' ? Brackets.FindClosingParen(line, argumentOpen) : -1;
				// A cast without an argument list is left as it is.
				if (argumentClose == -1)
				{
					index = TextHelper.IndexOfToken(line, cast, index + cast.Length, true);
					continue;
				}
				string argument = line.Substring(argumentOpen + 1, argumentClose - argumentOpen - 1).Trim();
				string converted;
				if (cast == "const_cast")
				{
					ConversionNotes.Add(NoteKind.NoEquivalentToConstCast);
					converted = argument;
				}
				else
				{
					if (cast == "reinterpret_cast")
					{
						ConversionNotes.Add(NoteKind.NoEquivalentToReinterpretCast);
					}
					converted = CastExpression(typeName, argument, cast == "dynamic_cast");
				}
				line = line.Substring(0, index) + converted + line.Substring(argumentClose + 1);
				index = TextHelper.IndexOfToken(line, cast, index + converted.Length, true);
			}
		}
	}

	/// <summary>
	/// The VB cast of the expression to the C++ (or VB) type.
	/// </summary>
	private static string CastExpression(string typeName, string expression, bool isTryCast)
	{
		string type = NormalizeTypeName(typeName);
		bool isPointer = typeName.IndexOf('*') > -1;
		// A cast to char* or wchar_t* is a string conversion. A pointer to another built-in type
		// drops the cast and keeps the expression.
		if (isPointer && (type == "char" || type == "wchar_t"))
		{
			return "CStr(" + expression + ")";
		}
		if (ConversionFunctions.TryGetValue(type, out string function))
		{
			return isPointer ? expression : function + "(" + expression + ")";
		}
		type = type.Replace("::", ".");
		return (isTryCast ? "TryCast(" : "CType(") + expression + ", " + type + ")";
	}

	/// <summary>
	/// The type name without const, pointer and reference marks, its words separated by single spaces.
	/// </summary>
	private static string NormalizeTypeName(string typeName)
	{
		// "^" is the C++/CLI handle mark and is treated like "*" and "&": "const unsigned int&"
		// becomes "unsigned int".
		string type = typeName.Replace("*", " ").Replace("&", " ").Replace("^", " ");
		type = TextHelper.ReplaceWord(type, "const", " ", true, true);
		type = TextHelper.ReplaceWord(type, "volatile", " ", true, true);
		return string.Join(" ", type.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
	}

	private static void ConvertCStyleCasts(ref string line)
	{
		for (int open = line.IndexOf('('); open > -1 && open < line.Length; open = line.IndexOf('(', open + 1))
		{
			if (IsInsideLiteral(line, open))
			{
				continue;
			}
			int close = Brackets.FindClosingParen(line, open);
			if (close == -1)
			{
				return;
			}
			int previous = CodeScanner.PreviousCodeIndex(line, open);
			// A parenthesis right after a name, ")" or "]" is a call or an index. After Return, If
			// or an operator word it can still open a cast.
			if (previous > -1 && (Identifiers.IsIdentifierChar(line[previous]) || line[previous] == ')' || line[previous] == ']') && !IsExpressionKeyword(CodeScanner.PreviousWord(line, open)))
			{
				continue;
			}
			string typeName = line.Substring(open + 1, close - open - 1).Trim();
			string normalized = NormalizeTypeName(typeName);
			bool isPointer = typeName.EndsWith("*", StringComparison.Ordinal) || typeName.EndsWith("&", StringComparison.Ordinal);
			bool isKnownType = ConversionFunctions.ContainsKey(normalized);
			bool looksLikeType = normalized.Length > 0 && IsTypeNameText(normalized);
			if (!looksLikeType)
			{
				continue;
			}
			int operandStart = CodeScanner.NextCodeIndex(line, close + 1);
			if (operandStart >= line.Length)
			{
				continue;
			}
			char first = line[operandStart];
			// For a class type only a name or a string can follow, so "(x) - 1" and "(a)(b)" stay
			// a subtraction and a parenthesized call. A built-in or pointer type may also cast
			// "(...)", "-", "~" or "!": "(int)-y" becomes CInt(-y).
			bool startsOperand = Identifiers.IsIdentifierChar(first) || first == '"' || first == '\'' || first == '(' && (isKnownType || isPointer) || (first == '-' || first == '~' || first == '!') && (isKnownType || isPointer);
			if (!startsOperand || !(isKnownType || isPointer) && !Identifiers.IsIdentifierChar(first) && first != '"')
			{
				continue;
			}
			// For a class type, "(a) And b" is an operator between two operands and is left.
			if (!isKnownType && !isPointer && IsOperatorWord(Identifiers.ReadIdentifier(line, operandStart)))
			{
				continue;
			}
			int operandEnd = CodeScanner.OperandEnd(line, operandStart);
			string operand = line.Substring(operandStart, operandEnd - operandStart).Trim();
			if (normalized == "void")
			{
				line = line.Substring(0, open) + operand + line.Substring(operandEnd);
				continue;
			}
			// The operand's own parentheses go: (int)(a + b) becomes CInt(a + b).
			string converted = CastExpression(typeName, CodeScanner.IsEnclosedInParentheses(operand) ? CodeScanner.StripParentheses(operand) : operand, false);
			line = line.Substring(0, open) + converted + line.Substring(operandEnd);
		}
	}

	private static bool IsInsideLiteral(string line, int index)
	{
		for (int i = 0; i < index; i++)
		{
			int end = TextHelper.SkipNonCode(line, i);
			if (end != i)
			{
				if (end > index)
				{
					return true;
				}
				i = end - 1;
			}
		}
		return false;
	}

	private static bool IsExpressionKeyword(string word)
	{
		switch (word)
		{
			case "return":
			case "Return":
			case "If":
			case "ElseIf":
			case "While":
			case "Case":
			case "Not":
			case "And":
			case "Or":
			case "AndAlso":
			case "OrElse":
			case "Xor":
			case "Mod":
			case "Throw":
			case "To":
			case "Step":
			case "In":
			case "Is":
			case "IsNot":
				return true;
		}
		return false;
	}

	private static bool IsOperatorWord(string word)
	{
		switch (word)
		{
			case "And":
			case "Or":
			case "AndAlso":
			case "OrElse":
			case "Xor":
			case "Mod":
			case "Is":
			case "IsNot":
			case "Then":
			case "To":
			case "Step":
				return true;
		}
		return false;
	}

	/// <summary>
	/// Whether the text can be a type name: words (qualified with "." or "::"), template arguments.
	/// </summary>
	private static bool IsTypeNameText(string text)
	{
		if (!char.IsLetter(text[0]) && text[0] != '_')
		{
			return false;
		}
		int depth = 0;
		foreach (char c in text)
		{
			if (c == '<')
			{
				depth++;
			}
			else if (c == '>')
			{
				depth--;
			}
			else if (depth == 0 && !Identifiers.IsIdentifierChar(c) && c != ' ' && c != '.' && c != ':')
			{
				return false;
			}
		}
		// A space is allowed only in a known built-in type such as "unsigned int", so "(a b)" is
		// not a type.
		if (text.IndexOf(' ') > -1 && !ConversionFunctions.ContainsKey(text))
		{
			return false;
		}
		return !IsExpressionKeyword(text) && text != "Nothing" && text != "Me" && text != "True" && text != "False";
	}

	private static void ConvertFunctionalCasts(ref string line)
	{
		foreach (string typeName in new[] { "int", "double", "float", "bool", "char", "long", "short", "unsigned", "Integer", "Double", "Single", "Boolean", "Long", "Short", "UInteger", "Byte" })
		{
			int index = TextHelper.IndexOfToken(line, typeName, 0, true);
			while (index > -1)
			{
				int open = CodeScanner.NextCodeIndex(line, index + typeName.Length);
				string previousWord = CodeScanner.PreviousWord(line, index);
				// "As int", "New Integer(...)" and a member ".Integer(" are not casts.
				bool isDeclarationType = previousWord == VbKeywords.As || previousWord == "New" || index > 0 && line[index - 1] == '.';
				if (open < line.Length && line[open] == '(' && !isDeclarationType)
				{
					int close = Brackets.FindClosingParen(line, open);
					// An empty "int()" is left. "double(x)" becomes CDbl(x) and "char(65)" becomes
					// ChrW(65).
					if (close > open + 1)
					{
						string converted = ConversionFunctions[typeName] + "(" + line.Substring(open + 1, close - open - 1).Trim() + ")";
						line = line.Substring(0, index) + converted + line.Substring(close + 1);
					}
				}
				index = TextHelper.IndexOfToken(line, typeName, index + 1, true);
			}
		}
		// a temporary object of a class of the converted code ("Vec2(x, y)") is created with New
		for (int open = TextHelper.IndexOfToken(line, "(", 0, false); open > 0; open = TextHelper.IndexOfToken(line, "(", open + 1, false))
		{
			int start = open;
			while (start > 0 && Identifiers.IsIdentifierChar(line[start - 1]))
			{
				start--;
			}
			// A parenthesis at position 0 has no name before it. A member call, "(Of ...)" or a
			// name in a type position gets no New.
			TypeInfo type = start == open || start > 0 && line[start - 1] == '.' || line.Substring(open).StartsWith("(Of ", StringComparison.Ordinal) || ReferenceParser.IsTypePosition(line, start) ? null : MemberRegistry.Current.FindTypeForName(line.Substring(start, open - start));
			if (type != null && type.Kind == TypeKind.ClassType)
			{
				line = line.Insert(start, "New ");
				// "New " moved the parenthesis four characters right.
				open += 4;
			}
		}
	}

	/// <summary>
	/// Array element access written as pointer arithmetic: "*(a + i)" becomes "a(i)".
	/// </summary>
	public static void ConvertArrays(ref string line)
	{
		int index = TextHelper.IndexOfToken(line, "*(", 0, false);
		while (index > -1)
		{
			int close = Brackets.FindClosingParen(line, index + 1);
			// "*(" right after an operand is a multiplication, as in "a *(b + c)".
			if (close == -1 || CodeScanner.FollowsOperand(line, index))
			{
				index = TextHelper.IndexOfToken(line, "*(", index + 2, false);
				continue;
			}
			string inner = line.Substring(index + 2, close - index - 2);
			List<string> terms = CodeScanner.SplitTopLevel(inner, "+");
			string array = terms[0].Trim();
			// Only exactly two top-level terms, the first a single operand, make an element
			// access: "*(a + i)" becomes "a(i)". "*(p)" and "*(a + i + 1)" are left.
			if (terms.Count == 2 && array.Length > 0 && CodeScanner.OperandEnd(array, 0) == array.Length && terms[1].Trim().Length > 0)
			{
				string element = array + "(" + terms[1].Trim() + ")";
				line = line.Substring(0, index) + element + line.Substring(close + 1);
			}
			index = TextHelper.IndexOfToken(line, "*(", index + 1, false);
		}
	}

	/// <summary>
	/// The end of a statement: any semicolon and trailing whitespace left on it go.
	/// </summary>
	public static void ConvertStatementEnd(ref string line)
	{
		line = line.TrimEnd();
		while (line.EndsWith(";", StringComparison.Ordinal))
		{
			line = line.Substring(0, line.Length - 1).TrimEnd();
		}
	}

	/// <summary>
	/// A throw statement: "throw;" rethrows (Throw), an exception constructed in place is created with New
	/// (standard C++ exceptions become their .NET counterparts), a thrown literal becomes a New Exception.
	/// Returns whether the line was a throw statement.
	/// </summary>
	public static bool ConvertThrow(ref string line)
	{
		string word = CodeScanner.FirstWord(line);
		if (word != "throw" && word != VbKeywords.Throw)
		{
			return false;
		}
		string indentation = TextHelper.GetIndentation(line);
		string thrown = line.Trim().Substring(word.Length).Trim();
		if (thrown.Length == 0)
		{
			line = indentation + VbKeywords.Throw;
			return true;
		}
		string name = Identifiers.ReadIdentifier(thrown, 0);
		if (name == "New")
		{
			line = indentation + VbKeywords.Throw + " " + thrown;
			return true;
		}
		if (thrown[0] == '"')
		{
			thrown = "New Exception(" + thrown + ")";
		}
		else if (char.IsDigit(thrown[0]) || thrown[0] == '-')
		{
			// A thrown number becomes the message: throw 42 is Throw New Exception("42").
			thrown = "New Exception(\"" + thrown + "\")";
		}
		else if (name.Length > 0)
		{
			int nameEnd = name.Length;
			while (nameEnd < thrown.Length && (thrown[nameEnd] == '.' || Identifiers.IsIdentifierChar(thrown[nameEnd])))
			{
				nameEnd++;
			}
			string typeName = thrown.Substring(0, nameEnd);
			string rest = thrown.Substring(nameEnd).Trim();
			bool isConstruction = rest.StartsWith("(", StringComparison.Ordinal) || rest.StartsWith("{", StringComparison.Ordinal) || rest.StartsWith("(Of ", StringComparison.Ordinal);
			// A standard exception name counts as a construction even without an argument list:
			// throw bad_alloc becomes Throw New OutOfMemoryException().
			if (ExceptionTypes.TryGetValue(typeName, out string exceptionType))
			{
				typeName = exceptionType;
				isConstruction = true;
			}
			if (isConstruction)
			{
				if (rest.StartsWith("{", StringComparison.Ordinal) && rest.EndsWith("}", StringComparison.Ordinal))
				{
					rest = "(" + rest.Substring(1, rest.Length - 2) + ")";
				}
				// A thrown variable, with nothing that constructs it, stays as it is: throw e is
				// Throw e.
				thrown = "New " + typeName + (rest.Length > 0 ? rest : "()");
			}
		}
		line = indentation + VbKeywords.Throw + " " + thrown;
		return true;
	}

	/// <summary>
	/// What is left of C++ on any line at its end: NULL and nullptr become Nothing, character and numeric literals
	/// (of declarations and headers, which do not pass the statement conversions) take their VB form.
	/// </summary>
	public static void ConvertRemaining(ref string line)
	{
		line = TextHelper.ReplaceWord(line, "NULL", "Nothing", true, true);
		line = TextHelper.ReplaceWord(line, "nullptr", "Nothing", true, true);
		ConvertCharacterLiterals(ref line, false);
		ConvertNumericLiterals(ref line);
		// This comes last, because ConvertNumericLiterals writes the & prefixes as placeholder
		// words.
		LineAdjustments.RestoreSpecialTokens(ref line);
	}

	/// <summary>
	/// A block that only groups statements ("{ ... }" inside a method, with no declarations of its own) needs no VB
	/// block: its braces are dropped (the line becomes blank and the closing brace is ignored).
	/// Blocks with declarations keep their scope (the caller wraps them in "If True Then").
	/// </summary>
	public static bool IsStandaloneBlock(ref string line, List<string> lines, int index)
	{
		int close = BlockScanner.FindClosingBrace(lines, index);
		if (close == -1)
		{
			return false;
		}
		int depth = 0;
		for (int i = index + 1; i < close; i++)
		{
			string code = lines[i];
			if (code == "ignore")
			{
				continue;
			}
			Comments.SplitComment(ref code, out _);
			code = code.Trim();
			if (code == "{")
			{
				depth++;
			}
			else if (code.StartsWith("}", StringComparison.Ordinal))
			{
				depth--;
			}
			else if (depth == 0 && code.Length > 0 && LineSearch.IsLocalDeclaration(code.TrimEnd(';', ' '), out _, out _))
			{
				return false;
			}
		}
		// The closing brace becomes the "ignore" marker that the line loops skip, and the opening
		// line is left blank.
		lines[close] = "ignore";
		line = TextHelper.GetIndentation(line);
		return true;
	}
}
