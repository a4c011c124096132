/*
 * Rewrites C-style source fragments into text for the target language chosen by the App flags (C#,
 * VB, Java or Python). It turns expressions into explicit boolean tests and folds parameter
 * declarations from following lines into a bare-name parameter list. It also rewrites sizeof
 * expressions and replaces brace initializers with constructor calls, object initializers or array
 * literals. Type facts come from _g3347 and MemberRegistry.Current. The brace-initializer path
 * uses TryGetStructFields, CountFieldValues and BuildStructInitializer in turn, and a shared value
 * cursor carries across repeated BuildStructInitializer calls.
 */
using System;
using System.Collections.Generic;

internal static partial class Module_Conversion_3
{
	/// <summary>
	/// Rewrites expression in place into an explicit test chosen from its inferred type, and
	/// returns true only when it rewrote it. The literals 0 and 1 become false/true, capitalized
	/// for VB. Integer-like types compare against 0 (n becomes n != 0). Chars compare against the
	/// null char, and strings and most class types against the null keyword. When no rule applies,
	/// the caller's text is restored and false is returned.
	/// </summary>
	public static bool ConvertToBooleanCondition(ref string expression)
	{
		if (expression == "0")
		{
			if (App.IsVB)
			{
				expression = "False";
			}
			else
			{
				expression = "false";
			}
			return true;
		}

		if (expression == "1")
		{
			if (App.IsVB)
			{
				expression = "True";
			}
			else
			{
				expression = "true";
			}
			return true;
		}

		// Kept because the boolean branch may strip the outer characters and still fail, and the
		// final restore must undo that.
		string original = expression;

		// Only types parsed with an empty array suffix are handled; array expressions fall through
		// to the restore and return false.
		if (_g3347._g3025(expression, out var typeName, out var templateArguments, out var arraySuffix, false, false) && arraySuffix.Length == 0)
		{
			BuiltInType category = _g3347._g3483(typeName);
			if (category == BuiltInType.Boolean)
			{
				bool wasParenthesized;
				// When the check passes, the first and last characters are dropped. Every
				// successful return in this branch re-adds them as parentheses.
				if (Copyright_LorriVik_g3081._g3158(expression))
				{
					expression = expression.Substring(1, expression.Length - 2);
					wasParenthesized = true;
				}
				else
				{
					wasParenthesized = false;
				}

				bool converted = false;
				// The split happens only for an operator from _g479 found past index 0 for which
				// Brackets._g162 returns 0. The right side starts two characters after
				// operatorIndex, so a matched operator is taken as two characters wide. Each side
				// is converted recursively, and the pieces are rejoined only if at least one side
				// changed.
				int operatorIndex = StringHelper._g2889(expression, 0, _g479, out var foundOperator);
				if (operatorIndex > 0 && Brackets._g162(expression, operatorIndex) == 0)
				{
					string left = expression.Substring(0, operatorIndex).TrimEnd();
					if (ConvertToBooleanCondition(ref left))
					{
						converted = true;
					}
					string right = expression.Substring(operatorIndex + 2).TrimStart();
					if (ConvertToBooleanCondition(ref right))
					{
						converted = true;
					}
					if (converted)
					{
						expression = left + " " + foundOperator + " " + right;
					}
				}

				// If neither side changed, the stripped text goes on to the '!' check. If that
				// check also fails, the restore below puts the original back.
				if (converted)
				{
					if (wasParenthesized)
					{
						expression = "(" + expression + ")";
					}
					return true;
				}

				// A leading '!' is handled only when the operand's type is not a class with its
				// own not operator (HasNotOperator). In that case the inner expression is
				// converted and its trailing comparison is flipped instead of negated. For
				// example, !n with integer n becomes n != 0 and then n == 0.
				if (TextHelper.StartsWithToken(expression, 0, '!', true))
				{
					string operand = expression.Substring(1);
					bool isBooleanClass = false;
					if (_g3347._g3025(operand, out var operandTypeName, out var operandTemplateArguments, out var operandArraySuffix, false, false))
					{
						ClassData typeInfo = MemberRegistry.Current.FindTypeForName(operandTypeName, TemplateResolver._g2232(operandTemplateArguments));
						isBooleanClass = typeInfo != null && typeInfo.HasNotOperator;
					}
					if (!isBooleanClass)
					{
						int notIndex = expression.IndexOf('!');
						string negated = expression.Substring(notIndex + 1).TrimStart();
						if (ConvertToBooleanCondition(ref negated))
						{
							// Only the last occurrence of the comparison is flipped, so the
							// earlier parts of a compound inner expression stay as they are. If no
							// known suffix matches, '!' is simply prefixed to the converted text.
							if (StringHelper.EndsWithOrdinal(negated, "!= 0"))
							{
								int lastIndex = negated.LastIndexOf('!');
								expression = negated.Substring(0, lastIndex) + "== 0";
							}
							else if (App.IsVB && StringHelper.EndsWithOrdinal(negated, " IsNot " + App.NullKeyword))
							{
								int lastIndex = negated.LastIndexOf(" IsNot ");
								expression = negated.Substring(0, lastIndex) + " Is " + App.NullKeyword;
							}
							else if (App.IsPython && StringHelper.EndsWithOrdinal(negated, " is not " + App.NullKeyword))
							{
								int lastIndex = negated.LastIndexOf(" is not ");
								expression = negated.Substring(0, lastIndex) + " is " + App.NullKeyword;
							}
							else if (!App.IsVB && StringHelper.EndsWithOrdinal(negated, "!= " + App.NullKeyword))
							{
								int lastIndex = negated.LastIndexOf('!');
								expression = negated.Substring(0, lastIndex) + "== " + App.NullKeyword;
							}
							else
							{
								expression = "!" + negated;
							}
							if (wasParenthesized)
							{
								expression = "(" + expression + ")";
							}
							return true;
						}
					}
				}
			}
			else if (_g3347._g3477(category))
			{
				// When this check is true, the expression is wrapped first, so the != 0 applies to
				// the whole of it rather than to its last operand.
				if (Copyright_LorriVik_g3081._g3160(expression))
				{
					expression = "(" + expression + ") != 0";
				}
				else
				{
					expression = expression + " != 0";
				}
				return true;
			}
			else if (category == BuiltInType.Char)
			{
				if (App.IsVB)
				{
					expression = expression + " <> ControlChars.NullChar";
				}
				else
				{
					expression = expression + " != '\\0'";
				}
				return true;
			}
			else if (category == BuiltInType.String)
			{
				if (App.IsVB)
				{
					expression = expression + " IsNot " + App.NullKeyword;
				}
				else
				{
					expression = expression + " != " + App.NullKeyword;
				}
				return true;
			}
			else if (category == BuiltInType.Unknown)
			{
				// Types for which _g3022 is true are cast to an integer and compared with 0. Each
				// of C#, VB and Java gets its own cast form.
				if (MemberRegistry.Current._g3022(typeName))
				{
					if (App.IsCSharp)
					{
						expression = "(int)" + expression + " != 0";
					}
					else if (App.IsVB)
					{
						expression = "CInt(" + expression + ") != 0";
					}
					else if (App.IsJava)
					{
						expression = expression + ".getValue() != 0";
					}
					return true;
				}

				// An optional whose template argument passes _g3485 becomes a HasValue test rather
				// than a null comparison.
				if (typeName == "optional" || typeName == "std::optional")
				{
					if (_g3347._g3485(TemplateResolver._g2238(templateArguments)))
					{
						expression = expression + ".HasValue";
						return true;
					}
				}

				// Types the registry does not know, or whose _g639 is false, become null tests.
				// Types with _g639 set fall through to the restore and return false.
				ClassData classInfo = MemberRegistry.Current.FindTypeForName(typeName);
				if (classInfo == null || !classInfo._g639)
				{
					if (App.IsVB)
					{
						expression = expression + " IsNot " + App.NullKeyword;
					}
					else
					{
						expression = expression + " != " + App.NullKeyword;
					}
					return true;
				}
			}
		}

		// Undoes any partial edit, such as stripped parentheses or a failed split, so a false
		// result always leaves the caller's text as it was.
		expression = original;

		return false;
	}

