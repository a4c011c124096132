using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Tells what a C++ line declares (type header, method header, field...), and reads template and type headers.
/// </summary>
internal static class LineClassifier
{
	/// <summary>
	/// Matches a parenthesised declarator before a parameter list: "int (*f)(int)", "void
	/// (__stdcall *cb)()", "void (A::*pm)()", "int (^b)()", "int (*arr[3])(char)". The type must
	/// end in a word character, '&gt;', ')', '*' or '&amp;'.
	/// </summary>
	private static readonly Regex FunctionPointerPattern = new Regex(@"^\s*(?<type>[\w:<>(),\s\*&]*?[\w>)\*&])\s*\(\s*(?<convention>(__stdcall|__cdecl|__fastcall|__thiscall|WINAPI|CALLBACK|APIENTRY|STDMETHODCALLTYPE)\s*)?(?<qualifier>[\w:]+::)?[\*\^]\s*(const\s+)?(?<name>\w+)\s*(\[[^\]]*\]\s*)*\)\s*\(", RegexOptions.Compiled);

	/// <summary>
	/// Matches any identifier followed by a colon alone on the line, so access labels and
	/// "default:" also match; IsGotoLabel filters those out.
	/// </summary>
	private static readonly Regex GotoLabelPattern = new Regex(@"^\s*[A-Za-z_]\w*\s*:\s*$", RegexOptions.Compiled);

	/// <summary>
	/// The VB types of the locals declared so far in the current method, by name (kept by TrackDeclaration).
	/// </summary>
	private static readonly Dictionary<string, string> DeclaredLocals = new Dictionary<string, string>(StringComparer.Ordinal);

	/// <summary>
	/// Classifies a line outside method bodies. A forward type declaration and a friend declaration count as method
	/// declarations, which HandleForwardDeclaration then takes care of; after a type's closing brace (afterTypeClose),
	/// a list of names declares fields of that type.
	/// </summary>
	public static LineKind Classify(string line, bool hasBody, string typeName, List<string> lines, int index, bool afterTypeClose, string attributeText)
	{
		string code = line.Trim();
		if (code.Length == 0)
		{
			return LineKind.Other;
		}
		string first = Identifiers.ReadIdentifier(code, 0);
		// The offset 6 is the length of "inline". A namespace containing '=' is an alias
		// ("namespace fs = std::filesystem;").
		if (first == "namespace" || first == "inline" && Identifiers.ReadIdentifier(code, 6) == "namespace")
		{
			return code.IndexOf('=') > -1 ? LineKind.NamespaceAlias : LineKind.NamespaceStatement;
		}
		// A list of names after a type's closing brace declares variables of that type ("} a,
		// *b;"), so it is checked before any header parsing.
		if (afterTypeClose && IsDeclaratorList(code))
		{
			return LineKind.FieldDeclaration;
		}
		// Tested before TryParseTypeHeader, which would otherwise read "friend class X" as a type
		// header.
		if (first == "friend")
		{
			return LineKind.MethodHeaderDeclaration;
		}
		if (TryParseTypeHeader(code, out string keyword, out string name, out string baseClause, out string afterName))
		{
			if (hasBody)
			{
				switch (keyword)
				{
					case "enum":
						return LineKind.EnumHeader;
					case "union":
						return LineKind.UnionHeader;
					case "struct":
						return LineKind.StructureHeader;
					default:
						return LineKind.ClassHeader;
				}
			}
			// A bodiless header with nothing after the name, or only a base clause, and not
			// readable as a variable, is a forward declaration.
			if ((afterName.Length == 0 || afterName.StartsWith(":")) && DeclarationParser.Parse(code) == null)
			{
				return LineKind.MethodHeaderDeclaration;
			}
		}
		// The second test catches spaced forms such as "__declspec ( property (".
		if (code.IndexOf("__declspec(property", StringComparison.Ordinal) > -1 || StringHelper.RemoveWhitespace(code).Contains("__declspec(property("))
		{
			return LineKind.DeclspecProperty;
		}
		MethodHeaderParser.Header header = MethodHeaderParser.Parse(code);
		if (header != null && IsMethodHeader(header, typeName, hasBody))
		{
			if (hasBody)
			{
				return LineKind.MethodHeader;
			}
			string trailing = StringHelper.RemoveWhitespace(header.Trailing);
			// Whitespace is removed first, so "= 0" and "=0" both mark a pure virtual method.
			if (trailing.EndsWith("=0"))
			{
				return LineKind.AbstractMethodHeader;
			}
			if (attributeText.IndexOf("DllImport", StringComparison.Ordinal) > -1 || header.Prefix.IndexOf("dllimport", StringComparison.Ordinal) > -1)
			{
				return LineKind.APIDeclaration;
			}
			return LineKind.MethodHeaderDeclaration;
		}
		// Only at namespace level (no enclosing type): an out-of-class static member definition
		// such as "int A::count = 0;".
		if (typeName.Length == 0 && header == null && StatementConverter.IsStaticMemberDefinition(code))
		{
			return LineKind.MethodHeaderDeclaration;
		}
		if (DeclarationParser.Parse(code) != null || typeName.Length == 0 && StatementConverter.StaticMemberDefinition.IsMatch(code) && header == null)
		{
			return LineKind.FieldDeclaration;
		}
		// Inside a type, a bare qualified name such as "Base::f" or "B<T>::g" redeclares a base
		// member.
		if (typeName.Length > 0 && Regex.IsMatch(code, @"^(::)?\w+(<[^;]*>)?(::\w+)+$"))
		{
			return LineKind.AccessRedeclaration;
		}
		return LineKind.Other;
	}

