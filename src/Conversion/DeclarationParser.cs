/*
 * Parses C++ declaration text into a Declaration that holds specifiers, a base type, a const flag
 * and one Declarator per declared name. Parse reads the leading specifier words, calls ReadType
 * for the base type, reads any const or volatile after it, then splits the rest at commas and
 * hands each part to ParseDeclarator. If any part fails to parse, the whole result is null.
 * ParseParameter retries Parse with a placeholder name so that unnamed parameters are accepted,
 * and ParameterType rebuilds a type string from that result. Calls share no state; the word sets
 * are only read.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Reads C++ declarations: "[specifiers] type declarator[, declarator...]", where a declarator is
/// "[* &amp; const] name [dimensions] [= value | (arguments) | {values}]". Used for fields, locals and parameters.
/// </summary>
internal static class DeclarationParser
{
	/// <summary>
	/// PointerLevel counts each '*' and each "Name::*" mark, so "int** p" gives 2.
	/// </summary>
	internal sealed class Declarator
	{
		public string Name = "";
		public int PointerLevel;
		public bool IsReference;
		public bool IsRValueReference;
		public bool IsMemberPointer;
		public readonly List<string> Dimensions = new List<string>();
		/// <summary>The initializer text: the expression after '=', or the text inside the parentheses or braces.</summary>
		public string Initializer = "";
		/// <summary>'=', '(' or '{' for the kinds of initializer; '\0' for none.</summary>
		public char InitializerKind;
		/// <summary>
		/// Width text after a single ':'; "flags : 3 = 1" gives "3" here and "1" as the '='
		/// initializer.
		/// </summary>
		public string BitField = "";
	}

	internal sealed class Declaration
	{
		public string Indentation = "";
		public readonly List<string> Specifiers = new List<string>();
		/// <summary>The C++ base type as written, without cv-qualifiers: "unsigned long", "std::vector&lt;int&gt;", "Foo".</summary>
		public string Type = "";
		/// <summary>
		/// Set by a leading const or by one right after the type ("int const x"). A const after '*'
		/// inside a declarator is skipped and not recorded here.
		/// </summary>
		public bool IsConst;
		public readonly List<Declarator> Declarators = new List<Declarator>();

		public bool Has(string specifier)
		{
			return Specifiers.Contains(specifier);
		}
	}

	/// <summary>
	/// Because "const" is in this set, "const int x" puts const into Specifiers as well as setting
	/// IsConst.
	/// </summary>
	private static readonly HashSet<string> SpecifierWords = new HashSet<string>(StringComparer.Ordinal)
	{
		"static", "const", "volatile", "mutable", "register", "extern", "inline", "constexpr", "thread_local", "typename", "struct", "class", "enum", "union", "constinit", "__forceinline", "__inline"
	};

	/// <summary>
	/// Words that ReadType joins into one built-in type; ParseDeclarator also rejects them as
	/// names.
	/// </summary>
	private static readonly HashSet<string> BuiltInWords = new HashSet<string>(StringComparer.Ordinal)
	{
		"signed", "unsigned", "short", "long", "int", "char", "double", "float", "bool", "void", "wchar_t", "char8_t", "char16_t", "char32_t", "__int8", "__int16", "__int32", "__int64"
	};

	/// <summary>
	/// Words that start a statement and never a declaration.
	/// </summary>
	private static readonly HashSet<string> StatementWords = new HashSet<string>(StringComparer.Ordinal)
	{
		"return", "Return", "throw", "Throw", "delete", "new", "goto", "case", "default", "else", "do", "while", "for", "if", "switch", "using", "typedef", "break", "continue",
		"co_return", "co_await", "co_yield", "sizeof", "operator", "template", "namespace", "public", "private", "protected", "friend", "this", "try", "catch", "asm", "__asm",
		"static_assert", "Dim", "Me", "MyBase", "true", "false", "nullptr", "NULL", "emit", "Not", "not"
	};

	/// <summary>
	/// Reads the declaration; null when the text is no declaration of a named entity.
	/// </summary>
	public static Declaration Parse(string text)
	{
		Declaration declaration = new Declaration();
		declaration.Indentation = TextHelper.GetIndentation(text);
		string code = text.Trim();
		int i = 0;
		while (true)
		{
			i = SkipSpaces(code, i);
			string word = Identifiers.ReadIdentifier(code, i);
			if (word.Length == 0 || !SpecifierWords.Contains(word))
			{
				break;
			}
			if (word == "const")
			{
				declaration.IsConst = true;
			}
			declaration.Specifiers.Add(word);
			i += word.Length;
			// The linkage string of extern "C" is stepped over with SkipNonCode, so it is not read
			// as the type.
			if (word == "extern" && SkipSpaces(code, i) < code.Length && code[SkipSpaces(code, i)] == '"')
			{
				i = TextHelper.SkipNonCode(code, SkipSpaces(code, i));
			}
		}
		int typeEnd = ReadType(code, i, out string type);
		// A type that starts with a statement word means the text is a statement; "return x" reads
		// "return" as the type and yields null.
		if (typeEnd == -1 || StatementWords.Contains(Identifiers.ReadIdentifier(type, 0)))
		{
			return null;
		}
		declaration.Type = type;
		i = typeEnd;
		while (true)
		{
			int next = SkipSpaces(code, i);
			string word = Identifiers.ReadIdentifier(code, next);
			if (word == "const" || word == "volatile")
			{
				declaration.IsConst |= word == "const";
				i = next + word.Length;
				continue;
			}
			break;
		}
		string rest = code.Substring(i);
		// If any part fails, the whole text counts as no declaration, so "int x, 5" yields null.
		foreach (string part in TextHelper.SplitTopLevel(rest, ',', true))
		{
			Declarator declarator = ParseDeclarator(part);
			if (declarator == null)
			{
				return null;
			}
			declaration.Declarators.Add(declarator);
		}
		if (declaration.Declarators.Count == 0)
		{
			return null;
		}
		return declaration;
	}

	/// <summary>
	/// Reads a declaration that may leave the name out, as a parameter can ("int", "const char*").
	/// </summary>
	public static Declaration ParseParameter(string text)
	{
		Declaration declaration = Parse(text);
		if (declaration != null)
		{
			return declaration;
		}
		// "const char*" becomes "const char* __unnamed"; the placeholder is cleared after parsing.
		// The fallback only applies when Parse fails on the text as given.
		declaration = Parse(text + " __unnamed");
		if (declaration != null && declaration.Declarators.Count == 1)
		{
			declaration.Declarators[0].Name = "";
			return declaration;
		}
		return null;
	}

	/// <summary>
	/// The type part of a parameter declaration, with its pointer and reference marks ("const int&amp; x = 0" gives "const int&amp;").
	/// </summary>
	public static string ParameterType(string parameter)
	{
		Declaration declaration = ParseParameter(parameter);
		if (declaration == null)
		{
			return parameter.Trim();
		}
		Declarator declarator = declaration.Declarators[0];
		// Dimensions and initializers are dropped: "char** argv" gives "char**" and "int a[3]"
		// gives "int".
		return (declaration.IsConst ? "const " : "") + declaration.Type + new string('*', declarator.PointerLevel) + (declarator.IsReference ? "&" : "");
	}

	private static int SkipSpaces(string text, int index)
	{
		while (index < text.Length && char.IsWhiteSpace(text[index]))
		{
			index++;
		}
		return index;
	}

	/// <summary>
	/// Reads the base type at index: a run of built-in words, or a qualified name with template arguments
	/// ("&lt;...&gt;" or "(Of ...)"), or decltype(...). Returns the end, or -1 when no type starts there.
	/// </summary>
	internal static int ReadType(string code, int index, out string type)
	{
		type = "";
		int i = SkipSpaces(code, index);
		string word = Identifiers.ReadIdentifier(code, i);
		// Built-in path: "unsigned long int x" reads the run "unsigned long int" and returns the
		// index after "int".
		if (word.Length > 0 && BuiltInWords.Contains(word))
		{
			int start = i;
			int end = i;
			while (word.Length > 0 && (BuiltInWords.Contains(word) || word == "const"))
			{
				end = i + word.Length;
				i = SkipSpaces(code, end);
				// The run stops after "void", so no word after it is joined into the type.
				if (word == "void")
				{
					break;
				}
				word = Identifiers.ReadIdentifier(code, i);
			}
			string words = code.Substring(start, end - start);
			// A const inside the run is removed: "unsigned const long" gives "unsigned long".
			type = TextHelper.ReplaceWord(words, "const", "", true, false).Trim();
			TextHelper.CollapseSpaces(ref type);
			return end;
		}
		// The whole "decltype(...)" text is the type; an unmatched parenthesis gives -1.
		if (word == "decltype")
		{
			int open = code.IndexOf('(', i);
			int close = open > -1 ? Brackets.FindClosingParen(code, open) : -1;
			if (close == -1)
			{
				return -1;
			}
			type = code.Substring(i, close + 1 - i);
			return close + 1;
		}
		int nameStart = i;
		bool expectName = true;
		// Reads name segments joined by "::", each optionally followed by template arguments. For
		// "std::vector<int> v" the type is "std::vector<int>", and the loop stops at the space
		// before v.
		while (i < code.Length)
		{
			if (code[i] == ':' && i + 1 < code.Length && code[i + 1] == ':')
			{
				i += 2;
				expectName = true;
				continue;
			}
			if (!expectName)
			{
				break;
			}
			i = SkipSpaces(code, i);
			word = Identifiers.ReadIdentifier(code, i);
			if (word.Length == 0)
			{
				return -1;
			}
			i += word.Length;
			expectName = false;
			int next = SkipSpaces(code, i);
			if (next < code.Length && code[next] == '<')
			{
				int close = FindAngleClose(code, next);
				if (close == -1)
				{
					return -1;
				}
				i = close + 1;
			}
			else if (string.CompareOrdinal(code, next, "(Of ", 0, 4) == 0)
			{
				int close = Brackets.FindClosingParen(code, next);
				if (close == -1)
				{
					return -1;
				}
				i = close + 1;
			}
			// Stops before "::*", so that a pointer-to-member mark is not taken into the type
			// name.
			if (i < code.Length && code[i] == ':' && i + 1 < code.Length && code[i + 1] == ':' && i + 2 < code.Length && code[i + 2] == '*')
			{
				break;
			}
		}
		// Text that ends right after "::", or has no name at all, is not a type.
		if (expectName)
		{
			return -1;
		}
		type = code.Substring(nameStart, i - nameStart).Trim();
		return i;
	}

	/// <summary>
	/// The '&gt;' that closes the template argument list opening at index, or -1.
	/// </summary>
	internal static int FindAngleClose(string text, int openIndex)
	{
		// Depth counts nested '<' and '>', so "<a<b>>" closes at the last '>'. Text that
		// SkipNonCode steps over is ignored.
		int depth = 0;
		for (int i = openIndex; i < text.Length; i++)
		{
			int end = TextHelper.SkipNonCode(text, i);
			if (end != i)
			{
				i = end - 1;
				continue;
			}
			char c = text[i];
			if (c == '<')
			{
				depth++;
			}
			else if (c == '>')
			{
				depth--;
				if (depth == 0)
				{
					return i;
				}
			}
			else if (c == '(' || c == '[')
			{
				// A bracketed group is jumped over whole, so the '>' in "<(a > b)>" does not close
				// the list.
				int close = Brackets.FindClosingParen(text, i);
				if (close == -1)
				{
					return -1;
				}
				i = close;
			}
			else if (c == ';' || c == '{' || c == '}' || c == '&' && i + 1 < text.Length && text[i + 1] == '&' || c == '|' && i + 1 < text.Length && text[i + 1] == '|')
			{
				// These marks show a comparison rather than template arguments; "a < b && c > d"
				// gives -1.
				return -1;
			}
		}
		return -1;
	}

	private static Declarator ParseDeclarator(string part)
	{
		Declarator declarator = new Declarator();
		string code = part.Trim();
		int i = 0;
		// Reads prefix marks up to the name: '*', '&' or "&&", cv and restrict qualifiers
		// (skipped), and "Name::*" member-pointer marks.
		while (i < code.Length)
		{
			char c = code[i];
			if (c == '*')
			{
				declarator.PointerLevel++;
				i++;
			}
			else if (c == '&')
			{
				if (i + 1 < code.Length && code[i + 1] == '&')
				{
					declarator.IsRValueReference = true;
					i += 2;
				}
				else
				{
					declarator.IsReference = true;
					i++;
				}
			}
			else if (char.IsWhiteSpace(c))
			{
				i++;
			}
			else
			{
				string word = Identifiers.ReadIdentifier(code, i);
				if (word == "const" || word == "volatile" || word == "__restrict" || word == "restrict" || word == "__ptr64" || word == "__ptr32")
				{
					i += word.Length;
					continue;
				}
				int qualifierEnd = i + word.Length;
				if (word.Length > 0 && string.CompareOrdinal(code, qualifierEnd, "::*", 0, 3) == 0)
				{
					declarator.IsMemberPointer = true;
					declarator.PointerLevel++;
					i = qualifierEnd + 3;
					continue;
				}
				break;
			}
		}
		string name = Identifiers.ReadIdentifier(code, i);
		// Statement and built-in words are rejected as names, so text such as "x delete" is no
		// declaration.
		if (name.Length == 0 || StatementWords.Contains(name) || BuiltInWords.Contains(name))
		{
			return null;
		}
		declarator.Name = name;
		i += name.Length;
		// Each "[n]" adds one dimension in order: "m[2][3]" gives "2" and "3", and "[]" gives "".
		while (true)
		{
			i = SkipSpaces(code, i);
			if (i < code.Length && code[i] == '[')
			{
				int close = Brackets.FindClosingParen(code, i);
				if (close == -1)
				{
					return null;
				}
				declarator.Dimensions.Add(code.Substring(i + 1, close - i - 1).Trim());
				i = close + 1;
				continue;
			}
			break;
		}
		if (i >= code.Length)
		{
			return declarator;
		}
		char marker = code[i];
		// A '=' followed by '=' is a comparison, so "x == y" falls through to null; "x = 5" gives
		// the initializer "5".
		if (marker == '=' && (i + 1 >= code.Length || code[i + 1] != '='))
		{
			declarator.InitializerKind = '=';
			declarator.Initializer = code.Substring(i + 1).Trim();
			return declarator;
		}
		if (marker == '(' || marker == '{')
		{
			// The parenthesized or braced group must end the part, so "v(10)" gives "10" but "f(1)
			// + 2" yields null.
			int close = Brackets.FindClosingParen(code, i);
			if (close == -1 || code.Substring(close + 1).Trim().Length > 0)
			{
				return null;
			}
			declarator.InitializerKind = marker;
			declarator.Initializer = code.Substring(i + 1, close - i - 1).Trim();
			return declarator;
		}
		if (marker == ':' && (i + 1 >= code.Length || code[i + 1] != ':'))
		{
			declarator.BitField = code.Substring(i + 1).Trim();
			int equals = declarator.BitField.IndexOf('=');
			if (equals > -1)
			{
				declarator.InitializerKind = '=';
				declarator.Initializer = declarator.BitField.Substring(equals + 1).Trim();
				declarator.BitField = declarator.BitField.Substring(0, equals).Trim();
			}
			return declarator;
		}
		// Any other text after the name, as in "a b", means the part is no declarator.
		return null;
	}
}