	/// <summary>
	/// Handles old-style definitions whose parentheses hold only bare names, with the types
	/// declared after the ')' and on the following lines ending in ';'. On success it rebuilds the
	/// list as "type name" pairs, marks the used lines "ignore" and sets lineType to MethodHeader.
	/// On any failure, line, lines and lineType stay untouched.
	/// </summary>
	public static void MergeParameterDeclarations(ref string line, ref LineKind lineType, List<string> lines, int lineIndex)
	{
		if (lineType != LineKind.MethodHeaderDeclaration && lineType != LineKind.APIDeclaration)
		{
			return;
		}

		// With App._g29 set, a line ending in ')' or '}' is already complete. Otherwise the line
		// must end in ';' and the character before it must not be ')' or '}'. So f(a, b); is
		// skipped, while f(a, b) int a; goes on.
		if (App._g29)
		{
			if (StringHelper.EndsWithChar(line, ')') || StringHelper.EndsWithChar(line, '}'))
			{
				return;
			}
		}
		else
		{
			if (!StringHelper.EndsWithChar(line, ';'))
			{
				return;
			}

			char lastChar = TextHelper.PreviousNonWhitespaceChar(line, line.Length - 2);
			if (lastChar == ')' || lastChar == '}')
			{
				return;
			}
		}

		int closeParen = line.LastIndexOf(')');
		if (closeParen == -1)
		{
			return;
		}

		// Headers ending with either keyword are left alone.
		string trimmedLine = line.TrimEnd().TrimEnd(';', ' ');
		if (StringHelper.EndsWithOrdinal(trimmedLine, CppKeywords._g1102))
		{
			return;
		}

		if (StringHelper.EndsWithOrdinal(trimmedLine, CppKeywords._g1090))
		{
			return;
		}

		int openParen = Brackets.FindOpeningBracket(line, closeParen);
		if (openParen == -1)
		{
			return;
		}

		string parameterList = Brackets.GetParenthesizedText(line, openParen, closeParen);
		if (parameterList.Length == 0)
		{
			return;
		}

		// Every top-level piece must be exactly one identifier. (a, b) passes, while (int a, b)
		// returns at once because "int a" is not a single identifier.
		string[] param = TextHelper.SplitTopLevel(parameterList, ',', false);
		foreach (string p in param)
		{
			if (Identifiers.ReadIdentifier(p, 0) != p.Trim())
			{
				return;
			}
		}

		List<int> consumedLines = new List<int>();
		Dictionary<string, string> declarations = new Dictionary<string, string>();
		// Text after the ')' on the header is the first declaration, so f(a) int a; records a with
		// type text "int ".
		AddParameterDeclaration(declarations, line.Substring(closeParen + 1).TrimStart());

		bool removeLines = true;

		int nextIndex = lineIndex;
		// Walks the following lines through _g3143 and stops at the first line not ending in ';'.
		// A cancel request abandons the merge before anything is changed.
		while ((nextIndex = Copyright_LorriVik_g3081._g3143(lines, nextIndex + 1, true)) > -1)
		{
			if (App.CancelRequested)
			{
				return;
			}

			// When lines were skipped, an #if directly before the next line is consumed. If the
			// line before that is #endif and an #elif/#else sits between the header and it,
			// removeLines is cleared and no line is later marked "ignore".
			if (nextIndex > lineIndex + 1)
			{
				int previousIndex = nextIndex - 1;
				if ((!App._g29 && TextHelper.StartsWithToken(lines[nextIndex - 1], 0, "#if", true, true, true)) || (App._g29 && TextHelper.StartsWithToken(lines[nextIndex - 1], 0, "#If", true, true, true)))
				{
					consumedLines.Add(nextIndex - 1);
					previousIndex--;
				}

				if ((!App._g29 && lines[previousIndex].Trim() == "#endif") || (App._g29 && lines[previousIndex].Trim() == "#End If"))
				{
					for (int i = lineIndex + 1; i < previousIndex; i++)
					{
						if ((!App._g29 && (TextHelper.StartsWithToken(lines[i], 0, "#elif", true, true, true) || TextHelper.StartsWithToken(lines[i], 0, "#else", true, true, true))) || (App._g29 && TextHelper.StartsWithToken(lines[i], 0, "#Else", true, true, true)))
						{
							removeLines = false;
							break;
						}
					}
				}
			}

			string nextLine = lines[nextIndex].TrimEnd();

			// An #elif/#else line starts an alternative branch. That line and everything up to its
			// matching #endif are consumed, with nested #if lines tracked through depth. The scan
			// then resumes after the #endif, so only declarations from the first branch are
			// collected.
			if ((!App._g29 && (TextHelper.StartsWithToken(nextLine, 0, "#elif", true, true, true) || TextHelper.StartsWithToken(nextLine, 0, "#else", true, true, true))) || (App._g29 && TextHelper.StartsWithToken(nextLine, 0, "#Else", true, true, true)))
			{
				consumedLines.Add(nextIndex);
				int depth = 0;
				for (int i = nextIndex + 1; i < lines.Count; i++)
				{
					if ((!App._g29 && TextHelper.StartsWithToken(lines[i], 0, "#if", true, true, true)) || (App._g29 && TextHelper.StartsWithToken(lines[i], 0, "#If", true, true, true)))
					{
						depth++;
					}
					else if ((!App._g29 && TextHelper.StartsWithToken(lines[i], 0, "#endif", true, true, true)) || (App._g29 && TextHelper.StartsWithToken(lines[i], 0, "#End If", true, true, true)))
					{
						if (depth == 0)
						{
							nextIndex = i + 1;
							nextLine = lines[nextIndex].TrimEnd();
							consumedLines.Add(i);
							break;
						}

						depth--;
					}

					consumedLines.Add(i);
				}
			}

			if (!StringHelper.EndsWithChar(nextLine, ';'))
			{
				break;
			}

			AddParameterDeclaration(declarations, nextLine);
			if (removeLines)
			{
				consumedLines.Add(nextIndex);
			}
		}

		// Rewrites only when the count of collected names equals the parameter count and every
		// parameter has an entry. With a mapped to "int " and b to "char ", (a, b) becomes (int a,
		// char b). The type text keeps its trailing space, so it is joined to the name without a
		// separator.
		if (declarations.Count == param.Length)
		{
			string newParameters = "";
			for (int i = 0; i < param.Length; i++)
			{
				if (i > 0)
				{
					newParameters += ", ";
				}

				string parameterName = param[i].Trim();

				if (declarations.ContainsKey(parameterName))
				{
					string typeText = declarations[parameterName];
					newParameters += typeText + parameterName;
				}
				else
				{
					return;
				}
			}

			// The trailing declaration text is cut off because it is now inside the parentheses.
			line = line.Substring(0, closeParen + 1);
			line = TextHelper.Splice(line, openParen + 1, closeParen - openParen - 1, newParameters);

			if (removeLines)
			{
				foreach (int consumedLine in consumedLines)
				{
					// Lines are overwritten with a marker instead of removed, so the indexes in
					// consumedLines and the caller's lineIndex stay valid.
					lines[consumedLine] = "ignore";
				}
			}

			lineType = LineKind.MethodHeader;
		}
	}

