using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Expression conversions of a statement line: increments, assignments, string literals, library calls and
/// constants, indexers.
/// </summary>
internal static class Expressions
{
	/// <summary>
	/// Stands for the VB concatenation operator '&amp;' until the line is converted (the operator conversions would take '&amp;' for C++'s).
	/// </summary>
	internal const string AmpersandToken = "ConverterTempAmpersand";

	/// <summary>
	/// C library functions and their .NET counterparts.
	/// </summary>
	private static readonly Dictionary<string, string> LibraryFunctions = new Dictionary<string, string>(StringComparer.Ordinal)
	{
		{ "sqrt", "Math.Sqrt" }, { "pow", "Math.Pow" }, { "abs", "Math.Abs" }, { "fabs", "Math.Abs" }, { "labs", "Math.Abs" }, { "llabs", "Math.Abs" },
		{ "floor", "Math.Floor" }, { "ceil", "Math.Ceiling" }, { "round", "Math.Round" }, { "trunc", "Math.Truncate" },
		{ "sin", "Math.Sin" }, { "cos", "Math.Cos" }, { "tan", "Math.Tan" }, { "asin", "Math.Asin" }, { "acos", "Math.Acos" }, { "atan", "Math.Atan" },
		{ "atan2", "Math.Atan2" }, { "sinh", "Math.Sinh" }, { "cosh", "Math.Cosh" }, { "tanh", "Math.Tanh" }, { "exp", "Math.Exp" }, { "log", "Math.Log" },
		{ "log10", "Math.Log10" }, { "min", "Math.Min" }, { "max", "Math.Max" }, { "fmin", "Math.Min" }, { "fmax", "Math.Max" },
		{ "exit", "Environment.Exit" }, { "assert", "System.Diagnostics.Debug.Assert" }
	};

	/// <summary>
	/// Constants of the C library (limits, math) and their .NET counterparts.
	/// </summary>
	private static readonly Dictionary<string, string> LibraryConstants = new Dictionary<string, string>(StringComparer.Ordinal)
	{
		{ "INT_MAX", "Integer.MaxValue" }, { "INT_MIN", "Integer.MinValue" }, { "UINT_MAX", "UInteger.MaxValue" },
		{ "LONG_MAX", "Integer.MaxValue" }, { "LONG_MIN", "Integer.MinValue" }, { "ULONG_MAX", "UInteger.MaxValue" },
		{ "LLONG_MAX", "Long.MaxValue" }, { "LLONG_MIN", "Long.MinValue" }, { "ULLONG_MAX", "ULong.MaxValue" },
		{ "SHRT_MAX", "Short.MaxValue" }, { "SHRT_MIN", "Short.MinValue" }, { "USHRT_MAX", "UShort.MaxValue" }, { "UCHAR_MAX", "Byte.MaxValue" },
		{ "DBL_MAX", "Double.MaxValue" }, { "FLT_MAX", "Single.MaxValue" }, { "M_PI", "Math.PI" }, { "M_E", "Math.E" }, { "EOF", "-1" },
		{ "RAND_MAX", "Integer.MaxValue" }
	};

	/// <summary>
	/// The argument of srand that seeds with the time: time(NULL) or time(0), also cast.
	/// </summary>
	private static readonly Regex TimeSeed = new Regex(@"^(?<cast>C[A-Z]\w*\(\s*)?time\(\s*(?:Nothing|NULL|nullptr|0)?\s*\)(?(cast)\s*\))$");

	/// <summary>
	/// The last touch of every line the main pass writes: placeholders of the conversion are put back, trailing
	/// blanks go.
	/// </summary>
	public static void FinalCleanup(ref string line)
	{
		// The placeholder is put back only here, after every operator conversion has run, for the
		// same reason.
		line = line.Replace(AmpersandToken, "&");
		LineAdjustments.RestoreSpecialTokens(ref line);
		line = line.TrimEnd();
	}

	/// <summary>
	/// Replaces the names of the file's replacement table (filled on first use with the C library constants:
	/// INT_MAX is Integer.MaxValue, M_PI is Math.PI, ...) by their values.
	/// </summary>
	public static void ApplyReplacements(ref string line, Dictionary<string, string> replacements, Dictionary<string, TemplateInfo> templateInfos, HashSet<string> deferredTypeLines)
	{
		// An empty table means it has not been filled yet; it is then seeded once with the library
		// constants. ConvertWrittenCode passes a fresh table, so it gets only those constants.
		if (replacements.Count == 0)
		{
			foreach (KeyValuePair<string, string> constant in LibraryConstants)
			{
				replacements.Add(constant.Key, constant.Value);
			}
		}
		foreach (KeyValuePair<string, string> replacement in replacements)
		{
			// The substring test only skips names that cannot occur in the line; ReplaceWord does
			// the actual replacement.
			if (line.IndexOf(replacement.Key, StringComparison.Ordinal) > -1)
			{
				line = TextHelper.ReplaceWord(line, replacement.Key, replacement.Value, true, true);
			}
		}
	}

