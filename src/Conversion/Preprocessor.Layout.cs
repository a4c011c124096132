using System;
using System.Collections.Generic;
using System.Text;

internal static partial class Preprocessor
{
	/// <summary>
	/// Lays the code out as the main pass reads it: each { and } of a block on a line of its own (a do-while end
	/// "} while (c);", "};" and "} name;" after a type stay together), one statement per line, the statement of an
	/// if/for/while/switch/catch header, of else and of do, and the code after a case or goto label, on the next line.
	/// Braces inside a statement (initializers, brace-init, lambdas, arguments) stay in it. Lines keep their indentation;
	/// split-off lines get the indentation of their block. Preprocessor lines, comment lines and blank lines are kept as they are.
	/// </summary>
	public static string NormalizeSource(string source, bool isSnippet, string fileName)
	{
		// Line ends are folded to \n so the scanner only has to look for one character; the result
		// goes back to \r\n.
		LayoutScanner scanner = new LayoutScanner(source.Replace("\r\n", "\n").Replace('\r', '\n'));
		return scanner.Scan().Replace("\n", "\r\n");
	}

	/// <summary>
	/// One entry per {, popped by its }. Inline braces (initializers, lambdas, arguments) get an
	/// entry with IsBlock false, so their } is matched and stays in the statement.
	/// </summary>
	private sealed class Brace
	{
		public bool IsBlock;
		public string Indentation = "";
		/// <summary>
		/// The first word of the header, such as do; CloseBrace uses it to keep "while (c);" on the
		/// closing line.
		/// </summary>
		public string Keyword = "";
		/// <summary>
		/// Set for type and namespace headers, whose } may be followed by declarators on the same
		/// line.
		/// </summary>
		public bool IsType;
		public string IndentationAfter = "";
	}

	/// <summary>
	/// One pass over the text that writes it again line by line, splitting lines where the layout asks for it.
	/// </summary>
	private sealed class LayoutScanner
	{
		private readonly string text;
		private readonly List<string> output = new List<string>();
		private readonly StringBuilder piece = new StringBuilder();
		private string pieceIndentation = "";
		private string physicalIndentation = "";
		private bool atFirstCode;
		/// <summary>
		/// atFirstCode stays true until the first code of a physical line is scanned;
		/// firstCodeOfLine records whether the current token was that first code.
		/// </summary>
		private bool firstCodeOfLine;

		/// <summary>
		/// The statement so far, with whitespace folded to one space between tokens and no leading
		/// space; the "else if" check compares against this text.
		/// </summary>
		private readonly StringBuilder statement = new StringBuilder();
		private string statementIndentation = "";
		/// <summary>
		/// Counts ( and [ together; a ; inside them, as in a for header, does not end the
		/// statement.
		/// </summary>
		private int parenthesisDepth;
		private readonly Stack<Brace> braces = new Stack<Brace>();
		/// <summary>
		/// While above zero, every ; and { belongs to the enclosing statement.
		/// </summary>
		private int inlineBraces;

		/// <summary>
		/// The indentation of the line to start at the next code on the same line, or null (no split pending).
		/// </summary>
		private string splitIndentation;

		/// <summary>
		/// The indentation to go back to after the single statement of a header that was split off (if (c) x = 1;).
		/// </summary>
		private string returnIndentation;

		/// <summary>
		/// controlHeaderOpen is set by if, for, while, switch, catch or __except.
		/// controlHeaderStarted is set at its first ( at depth one, so the ) that brings the depth
		/// back to zero ends the header.
		/// </summary>
		private bool controlHeaderOpen;
		private bool controlHeaderStarted;

		/// <summary>
		/// The text of a header that ended its line (its statement starts fresh on the next line), for a { that opens its block there.
		/// </summary>
		private string lineEndHeader;

		public LayoutScanner(string text)
		{
			this.text = text;
		}

