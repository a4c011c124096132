using System;
using System.Collections.Generic;
using System.Text;
using ConverterInfo = Converter.ConverterInfo;

/// <summary>
/// Line-level adjustments of the main pass (operators, switch and do-while syntax, declarations split one per line,
/// string concatenation) and the clean-ups of the final pass on the VB lines.
/// </summary>
internal static class LineAdjustments
{
	/// <summary>
	/// Placeholder words that stand for the VB literal prefixes and for a backslash inside a VB literal while the
	/// line is converted (see RestoreSpecialTokens).
	/// </summary>
	internal const string HexToken = "ConverterTempHexPrefix";
	internal const string OctalToken = "ConverterTempOctalPrefix";
	internal const string BinaryToken = "ConverterTempBinaryPrefix";
	internal const string BackslashToken = "ConverterTempBackslash";

	private enum AmpersandAndCaret
	{
		None,
		AfterOperatorKeyword,
		All
	}

	private static readonly string[] ConditionKeywords = { "If ", "ElseIf ", "While ", "Do While ", "Do Until ", "Loop While ", "Loop Until " };

	private static readonly HashSet<string> AccessKeywords = new HashSet<string>(StringComparer.Ordinal) { "public", "private", "protected", "internal", "Public", "Private", "Protected", "Friend" };

	private static readonly HashSet<string> BlockStatementWords = new HashSet<string>(StringComparer.Ordinal)
	{
		"If", "ElseIf", "Else", "End", "For", "Next", "While", "Do", "Loop", "Select", "Case", "Try", "Catch", "Finally", "With", "SyncLock", "Using", "Dim", "Static", "Const"
	};

	/// <summary>
	/// Whether the converted code is a snippet that declares a local without a type ("Dim f = ..."), which VB infers
	/// only with Option Infer On. (File conversions rely on the Option Infer of the VB project.)
	/// </summary>
	public static bool NeedsOptionInfer
	{
		get
		{
			return SnippetTracker.TakeInferredLocals();
		}
	}

	/// <summary>
	/// The first normalisation of a source line: trailing whitespace goes, "else   if" gets one space.
	/// </summary>
	public static void PrepareLine(ref string line)
	{
		line = line.TrimEnd();
		string code = line.TrimStart();
		if (TextHelper.StartsWithToken(code, 0, CppKeywords.Else, false, true, true) && code.Length > 4 && char.IsWhiteSpace(code[4]))
		{
			string rest = code.Substring(4).TrimStart();
			if (TextHelper.StartsWithToken(rest, 0, CppKeywords.If, false, true, true))
			{
				line = TextHelper.GetIndentation(line) + CppKeywords.Else + " " + rest;
			}
		}
	}

	/// <summary>
	/// Whether the declaration starts with an access keyword (C++/CLI "public ref class", or VB's Public, Private ...):
	/// the words before the class, struct, enum or union keyword are looked at, not the base list.
	/// </summary>
	public static bool HasAccessModifier(string line)
	{
		string code = line.Trim();
		int position = 0;
		while (position < code.Length)
		{
			string word = Identifiers.ReadIdentifier(code, position);
			if (word.Length == 0)
			{
				return false;
			}
			if (AccessKeywords.Contains(word))
			{
				return true;
			}
			switch (word)
			{
				case "class":
				case "struct":
				case "enum":
				case "union":
				case "interface":
				case "Class":
				case "Structure":
				case "Enum":
				case "Interface":
					return false;
			}
			position = CodeScanner.NextCodeIndex(code, code.IndexOf(word, position, StringComparison.Ordinal) + word.Length);
		}
		return false;
	}