	/// <summary>
	/// A chained assignment "a = b = c" becomes one assignment per line ("b = c", "a = b"), put back into the lines
	/// to be converted (rewritten: the caller drops this line). A local declaration initialized by a chain keeps its
	/// declaration on the last line.
	/// </summary>
	public static void ConvertComplexAssignment(ref string line, List<string> lines, ref int insertIndex, bool isLocalDeclaration, out bool rewritten)
	{
		rewritten = false;
		string word = CodeScanner.FirstWord(line.TrimStart());
		// Only lines that start with Dim, this, Me or a non-keyword are split. A line starting
		// with a keyword is not treated as an assignment chain.
		if (word != VbKeywords.Dim && (VbKeywords.Reserved.ContainsKey(word) || CppKeywords.All.Contains(word)) && word != "this" && word != "Me")
		{
			return;
		}
		List<int> assignments = CodeScanner.TopLevelAssignments(line);
		if (assignments.Count < 2)
		{
			return;
		}
		string indentation = TextHelper.GetIndentation(line);
		List<string> targets = new List<string>();
		int partStart = indentation.Length;
		foreach (int assignment in assignments)
		{
			// Each target is the text between successive top-level '='s. "a = b = c" gives the
			// targets a and b and the value c.
			targets.Add(line.Substring(partStart, assignment - partStart).Trim());
			partStart = assignment + 1;
		}
		string value = line.Substring(partStart).Trim();
		// With Dim, the first target is a declaration ("Dim x As T"), not a single operand, so it
		// is not checked.
		for (int i = word == VbKeywords.Dim ? 1 : 0; i < targets.Count; i++)
		{
			// If any target is not exactly one operand, the line is left as it is and rewritten
			// stays false.
			if (targets[i].Length == 0 || CodeScanner.OperandEnd(targets[i], 0) != targets[i].Length)
			{
				return;
			}
		}
		List<string> statements = new List<string>();
		// The last target is assigned first, and each earlier target is then assigned from the one
		// after it, so the value is evaluated once. For "a = b = c" this gives "b = c;" and then
		// "a = b;".
		for (int i = targets.Count - 1; i >= 0; i--)
		{
			bool isDeclaration = i == 0 && word == VbKeywords.Dim;
			string statement = targets[i] + " = " + value;
			// The Dim line is finished with the written-code conversions. The other statements get
			// ';' so they go through the conversion of ordinary C++ statements when their turn
			// comes.
			statements.Add(isDeclaration ? ConvertWrittenCode(statement) : statement + ";");
			value = isDeclaration ? value : targets[i];
		}
		foreach (string statement in statements)
		{
			// insertIndex is advanced before each insert, so the statements keep their order after
			// the current line. The caller's index ends on the last one.
			insertIndex++;
			lines.Insert(insertIndex, indentation + statement);
		}
		rewritten = true;
	}

	/// <summary>
	/// An increment statement ("i++" or "++i") becomes "i += 1".
	/// </summary>
	public static void ConvertIncrement(ref string line)
	{
		ConvertStepStatement(ref line, "++", " += 1");
	}

	/// <summary>
	/// A decrement statement ("i--" or "--i") becomes "i -= 1".
	/// </summary>
	public static void ConvertDecrement(ref string line)
	{
		ConvertStepStatement(ref line, "--", " -= 1");
	}

	private static void ConvertStepStatement(ref string line, string operatorText, string replacement)
	{
		string code = line.Trim();
		string target;
		if (code.EndsWith(operatorText, StringComparison.Ordinal))
		{
			target = code.Substring(0, code.Length - 2).Trim();
		}
		else if (code.StartsWith(operatorText, StringComparison.Ordinal))
		{
			target = code.Substring(2).Trim();
		}
		else
		{
			return;
		}
		// "(i)++" and "((i))++" reduce to i.
		while (CodeScanner.IsEnclosedInParentheses(target))
		{
			target = CodeScanner.StripParentheses(target);
		}
		// Empty targets and targets that are not a single operand are refused, e.g. "x = i++". So
		// are targets starting with the operator again, e.g. "++i++".
		if (target.Length == 0 || CodeScanner.OperandEnd(target, 0) != target.Length || target.StartsWith(operatorText, StringComparison.Ordinal))
		{
			return;
		}
		line = TextHelper.GetIndentation(line) + target + replacement;
	}

