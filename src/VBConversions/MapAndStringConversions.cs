/*
 * Rewrites one line of C++ source that uses a std::map or std::string variable into C# or VB.NET
 * text, choosing the output syntax from App.cSharpCode and App.VB6_Or_VB_NET. Callers pass the
 * line by reference with the variable's name, its start index (variableStart) and i, the index
 * just past that name. ModifyLineMap tries a series of map member patterns and usually returns
 * after the first one that applies. ModifyLineString first adjusts sbyte-typed operands of string
 * assignments and concatenations, then dispatches on the member name after the dot, using
 * ModifyStringCompare, ModifyStringEmpty and ReplaceDeclaration for the larger rewrites. Whenever
 * text is inserted or removed before the variable, variableStart and i are recomputed so that they
 * point at the variable again.
 */
using System.Collections.Generic;

using System;


using System.Linq;

using System.Runtime.CompilerServices;



internal static partial class MapAndStringConversions

{

	/// <summary>
	/// Tests the map member patterns in a fixed order. Most matches return at once. The try_emplace
	/// rewrite does not return, so the later checks still run on the rewritten line.
	/// </summary>
	public static void ModifyLineMap(ref string line, string variableName, ref int variableStart, ref int i)

	{

			// C++ map::contains becomes the Dictionary method ContainsKey.
			if (MiscUtils.ReplaceFunctionName(ref line, i, "contains", "ContainsKey", 1))

			{

				return;

			}

			if (i < line.Length && ConvertUtil.IsTextAt(line, i, ".try_emplace(", false, true, true))

			{

				// The whole line is replaced by an if statement, so this only happens when the
				// variable starts the statement (only whitespace before it). Example: "
				// m.try_emplace(k, v);" becomes "  if (!m.ContainsKey(k)) m.Add(k, v);" in C#.
				if (variableStart == 0 || line.Substring(0, variableStart).Trim().Length == 0)

				{

					int paramOpeningParen = line.IndexOf('(', i);

					int paramClosingParen = BracketUtil.GetClosingParen(line, paramOpeningParen);

					if (paramClosingParen > -1)

					{

						string @params = BracketUtil.GetTextInParentheses(line, paramOpeningParen, paramClosingParen);

						if (@params.Length > 0)

						{

							string[] parameters = ConvertUtil.SplitArguments(@params, ',', false);

							// Only the key-plus-one-value form is rewritten. Calls with other
							// argument counts are left as they are.
							if (parameters.Length == 2)

							{

								string key = parameters[0].Trim();

								string value = parameters[1].Trim();

								if (App.cSharpCode)

								{

									line = ConvertUtil.LeadingWhiteSpace(line) + "if (!" + variableName + ".ContainsKey(" + key + ")) " + variableName + ".Add(" + key + ", " + value + ");";

								}

								else if (App.VB6_Or_VB_NET)

								{

									line = ConvertUtil.LeadingWhiteSpace(line) + "If Not " + variableName + ".ContainsKey(" + key + ") Then " + variableName + ".Add(" + key + ", " + value + ")";

								}

							}

						}

					}

				}

			}

			// insert_or_assign becomes an indexer assignment, and the helper reports whether it
			// rewrote the line.
			if (MiscUtils.ConvertToIndexerAssignment(ref line, variableName, "insert_or_assign") == true)

			{

				return;

			}

			if (MiscUtils.ReplaceFunctionName(ref line, i, "emplace", "Add", 2) == true)

			{

				return;

			}

			if (App.VB6_Or_VB_NET)

			{

				// VB indexes with parentheses, so removing ".at" is enough. For example "x =
				// m.at(k)" becomes "x = m(k)". C# is handled by ModifyLineMapAt instead.
				if (i < line.Length && ConvertUtil.IsTextAt(line, i, ".at(", false, true, true))

				{

					line = line.Remove(i, ".at".Length);

					return;

				}

			}

			else if (App.cSharpCode && MiscUtils.ModifyLineMapAt(ref line, variableName, variableStart, "at") == true)

			{

				return;

			}

			// empty() has no Dictionary counterpart and becomes the comparison "Count == 0".
			// BracketIfArg receives both indices by reference because it may change the line
			// around them.
			if (MiscUtils.ReplaceFunctionNameIfMatchesParentheticalContent(ref line, i, "empty()", "Count == 0") == true)

			{

				Brackets.BracketIfArg(ref line, ref variableStart, ref i);

				return;

			}

			if (MiscUtils.ReplaceFunctionNameIfMatchesParentheticalContent(ref line, i, "clear()", "Clear()") == true)

			{

				return;

			}

			// size() becomes the Count property, which takes no parentheses.
			if (MiscUtils.ReplaceFunctionNameIfMatchesParentheticalContent(ref line, i, "size()", "Count") == true)

			{

				return;

			}

			// Removes a pair wrapper from the insert argument, so that m.insert(pair<K,V>(k, v))
			// ends up as m.Add(k, v). A constructed pair or Tuple and a make_pair or Tuple.Create
			// call are handled separately.
			if (i < line.Length && ConvertUtil.IsTextAt(line, i, ".insert(", false, true, true))

			{

				int paramOpeningParen = line.IndexOf('(', i);

				int paramClosingParen = BracketUtil.GetClosingParen(line, paramOpeningParen);

				if (paramClosingParen == -1)

				{

					return;

				}

				string @params = BracketUtil.GetTextInParentheses(line, paramOpeningParen, paramClosingParen);

				bool pairContainer;

				if (App.VB6_Or_VB_NET)

				{

					// The prefixes are checked in the syntax of the target language because a VB
					// line already spells template arguments as "(Of ...)". The Tuple prefixes
					// below cover lines where pair has already become System.Tuple.
					pairContainer = StringsHelper.StartsWith(@params, "pair(Of ") || StringsHelper.StartsWith(@params, "pair (Of ") || StringsHelper.StartsWith(@params, "std::pair(Of ") || StringsHelper.StartsWith(@params, "std::pair (Of ");

				}

				else

				{

					pairContainer = StringsHelper.StartsWith(@params, "pair<") || StringsHelper.StartsWith(@params, "pair <") || StringsHelper.StartsWith(@params, "std::pair<") || StringsHelper.StartsWith(@params, "std::pair <");

				}



				if (pairContainer == false)

				{

					if (App.VB6_Or_VB_NET)

					{

						pairContainer = StringsHelper.StartsWith(@params, "System.Tuple(Of ") || StringsHelper.StartsWith(@params, "System.Tuple (Of ") || StringsHelper.StartsWith(@params, "New System.Tuple(Of ") || StringsHelper.StartsWith(@params, "New System.Tuple (Of ");

					}

					else

					{

						pairContainer = StringsHelper.StartsWith(@params, "System.Tuple<") || StringsHelper.StartsWith(@params, "System.Tuple <") || StringsHelper.StartsWith(@params, "new System.Tuple<") || StringsHelper.StartsWith(@params, "new System.Tuple <");

					}

				}



				if (pairContainer == true)

				{

					// Finds the template argument list so that the constructor parentheses after
					// it can be located. In VB the list opens with "(Of " and closes with ')'. In
					// C# it is delimited by angle brackets.
					int templateOpenBracket, templateCloseBracket;
					if (App.VB6_Or_VB_NET)
					{
						templateOpenBracket = StringsHelper.FindText(line, "(Of ", paramOpeningParen + 1);
						templateCloseBracket = BracketUtil.GetClosingParen(line, templateOpenBracket);
					}
					else
					{
						templateOpenBracket = line.IndexOf('<', paramOpeningParen + 1);
						templateCloseBracket = BracketUtil.GetClosingAngleBracket(line, templateOpenBracket);
					}

					// Only a constructor call directly after the template list is rewritten, as in
					// pair<int,string>(1, s). Any other form of argument leaves the line
					// unchanged.
					if (templateCloseBracket > -1 && ConvertUtil.CharAt(line, templateCloseBracket + 1) == '(')

					{

						int constructorOpeningParen = line.IndexOf('(', templateCloseBracket);

						string arguments = BracketUtil.GetTextInParentheses(line, constructorOpeningParen);

						// Replaces the whole insert argument with the constructor's arguments, so
						// m.insert(pair<int,string>(1, s)) becomes m.insert(1, s). The next call
						// then renames insert to Add.
						line = StringsHelper.Replace(line, paramOpeningParen + 1, paramClosingParen - paramOpeningParen - 1, arguments);

						MiscUtils.ReplaceFunctionNameIfMatchesParentheticalContent(ref line, i, "insert", "Add");

						return;

					}

				}

				else if (StringsHelper.StartsWith(@params, "make_pair(") || StringsHelper.StartsWith(@params, "std::make_pair(") || StringsHelper.StartsWith(@params, "System.Tuple.Create("))

				{

					// The first '(' after the insert parenthesis belongs to make_pair or
					// Tuple.Create, and its contents become the new insert argument.
					int firstOpeningParen = line.IndexOf('(', paramOpeningParen + 1);

					string arguments = BracketUtil.GetTextInParentheses(line, firstOpeningParen);

					line = StringsHelper.Replace(line, paramOpeningParen + 1, paramClosingParen - paramOpeningParen - 1, arguments);

					MiscUtils.ReplaceFunctionNameIfMatchesParentheticalContent(ref line, i, "insert", "Add");

				}

				// Every insert line returns here, whether or not it was rewritten, so the begin()
				// checks further down never run for it.
				return;

			}

			else if (i < line.Length && ConvertUtil.IsTextAt(line, i, ".find(", false, true, true))

			{

				// find is rewritten only together with the use that follows it. The text from
				// variableStart through the end of that use is replaced.
				int paramOpeningParen = line.IndexOf('(', i);

				int paramClosingParen = BracketUtil.GetClosingParen(line, paramOpeningParen);

				if (paramClosingParen == -1)

				{

					return;

				}

				if (paramClosingParen + 1 < line.Length)

				{

					// ".Current.Value" is the enumerator form of dereferencing the found iterator,
					// so the whole expression becomes an indexer lookup.
					if (ConvertUtil.IsTextAt(line, paramClosingParen + 1, ".Current.Value", false, true, true))

					{

						string arg = BracketUtil.GetTextInParentheses(line, paramOpeningParen, paramClosingParen);

						// For "m.find(k).second", mapEnd is just past ".second", and the text from
						// variableStart up to mapEnd becomes "m[k]".
						int mapEnd = paramClosingParen + 1 + ".Current.Value".Length;

						line = StringsHelper.Replace(line, variableStart, mapEnd - variableStart, variableName + "[" + arg + "]");

					}

					else if (ConvertUtil.IsTextAt(line, paramClosingParen + 1, ".MoveNext()", false, true, true))

					{

						string arg = BracketUtil.GetTextInParentheses(line, paramOpeningParen, paramClosingParen);

						int mapEnd = paramClosingParen + 1 + ".MoveNext()".Length;

						line = StringsHelper.Replace(line, variableStart, mapEnd - variableStart, variableName + ".ContainsKey(" + arg + ")");

					}

					else if (ConvertUtil.IsTextAt(line, paramClosingParen + 1, ".second", false, true, true))

					{

						string arg = BracketUtil.GetTextInParentheses(line, paramOpeningParen, paramClosingParen);

						int mapEnd = paramClosingParen + 1 + ".second".Length;

						line = StringsHelper.Replace(line, variableStart, mapEnd - variableStart, variableName + "[" + arg + "]");

					}

					else if (ConvertUtil.IsTextAt(line, paramClosingParen + 1, "== " + variableName + ".end()", true, true, true) || ConvertUtil.IsTextAt(line, paramClosingParen + 1, "==" + variableName + ".end()", true, true, true) || App.VB6_Or_VB_NET && ConvertUtil.IsTextAt(line, paramClosingParen + 1, "Is " + variableName + ".end()", true, true, true))

					{

						// The comparison with end() means the key is missing. Three characters, "
						// ! ", are added before the variable name, so variableStart and i both
						// move forward by that length.
						string arg = BracketUtil.GetTextInParentheses(line, paramOpeningParen, paramClosingParen);

						// ".end()" is located by search because the spacing around the operator
						// can vary.
						int mapEnd = StringsHelper.FindText(line, ".end()", paramClosingParen) + ".end()".Length;

						line = StringsHelper.Replace(line, variableStart, mapEnd - variableStart, " ! " + variableName + ".ContainsKey(" + arg + ")");

						variableStart += " ! ".Length;

						i += " ! ".Length;

					}

					else if (ConvertUtil.IsTextAt(line, paramClosingParen + 1, "!= " + variableName + ".end()", true, true, true) || ConvertUtil.IsTextAt(line, paramClosingParen + 1, "!=" + variableName + ".end()", true, true, true) || App.VB6_Or_VB_NET && ConvertUtil.IsTextAt(line, paramClosingParen + 1, "IsNot " + variableName + ".end()", true, true, true))

					{

						string arg = BracketUtil.GetTextInParentheses(line, paramOpeningParen, paramClosingParen);

						int mapEnd = StringsHelper.FindText(line, ".end()", paramClosingParen) + ".end()".Length;

						line = StringsHelper.Replace(line, variableStart, mapEnd - variableStart, variableName + ".ContainsKey(" + arg + ")");

					}

				}

				return;

			}

			else if (i < line.Length && ConvertUtil.IsTextAt(line, i, ".erase(", false, true, true))

			{

				int paramOpeningParen = line.IndexOf('(', i);

				int paramClosingParen = BracketUtil.GetClosingParen(line, paramOpeningParen);

				if (paramClosingParen == -1)

				{

					return;

				}

				// handle iterator erase

				if (StringsHelper.StartsWith(BracketUtil.GetTextInParentheses(line, paramOpeningParen, paramClosingParen), variableName + ".find("))

				{

					// Handles m.erase(m.find(k)), which becomes m.Remove(k). The find parenthesis
					// is searched for after erase's own parenthesis. The call is only rewritten
					// when the next ')' after find's call is erase's closing parenthesis, meaning
					// find is the entire argument.
					int paramOpeningParen2 = line.IndexOf('(', paramOpeningParen + variableName.Length);

					int paramClosingParen2 = BracketUtil.GetClosingParen(line, paramOpeningParen2);

					if (paramClosingParen2 > -1 && line.IndexOf(')', paramClosingParen2 + 1) == paramClosingParen)

					{

						string key = BracketUtil.GetTextInParentheses(line, paramOpeningParen2, paramClosingParen2);

						line = StringsHelper.Replace(line, variableStart, paramClosingParen + 1 - variableStart, variableName + ".Remove(" + key + ")");

						return;

					}

				}

				else

				{

					// Any other erase argument, such as a key, only has the method name changed to
					// Remove.
					MiscUtils.ReplaceFunctionNameIfMatchesParentheticalContent(ref line, i, "erase", "Remove");

					return;

				}

			}

			// begin()/cbegin() become GetEnumerator(). ReplaceDeclaration then converts any member
			// access chained after the call as a Dictionary member.
			if (MiscUtils.ReplaceFunctionNameIfMatchesParentheticalContent(ref line, i, "begin()", "GetEnumerator()") == true)

			{

				ReplaceDeclaration(ref line, "System.Collections.Generic.Dictionary", ref variableStart, ref i);

				return;

			}

			else if (MiscUtils.ReplaceFunctionNameIfMatchesParentheticalContent(ref line, i, "cbegin()", "GetEnumerator()") == true)

			{

				ReplaceDeclaration(ref line, "System.Collections.Generic.Dictionary", ref variableStart, ref i);

				return;

			}

	}

