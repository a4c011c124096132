using System;
using System.Collections.Generic;
using System.Text;
using CPlusPlusToVBConverter.NET;
using ConverterInfo = Converter.ConverterInfo;

/// <summary>
/// Conversion of statements: address-of and dereference, reference comparisons, for loop headers and the lines
/// that are braces or block keywords.
/// </summary>
internal static partial class StatementConverter
{
	/// <summary>
	/// Two-character operators come first, and the first one found at the top level decides the
	/// limit. "i &lt;= n" is therefore read as "&lt;=" and never as "&lt;".
	/// </summary>
	private static readonly string[] ComparisonOperators = { "<=", ">=", "!=", "<", ">" };

	/// <summary>
	/// The address-of operator: "&amp;f" of a method ("&amp;Class::f", or a method of the current type) becomes
	/// "AddressOf f"; the address of anything else is the object itself, so the "&amp;" goes.
	/// </summary>
	public static void ConvertAddressOf(ref string line)
	{
		int index = TextHelper.IndexOfToken(line, "&", 0, false);
		while (index > -1)
		{
			// Either character of "&&" marks the logical operator. From its first character the
			// search jumps past both.
			bool isDoubled = index + 1 < line.Length && line[index + 1] == '&' || index > 0 && line[index - 1] == '&';
			// After an operand, "&" is the bitwise operator and stays.
			if (isDoubled || CodeScanner.FollowsOperand(line, index))
			{
				index = TextHelper.IndexOfToken(line, "&", index + (isDoubled ? 2 : 1), false);
				continue;
			}
			int nameStart = CodeScanner.NextCodeIndex(line, index + 1);
			int nameEnd = nameStart;
			// Qualified and member names are taken whole, so "&Class::f" and "&obj.f" each give
			// one name.
			while (nameEnd < line.Length && (Identifiers.IsIdentifierChar(line[nameEnd]) || line[nameEnd] == ':' || line[nameEnd] == '.'))
			{
				nameEnd++;
			}
			string name = line.Substring(nameStart, nameEnd - nameStart);
			// When nothing name-like follows, as in "&(x)", the "&" stays.
			if (name.Length == 0)
			{
				index = TextHelper.IndexOfToken(line, "&", index + 1, false);
				continue;
			}
			// "&f()" takes the address of a call's result, which is never treated as a method.
			bool isCall = CodeScanner.NextCodeIndex(line, nameEnd) < line.Length && line[CodeScanner.NextCodeIndex(line, nameEnd)] == '(';
			// Any name qualified with "::" counts as a method. An unqualified one counts only when
			// its last segment is a known method of the current type.
			bool isMethod = name.Length > 0 && !isCall && (name.Contains("::") || TypeScope.Current.KnownMethods.Contains(Identifiers.GetLastSegment(name, -1)));
			string replacement = isMethod ? "AddressOf " : "";
			// Everything from the "&" to the name goes, spaces included: "p = & x" becomes "p =
			// x".
			line = line.Substring(0, index) + replacement + line.Substring(nameStart);
			index = TextHelper.IndexOfToken(line, "&", index + replacement.Length, false);
		}
	}