	/// <summary>
	/// The end of a do-while loop, "} while (c)", becomes "Loop While c". Side effects of the condition are written
	/// before it (into the loop): assignments and pre-increments as statements; post-increments after the condition
	/// has been kept in a flag (SourceLayout.TempFlagPrefix, declared by the final pass before the Do).
	/// </summary>
	public static void ConvertDoWhileEnd(ref string line, bool braceOnSameLine, string closingStatement, StringBuilder result)
	{
		string indentation = TextHelper.GetIndentation(line);
		string code = line.Trim();
		if (braceOnSameLine || code.StartsWith("}", StringComparison.Ordinal))
		{
			code = code.Substring(1).Trim();
		}
		int open = code.IndexOf('(');
		int close = open == -1 ? -1 : Brackets.FindClosingParen(code, open);
		if (close == -1)
		{
			return;
		}
		string condition = code.Substring(open + 1, close - open - 1).Trim();
		if (closingStatement.Length > 0)
		{
			result.Append(closingStatement);
		}
		List<string> before = new List<string>();
		List<string> after = new List<string>();
		condition = ExpressionRewriter.ExtractSideEffects(condition, before, after, true);
		string bodyIndentation = indentation + SourceLayout.IndentUnit;
		foreach (string statement in before)
		{
			result.Append("\r\n" + bodyIndentation + Expressions.ConvertWrittenCode(statement));
		}
		if (after.Count > 0)
		{
			string flag = NewFlagName(result);
			result.Append("\r\n" + bodyIndentation + flag + " = " + Expressions.ConvertWrittenCode(condition));
			foreach (string statement in after)
			{
				result.Append("\r\n" + bodyIndentation + Expressions.ConvertWrittenCode(statement));
			}
			condition = flag;
		}
		line = indentation + "Loop While " + condition;
	}

	private static string NewFlagName(StringBuilder result)
	{
		string text = result.ToString();
		int number = 1;
		while (text.IndexOf(SourceLayout.TempFlagPrefix + number.ToString() + " ", StringComparison.Ordinal) > -1)
		{
			number++;
		}
		return SourceLayout.TempFlagPrefix + number.ToString();
	}

	/// <summary>
	/// "switch (x)" becomes "Select Case x".
	/// </summary>
	public static void ConvertSwitchHeader(ref string line)
	{
		string code = line.Trim();
		int open = code.IndexOf('(');
		int close = open == -1 ? -1 : Brackets.FindClosingParen(code, open);
		if (close == -1)
		{
			return;
		}
		line = TextHelper.GetIndentation(line) + "Select Case " + code.Substring(open + 1, close - open - 1).Trim() + code.Substring(close + 1).TrimEnd();
	}

	/// <summary>
	/// VB needs Case Else last: a default section that other case sections follow is moved to the end of the switch
	/// (when neither it nor the section before it falls through). Its lines then stand where the next case was.
	/// </summary>
	public static void CloseOpenCase(List<string> lines, int index)
	{
		int depth = 0;
		int sectionEnd = -1;
		int switchEnd = -1;
		for (int i = index + 1; i < lines.Count && switchEnd == -1; i++)
		{
			if (lines[i] == "ignore")
			{
				continue;
			}
			string code = CodeOf(lines[i]);
			if (depth == 0 && sectionEnd == -1 && (TextHelper.StartsWithToken(code, 0, CppKeywords.Case, false, true, true) || StringHelper.RemoveWhitespace(code) == CppKeywords.Default + ":"))
			{
				sectionEnd = i;
			}
			foreach (char c in code)
			{
				if (c == '{')
				{
					depth++;
				}
				else if (c == '}' && --depth < 0)
				{
					switchEnd = i;
					break;
				}
			}
		}
		if (sectionEnd == -1 || switchEnd == -1 || Statements.HasFallThrough(lines[index], lines, index) || !EndsWithJump(lines, sectionEnd - 1, index))
		{
			return;
		}
		List<string> section = lines.GetRange(index, sectionEnd - index);
		lines.RemoveRange(index, section.Count);
		lines.InsertRange(switchEnd - section.Count, section);
	}

	private static bool EndsWithJump(List<string> lines, int last, int first)
	{
		for (int i = last; i > first; i--)
		{
			string code = lines[i] == "ignore" ? "" : CodeOf(lines[i]);
			if (code.Length > 0)
			{
				string word = CodeScanner.FirstWord(code);
				return word == "break" || word == "return" || word == "throw" || word == "goto" || word == "continue";
			}
		}
		return false;
	}

	private static string CodeOf(string line)
	{
		Comments.SplitComment(ref line, out _);
		return line.Trim();
	}