	/// <summary>
	/// Works in two phases. First it fixes sbyte operands next to the string, which works on any
	/// following character. Then, when a dot follows the variable name, it converts the member call
	/// after the dot.
	/// </summary>
	public static void ModifyLineString(ref string line, string variableName, ref int variableStart, ref int i)

	{

		// In C#, adding an sbyte to a string appends the number rather than a character. So an
		// sbyte left operand of '+' is cast to char in C#, or wrapped in ChrW in VB.
		if (variableStart > 0 && ConvertUtil.CharAtIndex(line, variableStart - 1) == '+')

		{

			int lastPlus = line.LastIndexOf('+', variableStart - 1);

			string lhsStr = CodeUtil.GetExpressionBefore(line, lastPlus - 1, ExpressionOptions.None).Trim();

			if (lhsStr.Length > 0 && TypeUtil.GetTypeOfExpression(lhsStr) == VariableType.SByte)

			{

				int sbyteStart = StringsHelper.LastIndexOfText(line, lhsStr, lastPlus);

				if (App.VB6_Or_VB_NET)

				{

					line = StringsHelper.Replace(line, sbyteStart, lhsStr.Length, "ChrW(" + lhsStr + ")");

				}

				else if (App.cSharpCode)

				{

					line = StringsHelper.Replace(line, sbyteStart, lhsStr.Length, "(char)" + lhsStr);

				}

				// The wrapper is inserted before the variable, which moves it. The variable is
				// searched for again from its old start, and i is reset to just past the name.
				variableStart = ConvertUtil.IndexOfText(line, variableName, variableStart, true);

				i = variableStart + variableName.Length;

			}

		}

		if (i < line.Length)

		{

			char ch = ConvertUtil.CharAt(line, i);

			if (ch == '=')

			{

				int assignment = line.IndexOf('=', i);

				// A second '=' means this is an "==" comparison, not an assignment, so it is
				// skipped.
				if (assignment + 1 < line.Length && line[assignment + 1] != '=')

				{

					string rhsStr = line.Substring(assignment + 1).TrimStart().TrimEnd(';').TrimEnd();

					string rhsExpr = (CodeUtil.DereferenceString("*" + rhsStr, 0, ExpressionOptions.None)).Trim();

					// Only rewritten when the expression helper returns exactly the trimmed
					// right-hand text, meaning the whole right side is one sbyte expression.
					if (rhsStr.Length > 0 && rhsStr == rhsExpr && TypeUtil.GetTypeOfExpression(rhsExpr) == VariableType.SByte)

					{

						int rhsStart = StringsHelper.FindText(line, rhsExpr, assignment + 1);

						if (App.cSharpCode)

						{

							// C# has no implicit conversion from char to string, so the cast is
							// followed by ToString(). VB's ChrW yields a character that VB accepts
							// on its own.
							line = StringsHelper.Replace(line, rhsStart, rhsExpr.Length, "((char)" + rhsExpr + ").ToString()");

						}

						else if (App.VB6_Or_VB_NET)

						{

							line = StringsHelper.Replace(line, rhsStart, rhsExpr.Length, "ChrW(" + rhsExpr + ")");

						}

					}

				}

			}

			else if (ch == '+')

			{

				// For concatenation on the right, s + x, an sbyte x is converted to a character in
				// the same way.
				int concatenation = line.IndexOf('+', i);

				string rhsExpr = CodeUtil.DereferenceString(line, concatenation + 1, ExpressionOptions.None).Trim();

				if (rhsExpr.Length > 0 && TypeUtil.GetTypeOfExpression(rhsExpr) == VariableType.SByte)

				{

					int rhsStart = StringsHelper.FindText(line, rhsExpr, concatenation);

					if (App.VB6_Or_VB_NET)

					{

						line = StringsHelper.Replace(line, rhsStart, rhsExpr.Length, "ChrW(" + rhsExpr + ")");

					}

					else if (App.cSharpCode)

					{

						line = StringsHelper.Replace(line, rhsStart, rhsExpr.Length, "(char)" + rhsExpr);

					}

				}

			}

		}

		if (i >= line.Length)

		{

			return;

		}



		// All the member rewrites below need a '.' directly after the variable name. funcName is
		// the identifier after that dot.
		if (line[i] != '.')

		{

			return;

		}



		int dotPos = i + 1;

		string funcName = modVb6.NextNameTerm(line, dotPos);



		if (funcName.Length == 0)

		{

			return;

		}



		// Recognises the whole-string case-conversion idiom by comparing the entire statement with
		// its whitespace and std:: prefixes removed. Example: "std::transform(s.begin(), s.end(),
		// s.begin(), std::tolower);" compacts to the tested form and becomes "s = s.ToLower();" in
		// C#.
		if (line.Contains("transform"))

		{

			string compactLine = StringsHelper.RemoveWhiteSpace(line).TrimEnd(';').Replace("std::transform", "transform").Replace("std::tolower", "tolower").Replace("std::toupper", "toupper");



			string compactVariableName = StringsHelper.RemoveWhiteSpace(variableName);



			if (compactLine == "transform(" + compactVariableName + ".begin()," + compactVariableName + ".end()," + compactVariableName + ".begin(),tolower)" || compactLine == "transform(" + compactVariableName + ".cbegin()," + compactVariableName + ".cend()," + compactVariableName + ".cbegin(),tolower)")

			{

				line = ConvertUtil.LeadingWhiteSpace(line) + variableName + " = " + variableName + ".ToLower()";

				if (App.cSharpCode)

				{

					line += ";";

				}

				return;

			}

			else if (compactLine == "transform(" + compactVariableName + ".begin()," + compactVariableName + ".end()," + compactVariableName + ".begin(),toupper)" || compactLine == "transform(" + compactVariableName + ".cbegin()," + compactVariableName + ".cend()," + compactVariableName + ".cbegin(),toupper)")

			{

				line = ConvertUtil.LeadingWhiteSpace(line) + variableName + " = " + variableName + ".ToUpper()";

				if (App.cSharpCode)

				{

					line += ";";

				}

				return;

			}

		}



		switch (funcName)

		{

			// A .NET string is used directly where c_str() would be, so the text from the dot
			// through the first ')' after it is deleted.
			case "c_str":

				{

					if (ConvertUtil.IsTextAt(line, i, ".c_str()", false, true, true))

					{

						int closingParen = line.IndexOf(')', i);

						line = line.Remove(i, 1 + closingParen - i);

					}

					break;

				}

			case "clear":

				{

					if (ConvertUtil.IsTextAt(line, i, ".clear()", false, true, true))

					{

						// clear() becomes an assignment of the empty string literal, for example s
						// = "".
						line = StringsHelper.Replace(line, i, ".clear()".Length, " = \"\"");

					}

					break;

				}

			case "compare":

				{

					ModifyStringCompare(ref line, dotPos, variableName, ref variableStart, ref i);

					break;

				}

			case "empty":

				{

					ModifyStringEmpty(ref line, dotPos, variableName, ref variableStart, ref i);

					break;

				}

			case "erase":

				{

					// .NET strings cannot be changed in place, so erase must become an assignment.
					// This is only allowed when the call is the whole statement or is already the
					// right side of an assignment to the same variable. Otherwise a conversion
					// problem is reported.
					if (variableStart == 0 || line.Substring(0, variableStart).Trim().Length == 0 || line.Substring(0, variableStart).Trim() == variableName + " =" || line.Substring(0, variableStart).Trim() == CodeUtil.FixVbIdentifier(modVb6.NameTermAt(variableName, 0)) + " =")

					{

						int paramOpeningParen = line.IndexOf('(', i);

						int paramClosingParen = BracketUtil.GetClosingParen(line, paramOpeningParen);



						if (StringsHelper.ContainsChar(variableName, ')'))

						{

							break;

						}



						// Only a call that ends the statement is converted. A call used as a value
						// inside a larger expression is reported instead.
						if (CodeUtil.IsEndOfStatement(line, paramClosingParen + 1))

						{

							if (variableStart == 0 || line.Substring(0, variableStart).Trim().Length == 0)

							{

								// Adds the missing assignment. "s.erase(0, 2);" becomes "s =
								// s.erase(0, 2);" and then "s = s.Remove(0, 2);". The search for
								// the variable starts past its first occurrence so that it finds
								// the call, not the new assignment target.
								line = ConvertUtil.LeadingWhiteSpace(line) + variableName + " = " + line.TrimStart();

								variableStart = ConvertUtil.IndexOfText(line, variableName, variableStart + variableName.Length, true);

								i = variableStart + variableName.Length;

							}

							MiscUtils.ReplaceFunctionName(ref line, i, funcName, "Remove", 2);

							// Any member access chained after the call is converted as a
							// System.String member.
							ReplaceDeclaration(ref line, "System.String", ref variableStart, ref i);

							return;

						}

						else

						{

							Scanner.Report_Conversion_Problem(ConversionProblemsEnum.NoEquivalentToStandardStringEraseIfUsedAsRValue);

							return;

						}

					}

					else

					{

						Scanner.Report_Conversion_Problem(ConversionProblemsEnum.NoEquivalentToStandardStringEraseIfUsedAsRValue);

						return;

					}

				}

			case "find":

				{

					// find becomes IndexOf. The helper is called once with 1 and once with 2 as
					// its last argument.
					MiscUtils.ReplaceFunctionName(ref line, i, funcName, "IndexOf", 1);

					MiscUtils.ReplaceFunctionName(ref line, i, funcName, "IndexOf", 2);

					break;

				}

			case "find_first_of":

				{

					ReplaceIndexOfAnyOrLastIndexOfAny(ref line, dotPos, "find_first_of", "IndexOfAny");

					break;

				}

			case "find_last_of":

				{

					ReplaceIndexOfAnyOrLastIndexOfAny(ref line, dotPos, "find_last_of", "LastIndexOfAny");

					break;

				}

			case "insert":

				{

					if (variableStart == 0 || line.Substring(0, variableStart).Trim().Length == 0 || line.Substring(0, variableStart).Trim() == variableName + " =" || line.Substring(0, variableStart).Trim() == CodeUtil.FixVbIdentifier(modVb6.NameTermAt(variableName, 0)) + " =")

					{

						int paramOpeningParen = line.IndexOf('(', i);

						int paramClosingParen = BracketUtil.GetClosingParen(line, paramOpeningParen);

						if (CodeUtil.IsEndOfStatement(line, paramClosingParen + 1))

						{

							// The assignment prefix is only added when the variable is a plain
							// identifier. For example "s.insert(0, t);" becomes "s = s.Insert(0,
							// t);".
							if (modVb6.IsIdentifier(variableName))

							{

								if (variableStart == 0 || line.Substring(0, variableStart).Trim().Length == 0)

								{

									line = ConvertUtil.LeadingWhiteSpace(line) + variableName + " = " + line.TrimStart();

									variableStart = ConvertUtil.IndexOfText(line, variableName, variableStart + variableName.Length, true);

									i = variableStart + variableName.Length;

								}

							}

							MiscUtils.ReplaceFunctionName(ref line, i, funcName, "Insert", 2);

							ReplaceDeclaration(ref line, "System.String", ref variableStart, ref i);

							return;

						}

						else

						{

							Scanner.Report_Conversion_Problem(ConversionProblemsEnum.NoEquivalentToStandardStringInsertIfUsedAsRValue);

							return;

						}

					}

					else

					{

						Scanner.Report_Conversion_Problem(ConversionProblemsEnum.NoEquivalentToStandardStringInsertIfUsedAsRValue);

						return;

					}

				}

			case "length":

			case "size":

				{

					MiscUtils.ReplaceFunctionNameIfMatchesParentheticalContent(ref line, i, funcName + "()", "Length");

					break;

				}

			// The three-argument replace(pos, count, text) has no single .NET equivalent, so it
			// becomes a Remove followed by an Insert. Both the assignment prefix and
			// ReplaceDeclaration can shift text, so the parentheses are located again after each
			// of them.
			case "replace":

				{

					if (variableStart == 0 || line.Substring(0, variableStart).Trim().Length == 0 || line.Substring(0, variableStart).Trim() == variableName + " =" || line.Substring(0, variableStart).Trim() == CodeUtil.FixVbIdentifier(modVb6.NameTermAt(variableName, 0)) + " =")

					{

						int paramOpeningParen = line.IndexOf('(', i);

						int paramClosingParen = BracketUtil.GetClosingParen(line, paramOpeningParen);

						if (CodeUtil.IsEndOfStatement(line, paramClosingParen + 1))

						{

							if (modVb6.IsIdentifier(variableName))

							{

								if (variableStart == 0 || line.Substring(0, variableStart).Trim().Length == 0)

								{

									line = ConvertUtil.LeadingWhiteSpace(line) + variableName + " = " + line.TrimStart();

									variableStart = ConvertUtil.IndexOfText(line, variableName, variableStart + variableName.Length, true);

									i = variableStart + variableName.Length;

									paramOpeningParen = line.IndexOf('(', i);

									paramClosingParen = BracketUtil.GetClosingParen(line, paramOpeningParen);

								}

							}

							string @params = BracketUtil.GetTextInParentheses(line, paramOpeningParen, paramClosingParen);

							if (@params.Length <= 0)

							{

								break;

							}

							string[] parameters = ConvertUtil.SplitArguments(@params, ',', false);

							if (parameters.Length != 3)

							{

								break;

							}

							ReplaceDeclaration(ref line, "System.String", ref variableStart, ref i);

							paramOpeningParen = line.IndexOf('(', i);

							paramClosingParen = BracketUtil.GetClosingParen(line, paramOpeningParen);

							string start = parameters[0].Trim();

							string count1 = parameters[1].Trim();

							string replacement = parameters[2].Trim();

							// "s.replace(2, 3, t);" ends as "s = s.Remove(2, 3).Insert(2, t);".
							// The start expression appears twice in the result.
							line = StringsHelper.Replace(line, variableStart, paramClosingParen + 1 - variableStart, variableName + ".Remove(" + start + ", " + count1 + ").Insert(" + start + ", " + replacement + ")");

							return;

						}

						else

						{

							Scanner.Report_Conversion_Problem(ConversionProblemsEnum.NoEquivalentToStandardStringReplaceIfUsedAsRValue);

							return;

						}

					}

					else

					{

						Scanner.Report_Conversion_Problem(ConversionProblemsEnum.NoEquivalentToStandardStringReplaceIfUsedAsRValue);

						return;

					}

				}

			case "rfind":

				{

					MiscUtils.ReplaceFunctionName(ref line, i, funcName, "LastIndexOf", 1);

					MiscUtils.ReplaceFunctionName(ref line, i, funcName, "LastIndexOf", 2);

					break;

				}

			case "substr":

				{

					// substr becomes Substring. ReplaceDeclaration then converts a chained member
					// access, such as a following length(), as a System.String member.
					MiscUtils.ReplaceFunctionName(ref line, i, funcName, "Substring", 1);

					MiscUtils.ReplaceFunctionName(ref line, i, funcName, "Substring", 2);

					ReplaceDeclaration(ref line, "System.String", ref variableStart, ref i);

					break;

				}

			case "begin":

				{

					MiscUtils.ReplaceFunctionName(ref line, i, funcName, "GetEnumerator", 0);

					break;

				}

			case "end":

				{

					// end() is left unchanged here.
					break;

				}

			case "starts_with":

				{

					MiscUtils.ReplaceFunctionName(ref line, i, funcName, "StartsWith", 1);

					break;

				}

			case "ends_with":

				{

					MiscUtils.ReplaceFunctionName(ref line, i, funcName, "EndsWith", 1);

					break;

				}

			case "contains":

				{

					MiscUtils.ReplaceFunctionName(ref line, i, funcName, "Contains", 1);

					break;

				}

			case "at":

				{

					// at(n) is rewritten only when it has exactly one argument. VB gets s.Chars(n)
					// and C# gets s[n].
					if (ConvertUtil.CharAt(line, dotPos + "at".Length) != '(')

					{

						break;

					}

					int paramOpeningParen = line.IndexOf('(', dotPos);

					int paramClosingParen = BracketUtil.GetClosingParen(line, paramOpeningParen);

					if (paramClosingParen <= -1)

					{

						break;

					}

					string @params = BracketUtil.GetTextInParentheses(line, paramOpeningParen, paramClosingParen);

					if (@params.Length <= 0 || ConvertUtil.SplitArguments(@params, ',', false).Length != 1)

					{

						break;

					}

					if (App.VB6_Or_VB_NET)

					{

						line = StringsHelper.Replace(line, dotPos, "at".Length, "Chars");

					}

					else

					{

						// The two parentheses are replaced first because that does not change the
						// line length. ".at" is removed last because removing it shifts every
						// later index. Example: "c = s.at(k)" becomes "c = s[k]".
						line = StringsHelper.ReplaceCharAt(line, paramClosingParen, ']');

						line = StringsHelper.ReplaceCharAt(line, paramOpeningParen, '[');

						line = line.Remove(dotPos - 1, 1 + "at".Length);

					}

					break;

				}

		}

	}



