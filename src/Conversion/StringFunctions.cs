using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Converts the C string and character functions and the std::string members to VB string operations.
/// The C functions that .NET has no equivalent for become calls into the StringFunctions helper module,
/// which is then marked used so that its text comes with the converted code.
/// </summary>
internal static class StringFunctions
{
	private const string StdPrefix = "std::";
	private const string ComparisonCall = "String.Compare";

	/// <summary>
	/// The C character functions and the .NET Char methods that replace them.
	/// </summary>
	private static readonly Dictionary<string, string> CharacterFunctions = new Dictionary<string, string>
	{
		{ "isalnum", "Char.IsLetterOrDigit" },
		{ "iswalnum", "Char.IsLetterOrDigit" },
		{ "isalpha", "Char.IsLetter" },
		{ "iswalpha", "Char.IsLetter" },
		{ "iscntrl", "Char.IsControl" },
		{ "iswcntrl", "Char.IsControl" },
		{ "isdigit", "Char.IsDigit" },
		{ "iswdigit", "Char.IsDigit" },
		{ "islower", "Char.IsLower" },
		{ "iswlower", "Char.IsLower" },
		{ "ispunct", "Char.IsPunctuation" },
		{ "iswpunct", "Char.IsPunctuation" },
		{ "isspace", "Char.IsWhiteSpace" },
		{ "iswspace", "Char.IsWhiteSpace" },
		{ "isupper", "Char.IsUpper" },
		{ "iswupper", "Char.IsUpper" },
		{ "tolower", "Char.ToLower" },
		{ "towlower", "Char.ToLower" },
		{ "toupper", "Char.ToUpper" },
		{ "towupper", "Char.ToUpper" }
	};

	/// <summary>
	/// The C functions that convert text to a number, and the .NET methods that replace them.
	/// </summary>
	private static readonly Dictionary<string, string> NumberParsers = new Dictionary<string, string>
	{
		{ "atoi", "Integer.Parse" },
		{ "_wtoi", "Integer.Parse" },
		{ "atol", "Integer.Parse" },
		{ "_wtol", "Integer.Parse" },
		{ "atof", "Double.Parse" },
		{ "_wtof", "Double.Parse" }
	};

	/// <summary>
	/// The C functions that the StringFunctions helper module replicates, and its function names.
	/// </summary>
	private static readonly Dictionary<string, string> HelperModuleFunctions = new Dictionary<string, string>
	{
		{ "isxdigit", "IsXDigit" },
		{ "iswxdigit", "IsXDigit" },
		{ "strchr", "StrChr" },
		{ "wcschr", "StrChr" },
		{ "strrchr", "StrRChr" },
		{ "wcsrchr", "StrRChr" },
		{ "strstr", "StrStr" },
		{ "wcsstr", "StrStr" },
		{ "strtok", "StrTok" },
		{ "wcstok", "StrTok" },
		{ "strtok_s", "StrTok" },
		{ "wcstok_s", "StrTok" }
	};