	/// <summary>
	/// "s += "text"" (a string added to a string) becomes the VB concatenation assignment "s &amp;= "text"".
	/// </summary>
	public static void ConvertCompoundAssignment(ref string line)
	{
		int index = TextHelper.IndexOfToken(line, "+=", 0, false);
		if (index <= 0)
		{
			return;
		}
		string target = line.Substring(0, index).Trim();
		string value = line.Substring(index + 2);
		if (target.Length > 0 && CodeScanner.OperandEnd(target, 0) == target.Length && LineAdjustments.IsStringOperand(value))
		{
			// With the placeholder, "s += "x"" becomes "s &= "x"" once the placeholder is put
			// back. A non-string value keeps "+=".
			line = line.Substring(0, index) + AmpersandToken + "=" + value;
		}
	}

	/// <summary>
	/// String literals in VB form: escapes become ControlChars constants joined with &amp; ("a\n" is
	/// "a" &amp; ControlChars.Lf), \" is "", prefixes (L, u8, ...) go, raw strings keep their text, adjacent literals are
	/// joined, and _T("x") is "x".
	/// </summary>
	public static void ConvertStringLiterals(ref string line)
	{
		if (line.IndexOf('"') == -1)
		{
			return;
		}
		// The macros are unwrapped first, so _T("a") _T("b") become adjacent literals that the
		// loop below joins.
		foreach (string macro in new[] { "_T", "_TEXT", "TEXT", "__T" })
		{
			UnwrapLiteralMacro(ref line, macro);
		}
		StringBuilder result = new StringBuilder(line.Length);
		for (int i = 0; i < line.Length; i++)
		{
			int end = TextHelper.SkipNonCode(line, i);
			if (end == i)
			{
				result.Append(line[i]);
				continue;
			}
			// Non-literal spans are copied unchanged. So is a literal followed by c, which is
			// already a VB character literal ("x"c).
			if (line[i] != '"' || end < line.Length && line[end] == 'c' && (end + 1 >= line.Length || !Identifiers.IsIdentifierChar(line[end + 1])))
			{
				result.Append(line, i, end - i);
				i = end - 1;
				continue;
			}
			List<string> pieces = new List<string>();
			int position = i;
			while (true)
			{
				// A prefix such as the L of L"x" has already been copied into result as plain
				// code, so it is taken back off here. For a joined literal, the gap text appended
				// below ends with that literal's prefix.
				bool isRaw = RemoveLiteralPrefix(result);
				int literalEnd = TextHelper.SkipNonCode(line, position);
				AddPieces(line.Substring(position, literalEnd - position), isRaw, pieces);
				int next = CodeScanner.NextCodeIndex(line, literalEnd);
				int prefixLength = LiteralPrefixLength(line, next);
				// Adjacent literals, as in C ("a" "b"), are gathered into one piece list and
				// written as one joined expression. This applies even when the next literal has
				// its own prefix.
				if (next + prefixLength < line.Length && line[next + prefixLength] == '"' && TextHelper.SkipNonCode(line, next + prefixLength) > next + prefixLength)
				{
					result.Append(line, literalEnd, next + prefixLength - literalEnd);
					position = next + prefixLength;
					continue;
				}
				end = literalEnd;
				break;
			}
			result.Append(JoinPieces(pieces));
			i = end - 1;
		}
		line = result.ToString();
	}

	private static void UnwrapLiteralMacro(ref string line, string macro)
	{
		int index = TextHelper.IndexOfToken(line, macro + "(", 0, true);
		while (index > -1)
		{
			int open = index + macro.Length;
			int close = Brackets.FindClosingParen(line, open);
			string inner = close == -1 ? "" : line.Substring(open + 1, close - open - 1).Trim();
			if (inner.Length > 1 && inner[0] == '"' && TextHelper.SkipNonCode(inner, 0) == inner.Length)
			{
				line = line.Substring(0, index) + inner + line.Substring(close + 1);
			}
			index = TextHelper.IndexOfToken(line, macro + "(", index + 1, true);
		}
	}

	/// <summary>
	/// The length of a string literal prefix (L, u, U, u8, R and their combinations) at the index.
	/// </summary>
	private static int LiteralPrefixLength(string line, int index)
	{
		foreach (string prefix in new[] { "u8R", "LR", "uR", "UR", "u8", "L", "u", "U", "R" })
		{
			if (string.CompareOrdinal(line, index, prefix, 0, prefix.Length) == 0 && index + prefix.Length < line.Length && line[index + prefix.Length] == '"')
			{
				return prefix.Length;
			}
		}
		return 0;
	}