	/// <summary>
	/// Replaces "s.empty()" with "s.Length == 0", but only when the parentheses are empty. The
	/// replacement begins with the variable name, so the search from the old start finds the
	/// variable at the same place.
	/// </summary>
	private static void ModifyStringEmpty(ref string line, int dotPos, string variableName, ref int variableStart, ref int i)

	{

		if (ConvertUtil.CharAt(line, dotPos + "empty".Length) == '(')

		{

			int paramOpeningParen = line.IndexOf('(', dotPos);

			int paramClosingParen = BracketUtil.GetClosingParen(line, paramOpeningParen);

			if (paramClosingParen == -1)

			{

				return;

			}

			if (BracketUtil.GetTextInParentheses(line, paramOpeningParen, paramClosingParen).Length == 0)

			{

				string replacement = variableName + ".Length == 0";

				line = StringsHelper.Replace(line, variableStart, 1 + paramClosingParen - variableStart, replacement);

				variableStart = ConvertUtil.IndexOfText(line, variableName, variableStart, true);

				i = variableStart + variableName.Length;

			}

		}

	}



	/// <summary>
	/// Treats the result of the call after i as a value of typeName, so that member access chained
	/// after it is converted by that type's rules. When the call ends the line or is followed by
	/// ';' or ')', nothing is chained and the line is left alone.
	/// </summary>
	private static void ReplaceDeclaration(ref string line, string typeName, ref int variableStart, ref int i)