	/// <summary>
	/// A string literal, or a name with member accesses ('.' or '::'), calls without nested
	/// parentheses and indexes without nested brackets.
	/// </summary>
	private static readonly Regex SimpleOperand = new Regex(@"^(?:""(?:[^""\\]|\\.)*""|[A-Za-z_]\w*(?:\s*(?:\.|::)\s*[A-Za-z_]\w*|\([^()]*\)|\[[^\[\]]*\])*)$");
	/// <summary>
	/// \G ties the match to the position given to Match, right after the closing parenthesis. The
	/// lookahead keeps "0.5" from counting as a zero.
	/// </summary>
	private static readonly Regex ZeroComparison = new Regex(@"\G\s*(?<operator>==|!=|<>|=)\s*0(?![\w.])");
	/// <summary>
	/// "!" or "Not" at the end of the text before the call.
	/// </summary>
	private static readonly Regex Negation = new Regex(@"(?:!|\bNot\s)\s*$");
	/// <summary>
	/// Only npos qualified by string::, wstring::, std::string:: or String. is replaced.
	/// </summary>
	private static readonly Regex StringQualifier = new Regex(@"(?:\bstd\s*(?:::|\.)\s*)?\b(?:w?string|String)\s*(?:::|\.)\s*$");
	private static readonly Regex Declaration = new Regex(@"^(?<indentation>\s*)(?<keyword>Dim|Static|Const)\s+(?<declarators>.+)$", RegexOptions.Singleline);
	/// <summary>
	/// The bounds may hold one level of nested parentheses, e.g. "(MAX(a, b))".
	/// </summary>
	private static readonly Regex CharacterDeclarator = new Regex(@"^(?<name>[A-Za-z_]\w*)\s*(?:\((?<bounds>[^()]*(?:\([^()]*\)[^()]*)*)\))?\s+As\s+(?:const\s+)?(?:char|wchar_t|char16_t|Char|TCHAR|WCHAR)\s*(?<suffix>\(\)|\*(?:\s*const)?)?\s*(?:=\s*(?<initializer>.+))?$", RegexOptions.Singleline);
	private static readonly Regex NewCharacterArray = new Regex(@"^New\s+(?:char|wchar_t|char16_t|Char|TCHAR|WCHAR)\s*\((?<bounds>.*)\)\s*(?<elements>\{.*\})$", RegexOptions.Singleline);
	private static readonly Regex StringLiteral = new Regex(@"^""(?:[^""\\]|\\.|"""")*""$");
	private static readonly Regex VbCharacterLiteral = new Regex(@"^""(?<character>[^""]|"""")""c$");
	/// <summary>
	/// Only a plain character or an escaped quote, backslash or question mark matches. Other
	/// escapes such as '\n' do not, and the list then stays a Char array.
	/// </summary>
	private static readonly Regex CppCharacterLiteral = new Regex(@"^'(?<character>[^'\\]|\\['""\\?])'$");
	/// <summary>
	/// Checked only for the last element of a list, where it is the terminating null character.
	/// </summary>
	private static readonly HashSet<string> NullCharacters = new HashSet<string> { @"'\0'", "ControlChars.NullChar", "vbNullChar", "Chr(0)", "ChrW(0)", "0", "Nothing" };

	/// <summary>
	/// Converts the calls of the C string, character and number functions: strlen(s) to s.Length, the statements
	/// strcpy(a, b) and strcat(a, b) to a = b and a &amp;= b, strcmp(a, b) to String.Compare(a, b), toupper(c) to
	/// Char.ToUpper(c), atoi(s) to Integer.Parse(s), and strchr, strrchr, strstr, strtok and isxdigit to the helper module.
	/// </summary>
	public static void ConvertStringCalls(ref string line)
	{
		foreach (string function in new[] { "strlen", "wcslen", "lstrlen" })
		{
			// strlen(a + b) gives (a + b).Length.
			ReplaceCalls(ref line, function, (arguments, isStatement) => arguments.Length == 1 ? Operand(arguments[0]) + ".Length" : null);
		}
		foreach (string function in new[] { "strcpy", "wcscpy", "strcpy_s", "wcscpy_s" })
		{
			ReplaceCalls(ref line, function, (arguments, isStatement) => Assignment(arguments, isStatement, " = "));
		}
		foreach (string function in new[] { "strcat", "wcscat", "strcat_s", "wcscat_s" })
		{
			ReplaceCalls(ref line, function, (arguments, isStatement) => Assignment(arguments, isStatement, " &= "));
		}
		foreach (string function in new[] { "strcmp", "wcscmp" })
		{
			ReplaceCalls(ref line, function, (arguments, isStatement) => arguments.Length == 2 ? ComparisonCall + "(" + arguments[0] + ", " + arguments[1] + ")" : null);
		}
		foreach (string function in new[] { "stricmp", "_stricmp", "wcsicmp", "_wcsicmp" })
		{
			// The third argument True makes the comparison ignore case.
			ReplaceCalls(ref line, function, (arguments, isStatement) => arguments.Length == 2 ? ComparisonCall + "(" + arguments[0] + ", " + arguments[1] + ", True)" : null);
		}
		foreach (string function in new[] { "strncmp", "wcsncmp" })
		{
			// strncmp(a, b, n) gives String.Compare(a, 0, b, 0, n), comparing at most n characters
			// from the start of each.
			ReplaceCalls(ref line, function, (arguments, isStatement) => arguments.Length == 3 ? ComparisonCall + "(" + arguments[0] + ", 0, " + arguments[1] + ", 0, " + arguments[2] + ")" : null);
		}
		foreach (KeyValuePair<string, string> function in CharacterFunctions)
		{
			ReplaceCalls(ref line, function.Key, (arguments, isStatement) => arguments.Length == 1 ? function.Value + "(" + arguments[0] + ")" : null);
		}
		foreach (KeyValuePair<string, string> function in NumberParsers)
		{
			ReplaceCalls(ref line, function.Key, (arguments, isStatement) => arguments.Length == 1 ? function.Value + "(" + arguments[0] + ")" : null);
		}
		foreach (KeyValuePair<string, string> function in HelperModuleFunctions)
		{
			// the context argument of strtok_s has no place in the helper module's StrTok
			int argumentCount = function.Key.EndsWith("_s") ? 3 : function.Value == "IsXDigit" ? 1 : 2;
			// At most the first two arguments are passed: strtok_s(s, d, &ctx) becomes the
			// helper's StrTok(s, d).
			bool converted = ReplaceCalls(ref line, function.Key, (arguments, isStatement) => arguments.Length == argumentCount ? HelperClasses.StringFunctionsClassName + "." + function.Value + "(" + string.Join(", ", arguments, 0, Math.Min(argumentCount, 2)) + ")" : null);
			if (converted)
			{
				// Marked only when a call was replaced, so the module comes only with code that
				// calls it.
				HelperClassRegistry.MarkUsed(HelperClassType.StringFunctionsHelper);
			}
		}
	}