	/// <summary>
	/// Parses one declaration such as "int *p, q;" into name-to-type-text entries. The first
	/// declarator's name is the last segment. Trailing '*', '&amp;' and spaces are peeled off the
	/// type as that declarator's own indirection, and each later declarator gets the bare base type
	/// plus its own leading '*', '&amp;' and spaces. For "int *p, q", p maps to "int *" and q to
	/// "int ". A name already present ends processing of the rest of the line.
	/// </summary>
	private static void AddParameterDeclaration(Dictionary<string, string> declarations, string declaration)
	{
		string text = declaration.Trim().TrimEnd(';', ' ');
		int commaIndex = text.IndexOf(',');

		if (commaIndex > -1)
		{
			string firstDeclarator = text.Substring(0, commaIndex).TrimEnd();
			string name = Identifiers.GetLastSegment(firstDeclarator, -1);
			string baseType = firstDeclarator.Substring(0, firstDeclarator.Length - name.Length);
			string indirection = "";

			// Stops above index 0, so the first character of the type is never treated as
			// indirection.
			for (int i = baseType.Length - 1; i > 0; i--)
			{
				if (baseType[i] != '*' && baseType[i] != '&' && baseType[i] != ' ')
				{
					break;
				}

				char c = baseType[i];
				indirection = c + indirection;
			}

			baseType = baseType.Substring(0, baseType.Length - indirection.Length);

			if (declarations.ContainsKey(name))
			{
				return;
			}

			declarations.Add(name, baseType + indirection);

			foreach (string declarator in TextHelper.SplitTopLevel(text.Substring(commaIndex + 1), ',', false))
			{
				// Characters are prepended, so the prefix is stored reversed. For " **r" it
				// becomes "** ", giving "int** ".
				string otherIndirection = "";
				for (int i = 0; i < declarator.Length; i++)
				{
					if (declarator[i] != '*' && declarator[i] != '&' && declarator[i] != ' ')
					{
						break;
					}

					char c = declarator[i];
					otherIndirection = c + otherIndirection;
				}

				string otherName = declarator.TrimStart('*', '&', ' ');

				if (declarations.ContainsKey(otherName))
				{
					return;
				}

				declarations.Add(otherName, baseType + otherIndirection);
			}
		}
		else
		{
			string name = Identifiers.GetLastSegment(text, -1);
			string typeText = text.Substring(0, text.Length - name.Length);

			if (declarations.ContainsKey(name))
			{
				return;
			}

			declarations.Add(name, typeText);
		}
	}