	/// <summary>
	/// The indirection operator: "*p" is the object itself in VB, so the "*" goes ("(*p).x" becomes "p.x",
	/// "(*p)[i]" becomes "p[i]").
	/// Multiplication stays, and so does pointer arithmetic "*(a + i)" (LineConverter.ConvertArrays reads it).
	/// </summary>
	public static void ConvertDereference(ref string line)
	{
		int index = TextHelper.IndexOfToken(line, "*", 0, false);
		while (index > -1)
		{
			int next = index + 1;
			// After an operand the star is multiplication.
			bool isUnary = !CodeScanner.FollowsOperand(line, index);
			// "*=" is a compound assignment.
			bool isAssignment = next < line.Length && line[next] == '=';
			// Only a top-level '+' inside the parentheses marks pointer arithmetic, and such an
			// expression is left whole.
			bool isPointerArithmetic = next < line.Length && line[next] == '(' && Brackets.FindClosingParen(line, next) > -1 && CodeScanner.SplitTopLevel(line.Substring(next + 1, Brackets.FindClosingParen(line, next) - next - 1), "+").Count > 1;
			// The star stays unless the next character can begin an operand: an identifier
			// character, '(', another '*' (as in "**pp") or a space.
			if (!isUnary || isAssignment || isPointerArithmetic || next >= line.Length || !(Identifiers.IsIdentifierChar(line[next]) || line[next] == '(' || line[next] == '*' || line[next] == ' '))
			{
				index = TextHelper.IndexOfToken(line, "*", index + 1, false);
				continue;
			}
			line = line.Remove(index, 1);
			// A '(' just before the removed star that follows no operand (so not a call like
			// "f(*p)") is dropped with its ')'. This happens only when it holds one operand
			// without spaces: "(*p).x" becomes "p.x", while "(*p + 1)" keeps its parentheses.
			if (index > 0 && line[index - 1] == '(' && !CodeScanner.FollowsOperand(line, index - 1))
			{
				int close = Brackets.FindClosingParen(line, index - 1);
				string inner = close == -1 ? "" : line.Substring(index, close - index);
				if (inner.Length > 0 && CodeScanner.OperandEnd(inner, 0) == inner.Length && inner.IndexOf(' ') == -1)
				{
					line = line.Substring(0, index - 1) + inner + line.Substring(close + 1);
					// The removed '(' shifts the rest of the line one place left.
					index--;
				}
			}
			// The search starts again at the same index, not one past it. After the removal, that
			// position holds the character that followed the star, so "**pp" loses one star per
			// pass and ends as "pp".
			index = TextHelper.IndexOfToken(line, "*", index, false);
		}
	}

	/// <summary>
	/// Comparisons with Nothing (NULL, nullptr) or Me compare references: "x == NULL" becomes "x Is Nothing" and
	/// "x != nullptr" becomes "x IsNot Nothing". Other comparisons left over become "=" and "&lt;&gt;".
	/// </summary>
	public static void ConvertEqualityOperators(ref string line)
	{
		foreach (string[] pair in new[] { new[] { "==", "Is", "=" }, new[] { "!=", "IsNot", "<>" } })
		{
			int index = TextHelper.IndexOfToken(line, pair[0], 0, false);
			while (index > -1)
			{
				string replacement = Statements.ComparesReference(line, index, pair[0].Length) ? pair[1] : pair[2];
				// The operator gets exactly one space on each side, whatever spacing it had.
				string before = line.Substring(0, index).TrimEnd();
				string after = line.Substring(index + pair[0].Length).TrimStart();
				line = before + " " + replacement + " " + after;
				// The search resumes at the first character of the right operand. For "a==b" the
				// line becomes "a = b", and 1 + 1 + 2 gives index 4, the "b".
				index = TextHelper.IndexOfToken(line, pair[0], before.Length + replacement.Length + 2, false);
			}
		}
		// The null names are replaced only after the comparisons, so Statements.ComparesReference
		// still sees NULL and nullptr. Every NULL or nullptr in the line becomes Nothing, not only
		// those in comparisons.
		foreach (string nullName in new[] { "NULL", "nullptr" })
		{
			line = TextHelper.ReplaceWord(line, nullName, "Nothing", true, true);
		}
	}

	/// <summary>
	/// Syntax that is left at the end of the line's conversion: a "Return" that is the last statement of a Sub is
	/// not needed in VB and the line is dropped ("ignore").
	/// </summary>
	public static void ConvertRemainingSyntax(ref string line, LineKind kind, StringBuilder output, List<string> lines, ref int insertIndex, ConverterInfo info)
	{
		if (kind != LineKind.Other || info.Blocks.Count == 0)
		{
			return;
		}
		string code = line.Trim();
		// Both the C++ keyword and an already converted VB one are accepted.
		if (code != "return" && code != VbKeywords.Return)
		{
			return;
		}
		int next = LineSearch.NextCodeLine(lines, insertIndex + 1, true);
		// The next code line must close the block ("}" or "};"), and that block must be the Sub
		// itself. A return inside an inner block stays, even at the end of the Sub.
		if (next > -1 && lines[next].Trim().TrimEnd(';') == "}" && info.Blocks.Peek().Kind == BlockKind.SubBlock)
		{
			// A line reading exactly "ignore" is skipped by the later passes.
			line = "ignore";
		}
	}

