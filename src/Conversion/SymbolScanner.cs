/*
 * Fills the member registry from C++ source in separate passes before any line is converted. Split
 * cuts the source into pieces that end at a structural '{', ';' or '}'. ScanScope then walks those
 * pieces recursively through ScanBlock, ScanType and ScanStatement, which sort each piece into a
 * namespace, type, function or field declaration and register it only in the pass that owns it.
 * Every scanning pass swaps in a fresh TypeScope.Current whose namespace and type entries must be
 * paired with exits. The BaseClassMembers pass reads no source and only derives facts from what
 * the earlier passes stored.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// The symbol passes that run over the whole (preprocessed, normalized) C++ source before the main pass, so that each line
/// can be converted knowing the rest of the file: the types and the static members and globals, then the base classes,
/// then the instance members, then what the types inherit. All of it goes to the member registry.
/// </summary>
internal static class SymbolScanner
{
	/// <summary>
	/// First words that mark a statement rather than a declaration; a header starting with one of
	/// them is never taken for a function, and a brace after it is never taken for an initializer.
	/// </summary>
	private static readonly HashSet<string> ControlKeywords = new HashSet<string>(StringComparer.Ordinal)
	{
		"if", "else", "for", "while", "do", "switch", "try", "catch", "return", "case", "default"
	};

	/// <summary>
	/// Words that StripSpecifiers peels off the front of a declaration. "const" is handled
	/// separately there because it belongs to the type.
	/// </summary>
	private static readonly HashSet<string> DeclarationSpecifiers = new HashSet<string>(StringComparer.Ordinal)
	{
		"virtual", "static", "inline", "explicit", "constexpr", "consteval", "constinit", "friend", "extern", "mutable", "register",
		"thread_local", "volatile", "__forceinline", "__inline", "_inline", "typename", "override", "final"
	};

	/// <summary>
	/// Base names that make a type an exception in StoreInheritedFacts, but only when the base is
	/// unqualified or qualified with "std::".
	/// </summary>
	private static readonly string[] ExceptionTypes = { "exception", "runtime_error", "logic_error", "invalid_argument", "out_of_range", "length_error", "domain_error", "range_error", "overflow_error", "underflow_error", "bad_alloc", "bad_cast" };

	/// <summary>
	/// Namespace makes ScanStatement test a parenthesized declaration with IsPrototype and makes
	/// ScanFunction drop operators. Type lets every such declaration count as a method.
	/// </summary>
	private enum ScopeKind
	{
		Namespace,
		Type
	}

	/// <summary>
	/// A piece of the source up to a '{', ';' or '}' (the terminator), outside literals, comments, parentheses and initializers.
	/// </summary>
	private sealed class Piece
	{
		/// <summary>
		/// Trimmed, with each whitespace character turned into one space; comments are replaced by
		/// a space and literals are kept whole.
		/// </summary>
		public string Text;
		/// <summary>
		/// '{', ';' or '}', or '\0' for trailing text that has no terminator; ScanScope ignores
		/// '\0' pieces.
		/// </summary>
		public char Terminator;
	}

	/// <summary>
	/// Whether the source is bare statements (a snippet of a method body): it defines no type, namespace or function.
	/// </summary>
	public static bool IsStatementsOnly(string source)
	{
		// Counts open blocks so that only headers at the outermost level decide the result;
		// Math.Max keeps a stray '}' from driving it negative.
		int depth = 0;
		foreach (Piece piece in Split(source))
		{
			// Labels and template prefixes are removed so that "public: class X" or
			// "template<class T> void f()" are still recognized.
			string text = StripTemplate(StripAccessLabels(piece.Text, ""), out _);
			if (piece.Terminator == '}')
			{
				depth = Math.Max(0, depth - 1);
			}
			else if (piece.Terminator == '{')
			{
				// "int main() {" passes IsFunctionHeader ("int main" has a space) and returns
				// false. "if (x) {" is rejected by ControlKeywords, so it only deepens the block.
				if (depth == 0 && (IsTypeHeader(text) || StartsWithWord(text, "namespace") || StartsWithWord(text, "extern") || IsFunctionHeader(text)))
				{
					return false;
				}
				depth++;
			}
			else if (depth == 0 && (IsTypeHeader(text) || StartsWithWord(text, "typedef") || StartsWithWord(text, "template")))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// One symbol pass over the source (see the class summary); the first resets the registry. A source of bare statements
	/// declares nothing. With useGlobalsModule the global functions and variables go to the Globals module.
	/// </summary>
	public static void StoreNames(string source, LookupScope kind, bool statementsOnly, bool useGlobalsModule, string fileName)
	{
		MemberRegistry registry = MemberRegistry.Instance;
		if (kind == LookupScope.TypesAndStaticMembers)
		{
			// Only the first pass clears the registry, so later passes add to the types it found.
			registry.Reset();
		}
		if (kind == LookupScope.Members)
		{
			// The flag is set in the Members pass, before the statementsOnly check, so it is set
			// even for a snippet.
			registry.UsesGlobalsModule = useGlobalsModule;
		}
		// A statements-only source returns after the reset, so it contributes no symbols.
		if (statementsOnly)
		{
			return;
		}
		if (kind == LookupScope.BaseClassMembers)
		{
			// This pass works only on registry contents, so it neither splits nor scans the
			// source.
			StoreInheritedFacts();
			return;
		}
		TypeScope savedScope = TypeScope.Current;
		// A fresh scope starts namespace and type nesting empty. The finally block puts back the
		// caller's scope even if scanning throws.
		TypeScope.Current = new TypeScope();
		try
		{
			List<Piece> pieces = Split(source);
			int index = 0;
			ScanScope(pieces, ref index, kind, ScopeKind.Namespace, null, "");
		}
		finally
		{
			TypeScope.Current = savedScope;
		}
	}

	/// <summary>
	/// Splits the source into pieces at the '{', ';' and '}' that structure it; preprocessor lines and comments go, and the
	/// braces of initializers and lambdas stay inside their piece.
	/// </summary>
	private static List<Piece> Split(string source)
	{
		StringBuilder code = new StringBuilder();
		foreach (string line in TextHelper.SplitLines(source))
		{
			// Preprocessor lines and the two LineConverter marker lines are dropped before
			// splitting.
			if (!line.TrimStart().StartsWith("#", StringComparison.Ordinal) && line.Trim() != LineConverter.ProcessOnlyStart && line.Trim() != LineConverter.ProcessOnlyEnd)
			{
				code.Append(line).Append('\n');
			}
		}
		string text = code.ToString();
		List<Piece> pieces = new List<Piece>();
		StringBuilder current = new StringBuilder();
		int parenthesisDepth = 0;
		for (int i = 0; i < text.Length; i++)
		{
			// SkipNonCode returns the end of a comment or literal that starts at i. Comments
			// (starting with '/') become a space, and literals are copied whole, so their braces
			// and semicolons never split a piece.
			int end = TextHelper.SkipNonCode(text, i);
			if (end != i)
			{
				current.Append(text[i] == '/' ? " " : text.Substring(i, end - i));
				i = end - 1;
				continue;
			}
			char c = text[i];
			if (c == '(')
			{
				parenthesisDepth++;
			}
			else if (c == ')' && parenthesisDepth > 0)
			{
				parenthesisDepth--;
			}
			// A '{' inside parentheses, such as a lambda passed as an argument, or one that opens
			// an initializer is copied together with its match into the current piece. When no
			// match is found, the rest of the text is taken.
			if (c == '{' && (parenthesisDepth > 0 || IsInitializerBrace(current.ToString())))
			{
				int close = Brackets.FindClosingParen(text, i);
				close = close < 0 ? text.Length - 1 : close;
				current.Append(text, i, close + 1 - i);
				i = close;
			}
			else if (c == '{' || c == '}' || c == ';' && parenthesisDepth == 0)
			{
				pieces.Add(new Piece { Text = current.ToString().Trim(), Terminator = c });
				current.Clear();
			}
			else
			{
				current.Append(char.IsWhiteSpace(c) ? ' ' : c);
			}
		}
		// Text after the last terminator is kept with '\0' as its terminator.
		if (current.ToString().Trim().Length > 0)
		{
			pieces.Add(new Piece { Text = current.ToString().Trim(), Terminator = '\0' });
		}
		return pieces;
	}

	/// <summary>
	/// Whether a '{' after the text opens an initializer or a lambda body rather than a block.
	/// </summary>
	private static bool IsInitializerBrace(string text)
	{
		string trimmed = text.TrimEnd();
		if (trimmed.Length == 0)
		{
			return false;
		}
		char last = trimmed[trimmed.Length - 1];
		// Text ending in "=", ",", "(", "{", "[" or the word "return" always makes the next brace
		// an initializer, as in "x = {1, 2}" or "return {a, b}".
		if (last == '=' || last == ',' || last == '(' || last == '{' || last == '[' || CodeText.EndsWithTokenAt(trimmed, trimmed.Length - 1, "return", false, true, true))
		{
			return true;
		}
		// Catches lambdas such as "auto f = [](int x) {": the parentheses are closed by then, but
		// the '=' is at the top level.
		if (HasTopLevelAssignment(trimmed))
		{
			return true;
		}
		// Past this point only text ending in an identifier, '>' or ']' can precede a brace
		// initializer; "void f() {" ends in ')' and opens a block.
		if (!Identifiers.IsIdentifierChar(last) && last != '>' && last != ']')
		{
			return false;
		}
		// Detects a constructor initializer list: in "Foo() : a(1), b{2} {" the brace after "b"
		// matches ") :" and stays in the piece. The final '{' follows '}', so it opens the body.
		if (Regex.IsMatch(trimmed, @"\)[\w\s]*:(?!:)"))
		{
			return true;
		}
		string firstWord = Identifiers.ReadIdentifier(trimmed, 0);
		// What remains treats "Point p {", "std::vector<int> v {" or "int values[] {" as
		// initializers. Text with a parenthesis, a type header, a control word,
		// namespace/extern/inline, or no space at all (such as "else" or "do") opens a block.
		return trimmed.IndexOf('(') < 0 && !IsTypeHeader(StripTemplate(trimmed, out _)) && !ControlKeywords.Contains(firstWord) && firstWord != "namespace" && firstWord != "extern" && firstWord != "inline" && trimmed.IndexOf(' ') > -1;
	}

	/// <summary>
	/// Whether the text has an '=' outside brackets that assigns (not ==, !=, &lt;=, &gt;= or an operator= name).
	/// </summary>
	private static bool HasTopLevelAssignment(string text)
	{
		int depth = 0;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			// '<' counts as a bracket so that '=' in template arguments is ignored; a less-than
			// comparison deepens the count as well.
			if (c == '(' || c == '[' || c == '<')
			{
				depth++;
			}
			else if ((c == ')' || c == ']' || c == '>') && depth > 0)
			{
				depth--;
			}
			else if (c == '=' && depth == 0)
			{
				char previous = i > 0 ? text[i - 1] : ' ';
				char next = i + 1 < text.Length ? text[i + 1] : ' ';
				// "x = 1" is an assignment. "a == b", "a != b", "a >= b" and "operator=" are not.
				if (next != '=' && previous != '=' && previous != '!' && previous != '<' && previous != '>' && !text.Substring(0, i).TrimEnd().EndsWith("operator", StringComparison.Ordinal))
				{
					return true;
				}
			}
		}
		return false;
	}

	private static bool StartsWithWord(string text, string word)
	{
		return TextHelper.StartsWithToken(text, 0, word, true, true, true);
	}

	private static bool IsTypeHeader(string text)
	{
		// typedef is stripped first, so "typedef struct Tag" counts as a type header.
		string body = StartsWithWord(text, "typedef") ? text.Substring("typedef".Length).TrimStart() : text;
		int paren = body.IndexOf('(');
		foreach (string keyword in new[] { "class", "struct", "union", "enum" })
		{
			int index = TextHelper.IndexOfToken(body, keyword, 0, true);
			// The first occurrence of the keyword must come before any '(' and have only
			// whitespace or an attribute ending in ']' before it. "struct Point" matches, but
			// "void f(struct Point p)" and "const struct X x" do not.
			if (index > -1 && (paren < 0 || index < paren) && (index == 0 || body.Substring(0, index).Trim().Length == 0 || body.Substring(0, index).TrimEnd().EndsWith("]", StringComparison.Ordinal)))
			{
				return true;
			}
		}
		return false;
	}

	private static bool IsFunctionHeader(string text)
	{
		int open = DeclarationText.FindParameterListStart(text);
		if (open < 0 || ControlKeywords.Contains(Identifiers.ReadIdentifier(text, 0)))
		{
			return false;
		}
		string beforeName = text.Substring(0, open).Trim();
		// A name preceded by a type, a qualifier or '~' counts as a function header: "int main(",
		// "Foo::Foo(" and "~Foo(" do, but a bare call "f(" does not.
		return beforeName.IndexOf(' ') > -1 || beforeName.IndexOf("::", StringComparison.Ordinal) > -1 || beforeName.IndexOf('~') > -1;
	}

	/// <summary>
	/// Removes leading "public:", "private:" and "protected:" labels; the last one gives the access that follows.
	/// </summary>
	private static string StripAccessLabels(string text, string access)
	{
		// Overload for callers that only need the stripped text; the access found is discarded.
		return StripAccessLabels(text, ref access);
	}

	private static string StripAccessLabels(string text, ref string access)
	{
		while (true)
		{
			string word = Identifiers.ReadIdentifier(text, 0);
			string rest = text.Substring(text.IndexOf(word, StringComparison.Ordinal) + word.Length).TrimStart();
			// The loop removes stacked labels such as "public: private: int x". A following "::"
			// means a qualified name, not a label.
			if ((word == "public" || word == "private" || word == "protected") && rest.StartsWith(":", StringComparison.Ordinal) && !rest.StartsWith("::", StringComparison.Ordinal))
			{
				access = word;
				text = rest.Substring(1).TrimStart();
			}
			else
			{
				return text;
			}
		}
	}

	/// <summary>
	/// Removes leading "template&lt;...&gt;" prefixes and returns the names of their parameters.
	/// </summary>
	private static string StripTemplate(string text, out List<string> templateParameters)
	{
		// Stays null when there is no template prefix, so a non-template gets null rather than an
		// empty list.
		templateParameters = null;
		while (StartsWithWord(text, "template"))
		{
			int open = text.IndexOf('<');
			int close = open < 0 ? -1 : Brackets.FindClosingParen(text, open);
			// With no matching '>', the text is returned as it is, together with any parameters
			// already collected.
			if (close < 0)
			{
				return text;
			}
			templateParameters = templateParameters ?? new List<string>();
			foreach (string parameter in TextHelper.SplitTopLevel(text.Substring(open + 1, close - open - 1), ',', false))
			{
				// The default is dropped and the trailing identifier is taken: "typename T = int"
				// gives "T", and "int N" gives "N". A parameter with no trailing identifier adds
				// nothing.
				string declaration = parameter.Split('=')[0].Trim();
				int nameStart = declaration.Length;
				while (nameStart > 0 && Identifiers.IsIdentifierChar(declaration[nameStart - 1]))
				{
					nameStart--;
				}
				if (nameStart < declaration.Length)
				{
					templateParameters.Add(declaration.Substring(nameStart));
				}
			}
			// Repeats for stacked prefixes such as "template<class T> template<class U>".
			text = text.Substring(close + 1).TrimStart();
		}
		return text;
	}

	/// <summary>
	/// Scans the pieces of a namespace (or the file) or of a type up to the '}' that closes it.
	/// </summary>
	private static void ScanScope(List<Piece> pieces, ref int index, LookupScope kind, ScopeKind scope, ClassData type, string access)
	{
		// The closing '}' is consumed before returning. access is passed by ref so that a label
		// carries over to the pieces after it in the same scope.
		while (index < pieces.Count)
		{
			Piece piece = pieces[index++];
			if (piece.Terminator == '}')
			{
				return;
			}
			string text = StripAccessLabels(piece.Text, ref access);
			List<string> templateParameters;
			// Template parameters are gathered per piece, so they apply only to the declaration
			// they prefix.
			text = StripTemplate(text, out templateParameters);
			if (piece.Terminator == '{')
			{
				ScanBlock(pieces, ref index, text, templateParameters, kind, scope, type, access);
			}
			else if (piece.Terminator == ';' && text.Length > 0)
			{
				ScanStatement(text, templateParameters, kind, scope, type, access);
			}
		}
	}

	/// <summary>
	/// Expects index just after an opening '{' and moves it past the matching '}', counting nested
	/// blocks; it stops at the end if the braces never balance.
	/// </summary>
	private static void SkipBlock(List<Piece> pieces, ref int index)
	{
		int depth = 1;
		while (index < pieces.Count && depth > 0)
		{
			char terminator = pieces[index++].Terminator;
			depth += terminator == '{' ? 1 : terminator == '}' ? -1 : 0;
		}
	}

	private static void ScanBlock(List<Piece> pieces, ref int index, string text, List<string> templateParameters, LookupScope kind, ScopeKind scope, ClassData type, string access)
	{
		// Handles "namespace A::B {" and "inline namespace N {". An anonymous namespace has an
		// empty name and gets no Enter/Exit, but its contents are still scanned at namespace
		// scope.
		if (StartsWithWord(text, "namespace") || StartsWithWord(text, "inline") && TextHelper.IndexOfToken(text, "namespace", 0, true) > -1)
		{
			string name = CodeText.ReadQualifiedIdentifier(text, TextHelper.IndexOfToken(text, "namespace", 0, true) + "namespace".Length);
			if (name.Length > 0)
			{
				TypeScope.Current.EnterNamespace(name);
			}
			ScanScope(pieces, ref index, kind, ScopeKind.Namespace, null, "");
			if (name.Length > 0)
			{
				TypeScope.Current.ExitNamespace();
			}
		}
		else if (StartsWithWord(text, "extern") && text.IndexOf('(') < 0)
		{
			// 'extern "C" {' has no parenthesis and is scanned as if its braces were absent,
			// keeping the current scope, type and access.
			ScanScope(pieces, ref index, kind, scope, type, access);
		}
		else if (IsTypeHeader(text))
		{
			ScanType(pieces, ref index, text, templateParameters, kind, type);
		}
		else
		{
			// A function header is registered and its body skipped, so locals and statements
			// inside bodies never reach the registry. Any other block is skipped as well.
			if (DeclarationText.FindParameterListStart(text) > -1)
			{
				ScanFunction(text, templateParameters, kind, scope, type, access);
			}
			SkipBlock(pieces, ref index);
		}
	}

	/// <summary>
	/// A class, struct, union or enum: registered in the first pass, its bases in the second, its members as the passes go.
	/// </summary>
	private static void ScanType(List<Piece> pieces, ref int index, string header, List<string> templateParameters, LookupScope kind, ClassData outerType)
	{
		bool isTypedef = StartsWithWord(header, "typedef");
		string text = isTypedef ? header.Substring("typedef".Length).TrimStart() : header;
		int keywordIndex = -1;
		string keyword = "";
		// The earliest keyword wins, so "enum class Color" is read as an enum rather than a class.
		foreach (string candidate in new[] { "class", "struct", "union", "enum" })
		{
			int candidateIndex = TextHelper.IndexOfToken(text, candidate, 0, true);
			if (candidateIndex > -1 && (keywordIndex < 0 || candidateIndex < keywordIndex))
			{
				keywordIndex = candidateIndex;
				keyword = candidate;
			}
		}
		int position = keywordIndex + keyword.Length;
		string scopedEnumKeyword = Identifiers.ReadIdentifier(text, position);
		// For a scoped enum, the position moves past the second keyword as well.
		if (keyword == "enum" && (scopedEnumKeyword == "class" || scopedEnumKeyword == "struct"))
		{
			position = text.IndexOf(scopedEnumKeyword, position, StringComparison.Ordinal) + scopedEnumKeyword.Length;
		}
		// Attributes between the keyword and the name, such as [[nodiscard]] or alignas(16), are
		// skipped.
		string rest = SkipAttributes(text.Substring(position));
		string name = CodeText.ReadQualifiedIdentifier(rest, 0);
		if (name == "final" || name == "sealed")
		{
			name = "";
		}
		// final or sealed is removed from what follows the name, so a base list starts with ':':
		// "class B final : public A" leaves ": public A".
		string afterName = rest.Substring(rest.IndexOf(name, StringComparison.Ordinal) + name.Length).Trim();
		if (afterName.StartsWith("final", StringComparison.Ordinal) || afterName.StartsWith("sealed", StringComparison.Ordinal))
		{
			afterName = afterName.Substring(afterName.StartsWith("final", StringComparison.Ordinal) ? 5 : 6).Trim();
		}
		if (name.Length == 0 && isTypedef)
		{
			// "typedef struct { ... } Point;" takes its name from the piece after the block.
			name = TypedefName(pieces, index);
		}
		if (name.Length == 0)
		{
			// An anonymous type is skipped without RegisterType, which is why ExitType is not
			// called on this path.
			SkipBlock(pieces, ref index);
			return;
		}
		bool isEnum = keyword == "enum";
		// Registered in every scanning pass so that TypeScope tracks the nesting; this must be
		// paired with the ExitType at the end.
		TypeScope.Current.RegisterType(name, templateParameters, isEnum ? TypeKind.EnumType : TypeKind.ClassType, null, null, keyword != "class", false);
		string key = TypeScope.Current.QualifiedTypeName;
		// Later passes look up the object that the first pass stored under the qualified key; a
		// type missing from the registry stays null.
		ClassData type = MemberRegistry.Instance.FindTypeByKey(key) as ClassData;
		if (kind == LookupScope.TypesAndStaticMembers && type == null)
		{
			type = new ClassData(name.Replace("::", "."), key, isEnum ? TypeKind.EnumType : TypeKind.ClassType, isEnum ? TypeCategory.EnumType : TypeCategory.ClassicUserDefinedType, null, templateParameters);
			type.IsStruct = keyword != "class";
			MemberRegistry.Instance.AddType(type);
		}
		if (kind == LookupScope.BaseClasses && type != null && !isEnum && afterName.StartsWith(":", StringComparison.Ordinal))
		{
			// Base lists are parsed only in the BaseClasses pass, from the text after ':'.
			type.BaseTypes = ParseBaseTypes(afterName.Substring(1));
		}
		// An enum body holds enumerators rather than members, so it is skipped. A class body
		// starts out private, while struct and union bodies start out public.
		if (isEnum || type == null)
		{
			SkipBlock(pieces, ref index);
		}
		else
		{
			ScanScope(pieces, ref index, kind, ScopeKind.Type, type, keyword == "class" ? "private" : "public");
		}
		TypeScope.Current.ExitType();
	}

	/// <summary>
	/// The name a "typedef struct { ... } Name;" gives its anonymous type: the first name after the closing brace.
	/// </summary>
	private static string TypedefName(List<Piece> pieces, int index)
	{
		// Works on a copy of index, so the caller's position stays at the block. "} Point,
		// *PPoint;" gives "Point" and "} *PPoint;" gives "PPoint".
		int closing = index;
		SkipBlock(pieces, ref closing);
		return closing < pieces.Count && pieces[closing].Terminator == ';' ? Identifiers.ReadIdentifier(pieces[closing].Text.TrimStart('*', ' '), 0) : "";
	}

	private static string SkipAttributes(string text)
	{
		// Removes leading [[...]], __declspec(...) and alignas(...) one after another; an
		// unmatched bracket empties the text.
		text = text.Trim();
		while (true)
		{
			if (text.StartsWith("[[", StringComparison.Ordinal))
			{
				int close = text.IndexOf("]]", StringComparison.Ordinal);
				text = close < 0 ? "" : text.Substring(close + 2).Trim();
			}
			else if (StartsWithWord(text, "__declspec") || StartsWithWord(text, "alignas"))
			{
				int open = text.IndexOf('(');
				int close = open < 0 ? -1 : Brackets.FindClosingParen(text, open);
				text = close < 0 ? "" : text.Substring(close + 1).Trim();
			}
			else
			{
				return text;
			}
		}
	}

	/// <summary>
	/// Removes the __declspec(...) modifiers, wherever they stand.
	/// </summary>
	private static string RemoveDeclspecs(string text)
	{
		int index;
		// Finds each __declspec token wherever it stands; an unmatched parenthesis stops the loop
		// and leaves the text as it is.
		while ((index = TextHelper.IndexOfToken(text, "__declspec", 0, true)) > -1)
		{
			int open = text.IndexOf('(', index);
			int close = open < 0 ? -1 : Brackets.FindClosingParen(text, open);
			if (close < 0)
			{
				return text;
			}
			text = (text.Substring(0, index) + " " + text.Substring(close + 1)).Trim();
		}
		return text;
	}

	private static List<BaseTypeInfo> ParseBaseTypes(string baseList)
	{
		List<BaseTypeInfo> baseTypes = new List<BaseTypeInfo>();
		// "public std::runtime_error, virtual Base<int>" gives Name "runtime_error" with
		// OriginalQualifier "std::" and ConvertedQualifier "std.", then Name "Base" with the
		// template arguments SplitType returns.
		foreach (string part in TextHelper.SplitTopLevel(baseList, ',', false))
		{
			string text = part;
			foreach (string modifier in new[] { "public", "private", "protected", "virtual" })
			{
				text = TextHelper.ReplaceWord(text, modifier, "", true, true);
			}
			string typeName, templateArguments, arraySuffix;
			DeclarationText.SplitType(text, out typeName, out templateArguments, out arraySuffix);
			int lastSeparator = typeName.LastIndexOf("::", StringComparison.Ordinal);
			BaseTypeInfo baseType = new BaseTypeInfo();
			baseType.Name = lastSeparator > -1 ? typeName.Substring(lastSeparator + 2) : typeName;
			baseType.OriginalQualifier = lastSeparator > -1 ? typeName.Substring(0, lastSeparator + 2) : "";
			baseType.ConvertedQualifier = baseType.OriginalQualifier.Replace("::", ".");
			baseType.TemplateArguments = templateArguments;
			baseTypes.Add(baseType);
		}
		return baseTypes;
	}

	/// <summary>
	/// A declaration ending in ';': a typedef of a function pointer (a delegate type), a method prototype, or fields and globals.
	/// </summary>
	private static void ScanStatement(string text, List<string> templateParameters, LookupScope kind, ScopeKind scope, ClassData type, string access)
	{
		text = RemoveDeclspecs(text);
		string firstWord = Identifiers.ReadIdentifier(text, 0);
		// typedef and using declarations count here only as delegate types, and only in the first
		// pass.
		if (firstWord == "typedef" || firstWord == "using")
		{
			if (kind == LookupScope.TypesAndStaticMembers)
			{
				StoreDelegateType(text);
			}
			return;
		}
		// Friend declarations, static_assert, namespace aliases and any declaration with a type
		// keyword and no parenthesis (such as "class Foo;") register nothing.
		if (firstWord == "friend" || firstWord == "static_assert" || firstWord == "namespace" || IsTypeHeader(text) && text.IndexOf('(') < 0)
		{
			return;
		}
		int open = DeclarationText.FindParameterListStart(text);
		// The trailing "= 0", "= default" or "= delete" is removed before checking for an
		// assignment. "virtual void f() = 0" is a method, while "int x = g(1)" and, at namespace
		// scope, "Foo obj(1, 2)" are treated as fields.
		if (open > -1 && !HasTopLevelAssignment(Regex.Replace(text, @"=\s*(0|default|delete)\s*$", "")) && !IsFunctionPointerDeclaration(text) && (scope == ScopeKind.Type || IsPrototype(text, open)))
		{
			ScanFunction(text, templateParameters, kind, scope, type, access);
		}
		else
		{
			ScanFields(text, kind, scope, type, access);
		}
	}

	/// <summary>
	/// "typedef void (*Callback)(int);" and "using Callback = void(*)(int);" declare delegate types.
	/// </summary>
	private static void StoreDelegateType(string text)
	{
		string name = "";
		if (StartsWithWord(text, "using") && HasTopLevelAssignment(text) && text.IndexOf("(*", StringComparison.Ordinal) > -1)
		{
			// "using Callback = void(*)(int)" gives "Callback", the identifier right after
			// "using".
			name = Identifiers.ReadIdentifier(text, "using".Length);
		}
		else if (StartsWithWord(text, "typedef") && IsFunctionPointerDeclaration(text))
		{
			name = FunctionPointerName(text);
		}
		if (name.Length > 0)
		{
			// The name is prefixed by the enclosing type's qualified name, or by the namespace
			// when outside a type, joined with '.'.
			string key = TypeScope.Current.QualifiedTypeName.Length > 0 ? TypeScope.Current.QualifiedTypeName : TypeScope.Current.NamespaceName;
			MemberRegistry.Instance.AddType(new ClassData(name, key.Length > 0 ? key + "." + name : name, TypeKind.DelegateType, TypeCategory.FunctionPointerType, null, null));
		}
	}

	private static bool IsFunctionPointerDeclaration(string text)
	{
		string compact = StringHelper.RemoveWhitespace(text);
		// Whitespace is removed first. '&&' binds tighter, so "(*" or "(^" alone is enough, but
		// "(&" also needs ")(", as in "void (&f)(int)".
		return compact.IndexOf("(*", StringComparison.Ordinal) > -1 || compact.IndexOf("(^", StringComparison.Ordinal) > -1 || compact.IndexOf("(&", StringComparison.Ordinal) > -1 && compact.IndexOf(")(", StringComparison.Ordinal) > -1;
	}

	private static string FunctionPointerName(string text)
	{
		// The name follows the first '*', '^' or '&' after the first '(': "void (*Callback)(int)"
		// gives "Callback".
		int star = text.IndexOfAny(new[] { '*', '^', '&' }, text.IndexOf('('));
		return star < 0 ? "" : Identifiers.ReadIdentifier(text, star + 1);
	}

	/// <summary>
	/// Whether a declaration with a parameter list at namespace scope is a function prototype rather than a variable constructed
	/// with arguments: its parameters name types.
	/// </summary>
	private static bool IsPrototype(string text, int open)
	{
		string beforeName = text.Substring(0, open).Trim();
		// Nothing before the name, as in "f(x)", means a call or construction and never a
		// prototype.
		if (beforeName.IndexOf(' ') < 0 && beforeName.IndexOf("::", StringComparison.Ordinal) < 0)
		{
			return false;
		}
		string parameters = Brackets.GetParenthesizedText(text, open).Trim();
		if (parameters.Length == 0 || parameters == "void")
		{
			return true;
		}
		foreach (string part in TextHelper.SplitTopLevel(parameters, ',', false))
		{
			string declaration = part.Split('=')[0].Trim();
			if (declaration == "...")
			{
				continue;
			}
			// A literal or a negative number among the arguments means a variable constructed with
			// arguments.
			if (declaration.Length == 0 || char.IsDigit(declaration[0]) || declaration[0] == '"' || declaration[0] == '\'' || declaration[0] == '-')
			{
				return false;
			}
			// "int n" has a space and "Foo*" a pointer, so both name types. In "Widget w(size);"
			// the argument "size" has neither, so the declaration is a prototype only if the
			// registry knows "size" as a type.
			bool namesType = declaration.IndexOf('*') > -1 || declaration.IndexOf('&') > -1 || declaration.Trim().IndexOf(' ') > -1 || MemberRegistry.Instance.GetTypeCategory(declaration) != TypeCategory.None;
			if (!namesType)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Removes the declaration specifiers (virtual, static, inline, ...) and attributes that lead a declaration.
	/// </summary>
	private static string StripSpecifiers(string text, out bool isStatic, out bool isVirtual, out bool isConst)
	{
		isStatic = false;
		isVirtual = false;
		isConst = false;
		text = SkipAttributes(text);
		while (true)
		{
			string word = Identifiers.ReadIdentifier(text, 0);
			// "static constexpr int N = 4" gives isStatic and isConst with text "int N = 4".
			// "const" sets isConst but stays in the text, because it belongs to the type.
			if (DeclarationSpecifiers.Contains(word) || word == "const" || word == "constexpr")
			{
				isStatic |= word == "static";
				isVirtual |= word == "virtual";
				isConst |= word == "const" || word == "constexpr";
				if (word == "const")
				{
					return text;
				}
				text = SkipAttributes(text.Substring(word.Length));
			}
			else
			{
				return text;
			}
		}
	}

	/// <summary>
	/// A method (or global function) declaration or definition.
	/// </summary>
	private static void ScanFunction(string text, List<string> templateParameters, LookupScope kind, ScopeKind scope, ClassData type, string access)
	{
		if (StartsWithWord(text, "friend"))
		{
			return;
		}
		bool isStatic, isVirtual, isConstSpecifier;
		string declaration = StripSpecifiers(RemoveDeclspecs(text), out isStatic, out isVirtual, out isConstSpecifier);
		string compact = StringHelper.RemoveWhitespace(declaration);
		// Deleted functions are not registered.
		if (compact.EndsWith("=delete", StringComparison.Ordinal))
		{
			return;
		}
		bool isPure = compact.EndsWith("=0", StringComparison.Ordinal);
		string name = DeclarationText.GetFunctionName(declaration);
		int open = DeclarationText.FindParameterListStart(declaration);
		if (name.Length == 0 || open < 0)
		{
			return;
		}
		// Searches back from the parameter list, so beforeName holds the return type and any
		// qualifiers.
		int nameIndex = declaration.LastIndexOf(name, open, StringComparison.Ordinal);
		string beforeName = nameIndex > 0 ? declaration.Substring(0, nameIndex).Trim() : "";
		// Out-of-class definitions such as "void Foo::bar()" or "Foo::~Foo()" are skipped, as are
		// operators at namespace scope.
		if (beforeName.EndsWith("::", StringComparison.Ordinal) || beforeName.EndsWith("::~", StringComparison.Ordinal) || scope == ScopeKind.Namespace && name.StartsWith("operator", StringComparison.Ordinal))
		{
			return;
		}
		if (type != null && name.StartsWith("operator", StringComparison.Ordinal))
		{
			if (kind == LookupScope.Members)
			{
				// Member operators reach CheckOperator in the Members pass and never AddMethod. A
				// space is inserted after "operator" and a doubled space collapsed, so
				// "operator==" becomes "operator ==".
				type.CheckOperator(TextHelper.ReplaceWord(declaration, "operator", "operator ", false, true).Replace("operator  ", "operator "));
			}
			return;
		}
		if (type != null && name.StartsWith("~", StringComparison.Ordinal))
		{
			if (kind == LookupScope.Members)
			{
				type.HasDestructor = true;
			}
			return;
		}
		// The last segment of the type's name, so a constructor of a nested type is still
		// recognized.
		string simpleTypeName = type == null ? "" : Identifiers.GetLastSegment(type.Name, -1);
		bool isConstructor = type != null && name == simpleTypeName;
		if (type != null && !isConstructor && beforeName.Length == 0)
		{
			// A member with nothing before its name that is not a constructor, like a call written
			// inside a class body, is not a method.
			return;
		}
		// Global functions register in the first pass. Static methods register in the first pass
		// and instance methods in the Members pass, and nothing registers in BaseClasses. For an
		// instance method in Members, false != false is false, so it is registered.
		if (type == null ? kind != LookupScope.TypesAndStaticMembers : isStatic != (kind == LookupScope.TypesAndStaticMembers) || kind == LookupScope.BaseClasses)
		{
			return;
		}

		int close = Brackets.FindClosingParen(declaration, open);
		string returnTypeText = beforeName.TrimEnd('~').Trim();
		if (returnTypeText == "auto" && close > -1 && declaration.IndexOf("->", close, StringComparison.Ordinal) > -1)
		{
			// A trailing return type replaces "auto": in "auto f(int) -> long = 0" the text after
			// "->" up to '=' or '{' gives "long".
			returnTypeText = declaration.Substring(declaration.IndexOf("->", close, StringComparison.Ordinal) + 2).Trim();
			returnTypeText = returnTypeText.Split('=', '{')[0].Trim();
		}
		List<ParameterData> parameters = new List<ParameterData>();
		int requiredCount = 0;
		bool isVariadic = false;
		// Parameter types are read with the function's template parameters in scope; ResetMethod
		// in finally clears them even if parsing throws.
		TypeScope.Current.SetTemplateParameters(templateParameters);
		try
		{
			string parameterText = Brackets.GetParenthesizedText(declaration, open).Trim();
			if (parameterText.Length > 0 && parameterText != "void")
			{
				foreach (string part in TextHelper.SplitTopLevel(parameterText, ',', false))
				{
					// A parameter ending in "..." marks the function variadic and is not counted.
					if (part.Trim().EndsWith("...", StringComparison.Ordinal))
					{
						isVariadic = true;
						continue;
					}
					// A default exists when SplitInitializer shortened the text. For "(int a, int
					// b = 2)" the count is 2 and requiredCount is 1.
					bool hasDefault = SplitInitializer(part).Length < part.Trim().Length;
					requiredCount += hasDefault ? 0 : 1;
					parameters.Add(CreateParameter(part));
				}
			}
			if (isConstructor && parameters.Count == 1 && parameters[0].TypeName == simpleTypeName && parameters[0].IsNoCopy)
			{
				// A constructor whose only parameter is of the type's own simple name and has
				// IsNoCopy set counts as a copy constructor.
				type.HasCopyConstructor = true;
			}
			string returnName, returnArguments, returnSuffix;
			DeclarationText.SplitType(returnTypeText, out returnName, out returnArguments, out returnSuffix);
			// Constructors and void functions have no return type.
			bool hasReturnType = !isConstructor && returnName.Length > 0 && returnName != "void";
			bool resolveGenerics = type != null && UsesAny(returnTypeText, type.TemplateParameters);
			// Global functions are registered as static with an empty type name. The virtual flag
			// also covers pure methods.
			MemberRegistry.Instance.AddMethod(name, type == null ? "" : TypeScope.Current.TypeName(), access == "private", access == "protected", isStatic || type == null, parameters.Count, requiredCount, parameters, returnName, returnArguments, returnSuffix, TextHelper.IndexOfToken(returnTypeText, "const", 0, true) > -1, hasReturnType, isVariadic, false, MemberRegistry.Instance.GetTypeCategory(returnTypeText), returnTypeText.IndexOf('*') > -1, returnTypeText.IndexOf('&') > -1, resolveGenerics, false, null, "", isVirtual || isPure, isPure);
		}
		finally
		{
			TypeScope.Current.ResetMethod();
		}
	}

	private static bool UsesAny(string text, List<string> names)
	{
		foreach (string name in names)
		{
			if (TextHelper.IndexOfToken(text, name, 0, true) > -1)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The declaration without its initializer ("= 1", "{ 1 }" or "(1)" after the name).
	/// </summary>
	private static string SplitInitializer(string declaration)
	{
		// Angle and square brackets are tracked so that '=' inside them does not cut the text.
		// "int n = 3" gives "int n", and "std::vector<int> v{1,2}" gives "std::vector<int> v".
		string text = declaration.Trim();
		int depth = 0;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c == '<' || c == '[')
			{
				depth++;
			}
			else if ((c == '>' || c == ']') && depth > 0)
			{
				depth--;
			}
			else if (depth == 0 && (c == '=' || c == '{'))
			{
				return text.Substring(0, i).Trim();
			}
			else if (depth == 0 && c == '(' && !IsFunctionPointerDeclaration(text) && i > 0 && Identifiers.IsIdentifierChar(CodeText.PreviousNonWhitespaceChar(text, i - 1)) && text.Substring(0, i).Trim().IndexOf(' ') > -1)
			{
				return text.Substring(0, i).Trim();
			}
		}
		return text;
	}

	/// <summary>
	/// Splits a declarator from its type: "const Foo &amp;name[3]" gives the name "name", the array suffix "[3]" and the type "const Foo &amp;".
	/// </summary>
	private static void SplitDeclaration(string declaration, out string typeText, out string name, out string arraySuffix)
	{
		string text = SplitInitializer(declaration);
		arraySuffix = "";
		if (IsFunctionPointerDeclaration(text))
		{
			name = FunctionPointerName(text);
			typeText = text;
			return;
		}
		int bitField = text.LastIndexOf(':');
		// Drops a bit-field width, so "unsigned flags : 3" gives "unsigned flags"; a ':' beside
		// another ':' is a scope separator and is left alone.
		if (bitField > 0 && text[bitField - 1] != ':' && (bitField + 1 >= text.Length || text[bitField + 1] != ':'))
		{
			text = text.Substring(0, bitField).Trim();
		}
		// Collects every dimension in order: "int grid[3][4]" leaves "int grid" with the suffix
		// "[3][4]".
		while (text.EndsWith("]", StringComparison.Ordinal) && text.LastIndexOf('[') > -1)
		{
			arraySuffix = text.Substring(text.LastIndexOf('[')) + arraySuffix;
			text = text.Substring(0, text.LastIndexOf('[')).Trim();
		}
		int nameStart = text.Length;
		while (nameStart > 0 && Identifiers.IsIdentifierChar(text[nameStart - 1]))
		{
			nameStart--;
		}
		name = text.Substring(nameStart);
		typeText = text.Substring(0, nameStart).Trim();
		// An unnamed declarator keeps its whole text as the type. "int" gives type "int" and name
		// "", and "std::string" would otherwise split into "std::" and "string".
		if (typeText.Length == 0 || typeText.EndsWith("::", StringComparison.Ordinal))
		{
			typeText = text;
			name = "";
		}
	}

	private static ParameterData CreateParameter(string declaration)
	{
		string typeText, name, arraySuffix;
		SplitDeclaration(declaration, out typeText, out name, out arraySuffix);
		string typeName, templateArguments, typeSuffix;
		DeclarationText.SplitType(typeText, out typeName, out templateArguments, out typeSuffix);
		bool isConst = TextHelper.IndexOfToken(typeText, "const", 0, true) > -1;
		// The fourth flag is set for a non-const reference. The fifth is set for a const
		// reference, any pointer or an array.
		bool isReference = typeText.IndexOf('&') > -1;
		bool isPointer = typeText.IndexOf('*') > -1;
		bool isInitializerList = typeName == "std::initializer_list" || typeName == "initializer_list";
		// For std::initializer_list, the first and last characters of the template arguments are
		// dropped to give the element type.
		string elementType = isInitializerList && templateArguments.Length > 2 ? templateArguments.Substring(1, templateArguments.Length - 2).Trim() : "";
		return new ParameterData(typeName, arraySuffix + typeSuffix, templateArguments, isReference && !isConst, isConst && isReference || isPointer || arraySuffix.Length > 0, isPointer, isInitializerList, elementType, new TemplateContext(typeName, templateArguments), name);
	}

	/// <summary>
	/// Fields of a type, or global variables: "static const int a = 1, *b, c[3];".
	/// </summary>
	private static void ScanFields(string text, LookupScope kind, ScopeKind scope, ClassData type, string access)
	{
		bool isStatic, isVirtual, isConst;
		string declaration = StripSpecifiers(text, out isStatic, out isVirtual, out isConst);
		// Statics and globals are registered in the first pass, and instance fields in the Members
		// pass.
		bool isShared = isStatic || type == null;
		if (kind != (isShared ? LookupScope.TypesAndStaticMembers : LookupScope.Members))
		{
			return;
		}
		// A function pointer declaration is kept whole instead of being split at its commas.
		string[] declarators = IsFunctionPointerDeclaration(declaration) ? new[] { declaration } : TextHelper.SplitTopLevel(declaration, ',', false);
		string sharedType = "";
		for (int i = 0; i < declarators.Length; i++)
		{
			string typeText, name, arraySuffix;
			// Later declarators reuse the first one's type without its '*', '&' or spaces. "static
			// const int a = 1, *b, c[3]" gives "const int" for a, "const int *" for b, and "const
			// int" with "[3]" for c.
			SplitDeclaration(i == 0 ? declarators[i] : sharedType + " " + declarators[i], out typeText, out name, out arraySuffix);
			if (i == 0)
			{
				sharedType = typeText.TrimEnd('*', '&', ' ');
			}
			// Unnamed declarators and names that are C++ keywords are skipped.
			if (name.Length == 0 || CppKeywords.All.Contains(name) || typeText.Length == 0)
			{
				continue;
			}
			bool isFunctionPointer = IsFunctionPointerDeclaration(typeText);
			string typeName = "", templateArguments = "", typeSuffix = "";
			if (!isFunctionPointer)
			{
				DeclarationText.SplitType(typeText, out typeName, out templateArguments, out typeSuffix);
			}
			TypeCategory category = isFunctionPointer ? TypeCategory.FunctionPointerType : MemberRegistry.Instance.GetTypeCategory(typeText);
			bool resolveGenerics = type != null && UsesAny(typeText, type.TemplateParameters);
			MemberRegistry.Instance.AddField(name, access == "private", access == "protected", type == null ? "" : TypeScope.Current.TypeName(), typeName, isShared, typeText.IndexOf('*') > -1, typeText.IndexOf('&') > -1, category, arraySuffix + typeSuffix, CountDimensions(arraySuffix), TextHelper.IndexOfToken(typeText, "const", 0, true) > -1, templateArguments, isConst, resolveGenerics, false);
		}
	}

	private static int CountDimensions(string arraySuffix)
	{
		int count = 0;
		foreach (char c in arraySuffix)
		{
			// "[3][4]" gives 2.
			count += c == '[' ? 1 : 0;
		}
		return count;
	}

	/// <summary>
	/// The fourth pass: what each type gets from its bases (std::exception, a destructor that made them IDisposable) and
	/// whether it only declares pure virtual methods.
	/// </summary>
	private static void StoreInheritedFacts()
	{
		MemberRegistry registry = MemberRegistry.Instance;
		foreach (TypeInfo type in registry.Types)
		{
			// This loop sees only direct bases; inherited exception status is spread by the second
			// loop.
			foreach (BaseTypeInfo baseType in type.BaseTypes)
			{
				if (Array.IndexOf(ExceptionTypes, baseType.Name) > -1 && (baseType.OriginalQualifier.Length == 0 || baseType.OriginalQualifier == "std::"))
				{
					type.IsException = true;
				}
			}
			bool hasMethods = false;
			bool allPure = true;
			foreach (FunctionData method in registry.GetMethods(type.Key))
			{
				if (!method.IsConstructor)
				{
					hasMethods = true;
					allPure &= method.IsPureVirtual;
				}
			}
			// Set for a ClassType with at least one non-constructor method, all of them pure, no
			// fields and no destructor, such as a class declaring only "virtual void run() = 0;".
			type.IsAbstractOnly = type.Kind == TypeKind.ClassType && hasMethods && allPure && registry.GetFields(type.Key).Count == 0 && !type.HasDestructor;
		}
		// Runs after every type's own flags are set, so each type picks up IsException and, from
		// any base with a destructor, ImplementsDispose across all keys GetAllBaseTypeKeys
		// returns.
		foreach (TypeInfo type in registry.Types)
		{
			foreach (string baseKey in registry.GetAllBaseTypeKeys(type.Key))
			{
				TypeInfo baseType = registry.FindTypeByKey(baseKey);
				type.IsException |= baseType.IsException;
				type.ImplementsDispose |= baseType.HasDestructor;
			}
		}
	}
}
