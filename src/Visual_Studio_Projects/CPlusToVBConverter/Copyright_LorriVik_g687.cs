using System;
using System.Collections.Generic;

internal static partial class _g687
{
	public static void _g732(ref string line, string variableName, string declaredType, ref int identifierStart, ref int identifierEnd)
	{
		if (identifierEnd < line.Length && Copyright_LorriVik_g2911._g2934(line, identifierEnd, ".swap(", false, true, true))
		{
			int openParenIndex = line.IndexOf('(', identifierEnd);
			int closeParenIndex = _g139._g147(line, openParenIndex);
			if (closeParenIndex > -1)
			{
				string arguments = _g139._g145(line, openParenIndex, closeParenIndex);
				if (arguments.Length > 0 && Copyright_LorriVik_g2911._g2955(arguments, ',', false).Length == 1)
				{
					line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierEnd + 1, "swap".Length, "Swap");
					CPlusToVBConverter.Copyright_LorriVik_g4031._g4040(CPlusToVBConverter._g4030.VectorHelper);
				}
			}

			return;
		}
		else if (identifierEnd < line.Length && Copyright_LorriVik_g2911._g2934(line, identifierEnd, ".resize(", false, true, true))
		{
			int openParenIndex2 = line.IndexOf('(', identifierEnd);
			int closeParenIndex2 = _g139._g147(line, openParenIndex2);
			if (closeParenIndex2 > -1)
			{
				string arguments2 = _g139._g145(line, openParenIndex2, closeParenIndex2);
				if (arguments2.Length > 0)
				{
					string[] args = Copyright_LorriVik_g2911._g2955(arguments2, ',', false);
					if (args.Length == 1 || args.Length == 2)
					{
						line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierEnd + 1, "resize".Length, "Resize");
						CPlusToVBConverter.Copyright_LorriVik_g4031._g4040(CPlusToVBConverter._g4030.VectorHelper);
					}
				}
			}