	/// <summary>
	/// Takes a literal prefix off the end of the converted text and returns whether it marked a raw string.
	/// </summary>
	private static bool RemoveLiteralPrefix(StringBuilder result)
	{
		string text = result.ToString();
		// Longer prefixes come first because this is an EndsWith test: text ending in "u8R" or
		// "LR" also ends in "R".
		foreach (string prefix in new[] { "u8R", "LR", "uR", "UR", "u8", "L", "u", "U", "R" })
		{
			// The prefix must stand alone; in "FOOR" the trailing R belongs to an identifier.
			if (text.EndsWith(prefix, StringComparison.Ordinal) && (text.Length == prefix.Length || !Identifiers.IsIdentifierChar(text[text.Length - prefix.Length - 1])))
			{
				result.Length -= prefix.Length;
				return prefix.EndsWith("R", StringComparison.Ordinal);
			}
		}
		return false;
	}

	/// <summary>
	/// Adds the pieces of a C++ literal: plain text (without quotes, VB-escaped) and ControlChars/ChrW constants.
	/// </summary>
	private static void AddPieces(string literal, bool isRaw, List<string> pieces)
	{
		StringBuilder text = new StringBuilder();
		if (isRaw)
		{
			int open = literal.IndexOf('(');
			// In R"abc(text)abc" the delimiter is abc and the terminator is )abc". Without a
			// terminator the content runs to the end of the literal.
			string delimiter = open > 1 ? literal.Substring(1, open - 1) : "";
			string terminator = ")" + delimiter + "\"";
			string content = open == -1 ? "" : literal.Substring(open + 1, Math.Max(0, literal.Length - open - 1 - (literal.EndsWith(terminator, StringComparison.Ordinal) ? terminator.Length : 0)));
			foreach (char c in content)
			{
				if (c == '\n')
				{
					AddText(pieces, text);
					pieces.Add("ControlChars.Lf");
				}
				else if (c != '\r')
				{
					text.Append(c == '"' ? "\"\"" : c == '\\' ? LineAdjustments.BackslashToken : c.ToString());
				}
			}
			AddText(pieces, text);
			return;
		}
		string body = literal.Length >= 2 && literal[literal.Length - 1] == '"' ? literal.Substring(1, literal.Length - 2) : literal.Substring(1);
		for (int i = 0; i < body.Length; i++)
		{
			char c = body[i];
			if (c == '"')
			{
				if (i + 1 < body.Length && body[i + 1] == '"')
				{
					i++;
				}
				continue;
			}
			if (c != '\\' || i + 1 >= body.Length)
			{
				text.Append(c);
				continue;
			}
			char escape = body[++i];
			string constant = null;
			switch (escape)
			{
				case 'n':
					constant = "ControlChars.Lf";
					break;
				case 'r':
					// "\r\n" gives one ControlChars.CrLf constant; i moves past the \n as well.
					if (i + 2 < body.Length && body[i + 1] == '\\' && body[i + 2] == 'n')
					{
						constant = "ControlChars.CrLf";
						i += 2;
					}
					else
					{
						constant = "ControlChars.Cr";
					}
					break;
				case 't':
					constant = "ControlChars.Tab";
					break;
				case 'b':
					constant = "ControlChars.Back";
					break;
				case 'f':
					constant = "ControlChars.FormFeed";
					break;
				case 'v':
					constant = "ControlChars.VerticalTab";
					break;
				case 'a':
					constant = "ChrW(7)";
					break;
				case '\\':
					text.Append(LineAdjustments.BackslashToken);
					break;
				case '"':
					text.Append("\"\"");
					break;
				case 'x':
					int hexEnd = i + 1;
					while (hexEnd < body.Length && Uri.IsHexDigit(body[hexEnd]))
					{
						hexEnd++;
					}
					// All following hex digits are read: "\x41" is ChrW(65).
					constant = hexEnd > i + 1 ? "ChrW(" + Convert.ToInt32(body.Substring(i + 1, hexEnd - i - 1), 16).ToString(CultureInfo.InvariantCulture) + ")" : null;
					i = hexEnd - 1;
					break;
				default:
					if (escape >= '0' && escape <= '7')
					{
						int octalEnd = i;
						// At most three octal digits are read: "\101" is ChrW(65), and "\0" is
						// ControlChars.NullChar.
						while (octalEnd < body.Length && octalEnd < i + 3 && body[octalEnd] >= '0' && body[octalEnd] <= '7')
						{
							octalEnd++;
						}
						int code = Convert.ToInt32(body.Substring(i, octalEnd - i), 8);
						constant = code == 0 ? "ControlChars.NullChar" : "ChrW(" + code.ToString(CultureInfo.InvariantCulture) + ")";
						i = octalEnd - 1;
					}
					else
					{
						// Any other escaped character is kept without its backslash.
						text.Append(escape);
					}
					break;
			}
			if (constant != null)
			{
				AddText(pieces, text);
				pieces.Add(constant);
			}
		}
		AddText(pieces, text);
	}