	/// <summary>
	/// The header of a for loop. A counting loop becomes "For i As Integer = 0 To n - 1 [Step s]" (the type is
	/// converted later with the line); a range loop becomes "For Each x As T In c". Any other loop becomes a while
	/// loop (isWhileLoop): its initializers are written out before the loop, and the line is left as
	/// "for (; condition; increment)" for ConvertForToWhile. A loop without a body needs one (needsBodyInsertion,
	/// replacementLine is the converted header).
	/// </summary>
	public static void ConvertForHeader(ref string line, List<string> lines, int index, ref int insertIndex, StringBuilder output, ConverterInfo info, int depth, bool hasBody, out string loopVariable, out bool isWhileLoop, out string increment, out bool needsBodyInsertion, out string replacementLine)
	{
		loopVariable = "";
		isWhileLoop = false;
		increment = "";
		string original = lines[index];
		Comments.SplitComment(ref original, out _);
		// The body test reads the source line without its comment. "for (...);" ends with ';' and
		// so has an empty body.
		needsBodyInsertion = original.Trim().EndsWith(";", StringComparison.Ordinal) || !hasBody;
		string indentation = TextHelper.GetIndentation(line);
		string code = line.Trim();
		int open = code.IndexOf('(');
		int close = open == -1 ? -1 : Brackets.FindClosingParen(code, open);
		if (close == -1)
		{
			replacementLine = line;
			return;
		}
		string header = code.Substring(open + 1, close - open - 1);
		// The text between "for" and "(" tells the two range forms apart. The code must start with
		// "for", and its '(' cannot come before index 3.
		bool isForEach = code.Substring(3, open - 3).Trim() == "each";
		List<string> parts = CodeScanner.SplitTopLevel(header, ";");
		// A header with two parts or more than three fits no branch, and the line is left as it
		// is.
		if (isForEach || parts.Count == 1)
		{
			line = indentation + ConvertRangeLoop(header, isForEach, info, out loopVariable);
		}
		else if (parts.Count == 3 && TryConvertCountingLoop(parts[0].Trim(), parts[1].Trim(), parts[2].Trim(), lines, index, info, out string forLine, out loopVariable))
		{
			line = indentation + forLine;
			// The increment is returned for a counting loop as well.
			increment = parts[2].Trim();
		}
		else if (parts.Count == 3)
		{
			isWhileLoop = true;
			increment = parts[2].Trim();
			// The initializers go to the output before the loop line, at the loop's indentation.
			WriteInitializers(parts[0].Trim(), indentation, lines, index, ref insertIndex, output, info);
			// The initializer slot is left empty because the initializers were written above.
			// ConvertForToWhile writes whatever it finds in that slot, so keeping them would emit
			// them twice.
			line = indentation + "for (; " + parts[1].Trim() + "; " + increment + ")";
		}
		replacementLine = line;
		if (isWhileLoop && needsBodyInsertion)
		{
			// The throwaway StringBuilder receives nothing, because the initializer slot is empty
			// by now. Only the While header is wanted from this call.
			ConvertForToWhile(ref replacementLine, new StringBuilder(), depth, out _);
		}
	}