		public string Scan()
		{
			int i = 0;
			bool atLineStart = true;
			// Runs to text.Length inclusive so the line after a final \n is still visited: a
			// trailing newline gives a trailing empty line, and empty text gives empty output.
			while (i <= text.Length)
			{
				if (atLineStart)
				{
					atLineStart = false;
					int lineEnd = text.IndexOf('\n', i);
					if (lineEnd == -1)
					{
						lineEnd = text.Length;
					}
					string line = text.Substring(i, lineEnd - i);
					string trimmed = line.Trim();
					// Blank, preprocessor and comment lines, and lines after one ending in a
					// backslash, are copied with only trailing whitespace trimmed. They leave the
					// statement state untouched.
					if (trimmed.Length == 0 || trimmed.StartsWith("#") || trimmed.StartsWith(Comments.CppMarker) || output.Count > 0 && output[output.Count - 1].EndsWith("\\"))
					{
						output.Add(line.TrimEnd());
						i = lineEnd + 1;
						atLineStart = true;
						continue;
					}
					physicalIndentation = TextHelper.GetIndentation(line);
					pieceIndentation = physicalIndentation;
					atFirstCode = true;
					i += physicalIndentation.Length;
					continue;
				}
				// Reached only when the last line has no trailing \n.
				if (i == text.Length)
				{
					break;
				}
				char c = text[i];
				if (c == '\n')
				{
					EmitPiece();
					// The line break already starts a new line, so a pending split is dropped and
					// the next line keeps its own indentation.
					splitIndentation = null;
					i++;
					atLineStart = true;
					continue;
				}
				if (c == ' ' || c == '\t')
				{
					// Whitespace is copied into the line as is, but enters the statement only as
					// one space between tokens.
					piece.Append(c);
					if (statement.Length > 0 && statement[statement.Length - 1] != ' ')
					{
						statement.Append(' ');
					}
					i++;
					continue;
				}
				int end = TextHelper.SkipNonCode(text, i);
				// A comment is copied without starting code, so it stays on the line of the code
				// before it and does not trigger a pending split. A literal counts as code.
				if (end != i && c == '/')
				{
					piece.Append(text, i, end - i);
					i = end;
					continue;
				}
				StartCode();
				if (end != i)
				{
					piece.Append(text, i, end - i);
					statement.Append(text, i, end - i);
					i = end;
					continue;
				}
				// Digits go to ScanSymbol one character at a time, so a number is never taken for
				// a keyword or label.
				if (Identifiers.IsIdentifierChar(c) && !char.IsDigit(c))
				{
					i = ScanWord(i);
					continue;
				}
				i = ScanSymbol(c, i);
			}
			EmitPiece();
			return string.Join("\n", output);
		}

		/// <summary>
		/// At the first character of code: starts the pending split line and notes where the statement starts.
		/// </summary>
		private void StartCode()
		{
			// A split set earlier on this line (after ;, {, }, a label or a header) takes effect
			// only now, when more code follows.
			if (splitIndentation != null)
			{
				EmitPiece();
				pieceIndentation = splitIndentation;
				splitIndentation = null;
			}
			if (statement.Length == 0)
			{
				statementIndentation = pieceIndentation;
			}
			firstCodeOfLine = atFirstCode;
			atFirstCode = false;
		}