	/// <summary>
	/// The copy or append statement that strcpy or strcat (with a size argument in the _s forms) becomes, or null
	/// where the call is not a statement of its own (its result is used).
	/// </summary>
	private static string Assignment(string[] arguments, bool isStatement, string assignmentOperator)
	{
		// Only a call that is its whole statement becomes an assignment; a call whose result is
		// used stays.
		if (!isStatement || arguments.Length < 2 || arguments.Length > 3)
		{
			return null;
		}
		// The source is always the last argument, so the size argument of the _s forms is dropped:
		// strcpy_s(a, n, b) gives a = b.
		return arguments[0] + assignmentOperator + arguments[arguments.Length - 1];
	}

	/// <summary>
	/// The expression, in parentheses unless it is a name, a member access, a call or a literal.
	/// </summary>
	private static string Operand(string expression)
	{
		return SimpleOperand.IsMatch(expression) ? expression : "(" + expression + ")";
	}

	/// <summary>
	/// Replaces each call of the C function (also when qualified by std:: or ::, but not a member call) by the text
	/// that the replacement makes of its arguments and of whether the call is the whole statement; where the
	/// replacement gives null the call stays. Returns whether a call was replaced.
	/// </summary>
	private static bool ReplaceCalls(ref string line, string function, Func<string[], bool, string> replacement)
	{
		bool replaced = false;
		int index = TextHelper.IndexOfToken(line, function, 0, true);
		while (index > -1)
		{
			int callStart = index;
			bool isQualified = false;
			// std:: counts as part of the call unless it ends a longer name. This is tested before
			// the ':' check below, which would otherwise take the call as a member.
			if (index >= StdPrefix.Length && string.CompareOrdinal(line, index - StdPrefix.Length, StdPrefix, 0, StdPrefix.Length) == 0 && (index == StdPrefix.Length || !Identifiers.IsIdentifierChar(line[index - StdPrefix.Length - 1])))
			{
				callStart = index - StdPrefix.Length;
			}
			else if (index >= 2 && line[index - 1] == ':' && line[index - 2] == ':' && (index == 2 || !Identifiers.IsIdentifierChar(line[index - 3])))
			{
				callStart = index - 2;
			}
			else if (index > 0 && (line[index - 1] == '.' || line[index - 1] == ':' || line[index - 1] == '>'))
			{
				isQualified = true;
			}

			int openIndex = index + function.Length;
			// Only spaces may stand between the name and '('.
			while (openIndex < line.Length && line[openIndex] == ' ')
			{
				openIndex++;
			}
			int closeIndex = -1;
			if (!isQualified && openIndex < line.Length && line[openIndex] == '(')
			{
				closeIndex = Brackets.FindClosingParen(line, openIndex);
			}

			string text = null;
			if (closeIndex > -1)
			{
				string[] arguments = TextHelper.SplitTopLevel(line.Substring(openIndex + 1, closeIndex - openIndex - 1), ',', false);
				// The call is its whole statement only when nothing but white space stands before
				// it and after its ')'. A trailing ';' therefore makes it part of an expression.
				bool isStatement = line.Substring(0, callStart).Trim().Length == 0 && line.Substring(closeIndex + 1).Trim().Length == 0;
				text = replacement(arguments, isStatement);
			}

			if (text == null)
			{
				// Searching on past the name keeps the loop from finding the same call again.
				index = TextHelper.IndexOfToken(line, function, index + function.Length, true);
			}
			else
			{
				line = line.Substring(0, callStart) + text + line.Substring(closeIndex + 1);
				replaced = true;
				// Searching again from callStart reaches the calls in the replaced arguments:
				// strlen(strlen(s)) gives strlen(s).Length and then s.Length.Length.
				index = TextHelper.IndexOfToken(line, function, callStart, true);
			}
		}
		return replaced;
	}