	/// <summary>
	/// Whether a parsed header declares a method: a return type (or none for constructors, destructors and
	/// conversion operators) and a parameter list of declarations.
	/// </summary>
	internal static bool IsMethodHeader(MethodHeaderParser.Header header, string typeName, bool hasBody)
	{
		string simpleTypeName = Identifiers.GetLastSegment(MethodHeaderParser.StripTemplateArguments(typeName), -1);
		string prefix = RemoveSpecifiers(header.Prefix);
		// 6 is the length of "const ".
		prefix = prefix.StartsWith("const ", StringComparison.Ordinal) ? prefix.Substring(6) : prefix;
		if (prefix.Length == 0)
		{
			// A constructor is named like the type's last segment, or repeats its own qualifier
			// out of class ("A::A").
			bool isConstructor = header.Name == simpleTypeName || header.Qualifier.Length > 0 && header.Name == header.QualifierType;
			// A function defined at namespace level is accepted even with no return type.
			if (!isConstructor && !header.IsDestructor && !header.IsOperator && !(hasBody && typeName.Length == 0))
			{
				return false;
			}
		}
		else if (DeclarationParser.ReadType(prefix, 0, out string returnType) != prefix.Length && !IsTypeWithDeclarator(prefix))
		{
			return false;
		}
		foreach (string parameter in header.ParameterList)
		{
			if (parameter == "..." || DeclarationParser.ParseParameter(parameter) != null || IsFunctionPointerParameter(parameter))
			{
				continue;
			}
			return false;
		}
		return true;
	}

	private static bool IsTypeWithDeclarator(string prefix)
	{
		// Example: "char const *" trims to "char const" and then to "char". The trimmed text is
		// shorter than the trimmed prefix only when a '*' or '&' was removed.
		string trimmed = prefix.TrimEnd('*', '&', ' ');
		string withoutConst = trimmed.EndsWith(" const") ? trimmed.Substring(0, trimmed.Length - 6) : trimmed;
		return trimmed.Length < prefix.Trim().Length && DeclarationParser.ReadType(withoutConst, 0, out _) == withoutConst.Length;
	}

	private static bool IsFunctionPointerParameter(string parameter)
	{
		return FunctionPointerPattern.IsMatch(parameter);
	}

	/// <summary>
	/// The prefix of a header without specifiers, calling conventions and attributes: what remains is the return type.
	/// </summary>
	internal static string RemoveSpecifiers(string prefix)
	{
		string result = " " + prefix + " ";
		foreach (string word in new[] { "public", "private", "protected", "internal", "static", "virtual", "inline", "__inline", "__forceinline", "explicit", "extern", "constexpr", "consteval", "friend", "override", "typename", "Shared", "__stdcall", "__cdecl", "__fastcall", "__thiscall", "WINAPI", "CALLBACK", "APIENTRY" })
		{
			result = TextHelper.ReplaceWord(result, word, "", true, true);
		}
		result = Regex.Replace(result, @"extern\s*""[^""]*""", "");
		// The balancing group matches nested parentheses, so "__declspec(align(16))" is removed
		// whole.
		result = Regex.Replace(result, @"__declspec\s*\((?>[^()]+|\((?<d>)|\)(?<-d>))*\)", "");
		return result.Trim();
	}