		private int ScanWord(int start)
		{
			int end = start;
			while (end < text.Length && Identifiers.IsIdentifierChar(text[end]))
			{
				end++;
			}
			string word = text.Substring(start, end - start);
			// Labels and header keywords count only at the start of a top-level statement, never
			// inside parentheses or initializers.
			bool atStatementStart = statement.Length == 0 && parenthesisDepth == 0 && inlineBraces == 0;
			if (atStatementStart)
			{
				int colon = FindLabelColon(word, end);
				if (colon > -1)
				{
					// A case or default split off from earlier code on the same line goes one unit
					// inside the enclosing block.
					if (!firstCodeOfLine && (word == "case" || word == "default") && braces.Count > 0)
					{
						pieceIndentation = braces.Peek().Indentation + SourceLayout.IndentUnit;
					}
					piece.Append(text, start, colon + 1 - start);
					bool isAccess = word == "public" || word == "private" || word == "protected";
					// After public:, private: or protected: the code stays at the label's
					// indentation; after case, default or a goto label it goes one unit deeper.
					SplitAfter(isAccess ? pieceIndentation : pieceIndentation + SourceLayout.IndentUnit, colon + 1);
					return colon + 1;
				}
			}
			piece.Append(word);
			statement.Append(word);
			// The statement reads "else if" here when the else was not split off, so an if after
			// else also opens a header.
			if (atStatementStart || statement.ToString() == "else " + word)
			{
				if (word == "if" || word == "for" || word == "while" || word == "switch" || word == "catch" || word == "__except")
				{
					controlHeaderOpen = true;
					controlHeaderStarted = false;
				}
				else if ((word == "else" || word == "do") && !NextWordIs(end, "if"))
				{
					SplitBody(end);
				}
			}
			return end;
		}

		/// <summary>
		/// Scans a character of code other than a word; returns the index to go on from.
		/// </summary>
		private int ScanSymbol(char c, int index)
		{
			if (c == '{')
			{
				OpenBrace();
				return index + 1;
			}
			if (c == '}')
			{
				return CloseBrace(index);
			}
			piece.Append(c);
			// A top-level ; ends the statement. The next code on the line goes to a new line, back
			// at the outermost split header's indentation if there is one.
			if (c == ';' && parenthesisDepth == 0 && inlineBraces == 0)
			{
				EndStatement(returnIndentation ?? statementIndentation);
				returnIndentation = null;
				return index + 1;
			}
			statement.Append(c);
			if (c == '(' || c == '[')
			{
				parenthesisDepth++;
				controlHeaderStarted |= controlHeaderOpen && parenthesisDepth == 1;
			}
			else if (c == ')' || c == ']')
			{
				// Clamped at zero so a stray ) cannot make a later ; or { look nested.
				parenthesisDepth = Math.Max(0, parenthesisDepth - 1);
				if (controlHeaderOpen && controlHeaderStarted && parenthesisDepth == 0 && inlineBraces == 0)
				{
					controlHeaderOpen = false;
					SplitBody(index + 1);
				}
			}
			return index + 1;
		}

		/// <summary>
		/// After a control header, else or do: the statement that follows on the same line goes to the next line, indented.
		/// </summary>
		private void SplitBody(int after)
		{
			char next = NextCodeChar(after);
			// '\0' means the line ends or a comment follows, so there is nothing to split.
			if (next == '{' || next == ';' || next == '\0')
			{
				if (next == '\0')
				{
					// The header is kept for a { on the next line, and the statement is cleared so
					// the body starts fresh.
					lineEndHeader = statement.ToString();
					statement.Clear();
				}
				return;
			}
			// With nested headers on one line (if (a) if (b) x = 1;), only the outermost
			// indentation is kept, and the code after the ; returns there. Each nested body goes
			// one unit deeper.
			if (returnIndentation == null)
			{
				returnIndentation = statementIndentation;
			}
			string bodyIndentation = statementIndentation + SourceLayout.IndentUnit;
			statement.Clear();
			controlHeaderOpen = false;
			splitIndentation = bodyIndentation;
		}

		private void SplitAfter(string indentation, int after)
		{
			statement.Clear();
			// No split when only a comment or the line end follows.
			if (NextCodeChar(after) != '\0')
			{
				splitIndentation = indentation;
			}
		}

		private void EndStatement(string nextIndentation)
		{
			statement.Clear();
			// A ; means the header's body was a statement, so a later { cannot open a block for
			// that header.
			lineEndHeader = null;
			controlHeaderOpen = false;
			splitIndentation = nextIndentation;
		}