	private static void AddText(List<string> pieces, StringBuilder text)
	{
		if (text.Length == 0)
		{
			return;
		}
		// Text following a quoted piece is merged into it, so only a constant between them splits
		// the literal.
		if (pieces.Count > 0 && pieces[pieces.Count - 1].StartsWith("\"", StringComparison.Ordinal))
		{
			string last = pieces[pieces.Count - 1];
			pieces[pieces.Count - 1] = last.Substring(0, last.Length - 1) + text + "\"";
		}
		else
		{
			pieces.Add("\"" + text + "\"");
		}
		text.Length = 0;
	}

	private static string JoinPieces(List<string> pieces)
	{
		// An empty literal has no pieces and is written as "".
		return pieces.Count == 0 ? "\"\"" : string.Join(" " + AmpersandToken + " ", pieces.ToArray());
	}

	/// <summary>
	/// Member access that VB writes otherwise: the members of the standard containers, an explicit call of the function
	/// call operator "x.operator()(a)" calls the converted operator method; std::move and std::forward give the object itself.
	/// </summary>
	public static void ConvertMemberAccess(ref string line)
	{
		ConvertContainerMembers(ref line);
		line = TextHelper.ReplaceText(line, ".operator()(", "." + LineConverter.CallOperatorName + "(", true, false, true);
		foreach (string function in new[] { "std::move", "std::forward" })
		{
			int index = TextHelper.IndexOfToken(line, function, 0, true);
			while (index > -1)
			{
				int open = index + function.Length;
				if (open < line.Length && line[open] == '<')
				{
					int typeClose = Brackets.FindClosingParen(line, open);
					open = typeClose == -1 ? open : typeClose + 1;
				}
				else if (line.Substring(open).StartsWith("(Of ", StringComparison.Ordinal))
				{
					// If the (Of ...) list is unmatched, open becomes 0, and the check below then
					// leaves the call unchanged.
					open = Brackets.FindClosingParen(line, open) + 1;
				}
				int close = open > 0 && open < line.Length && line[open] == '(' ? Brackets.FindClosingParen(line, open) : -1;
				if (close > -1)
				{
					// std::move(x) and std::forward(x) are reduced to x.
					line = line.Substring(0, index) + line.Substring(open + 1, close - open - 1).Trim() + line.Substring(close + 1);
				}
				index = TextHelper.IndexOfToken(line, function, index + 1, true);
			}
		}
	}

	/// <summary>
	/// The members of the standard containers that the .NET collections name otherwise, by the collection the receiver's
	/// declared type converted to: push_back is Add, size() is Count, empty() is "Count = 0", insert(make_pair(k, v)) is
	/// Add(k, v), erase is Remove, count is ContainsKey or Contains, stack and queue pushes and pops their own methods;
	/// a vector's resize and swap are the Resize and Swap of the VectorHelper module; an exception's what() is its Message.
	/// </summary>
	private static void ConvertContainerMembers(ref string line)
	{
		// A dot at position 0 has no receiver. After a replacement the search resumes at the
		// receiver, so later dots on the same line are still found.
		for (int dot = TextHelper.IndexOfToken(line, ".", 0, false); dot > 0; dot = TextHelper.IndexOfToken(line, ".", dot + 1, false))
		{
			string member = Identifiers.ReadIdentifier(line, dot + 1);
			int open = dot + 1 + member.Length;
			if (member.Length == 0 || open >= line.Length || line[open] != '(')
			{
				continue;
			}
			int close = Brackets.FindClosingParen(line, open);
			int receiverStart = CodeScanner.OperandStart(line, dot);
			if (close == -1 || receiverStart < 0 || receiverStart >= dot || StringFunctions.DeclaresMember(line, dot, member))
			{
				continue;
			}
			string receiver = line.Substring(receiverStart, dot - receiverStart);
			// the declared type of a field is known in its C++ form
			string collection = Identifiers.ReadIdentifier(TypeNames.ToVb(MemberRegistry.Current.GetExpressionType(receiver)), 0);
			string arguments = line.Substring(open + 1, close - open - 1).Trim();
			string replacement = ContainerMember(collection, receiver, member, arguments);
			if (replacement != null)
			{
				line = line.Substring(0, receiverStart) + replacement + line.Substring(close + 1);
				dot = receiverStart;
				if (member == "resize" || member == "swap")
				{
					// the VectorHelper module's extension methods Resize and Swap
					HelperClassRegistry.MarkUsed(HelperClassType.VectorHelper);
				}
			}
		}
	}