	{

		int paramOpeningParen = line.IndexOf('(', i);

		if (paramOpeningParen > -1)

		{

			int paramClosingParen = BracketUtil.GetClosingParen(line, paramOpeningParen);

			if (paramClosingParen > -1)

			{

				int afterParen = paramClosingParen + 1;

				if (afterParen == line.Length || line[afterParen] == ';' || line[afterParen] == ')')

				{

					return;

				}

				int previousVariableStart = variableStart;

				// afterParen marks where the chained access begins. Any shift that
				// ProcessMemberAccess applies to variableStart is added to i as well, so both
				// indices stay in step.
				VariableDeclaration.ProcessMemberAccess(new VariableDeclaration(typeName, "", "", false, false, TypeKind.ClassicUserDefinedType, false, new TemplateArgumentList(), false), ref line, false, ref variableStart, ref afterParen, true, false);

				i += variableStart - previousVariableStart;

			}

		}

	}



	/// <summary>
	/// Maps the std::string::compare overloads onto String.CompareOrdinal and String.Compare with
	/// ordinal comparison, choosing by argument count. The one-argument form compares whole
	/// strings. The longer forms compare a substring of the variable with part of the other string.
	/// </summary>
	private static void ModifyStringCompare(ref string line, int dotPos, string variableName, ref int variableStart, ref int i)