	/// <summary>
	/// Whether the default label at the index needs no Case Else (it is followed only by "break;" or by the end of the
	/// switch; its lines are then ignored), or no longer stands at the index (CloseOpenCase moved it). The caller then
	/// converts the line at the index again.
	/// </summary>
	public static bool IsEmptyDefaultCase(List<string> lines, int index)
	{
		if (StringHelper.RemoveWhitespace(CodeOf(lines[index])) != CppKeywords.Default + ":")
		{
			return true;
		}
		int next = LineSearch.NextCodeLine(lines, index + 1, true);
		if (next == -1)
		{
			return false;
		}
		string nextCode = CodeOf(lines[next]);
		if (nextCode.StartsWith("}", StringComparison.Ordinal))
		{
			lines[index] = "ignore";
			return true;
		}
		if (nextCode == CppKeywords.Break + ";")
		{
			int afterBreak = LineSearch.NextCodeLine(lines, next + 1, true);
			if (afterBreak > -1 && CodeOf(lines[afterBreak]).StartsWith("}", StringComparison.Ordinal))
			{
				lines[index] = "ignore";
				lines[next] = "ignore";
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Statement syntax that is plain wording: NULL and nullptr are Nothing; in an operator body (which gets its
	/// object as the ImpliedObject parameter) this becomes Me here, so that the caller renames it.
	/// </summary>
	public static void ConvertStatementSyntax(ref string line, List<string> lines, int index, StringBuilder output, ConverterInfo info)
	{
		line = TextHelper.ReplaceWord(line, "NULL", "Nothing", true, true);
		line = TextHelper.ReplaceWord(line, "nullptr", "Nothing", true, true);
		if (info.UsesImpliedObject)
		{
			ArrayHandling.ReplaceSelfReferences(ref line, "Me");
		}
	}

	/// <summary>
	/// Compound assignments that VB lacks or reads otherwise ("x |= y", "x &amp;= y", "x ^= y", "x %= y") become
	/// "x = x | (y)" (the operator is converted with the others).
	/// </summary>
	public static void ConvertAssignments(ref string line)
	{
		foreach (string operatorText in new[] { "&=", "|=", "^=", "%=" })
		{
			ExpandCompoundAssignment(ref line, operatorText, operatorText.Substring(0, 1));
		}
	}

	/// <summary>
	/// "x op= y" as a whole statement becomes "x = x newOperator (y)".
	/// </summary>
	internal static void ExpandCompoundAssignment(ref string line, string operatorText, string newOperator)
	{
		int index = TextHelper.IndexOfToken(line, operatorText, 0, false);
		if (index <= 0 || line[index - 1] == operatorText[0] || line[index - 1] == '<' || line[index - 1] == '>')
		{
			return;
		}
		string indentation = TextHelper.GetIndentation(line);
		string target = line.Substring(indentation.Length, index - indentation.Length).Trim();
		string value = line.Substring(index + operatorText.Length).Trim();
		if (target.Length == 0 || value.Length == 0 || CodeScanner.OperandEnd(target, 0) != target.Length)
		{
			return;
		}
		if (CodeScanner.OperandEnd(value, 0) != value.Length)
		{
			value = "(" + value + ")";
		}
		line = indentation + target + " = " + target + " " + newOperator + " " + value;
	}

	/// <summary>
	/// The C++ operators of a statement in VB: &amp;&amp; AndAlso, || OrElse, ! Not, ~ Not, % Mod, ^ Xor, and the binary
	/// &amp; and | And and Or. Shifts stay; a unary &amp; is left for StatementConverter.ConvertAddressOf.
	/// </summary>
	public static void ConvertOperators(ref string line)
	{
		line = ReplaceOperators(line, true, true, AmpersandAndCaret.All);
	}

	private static string ReplaceOperators(string line, bool logical, bool bitwise, AmpersandAndCaret ampersandAndCaret)
	{
		StringBuilder result = new StringBuilder(line.Length + 16);
		for (int i = 0; i < line.Length; i++)
		{
			int end = TextHelper.SkipNonCode(line, i);
			if (end != i)
			{
				result.Append(line, i, end - i);
				i = end - 1;
				continue;
			}
			char c = line[i];
			if ("&|!~%^".IndexOf(c) == -1)
			{
				result.Append(c);
				continue;
			}
			char next = i + 1 < line.Length ? line[i + 1] : '\0';
			string text = result.ToString();
			bool afterOperatorKeyword = CodeScanner.PreviousWord(text, text.Length) == VbKeywords.Operator;
			string word = null;
			bool isPrefix = false;
			int length = 1;
			if (logical && c == '&' && next == '&')
			{
				word = "AndAlso";
				length = 2;
			}
			else if (logical && c == '|' && next == '|')
			{
				word = "OrElse";
				length = 2;
			}
			else if (logical && c == '!' && next != '=' && (afterOperatorKeyword || !CodeScanner.FollowsOperand(text, text.Length)))
			{
				word = "Not";
				isPrefix = true;
			}
			else if (bitwise && c == '~' && (afterOperatorKeyword || !text.EndsWith(".", StringComparison.Ordinal) && !IsDestructorCall(text, line, i)))
			{
				word = "Not";
				isPrefix = true;
			}
			else if (bitwise && c == '%' && next != '=' && (afterOperatorKeyword || CodeScanner.FollowsOperand(text, text.Length) && StartsOperand(line, i + 1)))
			{
				word = "Mod";
			}
			else if (bitwise && c == '|' && next != '=' && next != '|')
			{
				word = "Or";
			}
			else if (c == '^' && next != '=' && (ampersandAndCaret == AmpersandAndCaret.All || ampersandAndCaret == AmpersandAndCaret.AfterOperatorKeyword && afterOperatorKeyword))
			{
				word = "Xor";
			}
			else if (c == '&' && next != '=' && next != '&' && (ampersandAndCaret == AmpersandAndCaret.All && CodeScanner.FollowsOperand(text, text.Length) || ampersandAndCaret != AmpersandAndCaret.None && afterOperatorKeyword))
			{
				word = "And";
			}
			if (word == null)
			{
				result.Append(c);
				continue;
			}
			while (result.Length > 0 && result[result.Length - 1] == ' ')
			{
				result.Length--;
			}
			if (afterOperatorKeyword)
			{
				result.Append(" " + word);
				i += length - 1;
				continue;
			}
			if (result.Length > 0 && !char.IsWhiteSpace(result[result.Length - 1]) && (!isPrefix || result[result.Length - 1] != '('))
			{
				result.Append(' ');
			}
			result.Append(word + " ");
			i += length - 1;
			while (i + 1 < line.Length && line[i + 1] == ' ')
			{
				i++;
			}
		}
		return result.ToString();
	}

	private static bool StartsOperand(string line, int index)
	{
		int next = CodeScanner.NextCodeIndex(line, index);
		return next < line.Length && (Identifiers.IsIdentifierChar(line[next]) || line[next] == '(' || line[next] == '"' || line[next] == '-' || line[next] == '.');
	}

	/// <summary>
	/// Whether the '~' at the index starts an explicit destructor call statement ("~Foo()").
	/// </summary>
	private static bool IsDestructorCall(string converted, string line, int index)
	{
		if (converted.Trim().Length > 0)
		{
			return false;
		}
		string name = Identifiers.ReadIdentifier(line, index + 1);
		int open = CodeScanner.NextCodeIndex(line, index + 1 + name.Length);
		return name.Length > 0 && open < line.Length && line[open] == '(';
	}

	/// <summary>
	/// A local declaration of several variables ("Dim a As Integer = 1, b As Integer = 2") keeps the first on the line;
	/// the others are returned as declarations of their own (a variable without type or value gets the type of the
	/// next one, as VB reads "Dim a, b As Integer"). Fields keep their list: they would be classified again.
	/// </summary>
	public static void SplitDeclarations(ref string line, ref List<string> declarations, bool isField)
	{
		if (isField)
		{
			return;
		}
		string indentation = TextHelper.GetIndentation(line);
		string code = line.Trim();
		string keyword = CodeScanner.FirstWord(code);
		if (keyword != VbKeywords.Dim && keyword != "Static" && keyword != VbKeywords.Const)
		{
			return;
		}
		string list = code.Substring(keyword.Length).Trim();
		List<string> declarators = CodeScanner.SplitTopLevel(list, ",");
		if (declarators.Count < 2)
		{
			return;
		}
		for (int i = 0; i < declarators.Count; i++)
		{
			declarators[i] = declarators[i].Trim();
			if (declarators[i].Length == 0 || !char.IsLetter(declarators[i][0]) && declarators[i][0] != '_' && declarators[i][0] != '[')
			{
				return;
			}
		}
		for (int i = 0; i < declarators.Count; i++)
		{
			if (TextHelper.IndexOfToken(declarators[i], VbKeywords.As, 0, true) == -1 && TextHelper.IndexOfToken(declarators[i], "=", 0, false) == -1)
			{
				for (int j = i + 1; j < declarators.Count; j++)
				{
					int asIndex = TextHelper.IndexOfToken(declarators[j], VbKeywords.As, 0, true);
					if (asIndex > -1)
					{
						string typeText = declarators[j].Substring(asIndex);
						int assignment = TextHelper.IndexOfToken(typeText, "=", 0, false);
						declarators[i] += " " + (assignment > -1 ? typeText.Substring(0, assignment) : typeText).Trim();
						break;
					}
				}
			}
		}
		line = indentation + keyword + " " + declarators[0];
		declarations = new List<string>();
		for (int i = 1; i < declarators.Count; i++)
		{
			declarations.Add(keyword + " " + declarators[i]);
		}
	}

	/// <summary>
	/// Puts the declarations that SplitDeclarations took off the line on lines of their own after it (converted to
	/// the end here: a line that starts with Dim is not converted again).
	/// </summary>
	public static void ExpandDeclarations(ref string line, string originalLine, List<string> declarations, bool isLocal, List<string> lines, ref int insertIndex)
	{
		string indentation = TextHelper.GetIndentation(originalLine);
		foreach (string declaration in declarations)
		{
			insertIndex++;
			lines.Insert(insertIndex, indentation + Expressions.FinishWrittenCode(declaration));
		}
	}

	/// <summary>
	/// String concatenation: a "+" with a string operand (a string or Char literal, a ControlChars constant) becomes
	/// "&amp;", and so do the "+" that follow it at the same level ("a + b + "x"" keeps the first addition).
	/// </summary>
	public static void ConvertStringConcatenation(ref string line)
	{
		if (line.IndexOf('+') == -1)
		{
			return;
		}
		Dictionary<int, bool> stringSeen = new Dictionary<int, bool>();
		int depth = 0;
		for (int i = 0; i < line.Length; i++)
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
				depth++;
				stringSeen[depth] = false;
			}
			else if (c == ')' || c == ']' || c == '}')
			{
				stringSeen[depth] = false;
				depth--;
			}
			else if (c == ',' || c == '=' || c == '<' || c == '>')
			{
				stringSeen[depth] = false;
			}
			else if (c == '+' && (i + 1 >= line.Length || line[i + 1] != '+' && line[i + 1] != '=') && (i == 0 || line[i - 1] != '+') && CodeScanner.FollowsOperand(line, i))
			{
				int leftStart = CodeScanner.OperandStart(line, i);
				string left = line.Substring(leftStart, i - leftStart);
				int rightEnd = CodeScanner.OperandEnd(line, i + 1);
				string right = line.Substring(i + 1, rightEnd - i - 1);
				bool seen;
				stringSeen.TryGetValue(depth, out seen);
				if (seen || IsStringOperand(left) || IsStringOperand(right))
				{
					stringSeen[depth] = true;
					line = line.Substring(0, i) + "&" + line.Substring(i + 1);
				}
			}
		}
	}

	/// <summary>
	/// Whether the operand is a string: a string or Char literal, a ControlChars constant, a vb string constant or a
	/// conversion to a string or character.
	/// </summary>
	internal static bool IsStringOperand(string operand)
	{
		string text = operand.Trim();
		return text.StartsWith("\"", StringComparison.Ordinal) || text.StartsWith("ControlChars.", StringComparison.Ordinal) || text.StartsWith("ChrW(", StringComparison.Ordinal) || text.StartsWith("CStr(", StringComparison.Ordinal) || text.EndsWith(".ToString()", StringComparison.Ordinal) || text == "vbCrLf" || text == "vbLf" || text == "vbCr" || text == "vbTab" || text == "vbNullChar" || text == "vbNewLine";
	}

	/// <summary>
	/// Puts back what the placeholder words of the conversion stand for: the &amp;H, &amp;O and &amp;B literal prefixes
	/// and the backslash inside VB literals.
	/// </summary>
	public static void RestoreSpecialTokens(ref string line)
	{
		if (line.IndexOf("ConverterTemp", StringComparison.Ordinal) == -1)
		{
			return;
		}
		line = line.Replace(HexToken, "&H").Replace(OctalToken, "&O").Replace(BinaryToken, "&B").Replace(BackslashToken, "\\");
	}

	/// <summary>
	/// The end of a line's conversion: runs of blanks inside the code (outside literals) become one, trailing blanks go.
	/// </summary>
	public static void FinishLine(ref string line)
	{
		line = line.TrimEnd();
		if (line.IndexOf("  ", TextHelper.GetIndentation(line).Length, StringComparison.Ordinal) > -1)
		{
			TextHelper.CollapseSpaces(ref line);
		}
	}

	/// <summary>
	/// Final pass: an increment or decrement statement ("i++", "--i") becomes "i += 1" / "i -= 1".
	/// </summary>
	public static void ConvertIncrementStatements(ref string line)
	{
		Expressions.ConvertIncrement(ref line);
		Expressions.ConvertDecrement(ref line);
	}

	/// <summary>
	/// Final pass: the compound assignments of C++ that have no VB form ("x |= y", "x %= y") become "x = x Or (y)" and
	/// "x = x Mod (y)". ("&amp;=" and "^=" are VB's own operators by now.)
	/// </summary>
	public static void ConvertCompoundAssignments(ref string line, bool insideExpression)
	{
		if (insideExpression)
		{
			return;
		}
		ExpandCompoundAssignment(ref line, "|=", "Or");
		ExpandCompoundAssignment(ref line, "%=", "Mod");
	}

	/// <summary>
	/// Final pass: comparisons with Nothing compare references: "x = Nothing" in a condition (or after the assignment
	/// of a statement) becomes "x Is Nothing", "&lt;&gt; Nothing" becomes "IsNot Nothing"; a leftover "==" or "!=" with
	/// Nothing, NULL or Me does the same.
	/// </summary>
	public static void ConvertNothingComparisons(ref string line)
	{
		StatementConverter.ConvertEqualityOperators(ref line);
		string code = line.TrimStart();
		bool isCondition = false;
		foreach (string keyword in ConditionKeywords)
		{
			isCondition |= code.StartsWith(keyword, StringComparison.Ordinal);
		}
		isCondition |= code.StartsWith("Return ", StringComparison.Ordinal);
		string firstWord = CodeScanner.FirstWord(code);
		bool isStatement = !isCondition && firstWord.Length > 0 && !VbKeywords.Reserved.ContainsKey(firstWord) || firstWord == "Me" || firstWord == "MyBase";
		if (!isCondition && !isStatement)
		{
			return;
		}
		List<int> assignments = CodeScanner.TopLevelAssignments(line);
		int skip = isStatement && assignments.Count > 0 ? assignments[0] : -1;
		foreach (string[] pair in new[] { new[] { "=", "Is" }, new[] { "<>", "IsNot" } })
		{
			int index = TextHelper.IndexOfToken(line, pair[0] + " Nothing", 0, false);
			while (index > -1)
			{
				bool isOperator = index > 1 && line[index - 1] == ' ' && (pair[0] != "=" || line[index - 2] != '<' && line[index - 2] != '>');
				if (isOperator && index != skip)
				{
					line = line.Substring(0, index) + pair[1] + line.Substring(index + pair[0].Length);
				}
				index = TextHelper.IndexOfToken(line, pair[0] + " Nothing", index + pair[0].Length + 1, false);
			}
		}
	}

	/// <summary>
	/// Final pass: logical operators left in C++ form: &amp;&amp; AndAlso, || OrElse, ! Not ("Operator !" is "Operator Not").
	/// </summary>
	public static void ConvertLogicalOperators(ref string line)
	{
		if (line.IndexOf('&') > -1 || line.IndexOf('|') > -1 || line.IndexOf('!') > -1)
		{
			line = ReplaceOperators(line, true, false, AmpersandAndCaret.None);
		}
	}

	/// <summary>
	/// Final pass: bitwise operators left in C++ form: | Or, ~ Not, % Mod; after the Operator keyword &amp; is And and
	/// ^ is Xor (elsewhere they are VB's concatenation and power by now).
	/// </summary>
	public static void ConvertBitwiseOperators(ref string line)
	{
		if (line.IndexOf('|') > -1 || line.IndexOf('~') > -1 || line.IndexOf('%') > -1 || line.IndexOf('&') > -1 || line.IndexOf('^') > -1)
		{
			line = ReplaceOperators(line, false, true, AmpersandAndCaret.AfterOperatorKeyword);
		}
	}

	/// <summary>
	/// Final pass: parentheses that enclose a whole condition or return value go ("If (x) Then" is "If x Then"),
	/// doubled parentheses become single ones.
	/// </summary>
	public static void SimplifyParentheses(ref string line)
	{
		string indentation = TextHelper.GetIndentation(line);
		string code = line.Substring(indentation.Length);
		foreach (string keyword in new[] { "If ", "ElseIf ", "While ", "Do While ", "Do Until ", "Loop While ", "Loop Until ", "Return ", "Select Case " })
		{
			if (!code.StartsWith(keyword, StringComparison.Ordinal))
			{
				continue;
			}
			string rest = code.Substring(keyword.Length);
			string tail = "";
			if (rest.EndsWith(" Then", StringComparison.Ordinal))
			{
				tail = " Then";
				rest = rest.Substring(0, rest.Length - tail.Length);
			}
			while (CodeScanner.IsEnclosedInParentheses(rest))
			{
				rest = CodeScanner.StripParentheses(rest);
			}
			code = keyword + rest + tail;
			break;
		}
		int index = TextHelper.IndexOfToken(code, "((", 0, false);
		while (index > -1)
		{
			int outerClose = Brackets.FindClosingParen(code, index);
			int innerClose = Brackets.FindClosingParen(code, index + 1);
			bool isCall = index > 0 && (Identifiers.IsIdentifierChar(code[index - 1]) || code[index - 1] == ')');
			if (!isCall && outerClose > -1 && innerClose == outerClose - 1)
			{
				code = code.Substring(0, outerClose) + code.Substring(outerClose + 1);
				code = code.Remove(index, 1);
			}
			else
			{
				index++;
			}
			index = TextHelper.IndexOfToken(code, "((", index, false);
		}
		line = indentation + code;
	}

	/// <summary>
	/// Final pass, when Options.VBOptions.ConvertToShortCircuit is set: And and Or that join the parts of a condition
	/// (outside parentheses, not with a number operand) become AndAlso and OrElse.
	/// </summary>
	public static void ConvertToShortCircuit(ref string line)
	{
		string code = line.TrimStart();
		bool isCondition = false;
		foreach (string keyword in ConditionKeywords)
		{
			isCondition |= code.StartsWith(keyword, StringComparison.Ordinal);
		}
		if (!isCondition)
		{
			return;
		}
		foreach (string[] pair in new[] { new[] { "And", "AndAlso" }, new[] { "Or", "OrElse" } })
		{
			int index = TextHelper.IndexOfToken(line, pair[0], 0, true);
			while (index > -1)
			{
				bool isTopLevel = ParenthesisDepth(line, index) == 0;
				if (isTopLevel && !IsNumberOperand(LogicalOperand(line, index, -1)) && !IsNumberOperand(LogicalOperand(line, index + pair[0].Length, 1)))
				{
					line = line.Substring(0, index) + pair[1] + line.Substring(index + pair[0].Length);
				}
				index = TextHelper.IndexOfToken(line, pair[0], index + pair[1].Length, true);
			}
		}
	}

	/// <summary>
	/// The operand of a logical operator: the text up to the neighbouring top-level logical operator (or the
	/// condition's keyword or Then) before (direction -1) or after (direction 1) the index.
	/// </summary>
	private static string LogicalOperand(string line, int index, int direction)
	{
		string[] bounds = { " And ", " Or ", " AndAlso ", " OrElse ", " Xor ", " Then" };
		string code = line.TrimEnd();
		int start = direction < 0 ? CodeScanner.NextCodeIndex(code, TextHelper.GetIndentation(code).Length + CodeScanner.FirstWord(code.TrimStart()).Length) : index;
		int end = direction < 0 ? index : code.Length;
		foreach (string bound in bounds)
		{
			int position = direction < 0 ? TextHelper.LastIndexOfCode(code, bound, index) : TextHelper.IndexOfToken(code, bound, index, false);
			if (position > -1 && ParenthesisDepth(code, position) == 0)
			{
				if (direction < 0 && position + bound.Length > start && position < index)
				{
					start = position + bound.Length;
				}
				else if (direction > 0 && position < end)
				{
					end = position;
				}
			}
		}
		return start <= end ? code.Substring(start, end - start).Trim() : "";
	}

	private static bool IsNumberOperand(string operand)
	{
		return operand.Length > 0 && (char.IsDigit(operand[0]) || operand.StartsWith("&H", StringComparison.Ordinal) || operand.StartsWith("&O", StringComparison.Ordinal)) && operand.IndexOf(' ') == -1;
	}

	private static int ParenthesisDepth(string text, int index)
	{
		int depth = 0;
		for (int i = 0; i < index; i++)
		{
			int end = TextHelper.SkipNonCode(text, i);
			if (end != i)
			{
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
		}
		return depth;
	}

	/// <summary>
	/// Final pass, when Options.VBOptions.SingleLineIfStatements is set: "If c Then", one simple statement and
	/// "End If" become "If c Then statement". The statement's index goes into lineNumber (the final pass appends it to
	/// this line), End If is ignored, and the If line's comment is kept for the end of the joined line.
	/// </summary>
	public static void MergeWithNextLine(string line, List<string> lines, int index, ref int lineNumber, ref string lineComment, out string storedComment)
	{
		storedComment = "";
		string code = line.Trim();
		if (!code.StartsWith(VbKeywords.If + " ", StringComparison.Ordinal) || !code.EndsWith(" " + VbKeywords.Then, StringComparison.Ordinal))
		{
			return;
		}
		int statementIndex = NextLine(lines, index + 1);
		if (statementIndex == -1)
		{
			return;
		}
		string statement = lines[statementIndex];
		Comments.SplitComment(ref statement, out _);
		statement = statement.Trim();
		string firstWord = CodeScanner.FirstWord(statement);
		if (statement.Length == 0 || statement.StartsWith("#", StringComparison.Ordinal) || BlockStatementWords.Contains(firstWord) || statement.EndsWith(":", StringComparison.Ordinal) || statement.EndsWith(" _", StringComparison.Ordinal))
		{
			return;
		}
		int endIndex = NextLine(lines, statementIndex + 1);
		if (endIndex == -1 || lines[endIndex].Trim() != VBEndStatements.EndIf)
		{
			return;
		}
		lineNumber = statementIndex;
		lines[endIndex] = "ignore";
		storedComment = lineComment;
		lineComment = "";
	}

	private static int NextLine(List<string> lines, int start)
	{
		for (int i = start; i < lines.Count; i++)
		{
			if (lines[i] != "ignore")
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Final pass: spacing inside the code: runs of blanks become one, no blank after "(" or before ")" and ",".
	/// </summary>
	public static void FixSpacing(ref string line)
	{
		if (line.IndexOf('\n') > -1)
		{
			string[] parts = line.Split('\n');
			for (int i = 0; i < parts.Length; i++)
			{
				string part = parts[i].TrimEnd('\r');
				FixSpacing(ref part);
				parts[i] = part;
			}
			line = string.Join("\r\n", parts);
			return;
		}
		string indentation = TextHelper.GetIndentation(line);
		string code = CodeScanner.MapCode(line.Substring(indentation.Length), text =>
		{
			StringBuilder result = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				if (c == ' ' && result.Length > 0 && (result[result.Length - 1] == ' ' || result[result.Length - 1] == '('))
				{
					continue;
				}
				if ((c == ')' || c == ',') && result.Length > 0 && result[result.Length - 1] == ' ')
				{
					result.Length--;
				}
				result.Append(c);
			}
			return result.ToString();
		});
		line = indentation + code.TrimEnd();
	}
}