	private static string ContainerMember(string collection, string receiver, string member, string arguments)
	{
		if (collection.EndsWith("Exception", StringComparison.Ordinal) && member == "what" && arguments.Length == 0)
		{
			return receiver + ".Message";
		}
		bool isList = collection == "List";
		bool isDictionary = collection == "Dictionary" || collection == "SortedDictionary";
		bool isSet = collection == "HashSet" || collection == "SortedSet";
		bool isStack = collection == "Stack";
		bool isQueue = collection == "Queue";
		if (!isList && !isDictionary && !isSet && !isStack && !isQueue)
		{
			return null;
		}
		switch (member)
		{
			case "size":
				return receiver + ".Count";
			case "empty":
				return receiver + ".Count = 0";
			case "clear":
				return receiver + ".Clear()";
			case "push_back":
				return isList ? receiver + ".Add(" + arguments + ")" : null;
			case "push_front":
				return isList ? receiver + ".Insert(0, " + arguments + ")" : null;
			case "pop_back":
				return isList ? receiver + ".RemoveAt(" + receiver + ".Count - 1)" : null;
			case "front":
				return isList ? receiver + "(0)" : isQueue ? receiver + ".Peek()" : null;
			case "back":
				return isList ? receiver + "(" + receiver + ".Count - 1)" : null;
			case "top":
				return isStack ? receiver + ".Peek()" : null;
			case "push":
				return isStack ? receiver + ".Push(" + arguments + ")" : isQueue ? receiver + ".Enqueue(" + arguments + ")" : null;
			case "pop":
				return isStack ? receiver + ".Pop()" : isQueue ? receiver + ".Dequeue()" : null;
			case "count":
				// count becomes a Boolean test of membership.
				return isDictionary ? receiver + ".ContainsKey(" + arguments + ")" : isSet ? receiver + ".Contains(" + arguments + ")" : null;
			case "erase":
				return isDictionary || isSet ? receiver + ".Remove(" + arguments + ")" : null;
			case "resize":
				// resize takes a size and optionally a fill value; swap takes exactly one other
				// list.
				return isList && arguments.Length > 0 && TextHelper.SplitTopLevel(arguments, ',', false).Length <= 2 ? receiver + ".Resize(" + arguments + ")" : null;
			case "swap":
				return isList && arguments.Length > 0 && TextHelper.SplitTopLevel(arguments, ',', false).Length == 1 ? receiver + ".Swap(" + arguments + ")" : null;
			case "insert":
				if (isSet)
				{
					return receiver + ".Add(" + arguments + ")";
				}
				return isDictionary ? receiver + ".Add(" + PairArguments(arguments) + ")" : null;
			default:
				return null;
		}
	}

	/// <summary>
	/// The key and value of a pair argument: "std::make_pair(k, v)", "pair(k, v)" or "{k, v}" give "k, v".
	/// </summary>
	private static string PairArguments(string argument)
	{
		int open = argument.IndexOf(argument.StartsWith("{") ? '{' : '(');
		string name = open > 0 ? argument.Substring(0, open) : "";
		// The bracket has to close at the last character. "pair(a, b) + x" is therefore passed
		// through whole.
		if (open > -1 && (open == 0 || name.EndsWith("make_pair") || name.EndsWith("pair")) && Brackets.FindClosingParen(argument, open) == argument.Length - 1)
		{
			return argument.Substring(open + 1, argument.Length - open - 2).Trim();
		}
		return argument;
	}