	/// <summary>
	/// Turns the string comparisons that strcmp became into VB comparisons: String.Compare(a, b) == 0 (or = 0, or
	/// negated with '!') into a = b, and String.Compare(a, b) != 0 (or &lt;&gt; 0) into a &lt;&gt; b.
	/// </summary>
	public static void ConvertStringComparisons(ref string line)
	{
		int index = TextHelper.IndexOfToken(line, ComparisonCall, 0, true);
		while (index > -1)
		{
			int openIndex = index + ComparisonCall.Length;
			// The '(' must follow the name directly.
			int closeIndex = openIndex < line.Length && line[openIndex] == '(' ? Brackets.FindClosingParen(line, openIndex) : -1;
			int replaceStart = -1;
			int replaceEnd = -1;
			string comparison = null;
			if (closeIndex > -1)
			{
				string[] arguments = TextHelper.SplitTopLevel(line.Substring(openIndex + 1, closeIndex - openIndex - 1), ',', false);
				// Only the two-argument form; String.Compare(a, b, True) stays a call.
				if (arguments.Length == 2)
				{
					Match zeroComparison = ZeroComparison.Match(line, closeIndex + 1);
					Match negation = Negation.Match(line.Substring(0, index));
					if (zeroComparison.Success)
					{
						string comparisonOperator = zeroComparison.Groups["operator"].Value;
						// "==" and "=" give a = b; "!=" and "<>" give a <> b.
						comparison = arguments[0] + (comparisonOperator == "==" || comparisonOperator == "=" ? " = " : " <> ") + arguments[1];
						replaceStart = index;
						// The replaced span runs to the end of the "== 0", so the zero goes with
						// the call.
						replaceEnd = zeroComparison.Index + zeroComparison.Length;
					}
					else if (negation.Success)
					{
						// !String.Compare(a, b) is true when the strings are equal. The "!" or
						// "Not" is replaced along with the call.
						comparison = arguments[0] + " = " + arguments[1];
						replaceStart = negation.Index;
						replaceEnd = closeIndex + 1;
					}
				}
			}

			if (comparison == null)
			{
				index = TextHelper.IndexOfToken(line, ComparisonCall, index + ComparisonCall.Length, true);
			}
			else
			{
				line = line.Substring(0, replaceStart) + comparison + line.Substring(replaceEnd);
				// Searching from replaceStart reaches comparisons inside the replaced arguments.
				index = TextHelper.IndexOfToken(line, ComparisonCall, replaceStart, true);
			}
		}
	}

	/// <summary>
	/// Makes a local declaration of a char array (when Options.CPlusPlusOptions.ConvertCharArraysToStrings) or of
	/// a char pointer (when ConvertCharPointersToStrings) declare a String: an array initialized with a literal
	/// becomes a String constant, an array without one a String of that many characters.
	/// </summary>
	public static void ConvertStringDeclarations(ref string line, bool isLocalDeclaration)
	{
		if (!isLocalDeclaration)
		{
			return;
		}
		Match declaration = Declaration.Match(line);
		if (!declaration.Success)
		{
			return;
		}

		string[] declarators = TextHelper.SplitTopLevel(declaration.Groups["declarators"].Value, ',', false);
		bool converted = false;
		// Only read when there is a single declarator, so the value left by the last one is
		// enough.
		bool isConstantArray = false;
		for (int i = 0; i < declarators.Length; i++)
		{
			if (ConvertDeclarator(ref declarators[i], out isConstantArray))
			{
				converted = true;
			}
		}
		if (!converted)
		{
			return;
		}

		string keyword = declaration.Groups["keyword"].Value;
		// Dim s() As char = {'a', 'b', '\0'} becomes Const s As String = "ab". Static stays as it
		// is.
		if (declarators.Length == 1 && isConstantArray && keyword == "Dim")
		{
			keyword = "Const";
		}
		line = declaration.Groups["indentation"].Value + keyword + " " + string.Join(", ", declarators);
	}