			return;
		}
		else if (identifierEnd < line.Length && Copyright_LorriVik_g2911._g2934(line, identifierEnd, ".erase", false, true, true))
		{
			int openParenIndex3 = line.IndexOf('(', identifierEnd);
			int closeParenIndex3 = _g139._g147(line, openParenIndex3);
			if (closeParenIndex3 > -1)
			{
				string arguments3 = _g139._g145(line, openParenIndex3, closeParenIndex3);
				if (arguments3.Length > 0 && Copyright_LorriVik_g2911._g2955(arguments3, ',', false).Length == 1)
				{
					string arguments3NoSpaces = _g2879._g2880(arguments3);
					if (_g2879._g2883(arguments3NoSpaces, _g2879._g2880(variableName) + ".begin()+") || _g2879._g2883(arguments3NoSpaces, _g2879._g2880(variableName) + ".cbegin()+"))
					{
						int operatorIndex = arguments3.IndexOf('+', variableName.Length);
						string value = arguments3.Substring(operatorIndex + 1).Trim();
						if (App._g15)
						{
							line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierEnd, 1 + closeParenIndex3 - identifierEnd, ".remove(" + value + ")");
						}
						else if (App._g35)
						{
							line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierEnd, 1 + closeParenIndex3 - identifierEnd, ".RemoveAt(" + value + ")");
						}
						else if (App._g17)
						{
							line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierEnd, 1 + closeParenIndex3 - identifierEnd, ".pop(" + value + ")");
						}
					}
					else
					{
						_g2465._g2487(_g332.NoEquivalentToSTLVectorEraseMethod_CPlusSource);
					}
				}
				else
				{
					_g2465._g2487(_g332.NoEquivalentToSTLVectorEraseMethod_CPlusSource);
				}
			}

			return;
		}
		else if (identifierEnd < line.Length && Copyright_LorriVik_g2911._g2934(line, identifierEnd, ".insert", false, true, true))
		{
			int openParenIndex4 = line.IndexOf('(', identifierEnd);
			int closeParenIndex4 = _g139._g147(line, openParenIndex4);
			if (closeParenIndex4 > -1)
			{
				string arguments4 = _g139._g145(line, openParenIndex4, closeParenIndex4);
				if (arguments4.Length > 0)
				{
					string[] args = Copyright_LorriVik_g2911._g2955(arguments4, ',', false);
					if (args.Length == 3 && args[0].Trim() == variableName + ".end()")
					{
						string value1 = args[1].Trim();
						string value2 = args[2].Trim();
						if (_g2879._g2885(value1, ".begin()") && _g2879._g2885(value2, ".end()"))
						{
							string collection = value1.Substring(0, value1.Length - ".begin()".Length);
							string collection2 = value2.Substring(0, value2.Length - ".end()".Length);
							if (collection == collection2)
							{
								if (App._g15)
								{
									line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierEnd, 1 + closeParenIndex4 - identifierEnd, ".addAll(" + collection + ")");
								}
								else if (App._g35)
								{
									line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierEnd, 1 + closeParenIndex4 - identifierEnd, ".AddRange(" + collection + ")");
								}
								else if (App._g17)
								{
									line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierEnd, 1 + closeParenIndex4 - identifierEnd, ".extend(" + collection + ")");
								}

								return;
							}
						}
						else if (_g2879._g2885(value1, ".cbegin()") && _g2879._g2885(value2, ".cend()"))
						{
							string collection3 = value1.Substring(0, value1.Length - ".cbegin()".Length);
							string collection4 = value2.Substring(0, value2.Length - ".cend()".Length);
							if (collection3 == collection4)
							{
								if (App._g15)
								{
									line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierEnd, 1 + closeParenIndex4 - identifierEnd, ".addAll(" + collection3 + ")");
								}
								else if (App._g35)
								{
									line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierEnd, 1 + closeParenIndex4 - identifierEnd, ".AddRange(" + collection3 + ")");
								}
								else if (App._g17)
								{
									line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierEnd, 1 + closeParenIndex4 - identifierEnd, ".extend(" + collection3 + ")");
								}

								return;
							}
						}
					}
				}
			}

			_g2465._g2487(_g332.NoEquivalentToSTLVectorInsertMethod_CPlusSource);
			return;
		}
		else if (App._g15 && _g2527.Copyright_LorriVik_g2531(ref line, identifierEnd, "push_back", "add") || (App._g35 && _g2527.Copyright_LorriVik_g2531(ref line, identifierEnd, "push_back", "Add") || App._g17 && _g2527.Copyright_LorriVik_g2531(ref line, identifierEnd, "push_back", "append")))
		{
			_g742(ref line, identifierEnd, declaredType);
			return;
		}

		if (App._g15)
		{
			if (_g2527.Copyright_LorriVik_g2531(ref line, identifierEnd, "pop_back()", "remove(" + variableName + ".size() - 1)"))
			{
				return;
			}
		}
		else if (App._g35)
		{
			if (_g2527.Copyright_LorriVik_g2531(ref line, identifierEnd, "pop_back()", "RemoveAt(" + variableName + ".Count - 1)"))
			{
				return;
			}
		}
		else if (App._g17)
		{
			if (_g2527.Copyright_LorriVik_g2531(ref line, identifierEnd, "pop_back()", "pop(len(" + variableName + ") - 1)"))
			{
				return;
			}
		}

		if (App._g15)
		{
			if (_g2527._g2532(ref line, identifierEnd, "at", "get", 1))
			{
				return;
			}
		}
		else if (App._g14 || App._g17)
		{
			if (_g2527._g2544(ref line, variableName, identifierStart, "at"))
			{
				return;
			}
		}
		else if (App.Copyright_LorriVik_g16 && identifierEnd < line.Length && Copyright_LorriVik_g2911._g2934(line, identifierEnd, ".at(", false, true, true))
		{
			line = line.Remove(identifierEnd, ".at".Length);
		}

		if (App._g35)
		{
			if (_g2527.Copyright_LorriVik_g2531(ref line, identifierEnd, "size()", "Count"))
			{
				return;
			}
		}
		else if (App._g17 && _g2527._g2542(ref line, "size", "len"))
		{
			return;
		}

		if (App._g15)
		{
			_g2527._g2533(ref line, identifierEnd, 1, "get", "set");
		}

		if (App._g15)
		{
			if (_g2527.Copyright_LorriVik_g2531(ref line, identifierEnd, "back()", "get(" + variableName + ".size() - 1)"))
			{
				return;
			}
		}
		else if (App._g14)
		{
			if (identifierEnd < line.Length && Copyright_LorriVik_g2911._g2934(line, identifierEnd, ".back()", false, true, true))
			{
				line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierEnd, ".back()".Length, "[" + variableName + ".Count - 1]");
			}
		}
		else if (App.Copyright_LorriVik_g16)
		{
			if (identifierEnd < line.Length && Copyright_LorriVik_g2911._g2934(line, identifierEnd, ".back()", false, true, true))
			{
				line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierEnd, ".back()".Length, "(" + variableName + ".Count - 1)");
			}
		}
		else if (App._g17)
		{
			if (identifierEnd < line.Length && Copyright_LorriVik_g2911._g2934(line, identifierEnd, ".back()", false, true, true))
			{
				line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierEnd, ".back()".Length, "[len(" + variableName + ") - 1]");
			}
		}

		if (App._g15)
		{
			if (_g2527.Copyright_LorriVik_g2531(ref line, identifierEnd, "front()", "get(0)"))
			{
				return;
			}
		}
		else if (App._g14 || App._g17)
		{
			if (identifierEnd < line.Length && Copyright_LorriVik_g2911._g2934(line, identifierEnd, ".front()", false, true, true))
			{
				line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierEnd, ".front()".Length, "[0]");
			}
		}
		else if (App.Copyright_LorriVik_g16 && identifierEnd < line.Length && Copyright_LorriVik_g2911._g2934(line, identifierEnd, ".front()", false, true, true))
		{
			line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierEnd, ".front()".Length, "(0)");
		}

		if (App._g15)
		{
			if (_g2527.Copyright_LorriVik_g2531(ref line, identifierEnd, "empty()", "isEmpty()"))
			{
				return;
			}
		}
		else if (App._g35)
		{
			if (_g2527.Copyright_LorriVik_g2531(ref line, identifierEnd, "empty()", "Count == 0"))
			{
				Copyright_LorriVik_g991._g1020(ref line, ref identifierStart, ref identifierEnd);
				return;
			}
		}
		else if (App._g17 && identifierEnd < line.Length && Copyright_LorriVik_g2911._g2934(line, identifierEnd, ".empty()", false, true, true))
		{
			line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierStart, identifierEnd + ".empty()".Length - identifierStart, "not " + variableName);
			identifierStart = identifierStart + "not ".Length;
			identifierEnd = identifierStart + variableName.Length;
			return;
		}

		if (App._g35 && _g2527.Copyright_LorriVik_g2531(ref line, identifierEnd, "clear()", "Clear()"))
		{
			return;
		}

		if (App._g15)
		{
			if (_g2527.Copyright_LorriVik_g2531(ref line, identifierEnd, "reserve", "ensureCapacity"))
			{
				return;
			}
		}
		else if (App._g35)
		{
			if (_g2527.Copyright_LorriVik_g2531(ref line, identifierEnd, "capacity()", "Capacity"))
			{
				return;
			}
			if (_g2527._g2545(ref line, variableName, "reserve", "Capacity"))
			{
				return;
			}
		}

		_g727(ref line, variableName, identifierStart, identifierEnd);

		_g733(ref line, variableName, ref identifierStart, ref identifierEnd);

		if (identifierEnd < line.Length && (Copyright_LorriVik_g2911._g2934(line, identifierEnd, ".begin()", false, true, true) || Copyright_LorriVik_g2911._g2934(line, identifierEnd, ".cbegin()", false, true, true)))
		{
			_g730(ref line, variableName, ref identifierStart, ref identifierEnd);

			if (App._g15)
			{
				if (_g2527.Copyright_LorriVik_g2531(ref line, identifierEnd, "begin()", "iterator()"))
				{
					return;
				}
				_g2527.Copyright_LorriVik_g2531(ref line, identifierEnd, "cbegin()", "iterator()");
				return;
			}
			else if (App._g35)
			{
				if (_g2527.Copyright_LorriVik_g2531(ref line, identifierEnd, "begin()", "GetEnumerator()"))
				{
					return;
				}
				_g2527.Copyright_LorriVik_g2531(ref line, identifierEnd, "cbegin()", "GetEnumerator()");
				return;
			}
		}
	}

	private static void _g733(ref string line, string variableName, ref int identifierStart, ref int identifierEnd)
	{
		if (identifierStart > 0 && identifierEnd < line.Length && Copyright_LorriVik_g2911._g2972(line, identifierEnd) == ')')
		{
			if (Copyright_LorriVik_g2911._g2935(line, identifierStart - 1, "std::begin(", false, false, true))
			{
				int beginStartIndex = _g2879._g2890(line, "std::begin", identifierStart);
				int beginEndIndex = line.IndexOf(')', identifierEnd);
				line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, beginStartIndex, 1 + beginEndIndex - beginStartIndex, variableName + ".begin()");
				identifierStart = beginStartIndex;
				identifierEnd = identifierStart + variableName.Length;
				return;
			}
			else if (Copyright_LorriVik_g2911._g2935(line, identifierStart - 1, "std::cbegin(", false, false, true))
			{
				int cbeginStartIndex = _g2879._g2890(line, "std::cbegin", identifierStart);
				int cbeginEndIndex = line.IndexOf(')', identifierEnd);
				line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, cbeginStartIndex, 1 + cbeginEndIndex - cbeginStartIndex, variableName + ".begin()");
				identifierStart = cbeginStartIndex;
				identifierEnd = identifierStart + variableName.Length;
				return;
			}
			else if (Copyright_LorriVik_g2911._g2935(line, identifierStart - 1, "begin(", false, false, true))
			{
				int beginStartIndex2 = _g2879._g2890(line, "begin", identifierStart);
				int beginEndIndex2 = line.IndexOf(')', identifierEnd);
				line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, beginStartIndex2, 1 + beginEndIndex2 - beginStartIndex2, variableName + ".begin()");
				identifierStart = beginStartIndex2;
				identifierEnd = identifierStart + variableName.Length;
				return;
			}
			else if (Copyright_LorriVik_g2911._g2935(line, identifierStart - 1, "cbegin(", false, false, true))
			{
				int cbeginStartIndex2 = _g2879._g2890(line, "cbegin", identifierStart);
				int cbeginEndIndex2 = line.IndexOf(')', identifierEnd);
				line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, cbeginStartIndex2, 1 + cbeginEndIndex2 - cbeginStartIndex2, variableName + ".begin()");
				identifierStart = cbeginStartIndex2;
				identifierEnd = identifierStart + variableName.Length;
				return;
			}
			else if (Copyright_LorriVik_g2911._g2935(line, identifierStart - 1, "std::end(", false, false, true))
			{
				int endStartIndex = _g2879._g2890(line, "std::end", identifierStart);
				int endEndIndex = line.IndexOf(')', identifierEnd);
				line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, endStartIndex, 1 + endEndIndex - endStartIndex, variableName + ".end()");
				identifierStart = endStartIndex;
				identifierEnd = identifierStart + variableName.Length;
				return;
			}
			else if (Copyright_LorriVik_g2911._g2935(line, identifierStart - 1, "std::cend(", false, false, true))
			{
				int cendStartIndex = _g2879._g2890(line, "std::cend", identifierStart);
				int cendEndIndex = line.IndexOf(')', identifierEnd);
				line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, cendStartIndex, 1 + cendEndIndex - cendStartIndex, variableName + ".end()");
				identifierStart = cendStartIndex;
				identifierEnd = identifierStart + variableName.Length;
				return;
			}
			else if (Copyright_LorriVik_g2911._g2935(line, identifierStart - 1, "end(", false, false, true))
			{
				int endStartIndex2 = _g2879._g2890(line, "end", identifierStart);
				int endEndIndex2 = line.IndexOf(')', identifierEnd);
				line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, endStartIndex2, 1 + endEndIndex2 - endStartIndex2, variableName + ".end()");
				identifierStart = endStartIndex2;
				identifierEnd = identifierStart + variableName.Length;
				return;
			}
			else if (Copyright_LorriVik_g2911._g2935(line, identifierStart - 1, "cend(", false, false, true))
			{
				int cendStartIndex2 = _g2879._g2890(line, "cend", identifierStart);
				int cendEndIndex2 = line.IndexOf(')', identifierEnd);
				line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, cendStartIndex2, 1 + cendEndIndex2 - cendStartIndex2, variableName + ".end()");
				identifierStart = cendStartIndex2;
				identifierEnd = identifierStart + variableName.Length;
				return;
			}
		}
	}

	public static void _g734(ref string line, int identifierStart, int identifierEnd)
	{
		if (line[identifierEnd - 1] == ')')
		{
			int openParenIndex = _g139._g152(line, identifierEnd - 1);
			if (openParenIndex > -1)
			{
				line = line.Insert(openParenIndex, ".functorMethod");
				return;
			}
		}
		else if (identifierEnd < line.Length && line[identifierEnd] != '.' && Copyright_LorriVik_g2911._g2972(line, identifierEnd) != '=')
		{
			if (App.Copyright_LorriVik_g16 && Copyright_LorriVik_g2911._g2934(line, identifierEnd, " As ", false, true, true))
			{
				return;
			}

			line = line.Insert(identifierEnd, ".functorMethod");
		}
	}

	public static void _g735(ref string line, string variableName, ref int identifierStart, ref int identifierEnd)
	{
		if (App._g15)
		{
			_g2527._g2532(ref line, identifierEnd, "type", "getClass", 0);
		}
		else if (App._g17)
		{
			if (identifierEnd < line.Length && Copyright_LorriVik_g2911._g2934(line, identifierEnd, ".type()", false, false, true))
			{
				line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierStart, identifierEnd + ".type()".Length - identifierStart, "type(" + variableName + ")");
			}
		}
		else if (App._g35)
		{
			_g2527._g2532(ref line, identifierEnd, "type", "GetType", 0);
		}
	}

	public static void Copyright_LorriVik_g736(ref string line, string variableName, ref int identifierStart, ref int identifierEnd)
	{
		if (App._g15)
		{
			if (_g2527._g2532(ref line, identifierEnd, "hash_code", "hashCode", 0))
			{
				return;
			}
			_g2527.Copyright_LorriVik_g2531(ref line, identifierEnd, "name()", "getSimpleName()");
		}
		else if (App._g17)
		{
			if (identifierEnd < line.Length && Copyright_LorriVik_g2911._g2934(line, identifierEnd, ".hash_code()", false, false, true))
			{
				line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierStart, identifierEnd + ".hash_code()".Length - identifierStart, "hash(" + variableName + ")");
			}
		}
		else if (App._g35)
		{
			if (_g2527._g2532(ref line, identifierEnd, "hash_code", "GetHashCode", 0))
			{
				return;
			}
			_g2527.Copyright_LorriVik_g2531(ref line, identifierEnd, "name()", "Name");
		}
	}

	public static void _g737(ref string line, string variableName, bool isIteratorContext, bool isPairIterator, ref int identifierStart, ref int identifierEnd)
	{
		if (identifierStart > 0 && Copyright_LorriVik_g2911._g2974(line, identifierStart - 1) == '*')
		{
			int backwardStartIndex = line.LastIndexOf('*', identifierStart - 1);
			line = line.Remove(backwardStartIndex, 1);
			identifierStart--;
			identifierEnd--;
			if (isIteratorContext)
			{
				if (App._g15)
				{
					line = line.Insert(identifierEnd, ".next()");
				}
				else
				{
					line = line.Insert(identifierEnd, ".Current");
				}
			}
			else
			{
				_g2465._g2487(_g332.IteratorContext_CPlusSource);
			}
		}

		if (isPairIterator && identifierEnd < line.Length && Copyright_LorriVik_g2911._g2972(line, identifierEnd) == '.')
		{
			string iteratorProperty = _g2283._g2292(line, identifierEnd + 1);
			if (iteratorProperty == "first")
			{
				_g2465._g2487(_g332.IteratorContext_CPlusSource);
				return;
			}
			else if (iteratorProperty == "second")
			{
				_g2465._g2487(_g332.IteratorContext_CPlusSource);
				return;
			}
		}

		string lineNoSpaces = _g2879._g2880(line);
		if (App.Copyright_LorriVik_g16)
		{
			if (lineNoSpaces == variableName + "+=1" || lineNoSpaces == variableName + "=" + variableName + "+1")
			{
				if (isIteratorContext)
				{
					line = "ignore";
				}
				else
				{
					_g2465._g2487(_g332.IteratorContext_CPlusSource);
				}
				return;
			}
		}
		else if (lineNoSpaces == variableName + "++;" || lineNoSpaces == "++" + variableName + ";" || lineNoSpaces == variableName + "+=1;" || lineNoSpaces == variableName + "=" + variableName + "+1;")
		{
			if (isIteratorContext)
			{
				line = "ignore";
			}
			else
			{
				_g2465._g2487(_g332.IteratorContext_CPlusSource);
			}
			return;
		}

		if (App.Copyright_LorriVik_g16 && identifierEnd < line.Length && Copyright_LorriVik_g2911._g2934(line, identifierEnd, "IsNot", true, true, true))
		{
			int isNotStartIndex = _g2879._g2888(line, "IsNot", identifierEnd);
			string value = Copyright_LorriVik_g3081.Copyright_LorriVik_g3151(line, isNotStartIndex + "IsNot".Length, _g3079.None);
			if (_g2879._g2885(value, ".end()"))
			{
				if (isIteratorContext)
				{
					if (Copyright_LorriVik_g2911._g2934(line, 0, "Do While", true, false, true) || Copyright_LorriVik_g2911._g2934(line, 0, "For", true, false, true))
					{
						int endIndex = _g2879._g2888(line, value, isNotStartIndex + "IsNot".Length) + value.Length;
						line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierEnd, endIndex - identifierEnd, ".MoveNext()");
					}
				}
				else
				{
					_g2465._g2487(_g332.IteratorContext_CPlusSource);
				}
			}
		}

		if (identifierEnd < line.Length && Copyright_LorriVik_g2911._g2934(line, identifierEnd, "!=", true, true, true))
		{
			int neStartIndex = _g2879._g2888(line, "!=", identifierEnd);
			string value = Copyright_LorriVik_g3081.Copyright_LorriVik_g3151(line, neStartIndex + 1, _g3079.None);
			if (_g2879._g2885(value, ".end()"))
			{
				if (isIteratorContext)
				{
					bool isWhileOrFor = Copyright_LorriVik_g2911._g2934(line, 0, _g1043._g1122, true, false, true);
					bool isForOnly = !isWhileOrFor && Copyright_LorriVik_g2911._g2934(line, 0, _g1043._g1069, true, false, true);
					if (isWhileOrFor || isForOnly)
					{
						int endIndex = _g2879._g2888(line, value, neStartIndex + 1) + value.Length;
						if (App._g15)
						{
							line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierEnd, endIndex - identifierEnd, ".hasNext()");
						}
						else
						{
							line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, identifierEnd, endIndex - identifierEnd, ".MoveNext()");
						}
						if (isForOnly && !App.Copyright_LorriVik_g16 && (_g2879._g2885(lineNoSpaces, ";" + _g2879._g2880(variableName) + "++)") || _g2879._g2885(lineNoSpaces, ";" + _g2879._g2880(variableName) + "+=1)") || _g2879._g2885(lineNoSpaces, ";++" + _g2879._g2880(variableName) + ")")))
						{
							// Remove the end section of the for statement, since iteration is now done by the loop.
							int lastSemicolonIndex = line.LastIndexOf(';');
							line = line.Substring(0, lastSemicolonIndex) + ";)";

							// Convert the for to a while.
							int openParenIndex = line.IndexOf('(');
							string forWhileStatementArguments = _g139._g145(line, openParenIndex);
							string[] forWhileStatementArgs = Copyright_LorriVik_g2911._g2955(forWhileStatementArguments, ';', false);
							if (forWhileStatementArgs[0].Trim().Length == 0 && forWhileStatementArgs[2].Length == 0)
							{
								line = Copyright_LorriVik_g2911._g2929(line) + _g1043._g1122 + " (" + forWhileStatementArgs[1].Trim() + ")";
							}
						}
					}
				}
				else
				{
					_g2465._g2487(_g332.IteratorContext_CPlusSource);
				}
			}
		}
	}

	private static void _g738(ref string line, string variableName, ref int identifierStart, int identifierEnd)
	{
		int openParenIndex = line.IndexOf('(', identifierEnd);
		if (openParenIndex > -1)
		{
			int closeParenIndex = _g139._g147(line, openParenIndex);
			if (closeParenIndex > -1)
			{
				int callStart = closeParenIndex + 1;
				CPlusToVBConverter._g4162 methodAndDeclarationConverter = new CPlusToVBConverter._g4162(variableName, "", "", false, false, _g573.ClassicUserDefinedType, false, new _g2252(), false);
				methodAndDeclarationConverter._g4207(ref line, "", false, ref identifierStart, ref callStart, "", true, false);
			}
		}
	}

	public static void _g739(ref string line)
	{
		if (_g575._g660(""))
		{
			line = Copyright_LorriVik_g2911._g2953(line, "format", "std::format", true, true);
		}

		int formatIndex = -1;
		while ((formatIndex = Copyright_LorriVik_g2911._g2957(line, "std::format", formatIndex + 1, true)) > -1)
		{
			if (App._g79)
			{
				return;
			}

			if (Copyright_LorriVik_g2911._g2972(line, formatIndex + "std::format".Length) == '(')
			{
				int openParenIndex = line.IndexOf('(', formatIndex);
				string arguments = _g139._g145(line, openParenIndex);
				if (arguments.Length != 0)
				{
					string[] arg = Copyright_LorriVik_g2911._g2955(arguments, ',', false);

					if (arg.Length >= 2)
					{
						string firstArg = arg[0].Trim();
						if (_g2879._g2883(firstArg, "\"") && _g2879._g2885(firstArg, "\"") && firstArg.IndexOf('{') != -1 && firstArg.IndexOf('}') != -1)
						{
							string newFormatOperator = _g740(firstArg);
							if (newFormatOperator.Length > 0)
							{
								int closeParenIndex = _g139._g147(line, openParenIndex);
								if (closeParenIndex == -1)
								{
									return;
								}

								// Convert the value placeholders.
								line = Copyright_LorriVik_g2911._g2952(line, firstArg, newFormatOperator, false, false, true);

								// Convert the function name and value arguments.
								if (App._g14)
								{
									// Use the equivalent of this. "String.Format("{0:N2}", value)".
									line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, formatIndex, "std::format".Length, "string.Format");
								}
								else if (App.Copyright_LorriVik_g16)
								{
									// Use the equivalent of this. "String.Format("{0:N2}", value)".
									line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, formatIndex, "std::format".Length, "String.Format");
								}
								else if (App._g15)
								{
									// Use the equivalent of this: "String.format("%.2f", value)".
									line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, formatIndex, "std::format".Length, "String.format");
								}
								else if (App._g17)
								{
									// Use the equivalent of this: "'{0:.2f}'.format(value)"
									string valueArguments = "";
									for (int i = 1; i < arg.Length; i++)
									{
										if (i > 1)
										{
											valueArguments += ", ";
										}
										valueArguments += arg[i].Trim();
									}
									line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, formatIndex, 1 + closeParenIndex - formatIndex, newFormatOperator + ".format(" + valueArguments + ")");
								}
							}
						}
					}
				}
			}
		}
	}
}