	/// <summary>
	/// "for (T x : c)" or "for each (T x in c)" as a VB For Each header.
	/// </summary>
	private static string ConvertRangeLoop(string header, bool isForEach, ConverterInfo info, out string loopVariable)
	{
		string declaration;
		string collection;
		if (isForEach)
		{
			// The spaces around "in" keep names containing "in" from matching, and 4 skips " in ".
			int inIndex = TextHelper.IndexOfToken(header, " in ", 0, false);
			declaration = inIndex == -1 ? header : header.Substring(0, inIndex);
			collection = inIndex == -1 ? "" : header.Substring(inIndex + 4);
		}
		else
		{
			int colon = RangeColon(header);
			declaration = colon == -1 ? header : header.Substring(0, colon);
			collection = colon == -1 ? "" : header.Substring(colon + 1);
		}
		declaration = declaration.Trim();
		// A '[' marks a structured binding. It is noted and the conversion goes on.
		if (declaration.IndexOf('[') > -1)
		{
			ConversionNotes.Add(NoteKind.DecompositionDeclaration);
		}
		string typeName = declaration.TrimEnd();
		int nameStart = typeName.Length;
		// The loop variable is the trailing identifier. For "const std::string& s" the name is
		// "s", and the type becomes "std::string" once '&', '*', '^' and const go and spaces
		// collapse.
		while (nameStart > 0 && Identifiers.IsIdentifierChar(typeName[nameStart - 1]))
		{
			nameStart--;
		}
		loopVariable = typeName.Substring(nameStart);
		typeName = typeName.Substring(0, nameStart).Replace("&", " ").Replace("*", " ").Replace("^", " ");
		typeName = TextHelper.ReplaceWord(typeName, "const", " ", true, true).Trim();
		typeName = string.Join(" ", typeName.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
		// With auto or no type, VB infers the element type, so there is no As clause.
		if (typeName.Length > 0 && typeName != "auto")
		{
			// LocalVariables.Add can return another name, and the header must use that name.
			loopVariable = LocalVariables.Add(loopVariable, typeName, false, info);
			TypeNames.ConvertBuiltInTypes(ref typeName, false, info.CurrentNamespace, "");
			return "For Each " + loopVariable + " " + VbKeywords.As + " " + typeName.Replace("::", ".") + " In " + collection.Trim();
		}
		loopVariable = LocalVariables.Add(loopVariable, "", false, info);
		return "For Each " + loopVariable + " In " + collection.Trim();
	}

	/// <summary>
	/// The index of the ':' that separates the declaration from the range (not part of "::"), or -1.
	/// </summary>
	private static int RangeColon(string header)
	{
		for (int i = 0; i < header.Length; i++)
		{
			int end = TextHelper.SkipNonCode(header, i);
			if (end != i)
			{
				i = end - 1;
			}
			else if (header[i] == ':')
			{
				// "::" is skipped as a pair, so in "std::string s : c" the ':' after "s" is the
				// one found.
				if (i + 1 < header.Length && header[i + 1] == ':')
				{
					i++;
				}
				else
				{
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// A loop that counts one integer variable from a start to a limit by a fixed step, whose body does not change
	/// the variable, as a VB For header.
	/// </summary>
	private static bool TryConvertCountingLoop(string initializer, string condition, string step, List<string> lines, int index, ConverterInfo info, out string forLine, out string loopVariable)
	{
		forLine = "";
		loopVariable = "";
		List<int> assignments = CodeScanner.TopLevelAssignments(initializer);
		// The initializer must have exactly one top-level assignment and no comma. "int i = 0, j =
		// 0" stays a while loop.
		if (assignments.Count != 1 || CodeScanner.SplitTopLevel(initializer, ",").Count != 1)
		{
			return false;
		}
		string target = initializer.Substring(0, assignments[0]).Trim();
		string start = initializer.Substring(assignments[0] + 1).Trim();
		int nameStart = target.Length;
		while (nameStart > 0 && Identifiers.IsIdentifierChar(target[nameStart - 1]))
		{
			nameStart--;
		}
		string variable = target.Substring(nameStart);
		string typeName = target.Substring(0, nameStart).Trim();
		// Pointers, references, templates, arrays, qualified or member names, and float or double
		// counters make no counting loop.
		if (!Identifiers.IsIdentifier(variable) || typeName.IndexOfAny(new[] { '*', '&', '<', '[', '(', '.', ':' }) > -1 || TextHelper.IndexOfToken(typeName, "float", 0, true) > -1 || TextHelper.IndexOfToken(typeName, "double", 0, true) > -1)
		{
			return false;
		}
		if (!TryReadStep(step, variable, out string stepText, out int direction))
		{
			return false;
		}
		if (!TryReadLimit(condition, variable, direction, stepText, out string limit))
		{
			return false;
		}
		// A body that changes the counter keeps the while form.
		if (BodyChangesVariable(lines, index, variable))
		{
			return false;
		}
		typeName = TextHelper.ReplaceWord(typeName, "const", "", true, true).Trim();
		// Only a counter declared in the header is registered as a local. "for (i = 0; ...)" uses
		// an existing one and gets no As clause.
		if (typeName.Length > 0)
		{
			variable = LocalVariables.Add(variable, typeName, false, info);
		}
		loopVariable = variable;
		string declaration = typeName.Length > 0 && typeName != "auto" ? variable + " " + VbKeywords.As + " " + typeName : variable;
		// For "int i = 0; i < n; i += 2" this gives "For i As int = 0 To ", then the bound
		// AdjustBound makes from n, then " Step 2".
		forLine = "For " + declaration + " = " + start + " To " + limit + (stepText.Length > 0 ? " Step " + stepText : "");
		return true;
	}

	/// <summary>
	/// Reads the increment of a counting loop: its Step text ("" for 1) and direction (1 up, -1 down).
	/// </summary>
	private static bool TryReadStep(string step, string variable, out string stepText, out int direction)
	{
		// Whitespace is removed so that "i += 1" and "i+=1" compare alike.
		string compact = StringHelper.RemoveWhitespace(step);
		stepText = "";
		direction = 0;
		if (compact == variable + "++" || compact == "++" + variable || compact == variable + "+=1")
		{
			direction = 1;
			return true;
		}
		if (compact == variable + "--" || compact == "--" + variable || compact == variable + "-=1")
		{
			stepText = "-1";
			direction = -1;
			return true;
		}
		string amount = null;
		bool isUp = false;
		if (compact.StartsWith(variable + "+=", StringComparison.Ordinal) || compact.StartsWith(variable + "-=", StringComparison.Ordinal))
		{
			isUp = compact[variable.Length] == '+';
			// The amount comes from the step as written, after its first '=', which belongs to
			// "+=" or "-=". "i -= a + b" gives "a + b".
			amount = step.Substring(step.IndexOf('=') + 1).Trim();
		}
		else if (compact.StartsWith(variable + "=" + variable + "+", StringComparison.Ordinal) || compact.StartsWith(variable + "=" + variable + "-", StringComparison.Ordinal))
		{
			// For "i = i + n" the compact form is "i=i+n". With a one-letter variable the sign is
			// at index 3 and the amount starts at index 4.
			isUp = compact[variable.Length * 2 + 1] == '+';
			amount = compact.Substring(variable.Length * 2 + 2);
		}
		// A missing amount, or one that uses the counter itself ("i += i"), is not a fixed step.
		if (amount == null || amount.Length == 0 || TextHelper.IndexOfToken(amount, variable, 0, true) > -1)
		{
			return false;
		}
		bool isSimple = CodeScanner.IsIntegerLiteral(amount) || Identifiers.IsIdentifier(amount);
		if (!isSimple && !isUp)
		{
			// A compound amount counting down is parenthesized so the minus covers all of it: "-(a
			// + b)".
			amount = "(" + amount + ")";
		}
		stepText = isUp ? amount : "-" + amount;
		direction = isUp ? 1 : -1;
		return true;
	}

	/// <summary>
	/// Reads the condition of a counting loop ("i &lt; n", "n &gt; i", ...) as the VB limit for the direction.
	/// </summary>
	private static bool TryReadLimit(string condition, string variable, int direction, string stepText, out string limit)
	{
		limit = "";
		// Conditions joined with && or ||, and conditional ones, cannot give one limit.
		if (TextHelper.IndexOfToken(condition, "&&", 0, false) > -1 || TextHelper.IndexOfToken(condition, "||", 0, false) > -1 || TextHelper.IndexOfToken(condition, "?", 0, false) > -1 || TextHelper.IndexOfToken(condition, "If(", 0, false) > -1)
		{
			return false;
		}
		foreach (string comparison in ComparisonOperators)
		{
			int index = TopLevelComparison(condition, comparison);
			if (index == -1)
			{
				continue;
			}
			string left = CodeScanner.StripParentheses(condition.Substring(0, index));
			string right = CodeScanner.StripParentheses(condition.Substring(index + comparison.Length));
			string operatorText = comparison;
			if (right == variable && left != variable)
			{
				right = left;
				left = variable;
				// "n > i" is read as "i < n".
				operatorText = comparison == "<" ? ">" : comparison == ">" ? "<" : comparison == "<=" ? ">=" : comparison == ">=" ? "<=" : comparison;
			}
			if (left != variable || TextHelper.IndexOfToken(right, variable, 0, true) > -1)
			{
				return false;
			}
			bool isUnitStep = stepText.Length == 0 || stepText == "-1";
			switch (operatorText)
			{
				// "<" sets the limit one below the value, ">" one above, and "<=" and ">=" at the
				// value itself. Each holds only for the matching direction, so "i < n" with "i--"
				// is refused.
				case "<":
					limit = Statements.AdjustBound(right, -1);
					return direction > 0;
				case "<=":
					limit = right;
					return direction > 0;
				case ">":
					limit = Statements.AdjustBound(right, 1);
					return direction < 0;
				case ">=":
					limit = right;
					return direction < 0;
				case "!=":
					// "!=" is accepted only for steps of 1 or -1, because a larger step can pass
					// the limit without ever equalling it. The limit moves one step back against
					// the direction, as with "<" and ">".
					limit = Statements.AdjustBound(right, -direction);
					return isUnitStep;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// The index of the comparison operator at the top level of the condition (not part of a longer operator), or -1.
	/// </summary>
	private static int TopLevelComparison(string condition, string comparison)
	{
		int index = TextHelper.IndexOfToken(condition, comparison, 0, false);
		while (index > -1)
		{
			char before = index > 0 ? condition[index - 1] : ' ';
			int after = index + comparison.Length;
			char next = after < condition.Length ? condition[after] : ' ';
			// A match inside a longer operator is rejected. A '<' or '>' before it means a shift,
			// '-' means "->", and '=' or '!' means "==" or "!=". A '=', '<' or '>' after it means
			// "<=", ">=" or a shift.
			bool isPartOfLonger = before == '<' || before == '>' || before == '-' || before == '=' || before == '!' || next == '=' || next == '<' || next == '>';
			// Comparisons inside parentheses or brackets, as in "f(a < b)", do not belong to the
			// loop.
			if (!isPartOfLonger && Depth(condition, index) == 0)
			{
				return index;
			}
			index = TextHelper.IndexOfToken(condition, comparison, index + comparison.Length, false);
		}
		return -1;
	}

	/// <summary>
	/// This is the number of '(' and '[' still open before the index. Text that SkipNonCode passes
	/// over is not counted.
	/// </summary>
	private static int Depth(string text, int index)
	{
		int depth = 0;
		for (int i = 0; i < index; i++)
		{
			int end = TextHelper.SkipNonCode(text, i);
			if (end != i)
			{
				i = end - 1;
			}
			else if (text[i] == '(' || text[i] == '[')
			{
				depth++;
			}
			else if (text[i] == ')' || text[i] == ']')
			{
				depth--;
			}
		}
		return depth;
	}

	/// <summary>
	/// Whether a statement in the loop's body assigns, increments or decrements the variable.
	/// </summary>
	private static bool BodyChangesVariable(List<string> lines, int index, string variable)
	{
		int open = LineSearch.NextCodeLine(lines, index + 1, true);
		// Only a body opened by "{" on the next code line is searched. Any other body counts as
		// unchanged.
		if (open == -1 || lines[open].Trim() != "{")
		{
			return false;
		}
		int close = BlockScanner.FindClosingBrace(lines, open);
		for (int i = open + 1; i < close; i++)
		{
			string code = lines[i];
			if (code == "ignore")
			{
				continue;
			}
			Comments.SplitComment(ref code, out _);
			int position = TextHelper.IndexOfToken(code, variable, 0, true);
			while (position > -1)
			{
				// "obj.i" names a member, not the counter.
				if (position > 0 && code[position - 1] == '.' )
				{
					position = TextHelper.IndexOfToken(code, variable, position + variable.Length, true);
					continue;
				}
				string before = code.Substring(0, position).TrimEnd();
				string after = code.Substring(position + variable.Length).TrimStart();
				// A prefix ++ or --, or an "&" before the name, counts as a change. "&&" is the
				// logical operator and does not.
				if (before.EndsWith("++", StringComparison.Ordinal) || before.EndsWith("--", StringComparison.Ordinal) || before.EndsWith("&", StringComparison.Ordinal) && !before.EndsWith("&&", StringComparison.Ordinal))
				{
					return true;
				}
				// A postfix ++ or --, a plain "=" (not "=="), and compound assignments such as
				// "+=" or "|=" all count as changes.
				if (after.StartsWith("++", StringComparison.Ordinal) || after.StartsWith("--", StringComparison.Ordinal) || after.Length > 1 && after[0] == '=' && after[1] != '=' || after.Length > 1 && "+-*/%&|^".IndexOf(after[0]) > -1 && after[1] == '=')
				{
					return true;
				}
				position = TextHelper.IndexOfToken(code, variable, position + variable.Length, true);
			}
		}
		return false;
	}

	/// <summary>
	/// Writes the initializers of a for loop that becomes a while loop before the loop: declarations (one per line)
	/// and assignments.
	/// </summary>
	private static void WriteInitializers(string initializer, string indentation, List<string> lines, int index, ref int insertIndex, StringBuilder output, ConverterInfo info)
	{
		if (initializer.Length == 0)
		{
			return;
		}
		List<string> statements = new List<string>();
		if (LineSearch.IsLocalDeclaration(initializer, out _, out _))
		{
			string declaration = indentation + initializer;
			// ConvertLocalDeclaration registers the locals, so the loop body uses their converted
			// names.
			ConvertLocalDeclaration(ref declaration, lines, index, ref insertIndex, info, true, out _);
			List<string> declarations = null;
			// The first declarator stays in declaration and the others go to declarations, so "int
			// i = 0, j = 1" gives two lines.
			LineAdjustments.SplitDeclarations(ref declaration, ref declarations, false);
			statements.Add(Expressions.ConvertWrittenCode(declaration.Trim()));
			if (declarations != null)
			{
				foreach (string other in declarations)
				{
					statements.Add(Expressions.ConvertWrittenCode(other.Trim()));
				}
			}
		}
		else
		{
			// Plain assignments are split on top-level commas, one line each.
			foreach (string assignment in CodeScanner.SplitTopLevel(initializer, ","))
			{
				statements.Add(Expressions.ConvertWrittenCode(assignment.Trim()));
			}
		}
		foreach (string statement in statements)
		{
			if (statement.Length > 0)
			{
				output.Append("\r\n" + indentation + statement);
			}
		}
	}


	/// <summary>
	/// A for loop left as "for (; condition; increment)" by ConvertForHeader becomes "While condition" ("While True"
	/// without one); the increments (one per line, indented into the body) are what the loop writes before its end
	/// and before each Continue.
	/// </summary>
	public static void ConvertForToWhile(ref string line, StringBuilder output, int depth, out string increment)
	{
		increment = "";
		string indentation = TextHelper.GetIndentation(line);
		string code = line.Trim();
		int open = code.IndexOf('(');
		int close = open == -1 ? -1 : Brackets.FindClosingParen(code, open);
		if (close == -1)
		{
			return;
		}
		List<string> parts = CodeScanner.SplitTopLevel(code.Substring(open + 1, close - open - 1), ";");
		if (parts.Count != 3)
		{
			return;
		}
		foreach (string initializer in CodeScanner.SplitTopLevel(parts[0], ","))
		{
			if (initializer.Trim().Length > 0)
			{
				output.Append("\r\n" + indentation + Expressions.ConvertWrittenCode(initializer.Trim()));
			}
		}
		string condition = parts[1].Trim();
		// An empty condition becomes "While True", which loops until an Exit.
		line = indentation + VbKeywords.While + " " + (condition.Length > 0 ? condition : "True");
		foreach (string step in CodeScanner.SplitTopLevel(parts[2], ","))
		{
			if (step.Trim().Length > 0)
			{
				// Each increment starts a new line, one indent level deeper than the While line.
				increment += "\r\n" + indentation + SourceLayout.IndentUnit + Expressions.ConvertWrittenCode(step.Trim());
			}
		}
	}

	/// <summary>
	/// Lines that are a brace or a block keyword: "{" and "}" (isOpeningBrace, isClosingBrace), else, try, do, get
	/// and set (converted to VB and flagged), break and continue. A break or continue of a loop becomes
	/// "Exit For/While/Do" or "Continue For/While/Do" for the innermost loop; a break of a switch is left to the
	/// caller (isBreak). A label put back by Statements.ConvertLabel is a finished line too.
	/// </summary>
	public static void ClassifyBraceLine(ref string line, bool insideEnum, Stack<Block> blocks, out bool isBraceLine, out bool isTry, out bool isGet, out bool isSet, out bool isElse, out bool isDo, out bool isOpeningBrace, out bool isClosingBrace, out bool isBreak, out bool isContinue)
	{
		isBraceLine = false;
		isTry = false;
		isGet = false;
		isSet = false;
		isElse = false;
		isDo = false;
		isOpeningBrace = false;
		isClosingBrace = false;
		isBreak = false;
		isContinue = false;
		string indentation = TextHelper.GetIndentation(line);
		string code = line.Trim();
		if (code.StartsWith(Statements.ConvertedLabelPrefix, StringComparison.Ordinal))
		{
			line = indentation + code.Substring(Statements.ConvertedLabelPrefix.Length);
			isBraceLine = true;
			return;
		}
		if (code == "{")
		{
			isBraceLine = true;
			isOpeningBrace = true;
			return;
		}
		// "}" and "};" both close a block.
		if (code.StartsWith("}", StringComparison.Ordinal) && code.Substring(1).Trim().TrimEnd(';').Trim().Length == 0)
		{
			isBraceLine = true;
			isClosingBrace = true;
			return;
		}
		// Inside an enum, only braces are classified.
		if (insideEnum)
		{
			return;
		}
		// A trailing ';' is ignored, so "break;" reads as "break".
		switch (code.TrimEnd(';', ' '))
		{
			case "else":
				line = indentation + "Else";
				isBraceLine = isElse = true;
				break;
			case "try":
			case "__try":
				line = indentation + "Try";
				isBraceLine = isTry = true;
				break;
			case "do":
				line = indentation + "Do";
				isBraceLine = isDo = true;
				break;
			case "get":
				line = indentation + "Get";
				isBraceLine = isGet = true;
				break;
			case "set":
				line = indentation + "Set";
				isBraceLine = isSet = true;
				break;
			case "break":
				isBraceLine = true;
				// A break is left to the caller when there is no enclosing loop or switch, or when
				// the innermost one is a switch.
				Block breakTarget = InnermostLoopOrSwitch(blocks);
				if (breakTarget != null && breakTarget.Kind != BlockKind.SwitchBlock)
				{
					line = indentation + "Exit " + LoopKeyword(breakTarget);
				}
				else
				{
					isBreak = true;
				}
				break;
			case "continue":
				isBraceLine = isContinue = true;
				Block loop = BlockEndConversion.FindLoop(blocks);
				// Without an enclosing loop, "Continue Do" is written.
				line = indentation + "Continue " + (loop == null ? "Do" : LoopKeyword(loop));
				break;
		}
	}

	private static Block InnermostLoopOrSwitch(Stack<Block> blocks)
	{
		// A Stack enumerates from the most recently pushed block, so the first match is the
		// innermost.
		foreach (Block block in blocks)
		{
			if (block.Kind == BlockKind.ForBlock || block.Kind == BlockKind.WhileBlock || block.Kind == BlockKind.DoWhileBlock || block.Kind == BlockKind.SwitchBlock)
			{
				return block;
			}
		}
		return null;
	}

	private static string LoopKeyword(Block loop)
	{
		// Every kind other than For and While, a do-while included, gets "Do".
		return loop.Kind == BlockKind.ForBlock ? "For" : loop.Kind == BlockKind.WhileBlock ? VbKeywords.While : "Do";
	}

	/// <summary>
	/// Tabs inside the code of a line (after its indentation, outside literals) become single spaces.
	/// </summary>
	public static void FixTabs(ref string line)
	{
		// Each line of multi-line text is fixed on its own, and the lines are joined with "\r\n".
		// Bare "\n" breaks therefore come out as "\r\n".
		if (line.IndexOf('\n') > -1)
		{
			string[] parts = line.Split('\n');
			for (int i = 0; i < parts.Length; i++)
			{
				string part = parts[i].TrimEnd('\r');
				FixTabs(ref part);
				parts[i] = part;
			}
			line = string.Join("\r\n", parts);
			return;
		}
		string indentation = TextHelper.GetIndentation(line);
		string code = line.Substring(indentation.Length);
		// Tabs in the indentation stay; only the code after it is mapped.
		if (code.IndexOf('\t') == -1)
		{
			return;
		}
		line = indentation + CodeScanner.MapCode(code, text => text.Replace('\t', ' '));
	}
}