	/// <summary>
	/// Makes the declarator of a char array or pointer declare a String, when the options say so;
	/// isConstantArray tells whether it was an array initialized with a literal.
	/// </summary>
	private static bool ConvertDeclarator(ref string declarator, out bool isConstantArray)
	{
		isConstantArray = false;
		Match match = CharacterDeclarator.Match(declarator);
		if (!match.Success)
		{
			return false;
		}

		string bounds = match.Groups["bounds"].Success ? match.Groups["bounds"].Value.Trim() : null;
		string suffix = match.Groups["suffix"].Value;
		string initializer = match.Groups["initializer"].Success ? match.Groups["initializer"].Value.Trim() : null;
		bool isArray = bounds != null || suffix == "()";
		if (isArray)
		{
			// An array with more than one bound stays.
			if (!Options.CPlusPlusOptions.ConvertCharArraysToStrings || bounds != null && TextHelper.SplitTopLevel(bounds, ',', true).Length > 1)
			{
				return false;
			}
		}
		else
		{
			// a char initialized with a string literal was a pointer whose '*' the declaration lost
			bool isPointer = suffix.StartsWith("*") || initializer != null && StringLiteral.IsMatch(initializer);
			if (!isPointer || !Options.CPlusPlusOptions.ConvertCharPointersToStrings)
			{
				return false;
			}
		}

		string value;
		if (initializer != null)
		{
			value = StringValue(initializer);
		}
		else if (isArray && bounds.Length > 0)
		{
			// A String of null characters, built from a Char array with the bounds as written.
			value = "New String(New Char(" + bounds + "){})";
		}
		else
		{
			// A pointer without an initializer, or an array declared "()" without one, becomes a
			// String with no value.
			value = null;
		}
		// Only a literal makes the array a constant; a new String or a Char array does not.
		isConstantArray = isArray && value != null && StringLiteral.IsMatch(value);
		declarator = match.Groups["name"].Value + " As String" + (value == null ? "" : " = " + value);
		return true;
	}

	/// <summary>
	/// The String that a char array initializer gives: a literal for a list of characters (its terminating null
	/// character dropped), a new String for a new char array, the initializer itself otherwise.
	/// </summary>
	private static string StringValue(string initializer)
	{
		Match newArray = NewCharacterArray.Match(initializer);
		if (newArray.Success)
		{
			// An empty element list keeps its size as a new String of null characters.
			if (newArray.Groups["elements"].Value.Trim('{', '}', ' ').Length == 0)
			{
				return "New String(New Char(" + newArray.Groups["bounds"].Value + "){})";
			}
			initializer = newArray.Groups["elements"].Value;
		}
		if (!initializer.StartsWith("{") || !initializer.EndsWith("}"))
		{
			return initializer;
		}

		string[] elements = TextHelper.SplitTopLevel(initializer.Substring(1, initializer.Length - 2), ',', false);
		StringBuilder text = new StringBuilder();
		for (int i = 0; i < elements.Length; i++)
		{
			// Only a null character at the end is dropped. One elsewhere makes the list stay a
			// Char array.
			if (i == elements.Length - 1 && NullCharacters.Contains(elements[i]))
			{
				break;
			}
			Match vbCharacter = VbCharacterLiteral.Match(elements[i]);
			Match cppCharacter = CppCharacterLiteral.Match(elements[i]);
			string character;
			if (vbCharacter.Success)
			{
				// The VB literal """"c stands for one quote.
				character = vbCharacter.Groups["character"].Value == "\"\"" ? "\"" : vbCharacter.Groups["character"].Value;
			}
			else if (cppCharacter.Success)
			{
				// The backslash of an escape goes: '\'' gives ' and '\?' gives ?. '\\' leaves
				// nothing once trimmed, so one backslash is put back.
				character = cppCharacter.Groups["character"].Value.TrimStart('\\');
				if (character.Length == 0)
				{
					character = "\\";
				}
			}
			else
			{
				// Any other element, such as a number or '\n', keeps the whole list as a Char
				// array; the text built so far is dropped.
				return "New String(New Char() " + initializer + ")";
			}
			// A quote is doubled inside the VB literal: {'a', '"', '\0'} gives "a""".
			text.Append(character == "\"" ? "\"\"" : character);
		}
		return "\"" + text + "\"";
	}