		private void OpenBrace()
		{
			// A { alone on the line after a header that ended its line is judged by that header's
			// text.
			string prefix = ((statement.Length == 0 ? lineEndHeader : null) ?? statement.ToString()).Trim();
			lineEndHeader = null;
			// Inside parentheses or inline braces every { is inline; its entry makes the matching
			// } stay in the statement too.
			if (parenthesisDepth > 0 || inlineBraces > 0 || !IsBlockBrace(prefix))
			{
				braces.Push(new Brace());
				inlineBraces++;
				piece.Append('{');
				statement.Append('{');
				return;
			}
			// A { that is the first code of its piece keeps that line's indentation. After a
			// header on the same line, it takes the statement's indentation. Either way it gets a
			// line of its own.
			string braceIndentation = piece.ToString().Trim().Length == 0 ? pieceIndentation : statementIndentation;
			EmitPiece();
			pieceIndentation = braceIndentation;
			piece.Append('{');
			Brace brace = new Brace();
			brace.IsBlock = true;
			brace.Indentation = braceIndentation;
			brace.Keyword = Identifiers.ReadIdentifier(prefix, 0);
			brace.IsType = HasTypeKeyword(prefix);
			// If the block belongs to a header that was itself the split-off body of another (if
			// (a) if (b) {), code after the } returns to the outer header's indentation.
			brace.IndentationAfter = returnIndentation ?? braceIndentation;
			braces.Push(brace);
			returnIndentation = null;
			controlHeaderOpen = false;
			statement.Clear();
			splitIndentation = braceIndentation + SourceLayout.IndentUnit;
		}

		/// <summary>
		/// Scans a }; returns the index to go on from (past what stays on the closing line).
		/// </summary>
		private int CloseBrace(int index)
		{
			if (braces.Count > 0 && !braces.Peek().IsBlock)
			{
				braces.Pop();
				inlineBraces--;
				piece.Append('}');
				statement.Append('}');
				return index + 1;
			}
			// A } with no open brace closes a block at the current indentation.
			Brace brace = braces.Count > 0 ? braces.Pop() : new Brace { Indentation = pieceIndentation, IndentationAfter = pieceIndentation };
			EmitPiece();
			// A } that starts its physical line keeps that line's indentation; one that follows
			// code goes to the indentation of its {.
			pieceIndentation = firstCodeOfLine ? physicalIndentation : brace.Indentation;
			piece.Append('}');
			statement.Clear();
			controlHeaderOpen = false;
			returnIndentation = null;
			splitIndentation = brace.IndentationAfter;

			// What stays on the closing line: ";", the "while (c);" of a do-while, the declarators after a type.
			int next = index + 1;
			while (next < text.Length && (text[next] == ' ' || text[next] == '\t'))
			{
				next++;
			}
			int keepUntil = -1;
			if (next < text.Length && text[next] == ';')
			{
				keepUntil = next;
			}
			else if (brace.Keyword == "do" && TextHelper.StartsWithToken(text, next, "while", false, true, true) || brace.IsType && next < text.Length && (Identifiers.IsIdentifierChar(text[next]) || text[next] == '*' || text[next] == '&'))
			{
				keepUntil = StatementEnd(next);
			}
			if (keepUntil == -1)
			{
				return index + 1;
			}
			// Copied without scanning, so the while of a do-while is not taken as a header and its
			// ; ends no statement. The split set above still moves later code to a new line.
			// Example: a } at 10 and a ; at 17 append characters 11 to 17.
			piece.Append(text, index + 1, keepUntil - index);
			return keepUntil + 1;
		}

		/// <summary>
		/// The index of the ; that ends the statement starting at the index (outside parentheses and literals), or -1.
		/// </summary>
		private int StatementEnd(int start)
		{
			int depth = 0;
			for (int i = start; i < text.Length && text[i] != '\n'; i++)
			{
				int end = TextHelper.SkipNonCode(text, i);
				if (end != i)
				{
					if (text[i] == '/')
					{
						return -1;
					}
					i = end - 1;
				}
				else if (text[i] == '(')
				{
					depth++;
				}
				else if (text[i] == ')')
				{
					depth--;
				}
				else if (text[i] == ';' && depth == 0)
				{
					return i;
				}
				else if (text[i] == '{' || text[i] == '}')
				{
					return -1;
				}
			}
			return -1;
		}

