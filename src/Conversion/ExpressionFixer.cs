/*
 * Turns C++ forms that span or nest beyond single tokens into VB: continuation lines are merged
 * into one statement in the shared lines list, with each consumed line marked "ignore" or reduced
 * to its comment. Lambdas and conditional operators become VB's inline Function, Sub and If forms.
 * A final pass rewrites negated Nothing tests. ConvertTernary rewrites lambdas before it searches
 * for '?', and it converts the parts of each conditional recursively through itself.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Expressions that need more than a token replacement: statements written over several lines, the conditional
/// operator, and the last touches of the final pass.
/// </summary>
internal static class ExpressionFixer
{
	/// <summary>
	/// Caps the joins per statement, so a line whose brackets never close takes at most 100
	/// following lines.
	/// </summary>
	private const int MaximumJoinedLines = 100;

	/// <summary>
	/// Joins the following lines onto a statement that goes on past the end of its line: unclosed parentheses,
	/// an initializer whose braces are not closed, a raw string literal, or a last token that is a binary operator.
	/// A joined line leaves behind its comment (or "ignore").
	/// </summary>
	public static void JoinMultiLineExpression(ref string line, List<string> lines, int index)
	{
		// Preprocessor lines and blank lines never take in following lines.
		if (TextHelper.StartsWithToken(line, 0, '#', true) || line.Trim().Length == 0)
		{
			return;
		}
		int nextIndex = index + 1;
		int joined = 0;
		while (nextIndex < lines.Count && joined < MaximumJoinedLines)
		{
			// The test is redone after every join because the joined text changes it: "f(a,"
			// joined with "b)" gives "f(a, b)", whose parentheses balance, so the next pass
			// returns.
			bool inRawString = HasOpenRawString(line);
			bool bracketsOpen = false;
			if (!inRawString && !NeedsContinuation(line, out bracketsOpen))
			{
				return;
			}
			string next = lines[nextIndex];
			// Lines already consumed by an earlier join are skipped and do not count toward the
			// cap.
			if (next == "ignore")
			{
				nextIndex++;
				continue;
			}
			if (inRawString)
			{
				// Inside a raw string the line break belongs to the literal, so the next line is
				// kept whole after "\n", comment text included, instead of being trimmed and
				// joined with a space.
				line = line + "\n" + next.TrimEnd('\r');
				lines[nextIndex] = "ignore";
			}
			else
			{
				string code = next.TrimEnd('\r');
				if (TextHelper.StartsWithToken(code, 0, '#', true))
				{
					return;
				}
				Comments.SplitComment(ref code, out string comment);
				// A lone brace after a line ending in an operator opens or closes a block, not the
				// statement; with a bracket or initializer still open it is joined.
				if (!bracketsOpen && (code.Trim() == "{" || code.Trim() == "}"))
				{
					return;
				}
				if (code.Trim().Length > 0)
				{
					line = line.TrimEnd() + " " + code.Trim();
				}
				// The consumed line keeps its indentation and comment, so the comment stays in
				// place; without a comment it becomes "ignore" for the skip above.
				lines[nextIndex] = comment.Length > 0 ? TextHelper.GetIndentation(next) + Comments.CppMarker + comment : "ignore";
			}
			joined++;
			nextIndex++;
		}
	}

	private static bool HasOpenRawString(string line)
	{
		// Each R"delim( must be closed by )delim" on the line: for R"x(abc no ")x\"" follows the
		// '(', so the string is still open.
		int index = TextHelper.IndexOfToken(line, "R\"", 0, false);
		while (index > -1)
		{
			int open = line.IndexOf('(', index);
			if (open == -1)
			{
				return false;
			}
			string terminator = ")" + line.Substring(index + 2, open - index - 2) + "\"";
			int close = line.IndexOf(terminator, open, StringComparison.Ordinal);
			if (close == -1)
			{
				return true;
			}
			// The search goes on after a closed literal's terminator, so a later raw literal on
			// the same line is checked as well.
			index = TextHelper.IndexOfToken(line, "R\"", close + terminator.Length, false);
		}
		return false;
	}

	/// <summary>
	/// Whether the statement goes on on the next line; bracketsOpen when a bracket or an initializer is still open
	/// (then brace lines belong to the statement too).
	/// </summary>
	private static bool NeedsContinuation(string line, out bool bracketsOpen)
	{
		bracketsOpen = false;
		int parentheses = 0;
		int braces = 0;
		int firstOpenBrace = -1;
		for (int i = 0; i < line.Length; i++)
		{
			// SkipNonCode jumps over text that is not code; a skip that starts at '/' is a
			// comment, and nothing after it counts.
			int end = TextHelper.SkipNonCode(line, i);
			if (end != i)
			{
				if (line[i] == '/')
				{
					break;
				}
				i = end - 1;
				continue;
			}
			switch (line[i])
			{
				case '(':
					parentheses++;
					break;
				case ')':
					parentheses--;
					break;
				case '{':
					if (braces == 0)
					{
						firstOpenBrace = i;
					}
					braces++;
					break;
				case '}':
					braces--;
					break;
			}
		}
		if (parentheses > 0)
		{
			bracketsOpen = true;
			return true;
		}
		if (braces > 0 && firstOpenBrace > -1)
		{
			// A surplus '{' continues the statement only as an initializer, after '=', '(', ',',
			// '{' or return: "int a[] = {1," goes on, "if (x) {" does not.
			int before = CodeScanner.PreviousCodeIndex(line, firstOpenBrace);
			if (before > -1 && (line[before] == '=' || line[before] == '(' || line[before] == ',' || line[before] == '{') || CodeScanner.PreviousWord(line, firstOpenBrace) == "return")
			{
				bracketsOpen = true;
				return true;
			}
		}
		string code = line;
		Comments.SplitComment(ref code, out _);
		code = code.TrimEnd();
		if (code.Length < 2)
		{
			return false;
		}
		foreach (string operatorText in new[] { "&&", "||", "+", "-", "/", "%", "&", "|", "^", "=", "?", "<<" })
		{
			if (code.EndsWith(operatorText, StringComparison.Ordinal))
			{
				// "i++" ends with "+" but the character before it is '+' too, so it is an
				// increment and the statement is complete; the same holds for "--".
				bool isIncrement = operatorText.Length == 1 && code.Length >= 2 && code[code.Length - 2] == operatorText[0] && (operatorText == "+" || operatorText == "-");
				bool isOperatorName = CodeScanner.PreviousWord(code, code.Length - operatorText.Length) == CppKeywords.Operator;
				// A trailing '=' stands for an initializer to come, so a following "{" line is
				// joined.
				bracketsOpen = operatorText == "=";
				return !isIncrement && !isOperatorName;
			}
		}
		return false;
	}

	/// <summary>
	/// The C++ expressions that VB writes as its inline forms: a lambda "[captures](int x) { return x + 1; }" becomes
	/// "Function(x As int) x + 1" (a lambda of several statements a multi-line Function or Sub, its body converted on
	/// its own), and the conditional operator "a ? b : c" becomes "If(a, b, c)", nested ones included.
	/// </summary>
	public static void ConvertTernary(ref string line)
	{
		if (TextHelper.StartsWithToken(line, 0, '#', true))
		{
			return;
		}
		// A single-statement lambda body stays as C++ text in its VB form, so "return a ? b : c"
		// is in the line as "Function() a ? b : c" when the '?' search below reaches it.
		ConvertLambdas(ref line);
		if (line.IndexOf('?') == -1)
		{
			return;
		}
		int searchFrom = 0;
		while (true)
		{
			int question = TextHelper.IndexOfToken(line, "?", searchFrom, false);
			if (question == -1)
			{
				return;
			}
			// A failed '?' is passed over; after a success the search starts again from the
			// beginning of the rewritten line.
			if (!TryConvertTernaryAt(ref line, question))
			{
				searchFrom = question + 1;
			}
		}
	}

	private static bool TryConvertTernaryAt(ref string line, int question)
	{
		// For "x = a > 0 ? 1 : 2;" the condition starts after the lone '=', the colon is found,
		// and the false part stops at ';', giving "x = If(a > 0, 1, 2);".
		int start = ConditionStart(line, question);
		int colon = MatchingColon(line, question);
		if (colon == -1)
		{
			return false;
		}
		int end = FalsePartEnd(line, colon + 1);
		string condition = line.Substring(start, question - start).Trim();
		string truePart = line.Substring(question + 1, colon - question - 1).Trim();
		string falsePart = line.Substring(colon + 1, end - colon - 1).Trim();
		if (condition.Length == 0 || truePart.Length == 0 || falsePart.Length == 0)
		{
			return false;
		}
		// Each part is converted on its own, so "a ? b ? c : d : e" becomes "If(a, If(b, c, d),
		// e)".
		ConvertTernary(ref condition);
		ConvertTernary(ref truePart);
		ConvertTernary(ref falsePart);
		string prefix = line.Substring(0, start);
		string converted = "If(" + CodeScanner.StripParentheses(condition) + ", " + truePart + ", " + falsePart + ")";
		// The space keeps "If(" apart from a preceding word or operator, as in "x =If(" becoming
		// "x = If(".
		if (prefix.Length > 0 && !char.IsWhiteSpace(prefix[prefix.Length - 1]) && prefix[prefix.Length - 1] != '(' && prefix[prefix.Length - 1] != '[' && prefix[prefix.Length - 1] != '{')
		{
			prefix += " ";
		}
		string suffix = line.Substring(end);
		if (suffix.Length > 0 && Identifiers.IsIdentifierChar(suffix[0]))
		{
			suffix = " " + suffix;
		}
		line = prefix + converted + suffix;
		return true;
	}

	private static int ConditionStart(string line, int question)
	{
		for (int i = question - 1; i >= 0; i--)
		{
			char c = line[i];
			// Bracketed groups are skipped whole, so in "f(a, b) ? x : y" the whole call is the
			// condition and its comma does not end the search.
			if (c == ')' || c == ']' || c == '}')
			{
				int open = Brackets.FindOpeningBracket(line, i);
				if (open == -1)
				{
					return i + 1;
				}
				i = open;
				continue;
			}
			if (c == '"')
			{
				int open = line.LastIndexOf('"', Math.Max(i - 1, 0));
				i = Math.Max(open, 0);
				continue;
			}
			if (c == '(' || c == '[' || c == '{' || c == ',' || c == ';')
			{
				return i + 1;
			}
			if (c == '=')
			{
				// An '=' that is part of ==, !=, <= or >= belongs to the condition; a lone '=' is
				// an assignment and ends it.
				bool isComparison = i + 1 < line.Length && line[i + 1] == '=' || i > 0 && (line[i - 1] == '=' || line[i - 1] == '!' || line[i - 1] == '<' || line[i - 1] == '>');
				if (!isComparison)
				{
					return i + 1;
				}
			}
			if (Identifiers.IsIdentifierChar(c) && (i == 0 || !Identifiers.IsIdentifierChar(line[i - 1])))
			{
				string word = Identifiers.ReadIdentifier(line, i);
				if (word == "return" || word == "Return" || word == "throw" || word == "Throw" || word == "co_return")
				{
					return i + word.Length;
				}
			}
		}
		// With no boundary found, the condition starts right after the indentation.
		return TextHelper.GetIndentation(line).Length;
	}

	private static int MatchingColon(string line, int question)
	{
		int nested = 0;
		for (int i = question + 1; i < line.Length; i++)
		{
			int end = TextHelper.SkipNonCode(line, i);
			if (end != i)
			{
				i = end - 1;
				continue;
			}
			char c = line[i];
			if (c == '(' || c == '[' || c == '{')
			{
				// Brackets inside the true part are skipped whole; a closer or ';' reached first
				// means no colon belongs to this '?'.
				int close = Brackets.FindClosingParen(line, i);
				if (close == -1)
				{
					return -1;
				}
				i = close;
			}
			else if (c == ')' || c == ']' || c == '}' || c == ';')
			{
				return -1;
			}
			else if (c == '?')
			{
				nested++;
			}
			else if (c == ':')
			{
				// "::" is a scope operator, so its second character is skipped and neither counts
				// as the colon.
				if (i + 1 < line.Length && line[i + 1] == ':')
				{
					i++;
				}
				else if (nested == 0)
				{
					return i;
				}
				else
				{
					// A nested '?' takes the next colon, so the outer operator's colon is the
					// first one left over.
					nested--;
				}
			}
		}
		return -1;
	}

	private static int FalsePartEnd(string line, int start)
	{
		for (int i = start; i < line.Length; i++)
		{
			int end = TextHelper.SkipNonCode(line, i);
			if (end != i)
			{
				i = end - 1;
				continue;
			}
			char c = line[i];
			if (c == '(' || c == '[' || c == '{')
			{
				int close = Brackets.FindClosingParen(line, i);
				if (close == -1)
				{
					return line.Length;
				}
				i = close;
			}
			else if (c == ')' || c == ']' || c == '}' || c == ',' || c == ';')
			{
				// The false part ends at the first closer, comma or semicolon at its own level: in
				// "f(c ? a : b, d)" it stops before ", d".
				return i;
			}
		}
		return line.Length;
	}

	/// <summary>
	/// Final-pass wording of negated tests: "Not x Is Nothing" becomes "x IsNot Nothing" (and the reverse),
	/// "Not (x Is Nothing)" loses its parentheses the same way, and "Not Not x" becomes "x".
	/// </summary>
	public static void FinalizeLine(ref string line)
	{
		line = CodeScanner.MapCode(line, code => code.Replace("Not Not ", ""));
		int index = TextHelper.IndexOfToken(line, "Not", 0, true);
		while (index > -1)
		{
			// For "Not x Is Nothing" the operand is "x" and the rest starts with " Is Nothing", so
			// the text becomes "x IsNot Nothing".
			int operandStart = CodeScanner.NextCodeIndex(line, index + 3);
			int operandEnd = CodeScanner.OperandEnd(line, operandStart);
			string operand = line.Substring(operandStart, operandEnd - operandStart);
			string rest = line.Substring(operandEnd);
			string replacement = null;
			int replacedEnd = operandEnd;
			// "Not (x Is Nothing)" gives "x IsNot Nothing"; when the inner text is no such test
			// the replacement stays null and the line is unchanged.
			if (CodeScanner.IsEnclosedInParentheses(operand))
			{
				string inner = CodeScanner.StripParentheses(operand);
				replacement = NegateNothingTest(inner);
			}
			else if (rest.StartsWith(" Is Nothing", StringComparison.Ordinal))
			{
				replacement = operand + " IsNot Nothing";
				replacedEnd = operandEnd + " Is Nothing".Length;
			}
			else if (rest.StartsWith(" IsNot Nothing", StringComparison.Ordinal))
			{
				replacement = operand + " Is Nothing";
				replacedEnd = operandEnd + " IsNot Nothing".Length;
			}
			if (replacement != null)
			{
				line = line.Substring(0, index) + replacement + line.Substring(replacedEnd);
			}
			// The next search starts one character past this Not, inside any text just written.
			index = TextHelper.IndexOfToken(line, "Not", index + 1, true);
		}
	}

	private static string NegateNothingTest(string test)
	{
		foreach (string[] pair in new[] { new[] { " IsNot Nothing", " Is Nothing" }, new[] { " Is Nothing", " IsNot Nothing" } })
		{
			if (test.EndsWith(pair[0], StringComparison.Ordinal))
			{
				string operand = test.Substring(0, test.Length - pair[0].Length);
				// The test is negated only when everything before it is a single operand;
				// otherwise null is returned and the caller leaves the text as it is.
				if (CodeScanner.OperandEnd(operand, 0) == operand.Length)
				{
					return operand + pair[1];
				}
			}
		}
		return null;
	}

	private static void ConvertLambdas(ref string line)
	{
		for (int open = TextHelper.IndexOfToken(line, "[", 0, false); open > -1; open = TextHelper.IndexOfToken(line, "[", open + 1, false))
		{
			int previous = CodeScanner.PreviousCodeIndex(line, open);
			// A '[' opens a lambda only where an expression can start: at the start of the line,
			// or after '=', '(', ',', '{' or return; in "a[i]" it is indexing and is skipped.
			if (previous > -1 && "=(,{".IndexOf(line[previous]) == -1 && CodeScanner.PreviousWord(line, open) != "return")
			{
				continue;
			}
			int captureEnd = Brackets.FindClosingParen(line, open);
			int next = captureEnd == -1 ? -1 : CodeScanner.NextCodeIndex(line, captureEnd + 1);
			string parameters = "";
			if (next > -1 && line[next] == '(')
			{
				int parametersEnd = Brackets.FindClosingParen(line, next);
				if (parametersEnd == -1)
				{
					continue;
				}
				parameters = line.Substring(next + 1, parametersEnd - next - 1);
				// The body is the next '{' after the parameters, so text such as a trailing return
				// type between them is dropped.
				next = line.IndexOf('{', parametersEnd);
			}
			int bodyEnd = next > -1 && line[next] == '{' ? Brackets.FindClosingParen(line, next) : -1;
			// A lambda needs a body, and text between the captures and the body is allowed only
			// with a parameter list or as "()".
			if (bodyEnd == -1 || line.Substring(captureEnd + 1, next - captureEnd - 1).Trim().Length > 0 && parameters.Length == 0 && line.Substring(captureEnd + 1, next - captureEnd - 1).Trim() != "()")
			{
				continue;
			}
			string lambda = VbLambda(LambdaParameters(parameters), line.Substring(next + 1, bodyEnd - next - 1), TextHelper.GetIndentation(line));
			// The text from '[' through the body's closing brace is replaced, and the loop goes on
			// at open + 1 in the new line.
			line = line.Substring(0, open) + lambda + line.Substring(bodyEnd + 1);
		}
	}

	/// <summary>
	/// "int x, const std::string& s" becomes "x As int, s As std::string": the names first, as VB declares them.
	/// </summary>
	private static string LambdaParameters(string parameters)
	{
		List<string> converted = new List<string>();
		foreach (string parameter in TextHelper.SplitTopLevel(parameters, ',', false))
		{
			// "const std::string& s" becomes "std::string  s"; the last space splits off the name,
			// giving "s As std::string". An auto type or a lone name gives just the name.
			string text = parameter.Replace("const ", "").Replace("&", " ").Replace("*", " ").Trim();
			int nameStart = text.LastIndexOf(' ');
			converted.Add(nameStart == -1 || text.Substring(0, nameStart).Trim() == "auto" ? text.Substring(nameStart + 1) : text.Substring(nameStart + 1) + " As " + text.Substring(0, nameStart).Trim());
		}
		return string.Join(", ", converted);
	}

	private static string VbLambda(string parameters, string body, string indentation)
	{
		// "return x + 1;" is one statement that starts with return, so with the parameter "x As
		// int" it becomes "Function(x As int) x + 1".
		string[] statements = TextHelper.SplitTopLevel(body.Trim().TrimEnd(';'), ';', false);
		if (statements.Length == 1 && TextHelper.StartsWithToken(statements[0], 0, "return", true, true, true))
		{
			return "Function(" + parameters + ") " + statements[0].Trim().Substring("return".Length).Trim();
		}
		if (statements.Length == 1)
		{
			return "Sub(" + parameters + ") " + statements[0].Trim();
		}
		bool returnsValue = false;
		foreach (string statement in statements)
		{
			// A statement that starts with a return of a value makes the multi-line lambda a
			// Function.
			returnsValue |= TextHelper.StartsWithToken(statement, 0, "return ", true, true, false);
		}
		string kind = returnsValue ? "Function" : "Sub";
		// The semicolons are put back because the fragment converter reads C++ statements; each
		// converted line goes one indent unit deeper than the lambda's line, and blank lines are
		// dropped.
		string converted = Converter.ConvertFragment(string.Join("\n", Array.ConvertAll(statements, statement => statement.Trim() + ";")));
		string result = kind + "(" + parameters + ")";
		foreach (string convertedLine in TextHelper.SplitLines(converted))
		{
			if (convertedLine.Trim().Length > 0)
			{
				result += "\r\n" + indentation + SourceLayout.IndentUnit + convertedLine.Trim();
			}
		}
		return result + "\r\n" + indentation + "End " + kind;
	}
}