	/// <summary>
	/// Converts the std::string members: length() and size() to Length, c_str() to the string itself, substr to
	/// Substring, empty() to Length = 0, find and rfind to IndexOf and LastIndexOf, and string::npos to -1.
	/// </summary>
	public static void ConvertStringMembers(ref string line)
	{
		ReplaceMembers(ref line, "length", arguments => arguments.Length == 0 ? ".Length" : null);
		ReplaceMembers(ref line, "size", arguments => arguments.Length == 0 ? ".Length" : null);
		// c_str() goes away, leaving the string it was called on.
		ReplaceMembers(ref line, "c_str", arguments => arguments.Length == 0 ? "" : null);
		// s.empty() gives s.Length = 0, a comparison where it stands.
		ReplaceMembers(ref line, "empty", arguments => arguments.Length == 0 ? ".Length = 0" : null);
		// substr() gives Substring(0); substr(p, n) gives Substring(p, n).
		ReplaceMembers(ref line, "substr", arguments => arguments.Length <= 2 ? ".Substring(" + (arguments.Length == 0 ? "0" : string.Join(", ", arguments)) + ")" : null);
		ReplaceMembers(ref line, "find", arguments => arguments.Length == 1 || arguments.Length == 2 ? ".IndexOf(" + string.Join(", ", arguments) + ")" : null);
		ReplaceMembers(ref line, "rfind", arguments => arguments.Length == 1 || arguments.Length == 2 ? ".LastIndexOf(" + string.Join(", ", arguments) + ")" : null);

		int index = TextHelper.IndexOfToken(line, "npos", 0, true);
		while (index > -1)
		{
			Match qualifier = StringQualifier.Match(line.Substring(0, index));
			if (qualifier.Success)
			{
				line = line.Substring(0, qualifier.Index) + "-1" + line.Substring(index + "npos".Length);
				index = qualifier.Index;
			}
			index = TextHelper.IndexOfToken(line, "npos", index + 1, true);
		}
	}

	/// <summary>
	/// Whether the object before the '.' at that index is of a type of the converted code that declares the member.
	/// </summary>
	internal static bool DeclaresMember(string line, int dot, string member)
	{
		int receiverStart = CodeScanner.OperandStart(line, dot);
		// Nothing stands before the '.', so there is no type to ask about.
		if (receiverStart < 0 || receiverStart >= dot)
		{
			return false;
		}
		string typeKey = MemberRegistry.Current.ResolveTypeKey(MemberRegistry.Current.GetExpressionType(line.Substring(receiverStart, dot - receiverStart)));
		// An empty key means the type is not known. Such a call is then converted as a std::string
		// member.
		return typeKey.Length > 0 && MemberRegistry.Current.HasMember(typeKey, member);
	}

	/// <summary>
	/// Replaces each call of the member (from its '.' to its closing parenthesis) by the text that the replacement
	/// makes of its arguments; where the replacement gives null the call stays.
	/// </summary>
	private static void ReplaceMembers(ref string line, string member, Func<string[], string> replacement)
	{
		string token = "." + member;
		int index = TextHelper.IndexOfToken(line, token, 0, true);
		while (index > -1)
		{
			int openIndex = index + token.Length;
			while (openIndex < line.Length && line[openIndex] == ' ')
			{
				openIndex++;
			}
			int closeIndex = openIndex < line.Length && line[openIndex] == '(' ? Brackets.FindClosingParen(line, openIndex) : -1;
			string text = null;
			// A type of the converted code that declares the member, e.g. its own size(), keeps
			// the call.
			if (closeIndex > -1 && !DeclaresMember(line, index, member))
			{
				text = replacement(TextHelper.SplitTopLevel(line.Substring(openIndex + 1, closeIndex - openIndex - 1), ',', false));
			}

			if (text == null)
			{
				index = TextHelper.IndexOfToken(line, token, index + token.Length, true);
			}
			else
			{
				line = line.Substring(0, index) + text + line.Substring(closeIndex + 1);
				// The search resumes where the replacement starts, so calls of the member inside
				// its arguments are reached.
				index = TextHelper.IndexOfToken(line, token, index, true);
			}
		}
	}
}