	/// <summary>
	/// Calls of C library functions become calls of their .NET counterparts: sqrt(x) is Math.Sqrt(x), min is
	/// Math.Min, exit is Environment.Exit, assert is Debug.Assert; the random number functions call the
	/// RandomNumbers helper module.
	/// </summary>
	public static void ConvertCalls(ref string line)
	{
		ConvertRandomCalls(ref line);
		foreach (KeyValuePair<string, string> function in LibraryFunctions)
		{
			int index = TextHelper.IndexOfToken(line, function.Key, 0, true);
			while (index > -1)
			{
				int open = CodeScanner.NextCodeIndex(line, index + function.Key.Length);
				// A member call such as "x.min(" is left as it is.
				bool isMember = index > 0 && line[index - 1] == '.';
				if (!isMember && open < line.Length && line[open] == '(')
				{
					line = line.Substring(0, index) + function.Value + line.Substring(open);
					index += function.Value.Length;
					// C's round takes halves away from zero, while Math.Round alone rounds them to
					// even: round(2.5) is 3 but Math.Round(2.5) is 2. The extra argument keeps the
					// C result. Here index already points at the '(' of the new name.
					int close = function.Key == "round" ? Brackets.FindClosingParen(line, index) : -1;
					if (close > -1)
					{
						line = line.Insert(close, ", MidpointRounding.AwayFromZero");
					}
				}
				index = TextHelper.IndexOfToken(line, function.Key, index + 1, true);
			}
		}
	}

	/// <summary>
	/// The C random number functions (unless the code defines its own) call the RandomNumbers helper module (marked used):
	/// rand() is NextNumber(), "rand() % n" is NextNumber(n), as is random(n); srand(x) is Seed(x), srand(time(NULL)) and
	/// randomize() are Seed().
	/// </summary>
	private static void ConvertRandomCalls(ref string line)
	{
		foreach (string function in new[] { "rand", "srand", "random", "randomize" })
		{
			int index = TextHelper.IndexOfToken(line, function, 0, true);
			// a function of the code's own keeps its name
			while (index > -1 && !MemberRegistry.Current.IsFunctionName(function))
			{
				int open = CodeScanner.NextCodeIndex(line, index + function.Length);
				// "x.rand()" is a member call, not the library function.
				int close = open < line.Length && line[open] == '(' && (index == 0 || line[index - 1] != '.') ? Brackets.FindClosingParen(line, open) : -1;
				// By default the replacement ends just past ')'. RandomNumbersCall moves the end
				// past "Mod n" when it folds the modulo in.
				int end = close + 1;
				string call = close == -1 ? null : RandomNumbersCall(line, index, function, line.Substring(open + 1, close - open - 1).Trim(), ref end);
				if (call != null)
				{
					line = line.Substring(0, index) + call + line.Substring(end);
					HelperClassRegistry.MarkUsed(HelperClassType.RandomNumbersHelper);
					// The next search starts right after the inserted call, so the module call
					// itself is not scanned.
					index += call.Length - function.Length;
				}
				index = TextHelper.IndexOfToken(line, function, index + function.Length, true);
			}
		}
	}

	/// <summary>
	/// The call of the RandomNumbers module for the call of the random number function at index (end is where the
	/// replaced text ends: after "Mod n" when rand() is taken modulo n), or null.
	/// </summary>
	private static string RandomNumbersCall(string line, int index, string function, string argument, ref int end)
	{
		string module = HelperClasses.RandomNumberClassName;
		switch (function)
		{
			case "rand":
				if (argument.Length > 0)
				{
					return null;
				}
				int modulo = CodeScanner.NextCodeIndex(line, end);
				int previous = CodeScanner.PreviousCodeIndex(line, index);
				// in "a * rand() % n" the product is taken modulo n
				bool followsProduct = previous > -1 && (line[previous] == '*' || line[previous] == '/' || line[previous] == '\\') || CodeScanner.PreviousWord(line, index) == "Mod";
				// The modulo operator is already VB's Mod here. "rand() Mod (n + 1)" becomes
				// NextNumber(n + 1); "a * rand() Mod n" keeps rand() separate, because Mod applies
				// to the whole product.
				if (!followsProduct && TextHelper.StartsWithToken(line, modulo, "Mod", false, true, true))
				{
					int ceilingEnd = CodeScanner.OperandEnd(line, modulo + "Mod".Length);
					string ceiling = CodeScanner.StripParentheses(line.Substring(modulo + "Mod".Length, ceilingEnd - modulo - "Mod".Length));
					if (ceiling.Length > 0)
					{
						end = ceilingEnd;
						return module + ".NextNumber(" + ceiling + ")";
					}
				}
				return module + ".NextNumber()";
			case "random":
				return argument.Length > 0 && TextHelper.SplitTopLevel(argument, ',', false).Length == 1 ? module + ".NextNumber(" + argument + ")" : null;
			case "srand":
				// srand(time(NULL)) becomes Seed() with no argument. So does a cast form such as
				// CUInt(time(Nothing)); any other seed is passed through.
				return argument.Length > 0 ? module + ".Seed(" + (TimeSeed.IsMatch(argument) ? "" : argument) + ")" : null;
			default:
				return argument.Length == 0 ? module + ".Seed()" : null;
		}
	}