	/// <summary>
	/// Whether the line is only names of variables: "a, *b, c[2]".
	/// </summary>
	private static bool IsDeclaratorList(string code)
	{
		// Names may carry '*' or '&' prefixes and array bounds, separated by commas; nothing else
		// may appear.
		if (!Regex.IsMatch(code, @"^[\*&\s]*[A-Za-z_]\w*(\s*\[[^\]]*\])*(\s*,[\*&\s]*[A-Za-z_]\w*(\s*\[[^\]]*\])*)*$"))
		{
			return false;
		}
		// A keyword among the names ("return x", "delete p") means a statement, not a declarator
		// list.
		foreach (Match name in Regex.Matches(code, @"[A-Za-z_]\w*"))
		{
			if (CppKeywords.All.Contains(name.Value))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Reads a type header ("class A : public B", "struct __declspec(x) S final", "enum class E : int", "public ref class R").
	/// afterName is what follows the name (the base clause, or a declarator when the line declares a variable).
	/// </summary>
	internal static bool TryParseTypeHeader(string code, out string keyword, out string name, out string baseClause, out string afterName)
	{
		keyword = "";
		name = "";
		baseClause = "";
		afterName = "";
		// Leading storage words and the C++/CLI ref, value and interface forms may come before the
		// keyword.
		Match match = Regex.Match(code, @"^((export|public|private|protected|internal|typedef)\s+)*((ref|value|interface)\s+)?(?<keyword>class|struct|union|enum)\b");
		if (!match.Success)
		{
			return false;
		}
		keyword = match.Groups["keyword"].Value;
		int i = match.Length;
		if (keyword == "enum")
		{
			// "enum class E" and "enum struct E" are scoped enums; the second keyword is skipped.
			Match scoped = Regex.Match(code.Substring(i), @"^\s+(class|struct)\b");
			if (scoped.Success)
			{
				i += scoped.Length;
			}
		}
		string lastIdentifier = "";
		int nameEnd = -1;
		while (i < code.Length)
		{
			char c = code[i];
			if (char.IsWhiteSpace(c))
			{
				i++;
				continue;
			}
			// A "[[...]]" attribute is skipped. An unclosed one ends the scan.
			if (c == '[' && i + 1 < code.Length && code[i + 1] == '[')
			{
				int close = code.IndexOf("]]", i, StringComparison.Ordinal);
				i = close == -1 ? code.Length : close + 2;
				continue;
			}
			if (Identifiers.IsIdentifierChar(c))
			{
				string word = Identifiers.ReadIdentifier(code, i);
				if (word.Length == 0)
				{
					return false;
				}
				int wordEnd = i + word.Length;
				int next = wordEnd;
				while (next < code.Length && char.IsWhiteSpace(code[next]))
				{
					next++;
				}
				// A word followed by '(' is skipped with its arguments if it is __declspec,
				// alignas, __attribute__ or all upper case (a macro).
				if (next < code.Length && code[next] == '(' && (word == "__declspec" || word == "alignas" || word == "__attribute__" || word.ToUpperInvariant() == word))
				{
					int close = Brackets.FindClosingParen(code, next);
					i = close == -1 ? code.Length : close + 1;
					continue;
				}
				if (word == "final" || word == "sealed" || word == "abstract")
				{
					i = wordEnd;
					continue;
				}
				// Two names in a row are allowed only when the first is an upper-case macro of two
				// or more characters.
				if (lastIdentifier.Length > 0 && !(lastIdentifier.Length > 1 && lastIdentifier.ToUpperInvariant() == lastIdentifier))
				{
					// "struct tm t" declares a variable; only a macro (DLL_EXPORT) may stand before the name
					return false;
				}
				lastIdentifier = word;
				i = wordEnd;
				nameEnd = i;
				if (next < code.Length && code[next] == '<')
				{
					int close = DeclarationParser.FindAngleClose(code, next);
					if (close > -1)
					{
						i = close + 1;
						nameEnd = i;
					}
				}
				else if (string.CompareOrdinal(code, next, "(Of ", 0, 4) == 0)
				{
					int close = Brackets.FindClosingParen(code, next);
					if (close > -1)
					{
						i = close + 1;
						nameEnd = i;
					}
				}
				else if (next + 1 < code.Length && code[next] == ':' && code[next + 1] == ':')
				{
					i = next + 2;
					lastIdentifier = "";
				}
				continue;
			}
			break;
		}
		name = lastIdentifier;
		string rest = i < code.Length ? code.Substring(i).Trim() : "";
		afterName = rest;
		// A leading "::" is not a base clause.
		if (rest.StartsWith(":") && !rest.StartsWith("::"))
		{
			baseClause = rest.Substring(1).Trim();
		}
		else if (rest.Length > 0 && !rest.StartsWith("{"))
		{
			// "struct S *p" declares a variable of the type
			return false;
		}
		return true;
	}

	public static bool IsUnsupportedDeclaration(string line)
	{
		string code = line.Trim();
		string first = Identifiers.ReadIdentifier(code, 0);
		// && binds tighter than ||, so the ';', '<' and '"' tests apply only to "import".
		if (first == "concept" || first == "static_assert" || first == "module" || first == "import" && (code.EndsWith(";") || code.IndexOf('<') > -1 || code.IndexOf('"') > -1))
		{
			return true;
		}
		// 6 is the length of "export".
		if (first == "export" && Identifiers.ReadIdentifier(code, 6) == "module")
		{
			return true;
		}
		if (first == "template" && Regex.IsMatch(code, @">\s*concept\b"))
		{
			return true;
		}
		// structured binding: auto [a, b] = ...
		return Regex.IsMatch(code, @"^(const\s+)?auto\s*&{0,2}\s*\[");
	}

	/// <summary>
	/// Whether the line is a template header alone ("template &lt;class T&gt;", "template&lt;&gt;").
	/// </summary>
	public static bool IsTemplateLine(string line)
	{
		string code = line.Trim();
		if (!TextHelper.StartsWithToken(code, 0, "template", false, true, true))
		{
			return false;
		}
		int open = code.IndexOf('<');
		if (open == -1)
		{
			return false;
		}
		int close = DeclarationParser.FindAngleClose(code, open);
		if (close == -1)
		{
			return false;
		}
		string rest = code.Substring(close + 1).Trim();
		// A requires clause may follow the parameter list on the same line.
		return rest.Length == 0 || rest.StartsWith("requires");
	}

	/// <summary>
	/// Reads "template &lt;class T, typename U&gt;": the VB generic declaration "(Of T, U)", the parameter names, and
	/// the VB constraints ("T As IComparable") derived from concepts and requires clauses.
	/// </summary>
	public static void ParseTemplateLine(string line, out string declaration, out List<string> parameters, out string constraint)
	{
		declaration = "";
		parameters = new List<string>();
		constraint = "";
		string code = line.Trim();
		int open = code.IndexOf('<');
		int close = DeclarationParser.FindAngleClose(code, open);
		// Expects a line accepted by IsTemplateLine, so '<' and its matching '>' are present.
		string inner = code.Substring(open + 1, close - open - 1);
		string requires = code.Substring(close + 1).Trim();
		List<string> constraints = new List<string>();
		bool unconvertedConstraint = false;
		foreach (string parameter in TextHelper.SplitTopLevel(inner, ',', false))
		{
			string text = parameter;
			// "class T = int" becomes "class T"; the default is lost, and the note says so.
			if (text.IndexOf('=') > -1)
			{
				ConversionNotes.Add(NoteKind.CPlusTemplateSpecifiersContainingDefaultsCannotBeConverted);
				text = text.Substring(0, text.IndexOf('=')).Trim();
			}
			if (text.Contains("..."))
			{
				ConversionNotes.Add(NoteKind.NoEquivalentToVariadicTemplates);
				// "typename... Ts" becomes "typename Ts".
				text = text.Replace("...", " ").Trim();
			}
			if (text.StartsWith("template"))
			{
				ConversionNotes.Add(NoteKind.CPlusNestedTemplates);
				// For a template template parameter, "template <class> class C" becomes "class C".
				text = text.Substring(DeclarationParser.FindAngleClose(text, text.IndexOf('<')) + 1).Trim();
			}
			string[] words = text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			// The last word is the parameter name; any words before it give its kind.
			string name = words[words.Length - 1];
			string kind = words.Length > 1 ? string.Join(" ", words, 0, words.Length - 1) : "";
			if (kind == "class" || kind == "typename" || kind.Length == 0)
			{
				parameters.Add(name);
			}
			else if (Regex.IsMatch(kind, @"^(std::)?derived_from\s*<.+>$"))
			{
				parameters.Add(name);
				string baseType = kind.Substring(kind.IndexOf('<') + 1).TrimEnd('>').Trim();
				constraints.Add(name + " As " + TypeNames.ToVb(baseType));
			}
			else if (DeclarationParser.ReadType(kind, 0, out string typeText) == kind.Length && (TypeNames.IsBuiltIn(typeText) || typeText == "auto"))
			{
				ConversionNotes.Add(NoteKind.CPlusTemplateSpecifierCannotBeConverted);
			}
			else
			{
				// a concept other than derived_from
				parameters.Add(name);
				unconvertedConstraint = true;
			}
		}
		if (requires.StartsWith("requires"))
		{
			foreach (Match match in Regex.Matches(requires, @"(std::)?derived_from\s*<\s*(?<param>\w+)\s*,\s*(?<base>[^>]+)>"))
			{
				constraints.Add(match.Groups["param"].Value + " As " + TypeNames.ToVb(match.Groups["base"].Value));
			}
			foreach (Match match in Regex.Matches(requires, @"(std::)?is_class_v\s*<\s*(?<param>\w+)\s*>"))
			{
				constraints.Add(match.Groups["param"].Value + " As Class");
			}
			foreach (Match match in Regex.Matches(requires, @"(std::)?default_initializable\s*<\s*(?<param>\w+)\s*>"))
			{
				constraints.Add(match.Groups["param"].Value + " As New");
			}
			// A requires clause with none of the three recognised forms adds the note instead.
			if (constraints.Count == 0)
			{
				unconvertedConstraint = true;
			}
		}
		if (unconvertedConstraint)
		{
			ConversionNotes.Add(NoteKind.ConstraintsNotConverted);
		}
		if (parameters.Count > 0)
		{
			// Example: "template <class T, typename U>" gives "(Of T, U)".
			declaration = "(Of " + string.Join(", ", parameters.ToArray()) + ")";
		}
		// Constraints are joined by ';', e.g. "T As Base;U As New".
		constraint = string.Join(";", constraints.ToArray());
	}

	public static bool IsTypedef(string line)
	{
		return TextHelper.StartsWithToken(line, 0, "typedef", true, true, true);
	}

	/// <summary>
	/// Lines that VB has no use for and that leave nothing behind: an empty statement, a friend class declaration and the
	/// header of an extern "C" block (whose braces then open and close no VB block).
	/// </summary>
	public static bool IsIgnorable(string line)
	{
		string code = line.Trim();
		// The header of an extern "C" or extern "C++" block alone on its line.
		if (code == ";" || Regex.IsMatch(code, @"^extern\s*""C(\+\+)?""$"))
		{
			return true;
		}
		return Regex.IsMatch(code, @"^friend\s+(class|struct)\s+[\w:]+\s*;?$");
	}

	/// <summary>
	/// Detects an access label ("public:", "protected:", C++/CLI "internal:") and gives the VB access keyword it sets.
	/// </summary>
	public static bool IsAccessLabel(string line, out string access)
	{
		access = "";
		// Whitespace is removed, so "public slots:" matches "publicslots:".
		string code = StringHelper.RemoveWhitespace(line);
		switch (code)
		{
			case "public:":
			case "publicslots:":
			case "signals:":
				access = VbKeywords.Public;
				return true;
			case "private:":
			case "privateslots:":
				access = VbKeywords.Private;
				return true;
			case "protected:":
			case "protectedslots:":
				access = "Protected";
				return true;
			case "internal:":
			case "privateprotected:":
			case "protectedprivate:":
				access = VbKeywords.Friend;
				return true;
			case "protectedpublic:":
			case "publicprotected:":
				access = "Protected Friend";
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Whether the line declares a function pointer ("int (*f)(int)") or is a conversion operator header, whose name,
	/// like a function pointer's, is not directly followed by its parameter list.
	/// </summary>
	public static bool IsFunctionPointer(string line)
	{
		Match match = FunctionPointerPattern.Match(line);
		if (match.Success)
		{
			string type = match.Groups["type"].Value.Trim();
			string first = Identifiers.ReadIdentifier(type, 0);
			// The pattern also matches statements such as "return (*p)(x)", "delete (*q)" and
			// "throw (...)", and operator headers, so these are excluded.
			return first.Length > 0 && first != "return" && first != "Return" && first != "delete" && first != "throw" && !type.EndsWith("operator");
		}
		return IsConversionOperator(line, out _);
	}

	/// <summary>
	/// Hoists an assignment out of an if, switch or while condition ("if ((x = f()) != 0)"): the assignment is
	/// inserted before the line (and, for a while loop, again at the end of the loop body) and the line is re-read.
	/// </summary>
	public static void SplitEmbeddedAssignments(string line, List<string> lines, int index, ConditionKind kind, out bool split)
	{
		split = false;
		int open = line.IndexOf('(');
		if (open == -1)
		{
			return;
		}
		int close = Brackets.FindClosingParen(line, open);
		if (close == -1)
		{
			return;
		}
		string condition = line.Substring(open + 1, close - open - 1);
		if (!FindEmbeddedAssignment(condition, out int assignmentStart, out int assignmentEnd, out string variable))
		{
			return;
		}
		// Nothing can be inserted before an ElseIf without breaking the If chain, so the
		// assignment stays in place and only the note is added.
		if (kind == ConditionKind.ElseIfBlock)
		{
			ConversionNotes.Add(NoteKind.AssignmentsWithinExpressions);
			return;
		}
		string assignment = condition.Substring(assignmentStart, assignmentEnd - assignmentStart).Trim();
		// Redundant outer parentheses are stripped: "((x = f()))" gives "x = f()".
		while (assignment.StartsWith("(") && Brackets.FindClosingParen(assignment, 0) == assignment.Length - 1)
		{
			assignment = assignment.Substring(1, assignment.Length - 2).Trim();
		}
		// Example: "(x = f()) != 0" becomes "x != 0".
		string newCondition = condition.Substring(0, assignmentStart) + variable + condition.Substring(assignmentEnd);
		string indentation = TextHelper.GetIndentation(line);
		// The line is rewritten in place before any insertion. The insertion at index then moves
		// it to index + 1.
		lines[index] = line.Substring(0, open + 1) + newCondition.Trim() + line.Substring(close);
		if (kind == ConditionKind.WhileBlock)
		{
			int openBrace = LineSearch.NextCodeLine(lines, index + 1, true);
			// A while loop needs a braced body to repeat the assignment in. Otherwise the original
			// line is restored and only the note is added.
			if (openBrace == -1 || lines[openBrace].Trim() != "{")
			{
				lines[index] = line;
				ConversionNotes.Add(NoteKind.AssignmentsWithinExpressions);
				return;
			}
			int closeBrace = BlockScanner.FindClosingBrace(lines, openBrace);
			if (closeBrace == -1)
			{
				lines[index] = line;
				ConversionNotes.Add(NoteKind.AssignmentsWithinExpressions);
				return;
			}
			// Inserted before the brace at one indent unit deeper. This happens before the
			// insertion at index, which would shift closeBrace by one.
			lines.Insert(closeBrace, TextHelper.GetIndentation(lines[closeBrace]) + SourceLayout.IndentUnit + assignment + ";");
		}
		lines.Insert(index, indentation + assignment + ";");
		ConversionNotes.Add(NoteKind.ExtractedAssignmentWithinExpression);
		// Tells the caller to read the line at index again; it now holds the hoisted assignment.
		split = true;
	}

	/// <summary>
	/// Finds "(x = expression)" or "x = expression" (a plain assignment, not a comparison) in a condition.
	/// </summary>
	private static bool FindEmbeddedAssignment(string condition, out int start, out int end, out string variable)
	{
		start = -1;
		end = -1;
		variable = "";
		for (int i = 0; i < condition.Length; i++)
		{
			// Strings and comments are skipped, so an '=' inside them is never taken.
			int skip = TextHelper.SkipNonCode(condition, i);
			if (skip != i)
			{
				i = skip - 1;
				continue;
			}
			// Skips "==" in both directions and any '=' completing a compound operator ("<=",
			// "!=", "+="), so compound assignments are never hoisted.
			if (condition[i] != '=' || i + 1 < condition.Length && condition[i + 1] == '=' || i > 0 && "=!<>+-*/%&|^".IndexOf(condition[i - 1]) > -1)
			{
				continue;
			}
			// the assigned variable: the identifier (or member access) before the '='
			int nameEnd = i;
			while (nameEnd > 0 && char.IsWhiteSpace(condition[nameEnd - 1]))
			{
				nameEnd--;
			}
			int nameStart = nameEnd;
			// Member access is included, so "p->next" and "a.b" are taken whole as the variable.
			while (nameStart > 0 && (Identifiers.IsIdentifierChar(condition[nameStart - 1]) || condition[nameStart - 1] == '.' || condition[nameStart - 1] == '>' && nameStart > 1 && condition[nameStart - 2] == '-' || condition[nameStart - 1] == '-' && nameStart < condition.Length && condition[nameStart] == '>'))
			{
				nameStart--;
			}
			// Only the first plain '=' is tried; an '=' with nothing before it ends the search.
			if (nameStart == nameEnd)
			{
				return false;
			}
			variable = condition.Substring(nameStart, nameEnd - nameStart);
			// the assignment reaches to the ')' that closes the '(' before the variable, or to the end
			int depth = 0;
			int openIndex = -1;
			for (int j = nameStart - 1; j >= 0; j--)
			{
				if (condition[j] == ')')
				{
					depth++;
				}
				else if (condition[j] == '(')
				{
					if (depth == 0)
					{
						openIndex = j;
						break;
					}
					depth--;
				}
			}
			// The '(' must directly precede the variable. The assignment then runs to its matching
			// ')'.
			if (openIndex > -1 && condition.Substring(openIndex + 1, nameStart - openIndex - 1).Trim().Length == 0)
			{
				int closeIndex = Brackets.FindClosingParen(condition, openIndex);
				if (closeIndex == -1)
				{
					return false;
				}
				start = openIndex;
				end = closeIndex + 1;
			}
			else if (condition.Substring(0, nameStart).Trim().Length == 0)
			{
				start = nameStart;
				end = condition.Length;
			}
			else
			{
				return false;
			}
			return true;
		}
		return false;
	}

	public static bool IsGotoLabel(string line)
	{
		if (!GotoLabelPattern.IsMatch(line))
		{
			return false;
		}
		string label = Identifiers.ReadIdentifier(line, 0);
		// Access labels and "default:" have the same shape as goto labels.
		return label != "default" && label != "public" && label != "private" && label != "protected" && label != "internal";
	}

	/// <summary>
	/// Keeps the type of each local that a converted line declares ("Dim x As T"), for the lines after it in the method.
	/// </summary>
	public static void TrackDeclaration(string line)
	{
		// Example: "Dim a() As New List(Of Integer)" records a as "List(Of Integer)". The array
		// parentheses and New are not part of the type.
		Match match = Regex.Match(line, @"^\s*(Dim|Static|Const)\s+(?<name>\w+)(\(\))*\s+As\s+(New\s+)?(?<type>[\w.]+(\(Of [^)]*\))?)");
		if (match.Success)
		{
			DeclaredLocals[match.Groups["name"].Value] = match.Groups["type"].Value;
		}
	}

	/// <summary>
	/// The VB type of a local declared earlier in the current method, or "".
	/// </summary>
	internal static string DeclaredLocalType(string name)
	{
		string type;
		return DeclaredLocals.TryGetValue(name, out type) ? type : "";
	}

	internal static void ClearDeclaredLocals()
	{
		DeclaredLocals.Clear();
	}

	public static bool IsMethodKind(LineKind kind)
	{
		switch (kind)
		{
			case LineKind.APIDeclaration:
			case LineKind.FunctionPointer:
			case LineKind.DeclspecProperty:
			case LineKind.AbstractMethodHeader:
			case LineKind.MethodHeader:
			case LineKind.MethodHeaderDeclaration:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// The name of the namespace that the line opens ("A::B" for "namespace A::B"), or "" for an anonymous one.
	/// </summary>
	public static string GetNamespaceName(string line)
	{
		Match match = Regex.Match(line, @"^\s*(inline\s+)?namespace\s+(?<name>[\w:]+)");
		if (!match.Success)
		{
			return "";
		}
		if (match.Groups[1].Value.Length > 0)
		{
			ConversionNotes.Add(NoteKind.InlineNamespaces);
		}
		return match.Groups["name"].Value;
	}

	/// <summary>
	/// Whether the function is deleted ("= delete"); VB has no equivalent, which the note says.
	/// </summary>
	public static bool IsDeletedFunction(string line)
	{
		// Whitespace is removed, so "= delete" also matches.
		if (StringHelper.EndsWithOrdinal(StringHelper.RemoveWhitespace(line), "=delete"))
		{
			ConversionNotes.Add(NoteKind.NoEquivalentToEqualsDelete);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Whether an implementation outside its type repeats an earlier one word for word (a header embedded twice):
	/// then its body is dropped too.
	/// </summary>
	public static bool IsDuplicateImplementation(string line, List<string> lines, int index)
	{
		if (!Preparation.IsRepeatedImplementation(lines, index))
		{
			return false;
		}
		int open = LineSearch.NextCodeLine(lines, index + 1, true);
		if (open > -1 && lines[open].Trim() == "{")
		{
			int close = BlockScanner.FindClosingBrace(lines, open);
			// Both braces and everything between them become "ignore". With no closing brace
			// nothing is replaced, but the line still counts as a duplicate.
			for (int i = open; i <= close && close > -1; i++)
			{
				lines[i] = "ignore";
			}
		}
		return true;
	}

	/// <summary>
	/// Whether the line is a conversion operator header ("operator int() const"); target is the C++ target type.
	/// </summary>
	public static bool IsConversionOperator(string line, out string target)
	{
		target = "";
		MethodHeaderParser.Header header = MethodHeaderParser.Parse(line.Trim());
		// "operator" is 8 characters. Something must follow it for this to be a conversion.
		if (header == null || !header.IsOperator || header.Name.Length <= 8)
		{
			return false;
		}
		string symbol = header.Name.Substring(8).Trim();
		// Symbol operators, targets that are not types, and any operator with parameters are
		// rejected.
		if (MethodHeaderParser.IsOperatorSymbol(symbol) || !MethodHeaderParser.IsConversionTarget(symbol) || header.ParameterList.Length > 0)
		{
			return false;
		}
		target = symbol;
		return true;
	}

	public static bool IsIndexerOperator(string line)
	{
		return StringHelper.RemoveWhitespace(line).Contains("operator[]");
	}

	/// <summary>
	/// The number of generic arguments written on the method name ("f(Of int)(...)", an explicit specialization).
	/// </summary>
	public static int CountTemplateParameters(string line)
	{
		MethodHeaderParser.Header header = MethodHeaderParser.Parse(line.Trim());
		if (header == null)
		{
			return 0;
		}
		int open = header.Name.IndexOf("(Of ", StringComparison.Ordinal);
		if (open == -1)
		{
			return 0;
		}
		// 3 is the length of "Of "; the arguments are counted at top level only.
		return TextHelper.SplitTopLevel(Brackets.GetParenthesizedText(header.Name, open).Substring(3), ',', false).Length;
	}

	/// <summary>
	/// Whether a member operator needs the object it is called on as an explicit first parameter in VB, where
	/// operators are Shared: a binary operator with one parameter, a unary one with none (and -&gt;, * which become functions).
	/// </summary>
	public static bool NeedsImpliedObjectParameter(string operatorSymbol, int parameterCount)
	{
		switch (operatorSymbol)
		{
			case "+":
			case "-":
			case "*":
			case "&":
				// These can be unary or binary, so zero or one parameter both need the object.
				return parameterCount <= 1;
			case "!":
			case "~":
			case "Not":
			case "->":
				// "->" becomes a function taking only the object.
				return parameterCount == 0;
			case "/":
			case "%":
			case "Mod":
			case "^":
			case "Xor":
			case "|":
			case "Or":
			case "And":
			case "==":
			case "=":
			case "!=":
			case "<>":
			case "<":
			case ">":
			case "<=":
			case ">=":
			case "<<":
			case ">>":
				return parameterCount == 1;
			default:
				return false;
		}
	}

	public static void ParseTypeHeader(string line, LineKind kind, out bool isStructKeyword, out bool hasNoBaseTypes, out string typeKeyword, out string typeName)
	{
		TryParseTypeHeader(line.Trim(), out typeKeyword, out typeName, out string baseClause, out _);
		isStructKeyword = typeKeyword == CppKeywords.Struct;
		hasNoBaseTypes = baseClause.Length == 0;
		typeName = MethodHeaderParser.StripTemplateArguments(typeName);
	}

	/// <summary>
	/// Drops the bases that are template parameters: VB classes cannot inherit from a type parameter.
	/// </summary>
	public static void RemoveTemplateBases(List<BaseTypeInfo> baseTypes, List<string> templateParameters)
	{
		if (templateParameters == null)
		{
			return;
		}
		// The loop runs backwards so that RemoveAt does not skip the next base.
		for (int i = baseTypes.Count - 1; i >= 0; i--)
		{
			// Only unqualified bases can name a template parameter.
			if (baseTypes[i].ConvertedQualifier.Length == 0 && templateParameters.Contains(baseTypes[i].Name))
			{
				ConversionNotes.Add(NoteKind.ClassCannotInheritFromTypeParameter);
				baseTypes.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Whether the base (its qualified C++ name and template arguments) is an interface, so that VB implements it:
	/// a C++/CLI interface, a library type named like a .NET interface, or a class of only pure virtual methods that
	/// becomes a VB interface.
	/// </summary>
	public static bool IsInterfaceBase(string qualifiedName, string templateArguments)
	{
		string name = Identifiers.GetLastSegment(MethodHeaderParser.StripTemplateArguments(qualifiedName), -1);
		// The top-level argument count selects the generic arity in FindType: "A, B<C, D>" counts
		// 2.
		int argumentCount = templateArguments.Length == 0 ? 0 : TextHelper.SplitTopLevel(templateArguments, ',', false).Length;
		if (Preparation.IsInterfaceType(name))
		{
			return true;
		}
		// "IComparable" matches; "INT" and "Item" do not.
		if (!Preparation.IsKnownType(name) && Regex.IsMatch(name, "^I[A-Z][a-z]"))
		{
			// a type of the libraries named as .NET names interfaces (IDisposable, IComparable)
			return true;
		}
		TypeInfo info = MemberRegistry.Current.FindType(name, argumentCount);
		return info != null && info.IsAbstractOnly && Preparation.CanBecomeInterface(name);
	}
}