		private void EmitPiece()
		{
			// Blank pieces are dropped. The content is re-indented with pieceIndentation, so its
			// own leading whitespace is not kept.
			string content = piece.ToString().Trim();
			if (content.Length > 0)
			{
				output.Add(pieceIndentation + content);
			}
			piece.Clear();
		}

		private char NextCodeChar(int index)
		{
			for (int i = index; i < text.Length && text[i] != '\n'; i++)
			{
				if (text[i] == ' ' || text[i] == '\t')
				{
					continue;
				}
				int end = TextHelper.SkipNonCode(text, i);
				// A comment counts as no code ('\0'); a literal returns its opening character.
				return end != i && text[i] == '/' ? '\0' : text[i];
			}
			return '\0';
		}

		private bool NextWordIs(int index, string word)
		{
			while (index < text.Length && (text[index] == ' ' || text[index] == '\t'))
			{
				index++;
			}
			return TextHelper.StartsWithToken(text, index, word, false, true, true);
		}

		/// <summary>
		/// The index of the colon that ends a label at the statement start (case x:, default:, public:, name:), or -1.
		/// </summary>
		private int FindLabelColon(string word, int wordEnd)
		{
			int i = wordEnd;
			if (word == "case")
			{
				// For case, the colon may follow a whole expression. Literals are skipped whole,
				// :: is stepped over (case A::B:), and a ; or { before any colon means no label.
				for (; i < text.Length && text[i] != '\n'; i++)
				{
					int end = TextHelper.SkipNonCode(text, i);
					if (end != i)
					{
						if (text[i] == '/')
						{
							return -1;
						}
						i = end - 1;
					}
					else if (text[i] == ':')
					{
						if (i + 1 < text.Length && text[i + 1] == ':')
						{
							i++;
							continue;
						}
						return i;
					}
					else if (text[i] == ';' || text[i] == '{')
					{
						return -1;
					}
				}
				return -1;
			}
			// Keywords other than default and the access words never start a label.
			if (word != "default" && word != "public" && word != "private" && word != "protected" && CppKeywords.All.Contains(word))
			{
				return -1;
			}
			while (i < text.Length && (text[i] == ' ' || text[i] == '\t'))
			{
				i++;
			}
			// The word must be followed, after spaces or tabs only, by a single colon, not ::.
			return i < text.Length && text[i] == ':' && (i + 1 >= text.Length || text[i + 1] != ':') ? i : -1;
		}
	}

	/// <summary>
	/// A header whose first word is one of these opens a block with its {.
	/// </summary>
	private static readonly HashSet<string> BlockKeywords = new HashSet<string>(StringComparer.Ordinal)
	{
		"if", "else", "for", "while", "do", "switch", "try", "catch", "__try", "__except", "__finally", "namespace", "extern", "class", "struct", "union", "enum", "typedef"
	};

	/// <summary>
	/// The words after a function's parameter list that come before its body.
	/// </summary>
	private static readonly HashSet<string> FunctionQualifiers = new HashSet<string>(StringComparer.Ordinal)
	{
		"const", "override", "final", "noexcept", "mutable", "volatile", "try", "sealed", "abstract"
	};