	/// <summary>
	/// Replaces an initializer that reads ={0} once whitespace is ignored with an empty string
	/// literal. For example, buf[8] = { 0 } becomes buf[8] = "".
	/// </summary>
	public static void ReplaceEmptyFormatInitializer(ref string line)
	{
		if (StringHelper.EndsWithOrdinal(StringHelper.RemoveWhitespace(line), "={0}"))
		{
			int tempIndex = line.LastIndexOf('=');
			line = line.Substring(0, tempIndex) + "= \"\"";
		}
	}

	/// <summary>
	/// Works in two passes over every sizeof token. The first pass normalizes operands:
	/// parenthesized contents go through _g504, and an operand without parentheses (and not
	/// starting with '*') gets wrapped. So sizeof x becomes sizeof (x), and the second pass can
	/// assume parentheses. The second pass then rewrites sizeof(a)/sizeof(b) and sizeof(type).
	/// </summary>
	public static void ConvertSizeOf(ref string line)
	{
		int sizeofIndex = -1;
		while ((sizeofIndex = TextHelper.IndexOfToken(line, "sizeof", sizeofIndex + 1, true)) > -1)
		{
			if (App.CancelRequested)
			{
				return;
			}

			int afterKeyword = sizeofIndex + "sizeof".Length;
			if (TextHelper.NextNonWhitespaceChar(line, afterKeyword) == '(')
			{
				int operandOpen = line.IndexOf('(', sizeofIndex);
				int operandClose = Brackets.FindClosingParen(line, operandOpen);

				if (operandClose > -1)
				{
					string content = Brackets.GetParenthesizedText(line, operandOpen, operandClose);
					string originalContent = content;
					_g504(ref content);

					if (content != originalContent)
					{
						line = TextHelper.Splice(line, operandOpen + 1, operandClose - operandOpen - 1, content);
					}
				}
			}
			else if (TextHelper.NextNonWhitespaceChar(line, afterKeyword) != '*')
			{
				string operand = Copyright_LorriVik_g3081.Copyright_LorriVik_g3151(line, afterKeyword, OperatorPrecedence.None);

				if (operand.Length > 0)
				{
					// The operand is looked up again from afterKeyword so the parentheses wrap
					// this occurrence and not an earlier one.
					int operandIndex = TextHelper.IndexOfTokenExact(line, operand, afterKeyword, false, true);
					line = TextHelper.Splice(line, operandIndex, operand.Length, "(" + operand + ")");
				}
			}
		}

		sizeofIndex = -1;
		while ((sizeofIndex = TextHelper.IndexOfToken(line, "sizeof", sizeofIndex + 1, true)) > -1)
		{
			if (App.CancelRequested)
			{
				return;
			}

			int operandOpen = line.IndexOf('(', sizeofIndex);
			int operandClose = Brackets.FindClosingParen(line, operandOpen);

			// A ratio sizeof(a) / sizeof(b) becomes a length of a, as a.length, len(a) or a.Length
			// depending on the App flags. The divisor's operand is discarded. A conversion note
			// records the replacement.
			if (TextHelper.NextNonWhitespaceChar(line, operandClose + 1) == '/')
			{
				int divideIndex = line.IndexOf('/', operandClose);
				if (TextHelper.StartsWithToken(line, divideIndex + 1, "sizeof", true, true, true))
				{
					int divisorIndex = StringHelper.IndexOfOrdinal(line, "sizeof", divideIndex);

					if (TextHelper.NextNonWhitespaceChar(line, divisorIndex + "sizeof".Length) == '(')
					{
						int divisorOpen = line.IndexOf('(', divisorIndex);
						int divisorClose = Brackets.FindClosingParen(line, divisorOpen);

						if (divisorClose > -1)
						{
							string arrayExpression = Brackets.GetParenthesizedText(line, operandOpen, operandClose);

							string replacement;
							if (Copyright_LorriVik_g3081._g3160(arrayExpression))
							{
								if (App.Copyright_LorriVik_g31)
								{
									replacement = "(" + arrayExpression + ").length";
								}
								else if (App._g33)
								{
									replacement = "len(" + arrayExpression + ")";
								}
								else
								{
									replacement = "(" + arrayExpression + ").Length";
								}
							}
							else if (App.Copyright_LorriVik_g31)
							{
								replacement = arrayExpression + ".length";
							}
							else if (App._g33)
							{
								replacement = "len(" + arrayExpression + ")";
							}
							else
							{
								replacement = arrayExpression + ".Length";
							}

							// The spliced span runs from the sizeof keyword through the divisor's
							// closing parenthesis, so both sizeof calls and the '/' are replaced.
							line = TextHelper.Splice(line, sizeofIndex, 1 + divisorClose - sizeofIndex, replacement);

							ConversionNotes.Add(NoteKind.SizeOfRatioWasReplaced_CPlusSource);
						}
					}
				}
			}
			else
			{
				int openIndex = line.IndexOf('(', sizeofIndex);
				int closeIndex = Brackets.FindClosingParen(line, openIndex);
				string typeOperand = Brackets.GetParenthesizedText(line, openIndex, closeIndex);

				// The _g1109 keyword operand is replaced by the current type name, but only when
				// App._g32 is set and TypeScope has a non-empty name.
				if (typeOperand == CppKeywords._g1109)
				{
					if (App._g32 && TypeScope.Current.TypeName().Length > 0)
					{
						line = TextHelper.Splice(line, openIndex + 1, closeIndex - openIndex - 1, TypeScope.Current.TypeName());
					}
				}
				else
				{
					BuiltInType builtInType = _g3347._g3483(typeOperand);

					if (builtInType != BuiltInType.Unknown || MemberRegistry.Current.IsKnownType(typeOperand))
					{
						// Numeric categories accepted by _g3477, except Decimal, and Char become
						// Len(New T()). Other known types are left unchanged.
						if ((_g3347._g3477(builtInType) && builtInType != BuiltInType.Decimal) || builtInType == BuiltInType.Char)
						{
							line = TextHelper.Splice(line, sizeofIndex, 1 + closeIndex - sizeofIndex, "Len(New " + typeOperand + "())");
						}
					}
					else
					{
						// For a type the registry does not know, _g3023 supplies an underlying
						// type. The same numeric/Char rule then gives Len(T), with the original
						// name kept.
						string underlyingType = _g3347._g3023(typeOperand, false);

						if (underlyingType.Length > 0)
						{
							BuiltInType underlyingBuiltInType = _g3347._g3483(underlyingType);

							if ((_g3347._g3477(underlyingBuiltInType) && underlyingBuiltInType != BuiltInType.Decimal) || underlyingBuiltInType == BuiltInType.Char)
							{
								line = TextHelper.Splice(line, sizeofIndex, 1 + closeIndex - sizeofIndex, "Len(" + typeOperand + ")");
							}
						}
					}
				}
			}
		}
	}

