/*
 * Splits a C++ function header line into its prefix, qualifier, name, parameter text and trailing
 * text, and turns away lines that are statements or expressions. Parse scans the line from left to
 * right, skipping strings and comments, template argument lists and the parentheses of
 * attribute-like calls, and takes the first other '(' as the parameter list. FindNameStart and
 * QualifiedStart then walk backwards from that '(' over the name and its "::" qualifiers.
 * LastTopLevelScope splits the qualified name into qualifier and name, and the Header properties
 * derive the destructor, operator, owner-type and parameter views from the stored texts.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Reads C++ function headers: "[specifiers] [return type] [Qualifier::]name(parameters) [trailing]".
/// The name may be a destructor (~X), an operator (operator+, operator(), operator[]) or a conversion operator (operator int).
/// </summary>
internal static class MethodHeaderParser
{
	/// <summary>
	/// The three indices refer to the line with only its trailing whitespace trimmed, so they also
	/// hold for the caller's line. For "int Foo::bar(int x) const", Prefix is "int", Qualifier
	/// "Foo", Name "bar", Parameters "int x" and Trailing "const".
	/// </summary>
	internal sealed class Header
	{
		/// <summary>Everything before the name: specifiers and the return type.</summary>
		public string Prefix = "";
		/// <summary>The qualifier of the name without the last "::" ("Outer::Inner" for Outer::Inner::f).</summary>
		public string Qualifier = "";
		public string Name = "";
		/// <summary>The text inside the parameter parentheses.</summary>
		public string Parameters = "";
		/// <summary>Everything after the closing parenthesis: const, override, "= 0", an initializer list...</summary>
		public string Trailing = "";
		public int NameStart;
		public int ParameterOpen;
		public int ParameterClose;

		public bool IsDestructor
		{
			get { return Name.StartsWith("~", StringComparison.Ordinal); }
		}

		public bool IsOperator
		{
			// "operator" must stand alone or be followed by a non-identifier character, so
			// "operator+" and "operator int" count, but a name such as "operatorCount" does not.
			get { return Name.StartsWith("operator", StringComparison.Ordinal) && (Name.Length == 8 || !Identifiers.IsIdentifierChar(Name[8]) || Name[8] == ' '); }
		}

		/// <summary>The last segment of the qualifier: the class of an implementation written outside it.</summary>
		public string QualifierType
		{
			// Template arguments are removed first, so the qualifier "ns::List<T>" gives "List".
			get { return Identifiers.GetLastSegment(StripTemplateArguments(Qualifier), -1); }
		}

		/// <summary>The parameters, one per entry; "(void)" gives none.</summary>
		public string[] ParameterList
		{
			get
			{
				string parameters = Parameters.Trim();
				if (parameters.Length == 0 || parameters == "void")
				{
					return new string[0];
				}
				return TextHelper.SplitTopLevel(parameters, ',', false);
			}
		}
	}

	/// <summary>
	/// A line starting with one of these words is a statement, not a header. The set holds VB
	/// keywords too, so a line already in VB form is also turned away.
	/// </summary>
	private static readonly HashSet<string> NonHeaderWords = new HashSet<string>(StringComparer.Ordinal)
	{
		"if", "for", "while", "switch", "catch", "return", "else", "do", "sizeof", "new", "delete", "throw", "case", "goto", "using", "typedef", "static_assert",
		"alignof", "decltype", "noexcept", "co_return", "co_await", "co_yield", "Return", "If", "ElseIf", "While", "For", "Select", "Catch", "Dim"
	};

	/// <summary>
	/// The parentheses after these words hold attribute or type arguments, not parameters. Parse
	/// skips them, so "__declspec(dllexport) void f()" still finds f.
	/// </summary>
	private static readonly HashSet<string> SkippedCallWords = new HashSet<string>(StringComparer.Ordinal)
	{
		"__declspec", "alignas", "decltype", "__attribute__", "_declspec", "__pragma"
	};

	/// <summary>
	/// Reads the header; null when the line has no parameter list after a name, or is a statement.
	/// </summary>
	public static Header Parse(string line)
	{
		// Only the end is trimmed, so the indices stored in the header match the caller's line.
		string code = line.TrimEnd();
		string first = Identifiers.ReadIdentifier(code, 0);
		if (NonHeaderWords.Contains(first))
		{
			return null;
		}
		for (int i = 0; i < code.Length; i++)
		{
			int end = TextHelper.SkipNonCode(code, i);
			if (end != i)
			{
				i = end - 1;
				continue;
			}
			char c = code[i];
			// A lone "=" means an assignment or an initializer, so the line is not a function
			// header. "==", compound operators such as "+=" and "operator=" are let through. The
			// scan stops at the first parameter list, so default arguments and a trailing "= 0"
			// are never reached here.
			if (c == '=' && (i + 1 >= code.Length || code[i + 1] != '=') && (i == 0 || "=!<>+-*/%&|^".IndexOf(code[i - 1]) == -1) && WordBefore(code, i) != "operator")
			{
				return null;
			}
			// A '<' after an identifier or a '>' opens template arguments, which are jumped over
			// so that a '(' inside them is not taken as the parameter list. After "operator", the
			// '<' is the operator's own symbol.
			if (c == '<' && i > 0 && (Identifiers.IsIdentifierChar(PreviousChar(code, i)) || PreviousChar(code, i) == '>'))
			{
				string before = WordBefore(code, i);
				if (before == "operator")
				{
					continue;
				}
				int close = DeclarationParser.FindAngleClose(code, i);
				if (close > -1)
				{
					i = close;
				}
				continue;
			}
			if (c != '(')
			{
				continue;
			}
			string word = WordBefore(code, i);
			// VB generic arguments "(Of T)" are skipped in the same way, so the '(' after them is
			// the one taken as the parameter list.
			if (SkippedCallWords.Contains(word) || code.Substring(i).StartsWith("(Of ", StringComparison.Ordinal))
			{
				int close = Brackets.FindClosingParen(code, i);
				if (close == -1)
				{
					return null;
				}
				i = close;
				continue;
			}
			int nameEnd = i;
			int nameStart = FindNameStart(code, i, out string name);
			if (nameStart == -1)
			{
				return null;
			}
			int parameterOpen = i;
			// FindNameStart reports a bare "operator" when nothing stands between it and the '('.
			// That form is valid only for operator(): the first parentheses must be empty and
			// another '(' must follow, as in "bool operator()(int x)". Otherwise the line is
			// rejected.
			if (name == "operator")
			{
				// operator() has its parameter list after "()"
				int close = Brackets.FindClosingParen(code, i);
				if (close == -1)
				{
					return null;
				}
				int next = close + 1;
				while (next < code.Length && char.IsWhiteSpace(code[next]))
				{
					next++;
				}
				if (next < code.Length && code[next] == '(' && code.Substring(i, close - i + 1).Replace(" ", "") == "()")
				{
					name = "operator()";
					parameterOpen = next;
				}
				else
				{
					return null;
				}
			}
			int parameterClose = Brackets.FindClosingParen(code, parameterOpen);
			if (parameterClose == -1)
			{
				return null;
			}
			Header header = new Header();
			header.NameStart = nameStart;
			header.ParameterOpen = parameterOpen;
			header.ParameterClose = parameterClose;
			header.Prefix = code.Substring(0, nameStart).Trim();
			// fullName runs from the name's start to the parameter '(', so it keeps the qualifiers
			// and any generic arguments.
			string fullName = code.Substring(nameStart, nameEnd - nameStart).Trim();
			int qualifierEnd = LastTopLevelScope(fullName);
			if (qualifierEnd > -1)
			{
				header.Qualifier = fullName.Substring(0, qualifierEnd).Trim();
				header.Name = fullName.Substring(qualifierEnd + 2).Trim();
			}
			else
			{
				header.Name = fullName;
			}
			// For operator() the text before the parameter list is only "operator", so the name is
			// set here.
			if (name == "operator()")
			{
				header.Name = "operator()";
			}
			header.Parameters = code.Substring(parameterOpen + 1, parameterClose - parameterOpen - 1);
			header.Trailing = code.Substring(parameterClose + 1).Trim();
			// A prefix ending in a member access, a scope, an open parenthesis or a comma means
			// the name is a call inside an expression, as in "x.f(1)" or "g(a, f(1))".
			if (header.Prefix.EndsWith("::") || header.Prefix.EndsWith(".") || header.Prefix.EndsWith("->") || header.Prefix.EndsWith("(") || header.Prefix.EndsWith(","))
			{
				return null;
			}
			return header;
		}
		return null;
	}

	/// <summary>
	/// Returns '\0' when only whitespace precedes the index.
	/// </summary>
	private static char PreviousChar(string text, int index)
	{
		for (int i = index - 1; i >= 0; i--)
		{
			if (!char.IsWhiteSpace(text[i]))
			{
				return text[i];
			}
		}
		return '\0';
	}

	/// <summary>
	/// Returns "" when no identifier character ends right before the index, after any whitespace.
	/// </summary>
	private static string WordBefore(string text, int index)
	{
		int end = index;
		while (end > 0 && char.IsWhiteSpace(text[end - 1]))
		{
			end--;
		}
		int start = end;
		while (start > 0 && Identifiers.IsIdentifierChar(text[start - 1]))
		{
			start--;
		}
		return text.Substring(start, end - start);
	}

	/// <summary>
	/// The start of the (possibly qualified) name that ends before the '(' at index: "A::B::f", "~X", "operator+", "operator int".
	/// </summary>
	private static int FindNameStart(string code, int parenIndex, out string name)
	{
		name = "";
		int end = parenIndex;
		while (end > 0 && char.IsWhiteSpace(code[end - 1]))
		{
			end--;
		}
		// For "T operator +(T a)" the text between "operator" and the '(' is "+", which passes
		// IsOperatorSymbol. For "operator int()" it is "int", which passes IsConversionTarget. The
		// word-boundary check keeps a name such as "myoperator" from matching.
		int operatorIndex = TextHelper.LastIndexOfCode(code, "operator", end);
		if (operatorIndex > -1 && (operatorIndex == 0 || !Identifiers.IsIdentifierChar(code[operatorIndex - 1])) && operatorIndex + 8 <= end)
		{
			string symbol = code.Substring(operatorIndex + 8, end - operatorIndex - 8).Trim();
			if (symbol.Length == 0 || IsOperatorSymbol(symbol) || IsConversionTarget(symbol))
			{
				name = symbol.Length == 0 ? "operator" : "operator" + symbol;
				return QualifiedStart(code, operatorIndex);
			}
		}
		string genericArguments = "";
		// A ')' right before the '(' must close VB generic arguments, as in "f(Of T)(x)". Any
		// other ')' means the '(' calls the result of an expression, so there is no name.
		if (end > 0 && code[end - 1] == ')')
		{
			int open = MatchingOpen(code, end - 1);
			if (open == -1 || string.CompareOrdinal(code, open, "(Of ", 0, 4) != 0)
			{
				return -1;
			}
			genericArguments = code.Substring(open, end - open);
			end = open;
			while (end > 0 && char.IsWhiteSpace(code[end - 1]))
			{
				end--;
			}
		}
		int start = end;
		while (start > 0 && Identifiers.IsIdentifierChar(code[start - 1]))
		{
			start--;
		}
		if (start == end)
		{
			return -1;
		}
		// A '~' right before the identifier makes it a destructor name.
		if (start > 0 && code[start - 1] == '~')
		{
			start--;
		}
		name = code.Substring(start, end - start);
		// A name that starts with a digit or is a C++ keyword means the '(' follows a literal or a
		// word such as "sizeof", not a function name.
		if (char.IsDigit(name[0]) || CppKeywords.All.Contains(name))
		{
			return -1;
		}
		name += genericArguments;
		return QualifiedStart(code, start);
	}

	/// <summary>
	/// The walk starts at the ')' itself, so the depth is 1 after the first step, and the match is
	/// the '(' that brings it back to 0. The result is -1 when the parentheses are unbalanced.
	/// </summary>
	private static int MatchingOpen(string code, int closeIndex)
	{
		int depth = 0;
		for (int i = closeIndex; i >= 0; i--)
		{
			if (code[i] == ')')
			{
				depth++;
			}
			else if (code[i] == '(' && --depth == 0)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Walks back over "Qualifier::" and "Qualifier&lt;args&gt;::" parts before a name.
	/// </summary>
	private static int QualifiedStart(string code, int start)
	{
		// For "A<int>::B::f" the start moves from f to B, then over "<int>" to A. When no
		// identifier precedes a "::", as in "::f", the leading "::" is kept as part of the name.
		while (start >= 2 && code[start - 1] == ':' && code[start - 2] == ':')
		{
			int i = start - 2;
			while (i > 0 && char.IsWhiteSpace(code[i - 1]))
			{
				i--;
			}
			// Parentheses before "::" other than "(Of ...)" end the qualifier.
			if (i > 0 && code[i - 1] == ')')
			{
				int open = MatchingOpen(code, i - 1);
				if (open == -1 || string.CompareOrdinal(code, open, "(Of ", 0, 4) != 0)
				{
					return start;
				}
				i = open;
				while (i > 0 && char.IsWhiteSpace(code[i - 1]))
				{
					i--;
				}
			}
			else if (i > 0 && code[i - 1] == '>')
			{
				int depth = 0;
				int j = i - 1;
				for (; j >= 0; j--)
				{
					if (code[j] == '>')
					{
						depth++;
					}
					else if (code[j] == '<' && --depth == 0)
					{
						break;
					}
				}
				// An unmatched '>' ends the walk at the current segment.
				if (j < 0)
				{
					return start;
				}
				i = j;
			}
			int segmentStart = i;
			while (segmentStart > 0 && Identifiers.IsIdentifierChar(code[segmentStart - 1]))
			{
				segmentStart--;
			}
			if (segmentStart == i)
			{
				return start - 2;
			}
			start = segmentStart;
		}
		return start;
	}

	/// <summary>
	/// The index of the "::" before the last name segment (before "operator" in an operator name), or -1.
	/// </summary>
	private static int LastTopLevelScope(string name)
	{
		// Only the text before "operator" is searched, so a "::" in a conversion target such as
		// "operator ::T" is not taken as the qualifier. A "::" inside template arguments is passed
		// over by the depth count. For "Outer::Inner::f" the result is 12.
		int operatorIndex = name.IndexOf("operator", StringComparison.Ordinal);
		string searched = operatorIndex > -1 ? name.Substring(0, operatorIndex) : name;
		int depth = 0;
		int last = -1;
		for (int i = 0; i < searched.Length - 1; i++)
		{
			if (searched[i] == '<')
			{
				depth++;
			}
			else if (searched[i] == '>')
			{
				depth--;
			}
			else if (depth == 0 && searched[i] == ':' && searched[i + 1] == ':')
			{
				last = i;
				i++;
			}
		}
		return last;
	}

	/// <summary>
	/// Whether the text is the symbol of an overloadable C++ operator ("+", "==", "[]", "()", "new", "delete[]"), or the VB
	/// symbol a converted header has for it ("&lt;&gt;", "Mod").
	/// </summary>
	internal static bool IsOperatorSymbol(string symbol)
	{
		// Spaces are removed first, so "delete []" matches "delete[]".
		string compact = symbol.Replace(" ", "");
		switch (compact)
		{
			case "+": case "-": case "*": case "/": case "%": case "^": case "&": case "|": case "~": case "!": case "=": case "<": case ">":
			case "+=": case "-=": case "*=": case "/=": case "%=": case "^=": case "&=": case "|=": case "<<": case ">>": case ">>=": case "<<=":
			case "==": case "!=": case "<=": case ">=": case "<=>": case "&&": case "||": case "++": case "--": case ",": case "->*": case "->":
			case "[]": case "()": case "new": case "delete": case "new[]": case "delete[]": case "co_await":
			// the VB symbols that the header conversion gives
			case "<>": case "Mod": case "Xor": case "And": case "Or": case "Not": case "AndAlso": case "OrElse": case "CType":
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Whether the text after "operator" names a type, as in a conversion operator.
	/// </summary>
	internal static bool IsConversionTarget(string symbol)
	{
		// Trailing '*' and '&' are cut, so "char*" is checked as "char". Operator words that start
		// with a letter, such as "new", are excluded through IsOperatorSymbol.
		string trimmed = symbol.Trim().TrimEnd('*', '&', ' ');
		return trimmed.Length > 0 && (Identifiers.IsIdentifierChar(trimmed[0]) || trimmed.StartsWith("::")) && !IsOperatorSymbol(trimmed) && trimmed != "\"\"";
	}

	internal static string StripTemplateArguments(string name)
	{
		// Each <...> group is removed, then each "(Of ...)" group. An unmatched group stops that
		// removal and leaves the rest as it is. "Foo<int>::Bar<T>" gives "Foo::Bar".
		int open = name.IndexOf('<');
		while (open > -1)
		{
			int close = DeclarationParser.FindAngleClose(name, open);
			if (close == -1)
			{
				break;
			}
			name = name.Remove(open, close - open + 1);
			open = name.IndexOf('<');
		}
		int of = name.IndexOf("(Of ", StringComparison.Ordinal);
		while (of > -1)
		{
			int close = Brackets.FindClosingParen(name, of);
			if (close == -1)
			{
				break;
			}
			name = name.Remove(of, close - of + 1);
			of = name.IndexOf("(Of ", StringComparison.Ordinal);
		}
		return name;
	}
}