	/// <summary>
	/// Whether a { after the text of its statement opens a block (type, namespace, function or statement body) rather than
	/// belonging to the statement (initializer after =, return {..}, brace-init Foo f{..}, lambda in an assignment).
	/// </summary>
	private static bool IsBlockBrace(string prefix)
	{
		// The template<...> clause is dropped so its brackets and keywords do not affect the test.
		string header = WithoutTemplatePrefix(prefix);
		if (header.Length == 0)
		{
			// A { with nothing before it opens a scope block.
			return true;
		}
		char last = header[header.Length - 1];
		// After =, a comma, an open bracket, ?, another { or return, the { starts a value.
		if (last == '=' || last == ',' || last == '(' || last == '[' || last == '?' || last == '{' || EndsWithWord(header, "return"))
		{
			return false;
		}
		// Checked before the assignment test because operator= and operator== headers contain =
		// but open a body.
		if (TextHelper.IndexOfToken(header, "operator", 0, true) > -1)
		{
			return true;
		}
		// A top-level = means an initializer or a lambda in an assignment, even when the text ends
		// in ) (f = [](int x) {).
		if (HasAssignment(header))
		{
			return false;
		}
		if (BlockKeywords.Contains(Identifiers.ReadIdentifier(header, 0)) || HasTypeKeyword(header))
		{
			return true;
		}
		// A closing ) at the end otherwise ends a parameter list or a control header.
		if (last == ')')
		{
			return true;
		}
		if (!Identifiers.IsIdentifierChar(last))
		{
			return false;
		}
		int wordStart = header.Length;
		while (wordStart > 0 && Identifiers.IsIdentifierChar(header[wordStart - 1]))
		{
			wordStart--;
		}
		if (FunctionQualifiers.Contains(header.Substring(wordStart)))
		{
			return true;
		}
		// A word with no parameter list before it is a variable with brace-init (Foo f{..}).
		int close = header.LastIndexOf(')');
		if (close == -1)
		{
			return false;
		}
		// After the parameter list: a trailing return type (f() -> int {) is a body; a member of a constructor's
		// initializer list (X() : member{..}) is not.
		string beforeWord = header.Substring(0, wordStart).TrimEnd();
		return !(beforeWord.EndsWith(":") || beforeWord.EndsWith(","));
	}

	/// <summary>
	/// The text without a leading template&lt;...&gt; clause.
	/// </summary>
	private static string WithoutTemplatePrefix(string text)
	{
		if (!TextHelper.StartsWithToken(text, 0, "template", false, true, true))
		{
			return text;
		}
		// Nested angle brackets are counted, so template<class T = A<int>> is removed whole. If <
		// is missing or never balanced, the text is returned unchanged.
		int open = text.IndexOf('<');
		int depth = 0;
		for (int i = open; open > -1 && i < text.Length; i++)
		{
			if (text[i] == '<')
			{
				depth++;
			}
			else if (text[i] == '>' && --depth == 0)
			{
				return text.Substring(i + 1).Trim();
			}
		}
		return text;
	}

	private static bool EndsWithWord(string text, string word)
	{
		// Whole word only: noreturn does not end with the word return.
		return text.EndsWith(word) && (text.Length == word.Length || !Identifiers.IsIdentifierChar(text[text.Length - word.Length - 1]));
	}

	/// <summary>
	/// Whether the text has an assignment = outside brackets and literals (not ==, &lt;=, +=, ...).
	/// </summary>
	private static bool HasAssignment(string text)
	{
		// An = right after one of + - * / % & | ^ is a compound assignment and does not count; an
		// = at index 0 does.
		return CodeScanner.TopLevelAssignments(text).Exists(i => i == 0 || "+-*/%&|^".IndexOf(text[i - 1]) == -1);
	}

	/// <summary>
	/// Whether the text has class, struct, union, enum or namespace outside brackets (a type or namespace header).
	/// </summary>
	private static bool HasTypeKeyword(string text)
	{
		foreach (string keyword in new[] { "class", "struct", "union", "enum", "namespace" })
		{
			int index = TextHelper.IndexOfToken(text, keyword, 0, true);
			// A keyword counts only if no ( or < is still open before it, so in template<class T>
			// the class is skipped. LastIndexOf gives -1 when there is none, and -1 <= -1 lets a
			// plain header through.
			if (index > -1 && text.LastIndexOf('(', index) <= text.LastIndexOf(')', index) && text.LastIndexOf('<', index) <= text.LastIndexOf('>', index))
			{
				return true;
			}
		}
		return false;
	}
}