	public static void ApplyTypeConversions(ref string line, bool flag)
	{
		// The registry pass sees the line as left by the STL member conversion.
		StlMemberConverter.Copyright_LorriVik_g696(ref line);
		MemberRegistry.Current._g945(ref line, flag);
	}

	public static void RemoveKeywordPrefixes(ref string line)
	{
		// Removes each whole-word occurrence of the two keywords together with the space after it.
		line = TextHelper.ReplaceWord(line, CppKeywords._g1054 + " ", "", false, true);
		line = TextHelper.ReplaceWord(line, CppKeywords._g1104 + " ", "", false, true);
	}

	/// <summary>
	/// Replaces the text from position through the closing brace with a target-language
	/// initializer. Empty braces count as "0". Without array brackets before position and without
	/// arrayDimensions, one value is built. With them, the values are grouped into one struct
	/// initializer per element.
	/// </summary>
	public static void ConvertBraceInitializer(ref string line, int position, string typeName, string typeArguments, string arrayDimensions)
	{
		if (Copyright_LorriVik_g2856.Copyright_LorriVik_g2866(typeName))
		{
			return;
		}

		int openBrace = line.IndexOf('{');
		int closeBrace = Brackets.FindClosingParen(line, openBrace);

		if (closeBrace > -1)
		{
			string text = line.Substring(openBrace + 1, closeBrace - openBrace - 1).Trim();

			if (text.Length == 0)
			{
				text = "0";
			}

			// Searches only the first position characters, so brackets inside the initializer do
			// not count.
			if (line.IndexOf('[', 0, position) == -1 && arrayDimensions.Length == 0)
			{
				if (MemberRegistry.Current._g939(Identifiers.GetLastSegment(typeName, -1)))
				{
					if (App.IsPython)
					{
						line = TextHelper.Splice(line, position, 1 + closeBrace - position, "= " + App.NewKeyword + " " + typeName + typeArguments + "( [" + text + "] )");
					}
					else
					{
						line = TextHelper.Splice(line, position, 1 + closeBrace - position, "= " + App.NewKeyword + " " + typeName + typeArguments + "( {" + text + "} )");
					}
				}
				else if ((App.IsCSharp && typeName == "var") || (!App.IsCSharp && typeName == "auto"))
				{
					line = TextHelper.Splice(line, position, 1 + closeBrace - position, "= " + text);
				}
				else if ((TextHelper.SplitTopLevel(text, ',', false).Length == 1 && _g3347.Copyright_LorriVik_g3481(typeName)) || MemberRegistry.Current._g3022(typeName))
				{
					line = TextHelper.Splice(line, position, 1 + closeBrace - position, "= " + text);
				}
				else if (TextHelper.SplitTopLevel(text, ',', false).Length == 1 && _g3347._g3483(typeName) == BuiltInType.String)
				{
					// Empty braces were mapped to "0" above, so T s = {} for a string type becomes
					// an empty string literal.
					if (text == "0")
					{
						line = TextHelper.Splice(line, position, 1 + closeBrace - position, "= \"\"");
					}
					else
					{
						line = TextHelper.Splice(line, position, 1 + closeBrace - position, "= " + text);
					}
				}
				else if (text == "0")
				{
					line = TextHelper.Splice(line, position, 1 + closeBrace - position, "= " + App.NewKeyword + " " + typeName + typeArguments + "()");
				}
				else
				{
					string[] values = TextHelper.SplitTopLevel(text, ',', false);

					// Designated initializers (.x = 1, .y = 2) become x = 1, y = 2 inside an
					// object initializer for C#, or .x = 1, .y = 2 inside With { } for VB.
					if (values.Length != 0 && TextHelper.StartsWithToken(values[0], 0, '.', true))
                    {
						string memberInitializers = "";

						for (int i = 0; i < values.Length; i++)
						{
							if (i > 0)
							{
								memberInitializers += ", ";
							}

							string memberInitializer = values[i].Trim().TrimStart('.');

							// A member whose value ends in braces is rewritten as name = plus the
							// bracketed contents, and an '=' already present before the brace is
							// not doubled.
							if (StringHelper.EndsWithChar(memberInitializer, '}'))
							{
								int closeIndex = memberInitializer.Length - 1;
								int openIndex = Brackets.FindOpeningBracket(memberInitializer, closeIndex);

								if (openIndex > -1)
                                {
									string nestedValues = Brackets.GetParenthesizedText(memberInitializer, openIndex, closeIndex);

									if (StringHelper.EndsWithChar(memberInitializer.Substring(0, openIndex).TrimEnd(), '='))
									{
										memberInitializer = memberInitializer.Substring(0, openIndex).TrimEnd().TrimEnd('=', ' ') + " = " + nestedValues;
									}
									else
									{
										memberInitializer = memberInitializer.Substring(0, openIndex).TrimEnd() + " = " + nestedValues;
									}
								}
							}

							if (App.IsCSharp)
							{
								memberInitializers += memberInitializer;
							}
							else if (App.IsVB)
							{
								memberInitializers += "." + memberInitializer;
							}
						}

						line = TextHelper.Splice(line, position, 1 + closeBrace - position, "= " + App.NewKeyword + " " + typeName + typeArguments + (App.IsCSharp ? "() { " : "() With { ") + memberInitializers + " }");
					}
                    else
                    {
						ClassData classInfo = MemberRegistry.Current.FindTypeForName(typeName, TemplateResolver._g2232(typeArguments));
						
						if (classInfo != null && classInfo.Copyright_LorriVik_g2816)
						{
							line = TextHelper.Splice(line, position, 1 + closeBrace - position, "= " + App.NewKeyword + " " + typeName + typeArguments + "(" + text + ")");
						}
						else if (TryGetStructFields(typeName, text, typeArguments, out var fields, out var valueCount))
						{
							if (values.Length <= valueCount)
							{
								int valueIndex = -1;
								string structInitializer = BuildStructInitializer(typeName, fields, values, ref valueIndex);

								line = TextHelper.Splice(line, position, 1 + closeBrace - position, "= " + structInitializer);
							}
						}
						else
						{
							line = TextHelper.Splice(line, position, 1 + closeBrace - position, "= " + App.NewKeyword + " " + typeName + typeArguments + "(" + text + ")");
						}
					}
				}
			}
			else
			{
				if (TryGetStructFields(typeName, text, typeArguments, out var fields, out var valueCount))
				{
					// Initializers opening with "{{" are left unchanged.
					if (TextHelper.StartsWithToken(text, 0, '{', true) && TextHelper.StartsWithToken(text, 0, "{{", true, true, true))
					{
						return;
					}

					string[] values = TextHelper.SplitTopLevel(text, ',', false);

					// Values must fill whole structs. With valueCount 2, {1, 2, 3, 4} gives two
					// initializers (DivRem 2, remainder 0), while {1, 2, 3} leaves remainder 1 and
					// the line unchanged. The valueCount != 0 check keeps DivRem from dividing by
					// zero.
					if (values.Length >= valueCount && valueCount != 0)
					{
						int structCount = Math.DivRem(values.Length, valueCount, out int remainder);

						if (structCount >= 1 && remainder == 0)
						{
							string structInitializers = "";

							int valueIndex = -1;
							for (int i = 1; i <= structCount; i++)
							{
								if (i > 1)
								{
									structInitializers += ", ";
								}

								structInitializers += BuildStructInitializer(typeName, fields, values, ref valueIndex);
							}

							if (App.IsPython)
							{
								line = TextHelper.Splice(line, position, 1 + closeBrace - position, "= [ " + structInitializers + " ]");
							}
							else
							{
								line = TextHelper.Splice(line, position, 1 + closeBrace - position, "= { " + structInitializers + " }");
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Succeeds only for types that fail _g3480, are known to the registry, are not enums and are
	/// not named inside their own initializer. Those types yield their MemberVariables and a slot
	/// count. On failure, fields is null and valueCount is 0.
	/// </summary>
	private static bool TryGetStructFields(string typeName, string initializer, string typeArguments, out List<_g868> fields, out int valueCount)
	{
		valueCount = 0;

		if (!_g3347._g3480(typeName) && MemberRegistry.Current.IsKnownType(typeName) && MemberRegistry.Current.GetTypeCategory(typeName) != TypeCategory.EnumType && TextHelper.IndexOfToken(initializer, typeName, 0, true) == -1)
		{
			ClassData typeInfo = MemberRegistry.Current.FindTypeForName(typeName, TemplateResolver._g2232(typeArguments));

			if (typeInfo != null)
			{
				fields = typeInfo.MemberVariables;
				if (fields != null)
				{
					valueCount = CountFieldValues(fields);
					return true;
				}
			}
		}

		fields = null;
		return false;
	}

	/// <summary>
	/// A field whose _g869 is positive contributes that many value slots, and any other field
	/// contributes one. Fields with _g869 values 0, 3 and 0 give 5.
	/// </summary>
	private static int CountFieldValues(List<_g868> fields)
	{
		int count = 0;
		for (int i = 0; i < fields.Count; i++)
		{
			if (fields[i]._g869 > 0)
			{
				count += fields[i]._g869;
			}
			else
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Consumes values starting after valueIndex and advances that shared cursor, so repeated calls
	/// for an array continue where the previous call stopped. A field with positive _g869 takes up
	/// to that many values as a nested array. Output stops early once values run out. Java and
	/// Python get positional constructor arguments, C# named assignments, and VB a With block.
	/// </summary>
	private static string BuildStructInitializer(string typeName, List<_g868> fields, string[] values, ref int valueIndex)
	{
		string text = "";

		if (App.IsJava || App.IsPython)
		{
			text = App.NewKeyword + " " + typeName + "(";

			for (int i = 0; i < fields.Count; i++)
			{
				if (fields[i]._g869 > 0)
				{
					if (i > 0)
					{
						text += ", ";
					}

					text = text + "new[" + fields[i].TypeName + "] { ";

					for (int j = 0; j < fields[i]._g869; j++)
					{
						// Checked before consuming, so an exhausted list closes the nested array
						// with the values it already has.
						if (valueIndex + 1 == values.Length)
						{
							break;
						}

						if (j > 0)
						{
							text += ", ";
						}

						valueIndex++;
						text += values[valueIndex].Trim();
					}

					text += " }";
				}
				else
				{
					// The cursor advances before the bounds check, so on exhaustion valueIndex
					// equals values.Length and the loop ends without adding a separator.
					valueIndex++;

					if (valueIndex == values.Length)
					{
						break;
					}

					if (i > 0)
					{
						text += ", ";
					}

					text += values[valueIndex].Trim();
				}
			}

			text += ")";
		}
		else if (App.IsCSharp)
		{
			text = App.NewKeyword + " " + typeName + "() { ";

			for (int k = 0; k < fields.Count; k++)
			{
				if (fields[k]._g869 > 0)
				{
					if (k > 0)
					{
						text += ", ";
					}

					text = text + fields[k].Name + " = new[] { ";

					for (int l = 0; l < fields[k]._g869; l++)
					{
						if (valueIndex + 1 == values.Length)
						{
							break;
						}

						if (l > 0)
						{
							text += ", ";
						}

						valueIndex++;
						text += values[valueIndex].Trim();
					}

					text += " }";
				}
				else
				{
					// Same order as the positional form: advance, then stop once the cursor
					// reaches values.Length.
					valueIndex++;

					if (valueIndex == values.Length)
					{
						break;
					}

					if (k > 0)
					{
						text += ", ";
					}

					text = text + fields[k].Name + " = " + values[valueIndex].Trim();
				}
			}

			text += " }";
		}
		else if (App.IsVB)
		{
			text = App.NewKeyword + " " + typeName + "() With { ";

			for (int m = 0; m < fields.Count; m++)
			{
				if (fields[m]._g869 > 0)
				{
					if (m > 0)
					{
						text += ", ";
					}

					text = text + "." + fields[m].Name + " = { ";

					for (int n = 0; n < fields[m]._g869; n++)
					{
						if (valueIndex + 1 == values.Length)
						{
							break;
						}

						if (n > 0)
						{
							text += ", ";
						}

						valueIndex++;
						text += values[valueIndex].Trim();
					}

					text += " }";
				}
				else
				{
					// VB member assignments need the leading dot inside With.
					valueIndex++;

					if (valueIndex == values.Length)
					{
						break;
					}

					if (m > 0)
					{
						text += ", ";
					}

					text = text + "." + fields[m].Name + " = " + values[valueIndex].Trim();
				}
			}

			text += " }";
		}

		return text;
	}
}