	{

		if (ConvertUtil.CharAt(line, dotPos + "compare".Length) != '(')

		{

			return;

		}



		int paramOpeningParen = line.IndexOf('(', dotPos);

		int paramClosingParen = BracketUtil.GetClosingParen(line, paramOpeningParen);

		if (paramClosingParen == -1)

		{

			return;

		}



		string @params = BracketUtil.GetTextInParentheses(line, paramOpeningParen, paramClosingParen);

		if (@params.Length == 0)

		{

			return;

		}



		string[] parameters = ConvertUtil.SplitArguments(@params, ',', false);



		// These stay empty for the one-argument form. Otherwise they are read as position, length
		// and other string, in the C++ argument order.
		string position = "";

		string length = "";

		string otherString = "";



		if (parameters.Length > 1)

		{

			position = parameters[0].Trim();

			length = parameters[1].Trim();

			otherString = parameters[2].Trim();

		}



		// The string type name comes from the type mapper, so the generated call uses the target
		// language's spelling.
		string stringTypeName = TypeUtil.GetTypeAsString(VariableType.String);

		string code;

		//For string::compare, refer to http://www.cplusplus.com/reference/std/string/string/compare/

		bool replaced = false;

		switch (parameters.Length)

		{

			case 1:

				{

					code = stringTypeName + ".CompareOrdinal(" + variableName + ", " + parameters[0].Trim() + ")";

					line = StringsHelper.Replace(line, variableStart, 1 + paramClosingParen - variableStart, code);

					replaced = true;

					break;

				}

			case 3:

				{

					string otherPosition = "0";

					// Three arguments (pos, len, str) compare from the start of the other string.
					// For example, s.compare(1, 3, t) becomes Compare(s, 1, t, 0, 3,
					// System.StringComparison.Ordinal).
					code = stringTypeName + ".Compare(" + variableName + ", " + position + ", " + otherString + ", " + otherPosition + ", " + length + ", System.StringComparison.Ordinal)";



					line = StringsHelper.Replace(line, variableStart, 1 + paramClosingParen - variableStart, code);

					replaced = true;

					break;

				}

			case 4:

				{

					string otherPosition = "0";

					string otherLength = parameters[3].Trim();

					// .NET Compare takes a single length for both strings. When the two length
					// texts match, one is used. Otherwise System.Math.Min of the two is emitted.
					// The comparison is of the text, so "n" and "n " after trimming count as
					// equal.
					if (length == otherLength)

					{

						code = stringTypeName + ".Compare(" + variableName + ", " + position + ", " + otherString + ", " + otherPosition + ", " + length + ", System.StringComparison.Ordinal)";

					}

					else

					{

						code = stringTypeName + ".Compare(" + variableName + ", " + position + ", " + otherString + ", " + otherPosition + ", System.Math.Min(" + length + ", " + otherLength + "), System.StringComparison.Ordinal)";

					}



					line = StringsHelper.Replace(line, variableStart, 1 + paramClosingParen - variableStart, code);

					replaced = true;

					break;

				}

			case 5:

				{

					// The five-argument form also supplies the starting position in the other
					// string.
					string otherPosition = parameters[3].Trim();

					string otherLength = parameters[4].Trim();

					if (length == otherLength)

					{

						code = stringTypeName + ".Compare(" + variableName + ", " + position + ", " + otherString + ", " + otherPosition + ", " + length + ", System.StringComparison.Ordinal)";

					}

					else

					{

						code = stringTypeName + ".Compare(" + variableName + ", " + position + ", " + otherString + ", " + otherPosition + ", System.Math.Min(" + length + ", " + otherLength + "), System.StringComparison.Ordinal)";

					}



					line = StringsHelper.Replace(line, variableStart, 1 + paramClosingParen - variableStart, code);

					replaced = true;

					break;

				}

		}



		if (replaced == true)

		{

			// The rewritten code now starts with the type name, so the variable is searched for
			// from its old start, and i is set just past it.
			variableStart = ConvertUtil.IndexOfText(line, variableName, variableStart, true);

			i = variableStart + variableName.Length;

		}

	}

}
