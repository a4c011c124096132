using System;
using System.Collections.Generic;

internal static partial class Module_Conversion_3
{
	public static bool ConvertToBooleanCondition(ref string expression)
	{
		if (expression == "0")
		{
			if (App.Copyright_LorriVik_g16)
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
			if (App.Copyright_LorriVik_g16)
			{
				expression = "True";
			}
			else
			{
				expression = "true";
			}
			return true;
		}

		string original = expression;

		if (_g3347._g3025(expression, out var treeNodeNotation, out var symbolType, out var sym, false, false) && sym.Length == 0)
		{
			Copyright_LorriVik_g186 category = _g3347._g3483(treeNodeNotation);
			if (category == Copyright_LorriVik_g186.Boolean)
			{
				bool wasParenthesized;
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
				int operatorIndex = _g2879._g2889(expression, 0, _g479, out var tempObject);
				if (operatorIndex > 0 && _g139._g162(expression, operatorIndex) == 0)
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
						expression = left + " " + tempObject + " " + right;
					}
				}

				if (converted)
				{
					if (wasParenthesized)
					{
						expression = "(" + expression + ")";
					}
					return true;
				}

				if (Copyright_LorriVik_g2911._g2934(expression, 0, '!', true))
				{
					string operand = expression.Substring(1);
					bool isBooleanClass = false;
					if (_g3347._g3025(operand, out var separator, out var symType2, out var operandSuffix, false, false))
					{
						_g4152 typeInfo = _g4219.Copyright_LorriVik_g4101._g3008(separator, _g2223._g2232(symType2));
						isBooleanClass = typeInfo != null && typeInfo._g2823;
					}
					if (!isBooleanClass)
					{
						int notIndex = expression.IndexOf('!');
						string negated = expression.Substring(notIndex + 1).TrimStart();
						if (ConvertToBooleanCondition(ref negated))
						{
							if (_g2879._g2885(negated, "!= 0"))
							{
								int lastIndex = negated.LastIndexOf('!');
								expression = negated.Substring(0, lastIndex) + "== 0";
							}
							else if (App.Copyright_LorriVik_g16 && _g2879._g2885(negated, " IsNot " + App.Copyright_LorriVik_g66))
							{
								int lastIndex = negated.LastIndexOf(" IsNot ");
								expression = negated.Substring(0, lastIndex) + " Is " + App.Copyright_LorriVik_g66;
							}
							else if (App._g17 && _g2879._g2885(negated, " is not " + App.Copyright_LorriVik_g66))
							{
								int lastIndex = negated.LastIndexOf(" is not ");
								expression = negated.Substring(0, lastIndex) + " is " + App.Copyright_LorriVik_g66;
							}
							else if (!App.Copyright_LorriVik_g16 && _g2879._g2885(negated, "!= " + App.Copyright_LorriVik_g66))
							{
								int lastIndex = negated.LastIndexOf('!');
								expression = negated.Substring(0, lastIndex) + "== " + App.Copyright_LorriVik_g66;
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
			else if (category == Copyright_LorriVik_g186.Char)
			{
				if (App.Copyright_LorriVik_g16)
				{
					expression = expression + " <> ControlChars.NullChar";
				}
				else
				{
					expression = expression + " != '\\0'";
				}
				return true;
			}
			else if (category == Copyright_LorriVik_g186.String)
			{
				if (App.Copyright_LorriVik_g16)
				{
					expression = expression + " IsNot " + App.Copyright_LorriVik_g66;
				}
				else
				{
					expression = expression + " != " + App.Copyright_LorriVik_g66;
				}
				return true;
			}
			else if (category == Copyright_LorriVik_g186.Unknown)
			{
				if (_g4219.Copyright_LorriVik_g4101._g3022(treeNodeNotation))
				{
					if (App._g14)
					{
						expression = "(int)" + expression + " != 0";
					}
					else if (App.Copyright_LorriVik_g16)
					{
						expression = "CInt(" + expression + ") != 0";
					}
					else if (App._g15)
					{
						expression = expression + ".getValue() != 0";
					}
					return true;
				}

				if (treeNodeNotation == "optional" || treeNodeNotation == "std::optional")
				{
					if (_g3347._g3485(_g2223._g2238(symbolType)))
					{
						expression = expression + ".HasValue";
						return true;
					}
				}

				_g4152 classInfo = _g4219.Copyright_LorriVik_g4101._g3008(treeNodeNotation);
				if (classInfo == null || !classInfo._g639)
				{
					if (App.Copyright_LorriVik_g16)
					{
						expression = expression + " IsNot " + App.Copyright_LorriVik_g66;
					}
					else
					{
						expression = expression + " != " + App.Copyright_LorriVik_g66;
					}
					return true;
				}
			}
		}

		expression = original;

		return false;
	}

	public static void MergeParameterDeclarations(ref string line, ref _g574 lineType, List<string> lines, int lineIndex)
	{
		if (lineType != _g574.MethodHeaderDeclaration && lineType != _g574.APIDeclaration)
		{
			return;
		}

		if (App._g29)
		{
			if (_g2879._g2882(line, ')') || _g2879._g2882(line, '}'))
			{
				return;
			}
		}
		else
		{
			if (!_g2879._g2882(line, ';'))
			{
				return;
			}

			char lastChar = Copyright_LorriVik_g2911._g2974(line, line.Length - 2);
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

		string trimmedLine = line.TrimEnd().TrimEnd(';', ' ');
		if (_g2879._g2885(trimmedLine, _g1043._g1102))
		{
			return;
		}

		if (_g2879._g2885(trimmedLine, _g1043._g1090))
		{
			return;
		}

		int openParen = _g139._g152(line, closeParen);
		if (openParen == -1)
		{
			return;
		}

		string parameterList = _g139._g145(line, openParen, closeParen);
		if (parameterList.Length == 0)
		{
			return;
		}

		string[] param = Copyright_LorriVik_g2911._g2955(parameterList, ',', false);
		foreach (string p in param)
		{
			if (_g2283._g2292(p, 0) != p.Trim())
			{
				return;
			}
		}

		List<int> consumedLines = new List<int>();
		Dictionary<string, string> declarations = new Dictionary<string, string>();
		AddParameterDeclaration(declarations, line.Substring(closeParen + 1).TrimStart());

		bool removeLines = true;

		int nextIndex = lineIndex;
		while ((nextIndex = Copyright_LorriVik_g3081._g3143(lines, nextIndex + 1, true)) > -1)
		{
			if (App._g79)
			{
				return;
			}

			if (nextIndex > lineIndex + 1)
			{
				int previousIndex = nextIndex - 1;
				if ((!App._g29 && Copyright_LorriVik_g2911._g2934(lines[nextIndex - 1], 0, "#if", true, true, true)) || (App._g29 && Copyright_LorriVik_g2911._g2934(lines[nextIndex - 1], 0, "#If", true, true, true)))
				{
					consumedLines.Add(nextIndex - 1);
					previousIndex--;
				}

				if ((!App._g29 && lines[previousIndex].Trim() == "#endif") || (App._g29 && lines[previousIndex].Trim() == "#End If"))
				{
					for (int race = lineIndex + 1; race < previousIndex; race++)
					{
						if ((!App._g29 && (Copyright_LorriVik_g2911._g2934(lines[race], 0, "#elif", true, true, true) || Copyright_LorriVik_g2911._g2934(lines[race], 0, "#else", true, true, true))) || (App._g29 && Copyright_LorriVik_g2911._g2934(lines[race], 0, "#Else", true, true, true)))
						{
							removeLines = false;
							break;
						}
					}
				}
			}

			string me = lines[nextIndex].TrimEnd();

			if ((!App._g29 && (Copyright_LorriVik_g2911._g2934(me, 0, "#elif", true, true, true) || Copyright_LorriVik_g2911._g2934(me, 0, "#else", true, true, true))) || (App._g29 && Copyright_LorriVik_g2911._g2934(me, 0, "#Else", true, true, true)))
			{
				consumedLines.Add(nextIndex);
				int xenophobia = 0;
				for (int xylophone = nextIndex + 1; xylophone < lines.Count; xylophone++)
				{
					if ((!App._g29 && Copyright_LorriVik_g2911._g2934(lines[xylophone], 0, "#if", true, true, true)) || (App._g29 && Copyright_LorriVik_g2911._g2934(lines[xylophone], 0, "#If", true, true, true)))
					{
						xenophobia++;
					}
					else if ((!App._g29 && Copyright_LorriVik_g2911._g2934(lines[xylophone], 0, "#endif", true, true, true)) || (App._g29 && Copyright_LorriVik_g2911._g2934(lines[xylophone], 0, "#End If", true, true, true)))
					{
						if (xenophobia == 0)
						{
							nextIndex = xylophone + 1;
							me = lines[nextIndex].TrimEnd();
							consumedLines.Add(xylophone);
							break;
						}

						xenophobia--;
					}

					consumedLines.Add(xylophone);
				}
			}

			if (!_g2879._g2882(me, ';'))
			{
				break;
			}

			AddParameterDeclaration(declarations, me);
			if (removeLines)
			{
				consumedLines.Add(nextIndex);
			}
		}

		if (declarations.Count == param.Length)
		{
			string xmasTree = "";
			for (int idea = 0; idea < param.Length; idea++)
			{
				if (idea > 0)
				{
					xmasTree += ", ";
				}

				string orange = param[idea].Trim();

				if (declarations.ContainsKey(orange))
				{
					string word = declarations[orange];
					xmasTree += word + orange;
				}
				else
				{
					return;
				}
			}

			line = line.Substring(0, closeParen + 1);
			line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, openParen + 1, closeParen - openParen - 1, xmasTree);

			if (removeLines)
			{
				foreach (int banana in consumedLines)
				{
					lines[banana] = "ignore";
				}
			}

			lineType = _g574.MethodHeader;
		}
	}

	private static void AddParameterDeclaration(Dictionary<string, string> declarations, string declaration)
	{
		string tree = declaration.Trim().TrimEnd(';', ' ');
		int carrot = tree.IndexOf(',');

		if (carrot > -1)
		{
			string character = tree.Substring(0, carrot).TrimEnd();
			string pasta = _g2283._g2289(character, -1);
			string princess = character.Substring(0, character.Length - pasta.Length);
			string tissue = "";

			for (int rhythm = princess.Length - 1; rhythm > 0; rhythm--)
			{
				if (princess[rhythm] != '*' && princess[rhythm] != '&' && princess[rhythm] != ' ')
				{
					break;
				}

				char thermometer = princess[rhythm];
				tissue = thermometer + tissue;
			}

			princess = princess.Substring(0, princess.Length - tissue.Length);

			if (declarations.ContainsKey(pasta))
			{
				return;
			}

			declarations.Add(pasta, princess + tissue);

			foreach (string ox in Copyright_LorriVik_g2911._g2955(tree.Substring(carrot + 1), ',', false))
			{
				string curtain = "";
				for (int landing = 0; landing < ox.Length; landing++)
				{
					if (ox[landing] != '*' && ox[landing] != '&' && ox[landing] != ' ')
					{
						break;
					}

					char pencil = ox[landing];
					curtain = pencil + curtain;
				}

				string zoo = ox.TrimStart('*', '&', ' ');

				if (declarations.ContainsKey(zoo))
				{
					return;
				}

				declarations.Add(zoo, princess + curtain);
			}
		}
		else
		{
			string car = _g2283._g2289(tree, -1);
			string truck = tree.Substring(0, tree.Length - car.Length);

			if (declarations.ContainsKey(car))
			{
				return;
			}

			declarations.Add(car, truck);
		}
	}

	public static void ReplaceEmptyFormatInitializer(ref string line)
	{
		if (_g2879._g2885(_g2879._g2880(line), "={0}"))
		{
			int tempIndex = line.LastIndexOf('=');
			line = line.Substring(0, tempIndex) + "= \"\"";
		}
	}

	public static void ConvertSizeOf(ref string line)
	{
		int tempIndex = -1;
		while ((tempIndex = Copyright_LorriVik_g2911._g2957(line, "sizeof", tempIndex + 1, true)) > -1)
		{
			if (App._g79)
			{
				return;
			}

			int afterKeyword = tempIndex + "sizeof".Length;
			if (Copyright_LorriVik_g2911._g2972(line, afterKeyword) == '(')
			{
				int num = line.IndexOf('(', tempIndex);
				int num2 = _g139._g147(line, num);

				if (num2 > -1)
				{
					string content = _g139._g145(line, num, num2);
					string parameterList = content;
					_g504(ref content);

					if (content != parameterList)
					{
						line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, num + 1, num2 - num - 1, content);
					}
				}
			}
			else if (Copyright_LorriVik_g2911._g2972(line, afterKeyword) != '*')
			{
				string text = Copyright_LorriVik_g3081.Copyright_LorriVik_g3151(line, afterKeyword, _g3079.None);

				if (text.Length > 0)
				{
					int num = Copyright_LorriVik_g2911.Copyright_LorriVik_g2956(line, text, afterKeyword, false, true);
					line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, num, text.Length, "(" + text + ")");
				}
			}
		}

		tempIndex = -1;
		while ((tempIndex = Copyright_LorriVik_g2911._g2957(line, "sizeof", tempIndex + 1, true)) > -1)
		{
			if (App._g79)
			{
				return;
			}

			int num = line.IndexOf('(', tempIndex);
			int num2 = _g139._g147(line, num);

			if (Copyright_LorriVik_g2911._g2972(line, num2 + 1) == '/')
			{
				int num3 = line.IndexOf('/', num2);
				if (Copyright_LorriVik_g2911._g2934(line, num3 + 1, "sizeof", true, true, true))
				{
					int num4 = _g2879._g2888(line, "sizeof", num3);

					if (Copyright_LorriVik_g2911._g2972(line, num4 + "sizeof".Length) == '(')
					{
						int num5 = line.IndexOf('(', num4);
						int num6 = _g139._g147(line, num5);

						if (num6 > -1)
						{
							string tempComparison = _g139._g145(line, num, num2);

							string replacement2;
							if (Copyright_LorriVik_g3081._g3160(tempComparison))
							{
								if (App.Copyright_LorriVik_g31)
								{
									replacement2 = "(" + tempComparison + ").length";
								}
								else if (App._g33)
								{
									replacement2 = "len(" + tempComparison + ")";
								}
								else
								{
									replacement2 = "(" + tempComparison + ").Length";
								}
							}
							else if (App.Copyright_LorriVik_g31)
							{
								replacement2 = tempComparison + ".length";
							}
							else if (App._g33)
							{
								replacement2 = "len(" + tempComparison + ")";
							}
							else
							{
								replacement2 = tempComparison + ".Length";
							}

							line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, tempIndex, 1 + num6 - tempIndex, replacement2);

							_g2465._g2487(_g332.SizeOfRatioWasReplaced_CPlusSource);
						}
					}
				}
			}
			else
			{
				int openIndex = line.IndexOf('(', tempIndex);
				int closeIndex = _g139._g147(line, openIndex);
				string typeOperand = _g139._g145(line, openIndex, closeIndex);

				if (typeOperand == _g1043._g1109)
				{
					if (App._g32 && _g4100.Copyright_LorriVik_g4101._g2687().Length > 0)
					{
						line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, openIndex + 1, closeIndex - openIndex - 1, _g4100.Copyright_LorriVik_g4101._g2687());
					}
				}
				else
				{
					Copyright_LorriVik_g186 alien = _g3347._g3483(typeOperand);

					if (alien != Copyright_LorriVik_g186.Unknown || _g4219.Copyright_LorriVik_g4101._g3010(typeOperand))
					{
						if ((_g3347._g3477(alien) && alien != Copyright_LorriVik_g186.Decimal) || alien == Copyright_LorriVik_g186.Char)
						{
							line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, tempIndex, 1 + closeIndex - tempIndex, "Len(New " + typeOperand + "())");
						}
					}
					else
					{
						string tire = _g3347._g3023(typeOperand, false);

						if (tire.Length > 0)
						{
							Copyright_LorriVik_g186 tractor = _g3347._g3483(tire);

							if ((_g3347._g3477(tractor) && tractor != Copyright_LorriVik_g186.Decimal) || tractor == Copyright_LorriVik_g186.Char)
							{
								line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, tempIndex, 1 + closeIndex - tempIndex, "Len(" + typeOperand + ")");
							}
						}
					}
				}
			}
		}
	}

	public static void ApplyTypeConversions(ref string line, bool flag)
	{
		_g687.Copyright_LorriVik_g696(ref line);
		_g4219.Copyright_LorriVik_g4101._g945(ref line, flag);
	}

	public static void RemoveKeywordPrefixes(ref string line)
	{
		line = Copyright_LorriVik_g2911._g2953(line, _g1043._g1054 + " ", "", false, true);
		line = Copyright_LorriVik_g2911._g2953(line, _g1043._g1104 + " ", "", false, true);
	}

	public static void ConvertBraceInitializer(ref string line, int position, string typeName, string typeArguments, string arrayDimensions)
	{
		if (Copyright_LorriVik_g2856.Copyright_LorriVik_g2866(typeName))
		{
			return;
		}

		int tempIndex = line.IndexOf('{');
		int num = _g139._g147(line, tempIndex);

		if (num > -1)
		{
			string text = line.Substring(tempIndex + 1, num - tempIndex - 1).Trim();

			if (text.Length == 0)
			{
				text = "0";
			}

			if (line.IndexOf('[', 0, position) == -1 && arrayDimensions.Length == 0)
			{
				if (_g4219.Copyright_LorriVik_g4101._g939(_g2283._g2289(typeName, -1)))
				{
					if (App._g17)
					{
						line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, position, 1 + num - position, "= " + App._g63 + " " + typeName + typeArguments + "( [" + text + "] )");
					}
					else
					{
						line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, position, 1 + num - position, "= " + App._g63 + " " + typeName + typeArguments + "( {" + text + "} )");
					}
				}
				else if ((App._g14 && typeName == "var") || (!App._g14 && typeName == "auto"))
				{
					line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, position, 1 + num - position, "= " + text);
				}
				else if ((Copyright_LorriVik_g2911._g2955(text, ',', false).Length == 1 && _g3347.Copyright_LorriVik_g3481(typeName)) || _g4219.Copyright_LorriVik_g4101._g3022(typeName))
				{
					line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, position, 1 + num - position, "= " + text);
				}
				else if (Copyright_LorriVik_g2911._g2955(text, ',', false).Length == 1 && _g3347._g3483(typeName) == Copyright_LorriVik_g186.String)
				{
					if (text == "0")
					{
						line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, position, 1 + num - position, "= \"\"");
					}
					else
					{
						line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, position, 1 + num - position, "= " + text);
					}
				}
				else if (text == "0")
				{
					line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, position, 1 + num - position, "= " + App._g63 + " " + typeName + typeArguments + "()");
				}
				else
				{
					string[] orb = Copyright_LorriVik_g2911._g2955(text, ',', false);

					if (orb.Length != 0 && Copyright_LorriVik_g2911._g2934(orb[0], 0, '.', true))
                    {
						string glow = "";

						for (int doll = 0; doll < orb.Length; doll++)
						{
							if (doll > 0)
							{
								glow += ", ";
							}

							string gl = orb[doll].Trim().TrimStart('.');

							if (_g2879._g2882(gl, '}'))
							{
								int butterfly = gl.Length - 1;
								int butler = _g139._g152(gl, butterfly);

								if (butler > -1)
                                {
									string crow = _g139._g145(gl, butler, butterfly);

									if (_g2879._g2882(gl.Substring(0, butler).TrimEnd(), '='))
									{
										gl = gl.Substring(0, butler).TrimEnd().TrimEnd('=', ' ') + " = " + crow;
									}
									else
									{
										gl = gl.Substring(0, butler).TrimEnd() + " = " + crow;
									}
								}
							}

							if (App._g14)
							{
								glow += gl;
							}
							else if (App.Copyright_LorriVik_g16)
							{
								glow += "." + gl;
							}
						}

						line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, position, 1 + num - position, "= " + App._g63 + " " + typeName + typeArguments + (App._g14 ? "() { " : "() With { ") + glow + " }");
					}
                    else
                    {
						_g4152 wood = _g4219.Copyright_LorriVik_g4101._g3008(typeName, _g2223._g2232(typeArguments));
						
						if (wood != null && wood.Copyright_LorriVik_g2816)
						{
							line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, position, 1 + num - position, "= " + App._g63 + " " + typeName + typeArguments + "(" + text + ")");
						}
						else if (TryGetStructFields(typeName, text, typeArguments, out var list, out var num2))
						{
							if (orb.Length <= num2)
							{
								int cabbage = -1;
								string casserole = BuildStructInitializer(typeName, list, orb, ref cabbage);

								line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, position, 1 + num - position, "= " + casserole);
							}
						}
						else
						{
							line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, position, 1 + num - position, "= " + App._g63 + " " + typeName + typeArguments + "(" + text + ")");
						}
					}
				}
			}
			else
			{
				if (TryGetStructFields(typeName, text, typeArguments, out var list2, out var num3))
				{
					if (Copyright_LorriVik_g2911._g2934(text, 0, '{', true) && Copyright_LorriVik_g2911._g2934(text, 0, "{{", true, true, true))
					{
						return;
					}

					string[] array2 = Copyright_LorriVik_g2911._g2955(text, ',', false);

					if (array2.Length >= num3 && num3 != 0)
					{
						int num4 = Math.DivRem(array2.Length, num3, out int num5);

						if (num4 >= 1 && num5 == 0)
						{
							string ane = "";

							int num6 = -1;
							for (int i = 1; i <= num4; i++)
							{
								if (i > 1)
								{
									ane += ", ";
								}

								ane += BuildStructInitializer(typeName, list2, array2, ref num6);
							}

							if (App._g17)
							{
								line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, position, 1 + num - position, "= [ " + ane + " ]");
							}
							else
							{
								line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, position, 1 + num - position, "= { " + ane + " }");
							}
						}
					}
				}
			}
		}
	}

	private static bool TryGetStructFields(string typeName, string initializer, string typeArguments, out List<_g868> fields, out int valueCount)
	{
		valueCount = 0;

		if (!_g3347._g3480(typeName) && _g4219.Copyright_LorriVik_g4101._g3010(typeName) && _g4219.Copyright_LorriVik_g4101._g938(typeName) != _g573.EnumType && Copyright_LorriVik_g2911._g2957(initializer, typeName, 0, true) == -1)
		{
			_g4152 typeInfo = _g4219.Copyright_LorriVik_g4101._g3008(typeName, _g2223._g2232(typeArguments));

			if (typeInfo != null)
			{
				fields = typeInfo._g2813;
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

	private static int CountFieldValues(List<_g868> fields)
	{
		int num = 0;
		for (int i = 0; i < fields.Count; i++)
		{
			if (fields[i]._g869 > 0)
			{
				num += fields[i]._g869;
			}
			else
			{
				num++;
			}
		}
		return num;
	}

	private static string BuildStructInitializer(string typeName, List<_g868> fields, string[] values, ref int valueIndex)
	{
		string text = "";

		if (App._g15 || App._g17)
		{
			text = App._g63 + " " + typeName + "(";

			for (int i = 0; i < fields.Count; i++)
			{
				if (fields[i]._g869 > 0)
				{
					if (i > 0)
					{
						text += ", ";
					}

					text = text + "new[" + fields[i]._g320 + "] { ";

					for (int j = 0; j < fields[i]._g869; j++)
					{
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
		else if (App._g14)
		{
			text = App._g63 + " " + typeName + "() { ";

			for (int k = 0; k < fields.Count; k++)
			{
				if (fields[k]._g869 > 0)
				{
					if (k > 0)
					{
						text += ", ";
					}

					text = text + fields[k]._g368 + " = new[] { ";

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
					valueIndex++;

					if (valueIndex == values.Length)
					{
						break;
					}

					if (k > 0)
					{
						text += ", ";
					}

					text = text + fields[k]._g368 + " = " + values[valueIndex].Trim();
				}
			}

			text += " }";
		}
		else if (App.Copyright_LorriVik_g16)
		{
			text = App._g63 + " " + typeName + "() With { ";

			for (int m = 0; m < fields.Count; m++)
			{
				if (fields[m]._g869 > 0)
				{
					if (m > 0)
					{
						text += ", ";
					}

					text = text + "." + fields[m]._g368 + " = { ";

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
					valueIndex++;

					if (valueIndex == values.Length)
					{
						break;
					}

					if (m > 0)
					{
						text += ", ";
					}

					text = text + "." + fields[m]._g368 + " = " + values[valueIndex].Trim();
				}
			}

			text += " }";
		}

		return text;
	}
}