	/// <summary>
	/// Indexing the object itself: "Me(i)" (from "(*this)[i]") is "Me.Item(i)", "MyBase(i)" is "MyBase.Item(i)", an
	/// explicit "x.operator[](i)" is "x.Item(i)".
	/// </summary>
	public static void ConvertIndexers(ref string line)
	{
		line = TextHelper.ReplaceText(line, ".operator[](", ".Item(", true, false, true);
		foreach (string self in new[] { "Me", "MyBase" })
		{
			int index = TextHelper.IndexOfToken(line, self + "(", 0, true);
			while (index > -1)
			{
				if (index == 0 || line[index - 1] != '.')
				{
					line = line.Substring(0, index) + self + ".Item" + line.Substring(index + self.Length);
				}
				index = TextHelper.IndexOfToken(line, self + "(", index + self.Length, true);
			}
		}
	}

	/// <summary>
	/// A statement that VB cannot start with its first token: a call through a parenthesized name "(f)(x)" becomes
	/// "f(x)", one through another expression gets "Call". An expression statement that is only a literal (it has no
	/// effect) is written out as a comment; then the line is done (returns true).
	/// </summary>
	public static bool TryConvertStandaloneCall(ref string line, StringBuilder output)
	{
		string indentation = TextHelper.GetIndentation(line);
		string code = line.Trim();
		if (code.Length == 0)
		{
			return false;
		}
		// A statement that is only a literal has no effect and is not a VB statement, so it is
		// written out as a comment.
		if (code[0] == '"' && TextHelper.SkipNonCode(code, 0) == code.Length || CodeScanner.IsIntegerLiteral(code) || code == "Nothing")
		{
			output.Append("\r\n" + indentation + Comments.VbMarker + code);
			return true;
		}
		if (code[0] == '(' || TextHelper.StartsWithToken(code, 0, "New", false, true, true))
		{
			int close = code[0] == '(' ? Brackets.FindClosingParen(code, 0) : -1;
			string inner = close > 0 ? code.Substring(1, close - 1).Trim() : "";
			// "(obj.f)(x)" becomes "obj.f(x)"; the dots are removed only for the identifier test.
			if (inner.Length > 0 && Identifiers.IsIdentifier(inner.Replace(".", "")) && close + 1 < code.Length && code[close + 1] == '(')
			{
				line = indentation + inner + code.Substring(close + 1);
			}
			else
			{
				// Any other statement starting with '(' or New needs VB's Call.
				line = indentation + "Call " + code;
			}
		}
		return false;
	}

	/// <summary>
	/// Converts C++ code that is written out directly (loop initializers and increments, statements taken out of a
	/// condition or split off a line) with the statement conversions.
	/// </summary>
	internal static string ConvertWrittenCode(string code)
	{
		LineConverter.ConvertCharacterLiterals(ref code, false);
		LineConverter.ConvertNumericLiterals(ref code);
		LineConverter.ConvertNewExpressions(ref code);
		ConvertIncrement(ref code);
		ConvertDecrement(ref code);
		LineAdjustments.ConvertAssignments(ref code);
		ConvertCompoundAssignment(ref code);
		// String literals are converted before ConvertOperators so their joins are written as
		// AmpersandToken; a bare '&' at that point would be taken for the C++ operator.
		ConvertStringLiterals(ref code);
		LineAdjustments.ConvertOperators(ref code);
		StatementConverter.ConvertAddressOf(ref code);
		StatementConverter.ConvertDereference(ref code);
		LineConverter.ConvertSizeof(ref code);
		LineConverter.ConvertThis(ref code);
		ApplyReplacements(ref code, new Dictionary<string, string>(), null, null);
		return FinishWrittenCode(code);
	}

	/// <summary>
	/// The conversions that follow the split of declarations, for declarations written out directly.
	/// </summary>
	internal static string FinishWrittenCode(string code)
	{
		LineConverter.ConvertScopeOperator(ref code);
		ArrayHandling.ConvertArrayAccess(ref code, null);
		ArrayHandling.ReplaceSelfReferences(ref code, "Me");
		LineConverter.ConvertComparisons(ref code);
		StatementConverter.ConvertEqualityOperators(ref code);
		LineConverter.ConvertCasts(ref code);
		LineConverter.ConvertArrays(ref code);
		ConvertCalls(ref code);
		ConvertIndexers(ref code);
		LineAdjustments.ConvertStringConcatenation(ref code);
		code = code.Replace(AmpersandToken, "&");
		LineAdjustments.RestoreSpecialTokens(ref code);
		LineConverter.ConvertRemaining(ref code);
		Keywords.Escape(ref code);
		return code;
	}
}
