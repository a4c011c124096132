/*
 * Rewrites one line of C++ source text so that calls on vector variables, iterators, type and hash
 * members, functor objects and std::format fit the target language flagged on App (Java, C#, VB or
 * Python). Each public method takes the line by ref, plus the start and end offsets of an
 * identifier already located in it, and reads the text that follows identifierEnd. It then splices
 * replacement text in with TextHelper.Splice. Where a construct has no equivalent, a note goes to
 * ConversionNotes and the line is left as it was. Methods that move the identifier also update
 * identifierStart and identifierEnd by ref, so the caller's offsets still point at the name after
 * the splice.
 */
using System;
using System.Collections.Generic;

internal static partial class StlMemberConverter
{
	/// <summary>
	/// identifierEnd is the offset just past the variable name, so a member access starts there
	/// with '.'. Members are tried in a fixed order, and most branches return after their first
	/// rewrite. The swap, resize, erase and insert branches always return, even when nothing was
	/// changed, so the later checks never see those calls.
	/// </summary>
	public static void ConvertVectorMember(ref string line, string variableName, string declaredType, ref int identifierStart, ref int identifierEnd)
	{
		// Applies to every target: a swap with exactly one top-level argument keeps its arguments,
		// is only renamed, and VectorHelper is registered as used.
		if (identifierEnd < line.Length && TextHelper.StartsWithToken(line, identifierEnd, ".swap(", false, true, true))
		{
			int openParenIndex = line.IndexOf('(', identifierEnd);
			// If no matching ')' is found, the line stays unchanged but the branch still returns.
			int closeParenIndex = Brackets.FindClosingParen(line, openParenIndex);
			if (closeParenIndex > -1)
			{
				string arguments = Brackets.GetParenthesizedText(line, openParenIndex, closeParenIndex);
				if (arguments.Length > 0 && TextHelper.SplitTopLevel(arguments, ',', false).Length == 1)
				{
					// identifierEnd + 1 skips the dot, and exactly the four characters of "swap"
					// are replaced, so "v.swap(w)" with identifierEnd 1 becomes "v.Swap(w)".
					line = TextHelper.Splice(line, identifierEnd + 1, "swap".Length, "Swap");
					CPlusToVBConverter.HelperClassRegistry.MarkUsed(CPlusToVBConverter.HelperClassType.VectorHelper);
				}
			}

			return;
		}
		else if (identifierEnd < line.Length && TextHelper.StartsWithToken(line, identifierEnd, ".resize(", false, true, true))
		{
			int openParenIndex2 = line.IndexOf('(', identifierEnd);
			int closeParenIndex2 = Brackets.FindClosingParen(line, openParenIndex2);
			if (closeParenIndex2 > -1)
			{
				string arguments2 = Brackets.GetParenthesizedText(line, openParenIndex2, closeParenIndex2);
				if (arguments2.Length > 0)
				{
					string[] args = TextHelper.SplitTopLevel(arguments2, ',', false);
					// resize may take a size, or a size and a fill value. The split counts only
					// top-level commas, so commas inside nested calls or templates don't change
					// the count.
					if (args.Length == 1 || args.Length == 2)
					{
						line = TextHelper.Splice(line, identifierEnd + 1, "resize".Length, "Resize");
						CPlusToVBConverter.HelperClassRegistry.MarkUsed(CPlusToVBConverter.HelperClassType.VectorHelper);
					}
				}
			}

			return;
		}
		else if (identifierEnd < line.Length && TextHelper.StartsWithToken(line, identifierEnd, ".erase", false, true, true))
		{
			int openParenIndex3 = line.IndexOf('(', identifierEnd);
			int closeParenIndex3 = Brackets.FindClosingParen(line, openParenIndex3);
			if (closeParenIndex3 > -1)
			{
				string arguments3 = Brackets.GetParenthesizedText(line, openParenIndex3, closeParenIndex3);
				if (arguments3.Length > 0 && TextHelper.SplitTopLevel(arguments3, ',', false).Length == 1)
				{
					string arguments3NoSpaces = StringHelper.RemoveWhitespace(arguments3);
					// Whitespace is stripped before matching, so only the "v.erase(v.begin() + n)"
					// and cbegin shapes are converted, with the offset n becoming an index. A
					// range erase, or an erase through an iterator variable, gets a note instead.
					if (StringHelper.StartsWithOrdinal(arguments3NoSpaces, StringHelper.RemoveWhitespace(variableName) + ".begin()+") || StringHelper.StartsWithOrdinal(arguments3NoSpaces, StringHelper.RemoveWhitespace(variableName) + ".cbegin()+"))
					{
						// The search for '+' starts at variableName.Length to step over the name.
						// For "v.begin() + i*2", value is "i*2", and on .NET the whole
						// ".erase(...)" becomes ".RemoveAt(i*2)".
						int operatorIndex = arguments3.IndexOf('+', variableName.Length);
						string value = arguments3.Substring(operatorIndex + 1).Trim();
						if (App.IsJava)
						{
							// The splice runs from the dot at identifierEnd through the closing
							// paren, hence the length 1 + closeParenIndex3 - identifierEnd.
							line = TextHelper.Splice(line, identifierEnd, 1 + closeParenIndex3 - identifierEnd, ".remove(" + value + ")");
						}
						else if (App.IsDotNet)
						{
							line = TextHelper.Splice(line, identifierEnd, 1 + closeParenIndex3 - identifierEnd, ".RemoveAt(" + value + ")");
						}
						else if (App.IsPython)
						{
							line = TextHelper.Splice(line, identifierEnd, 1 + closeParenIndex3 - identifierEnd, ".pop(" + value + ")");
						}
					}
					else
					{
						// The argument was not an offset from this vector's begin or cbegin.
						ConversionNotes.Add(NoteKind.NoEquivalentToSTLVectorEraseMethod_CPlusSource);
					}
				}
				else
				{
					// Empty argument text, or more than one top-level argument (a range erase).
					ConversionNotes.Add(NoteKind.NoEquivalentToSTLVectorEraseMethod_CPlusSource);
				}
			}

			return;
		}
		else if (identifierEnd < line.Length && TextHelper.StartsWithToken(line, identifierEnd, ".insert", false, true, true))
		{
			int openParenIndex4 = line.IndexOf('(', identifierEnd);
			int closeParenIndex4 = Brackets.FindClosingParen(line, openParenIndex4);
			if (closeParenIndex4 > -1)
			{
				string arguments4 = Brackets.GetParenthesizedText(line, openParenIndex4, closeParenIndex4);
				if (arguments4.Length > 0)
				{
					string[] args = TextHelper.SplitTopLevel(arguments4, ',', false);
					// Only appending a whole collection at the end is converted, for example
					// "v.insert(v.end(), w.begin(), w.end())" to "v.AddRange(w)". The first
					// argument is compared exactly after Trim, so any spacing inside "v.end()"
					// prevents a match.
					if (args.Length == 3 && args[0].Trim() == variableName + ".end()")
					{
						string value1 = args[1].Trim();
						string value2 = args[2].Trim();
						if (StringHelper.EndsWithOrdinal(value1, ".begin()") && StringHelper.EndsWithOrdinal(value2, ".end()"))
						{
							string collection = value1.Substring(0, value1.Length - ".begin()".Length);
							string collection2 = value2.Substring(0, value2.Length - ".end()".Length);
							// Both iterators must name the same collection text. A mismatched pair
							// falls through to the note below.
							if (collection == collection2)
							{
								if (App.IsJava)
								{
									line = TextHelper.Splice(line, identifierEnd, 1 + closeParenIndex4 - identifierEnd, ".addAll(" + collection + ")");
								}
								else if (App.IsDotNet)
								{
									line = TextHelper.Splice(line, identifierEnd, 1 + closeParenIndex4 - identifierEnd, ".AddRange(" + collection + ")");
								}
								else if (App.IsPython)
								{
									line = TextHelper.Splice(line, identifierEnd, 1 + closeParenIndex4 - identifierEnd, ".extend(" + collection + ")");
								}

								return;
							}
						}
						else if (StringHelper.EndsWithOrdinal(value1, ".cbegin()") && StringHelper.EndsWithOrdinal(value2, ".cend()"))
						{
							string collection3 = value1.Substring(0, value1.Length - ".cbegin()".Length);
							string collection4 = value2.Substring(0, value2.Length - ".cend()".Length);
							if (collection3 == collection4)
							{
								if (App.IsJava)
								{
									line = TextHelper.Splice(line, identifierEnd, 1 + closeParenIndex4 - identifierEnd, ".addAll(" + collection3 + ")");
								}
								else if (App.IsDotNet)
								{
									line = TextHelper.Splice(line, identifierEnd, 1 + closeParenIndex4 - identifierEnd, ".AddRange(" + collection3 + ")");
								}
								else if (App.IsPython)
								{
									line = TextHelper.Splice(line, identifierEnd, 1 + closeParenIndex4 - identifierEnd, ".extend(" + collection3 + ")");
								}

								return;
							}
						}
					}
				}
			}

			// Reached by every insert shape that did not return above, including an unmatched
			// paren and a position other than end().
			ConversionNotes.Add(NoteKind.NoEquivalentToSTLVectorInsertMethod_CPlusSource);
			return;
		}
		else if (App.IsJava && MemberReplacer.ReplaceMember(ref line, identifierEnd, "push_back", "add") || (App.IsDotNet && MemberReplacer.ReplaceMember(ref line, identifierEnd, "push_back", "Add") || App.IsPython && MemberReplacer.ReplaceMember(ref line, identifierEnd, "push_back", "append")))
		{
			ConvertPushedValue(ref line, identifierEnd, declaredType);
			return;
		}

		if (App.IsJava)
		{
			// The variable name is embedded in the replacement, so the last element is removed by
			// index: "v.pop_back()" becomes "v.remove(v.size() - 1)" in Java.
			if (MemberReplacer.ReplaceMember(ref line, identifierEnd, "pop_back()", "remove(" + variableName + ".size() - 1)"))
			{
				return;
			}
		}
		else if (App.IsDotNet)
		{
			if (MemberReplacer.ReplaceMember(ref line, identifierEnd, "pop_back()", "RemoveAt(" + variableName + ".Count - 1)"))
			{
				return;
			}
		}
		else if (App.IsPython)
		{
			if (MemberReplacer.ReplaceMember(ref line, identifierEnd, "pop_back()", "pop(len(" + variableName + ") - 1)"))
			{
				return;
			}
		}

		if (App.IsJava)
		{
			if (MemberReplacer.ReplaceMethodCall(ref line, identifierEnd, "at", "get", 1))
			{
				return;
			}
		}
		else if (App.IsCSharp || App.IsPython)
		{
			if (MemberReplacer._g2544(ref line, variableName, identifierStart, "at"))
			{
				return;
			}
		}
		else if (App.IsVB && identifierEnd < line.Length && TextHelper.StartsWithToken(line, identifierEnd, ".at(", false, true, true))
		{
			line = line.Remove(identifierEnd, ".at".Length);
		}

		if (App.IsDotNet)
		{
			// C++ size() becomes the Count property on .NET, so the parentheses are dropped along
			// with the name.
			if (MemberReplacer.ReplaceMember(ref line, identifierEnd, "size()", "Count"))
			{
				return;
			}
		}
		else if (App.IsPython && MemberReplacer._g2542(ref line, "size", "len"))
		{
			return;
		}

		if (App.IsJava)
		{
			MemberReplacer._g2533(ref line, identifierEnd, 1, "get", "set");
		}

		if (App.IsJava)
		{
			// Only Java returns here. The C#, VB and Python branches splice in an indexer and
			// continue, so a "front()" or "empty()" later on the same line is still converted. In
			// C#, "v.back()" becomes "v[v.Count - 1]".
			if (MemberReplacer.ReplaceMember(ref line, identifierEnd, "back()", "get(" + variableName + ".size() - 1)"))
			{
				return;
			}
		}
		else if (App.IsCSharp)
		{
			if (identifierEnd < line.Length && TextHelper.StartsWithToken(line, identifierEnd, ".back()", false, true, true))
			{
				line = TextHelper.Splice(line, identifierEnd, ".back()".Length, "[" + variableName + ".Count - 1]");
			}
		}
		else if (App.IsVB)
		{
			if (identifierEnd < line.Length && TextHelper.StartsWithToken(line, identifierEnd, ".back()", false, true, true))
			{
				line = TextHelper.Splice(line, identifierEnd, ".back()".Length, "(" + variableName + ".Count - 1)");
			}
		}
		else if (App.IsPython)
		{
			if (identifierEnd < line.Length && TextHelper.StartsWithToken(line, identifierEnd, ".back()", false, true, true))
			{
				line = TextHelper.Splice(line, identifierEnd, ".back()".Length, "[len(" + variableName + ") - 1]");
			}
		}

		if (App.IsJava)
		{
			// front() maps to the first element, index 0, written with each target's index syntax.
			if (MemberReplacer.ReplaceMember(ref line, identifierEnd, "front()", "get(0)"))
			{
				return;
			}
		}
		else if (App.IsCSharp || App.IsPython)
		{
			if (identifierEnd < line.Length && TextHelper.StartsWithToken(line, identifierEnd, ".front()", false, true, true))
			{
				line = TextHelper.Splice(line, identifierEnd, ".front()".Length, "[0]");
			}
		}
		else if (App.IsVB && identifierEnd < line.Length && TextHelper.StartsWithToken(line, identifierEnd, ".front()", false, true, true))
		{
			line = TextHelper.Splice(line, identifierEnd, ".front()".Length, "(0)");
		}

		if (App.IsJava)
		{
			if (MemberReplacer.ReplaceMember(ref line, identifierEnd, "empty()", "isEmpty()"))
			{
				return;
			}
		}
		else if (App.IsDotNet)
		{
			// The comparison is spliced in as text, and the adjusted offsets are then passed on by
			// ref so the follow-up call can rework the expression around them.
			if (MemberReplacer.ReplaceMember(ref line, identifierEnd, "empty()", "Count == 0"))
			{
				Copyright_LorriVik_g991.FixCountComparison(ref line, ref identifierStart, ref identifierEnd);
				return;
			}
		}
		else if (App.IsPython && identifierEnd < line.Length && TextHelper.StartsWithToken(line, identifierEnd, ".empty()", false, true, true))
		{
			// Python replaces the whole "v.empty()", starting from identifierStart, with "not v".
			// The offsets then move past "not ": in "if (v.empty())", identifierStart goes from 4
			// to 8 and identifierEnd becomes 9, so both point at v again in "if (not v)".
			line = TextHelper.Splice(line, identifierStart, identifierEnd + ".empty()".Length - identifierStart, "not " + variableName);
			identifierStart = identifierStart + "not ".Length;
			identifierEnd = identifierStart + variableName.Length;
			return;
		}

		if (App.IsDotNet && MemberReplacer.ReplaceMember(ref line, identifierEnd, "clear()", "Clear()"))
		{
			return;
		}

		if (App.IsJava)
		{
			if (MemberReplacer.ReplaceMember(ref line, identifierEnd, "reserve", "ensureCapacity"))
			{
				return;
			}
		}
		else if (App.IsDotNet)
		{
			// On .NET capacity() becomes the Capacity property, and reserve is handed on to set
			// capacity.
			if (MemberReplacer.ReplaceMember(ref line, identifierEnd, "capacity()", "Capacity"))
			{
				return;
			}
			if (MemberReplacer._g2545(ref line, variableName, "reserve", "Capacity"))
			{
				return;
			}
		}

		// Any member not handled above reaches these two helpers in turn. ConvertIteratorMembers
		// may turn "std::begin(v)" into "v.begin()" and move both offsets, which lets the begin
		// check just below match it.
		ConvertReverseSort(ref line, variableName, identifierStart, identifierEnd);

		ConvertIteratorMembers(ref line, variableName, ref identifierStart, ref identifierEnd);

		// ConvertBeginIterator runs first with the offsets by ref. After that, Java and .NET
		// replace begin() with an iterator or enumerator call, and cbegin() is tried only when
		// begin() did not match.
		if (identifierEnd < line.Length && (TextHelper.StartsWithToken(line, identifierEnd, ".begin()", false, true, true) || TextHelper.StartsWithToken(line, identifierEnd, ".cbegin()", false, true, true)))
		{
			ConvertBeginIterator(ref line, variableName, ref identifierStart, ref identifierEnd);

			if (App.IsJava)
			{
				if (MemberReplacer.ReplaceMember(ref line, identifierEnd, "begin()", "iterator()"))
				{
					return;
				}
				MemberReplacer.ReplaceMember(ref line, identifierEnd, "cbegin()", "iterator()");
				return;
			}
			else if (App.IsDotNet)
			{
				if (MemberReplacer.ReplaceMember(ref line, identifierEnd, "begin()", "GetEnumerator()"))
				{
					return;
				}
				MemberReplacer.ReplaceMember(ref line, identifierEnd, "cbegin()", "GetEnumerator()");
				return;
			}
		}
	}

	/// <summary>
	/// Handles free-function iterator calls whose only argument is this variable, meaning the next
	/// non-space character after the name is ')'. The call is rewritten into member form: cbegin
	/// maps to begin() and cend to end(). identifierStart moves to the start of the new text, and
	/// identifierEnd moves to the end of the name.
	/// </summary>
	private static void ConvertIteratorMembers(ref string line, string variableName, ref int identifierStart, ref int identifierEnd)
	{
		if (identifierStart > 0 && identifierEnd < line.Length && TextHelper.NextNonWhitespaceChar(line, identifierEnd) == ')')
		{
			// The std:: forms are tested before the bare forms so that the splice starts at the
			// "std::" prefix.
			if (TextHelper.EndsWithTokenAt(line, identifierStart - 1, "std::begin(", false, false, true))
			{
				int beginStartIndex = StringHelper.LastIndexOfOrdinal(line, "std::begin", identifierStart);
				// The guard above ensures the first ')' after the name closes this call. For
				// "std::begin(v)", the name spans 11 to 12, 13 characters are replaced, and the
				// result is "v.begin()" with offsets 0 and 1.
				int beginEndIndex = line.IndexOf(')', identifierEnd);
				line = TextHelper.Splice(line, beginStartIndex, 1 + beginEndIndex - beginStartIndex, variableName + ".begin()");
				identifierStart = beginStartIndex;
				identifierEnd = identifierStart + variableName.Length;
				return;
			}
			else if (TextHelper.EndsWithTokenAt(line, identifierStart - 1, "std::cbegin(", false, false, true))
			{
				int cbeginStartIndex = StringHelper.LastIndexOfOrdinal(line, "std::cbegin", identifierStart);
				int cbeginEndIndex = line.IndexOf(')', identifierEnd);
				line = TextHelper.Splice(line, cbeginStartIndex, 1 + cbeginEndIndex - cbeginStartIndex, variableName + ".begin()");
				identifierStart = cbeginStartIndex;
				identifierEnd = identifierStart + variableName.Length;
				return;
			}
			else if (TextHelper.EndsWithTokenAt(line, identifierStart - 1, "begin(", false, false, true))
			{
				int beginStartIndex2 = StringHelper.LastIndexOfOrdinal(line, "begin", identifierStart);
				int beginEndIndex2 = line.IndexOf(')', identifierEnd);
				line = TextHelper.Splice(line, beginStartIndex2, 1 + beginEndIndex2 - beginStartIndex2, variableName + ".begin()");
				identifierStart = beginStartIndex2;
				identifierEnd = identifierStart + variableName.Length;
				return;
			}
			else if (TextHelper.EndsWithTokenAt(line, identifierStart - 1, "cbegin(", false, false, true))
			{
				int cbeginStartIndex2 = StringHelper.LastIndexOfOrdinal(line, "cbegin", identifierStart);
				int cbeginEndIndex2 = line.IndexOf(')', identifierEnd);
				line = TextHelper.Splice(line, cbeginStartIndex2, 1 + cbeginEndIndex2 - cbeginStartIndex2, variableName + ".begin()");
				identifierStart = cbeginStartIndex2;
				identifierEnd = identifierStart + variableName.Length;
				return;
			}
			else if (TextHelper.EndsWithTokenAt(line, identifierStart - 1, "std::end(", false, false, true))
			{
				int endStartIndex = StringHelper.LastIndexOfOrdinal(line, "std::end", identifierStart);
				int endEndIndex = line.IndexOf(')', identifierEnd);
				line = TextHelper.Splice(line, endStartIndex, 1 + endEndIndex - endStartIndex, variableName + ".end()");
				identifierStart = endStartIndex;
				identifierEnd = identifierStart + variableName.Length;
				return;
			}
			else if (TextHelper.EndsWithTokenAt(line, identifierStart - 1, "std::cend(", false, false, true))
			{
				int cendStartIndex = StringHelper.LastIndexOfOrdinal(line, "std::cend", identifierStart);
				int cendEndIndex = line.IndexOf(')', identifierEnd);
				line = TextHelper.Splice(line, cendStartIndex, 1 + cendEndIndex - cendStartIndex, variableName + ".end()");
				identifierStart = cendStartIndex;
				identifierEnd = identifierStart + variableName.Length;
				return;
			}
			else if (TextHelper.EndsWithTokenAt(line, identifierStart - 1, "end(", false, false, true))
			{
				int endStartIndex2 = StringHelper.LastIndexOfOrdinal(line, "end", identifierStart);
				int endEndIndex2 = line.IndexOf(')', identifierEnd);
				line = TextHelper.Splice(line, endStartIndex2, 1 + endEndIndex2 - endStartIndex2, variableName + ".end()");
				identifierStart = endStartIndex2;
				identifierEnd = identifierStart + variableName.Length;
				return;
			}
			else if (TextHelper.EndsWithTokenAt(line, identifierStart - 1, "cend(", false, false, true))
			{
				int cendStartIndex2 = StringHelper.LastIndexOfOrdinal(line, "cend", identifierStart);
				int cendEndIndex2 = line.IndexOf(')', identifierEnd);
				line = TextHelper.Splice(line, cendStartIndex2, 1 + cendEndIndex2 - cendStartIndex2, variableName + ".end()");
				identifierStart = cendStartIndex2;
				identifierEnd = identifierStart + variableName.Length;
				return;
			}
		}
	}

	/// <summary>
	/// Makes a call on a functor object into a call on its ".functorMethod" member. If the
	/// identifier range already ends in ')', the text goes in before the matching '(', so "f(a)"
	/// becomes "f.functorMethod(a)".
	/// </summary>
	public static void ConvertFunctorCall(ref string line, int identifierStart, int identifierEnd)
	{
		if (line[identifierEnd - 1] == ')')
		{
			int openParenIndex = Brackets.FindOpeningBracket(line, identifierEnd - 1);
			if (openParenIndex > -1)
			{
				line = line.Insert(openParenIndex, ".functorMethod");
				return;
			}
		}
		else if (identifierEnd < line.Length && line[identifierEnd] != '.' && TextHelper.NextNonWhitespaceChar(line, identifierEnd) != '=')
		{
			if (App.IsVB && TextHelper.StartsWithToken(line, identifierEnd, " As ", false, true, true))
			{
				return;
			}

			line = line.Insert(identifierEnd, ".functorMethod");
		}
	}

	/// <summary>
	/// ".type()" becomes getClass() in Java and GetType() on .NET. Python wraps the variable as
	/// "type(v)", replacing the whole span from identifierStart, but the offsets are not updated
	/// afterwards.
	/// </summary>
	public static void ConvertTypeMember(ref string line, string variableName, ref int identifierStart, ref int identifierEnd)
	{
		if (App.IsJava)
		{
			MemberReplacer.ReplaceMethodCall(ref line, identifierEnd, "type", "getClass", 0);
		}
		else if (App.IsPython)
		{
			if (identifierEnd < line.Length && TextHelper.StartsWithToken(line, identifierEnd, ".type()", false, false, true))
			{
				line = TextHelper.Splice(line, identifierStart, identifierEnd + ".type()".Length - identifierStart, "type(" + variableName + ")");
			}
		}
		else if (App.IsDotNet)
		{
			MemberReplacer.ReplaceMethodCall(ref line, identifierEnd, "type", "GetType", 0);
		}
	}

	/// <summary>
	/// Java and .NET try hash_code first and convert name() only when no hash_code rewrite
	/// happened. Python converts only hash_code, to "hash(v)", and leaves name() as it is.
	/// </summary>
	public static void ConvertHashCodeAndNameMembers(ref string line, string variableName, ref int identifierStart, ref int identifierEnd)
	{
		if (App.IsJava)
		{
			if (MemberReplacer.ReplaceMethodCall(ref line, identifierEnd, "hash_code", "hashCode", 0))
			{
				return;
			}
			MemberReplacer.ReplaceMember(ref line, identifierEnd, "name()", "getSimpleName()");
		}
		else if (App.IsPython)
		{
			if (identifierEnd < line.Length && TextHelper.StartsWithToken(line, identifierEnd, ".hash_code()", false, false, true))
			{
				line = TextHelper.Splice(line, identifierStart, identifierEnd + ".hash_code()".Length - identifierStart, "hash(" + variableName + ")");
			}
		}
		else if (App.IsDotNet)
		{
			if (MemberReplacer.ReplaceMethodCall(ref line, identifierEnd, "hash_code", "GetHashCode", 0))
			{
				return;
			}
			MemberReplacer.ReplaceMember(ref line, identifierEnd, "name()", "Name");
		}
	}

	/// <summary>
	/// Handles uses of an iterator variable: dereference, pair member access, increment, and
	/// comparison with end(). Each rewrite happens only when isIteratorContext is set; otherwise a
	/// note is added.
	/// </summary>
	public static void ConvertIterator(ref string line, string variableName, bool isIteratorContext, bool isPairIterator, ref int identifierStart, ref int identifierEnd)
	{
		if (identifierStart > 0 && TextHelper.PreviousNonWhitespaceChar(line, identifierStart - 1) == '*')
		{
			// The nearest '*' before the name is removed, so both offsets shift left by one. Then
			// ".next()" (Java) or ".Current" is appended, so "x = *it;" becomes "x = it.Current;"
			// in C#.
			int backwardStartIndex = line.LastIndexOf('*', identifierStart - 1);
			line = line.Remove(backwardStartIndex, 1);
			identifierStart--;
			identifierEnd--;
			if (isIteratorContext)
			{
				if (App.IsJava)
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
				ConversionNotes.Add(NoteKind.IteratorContext_CPlusSource);
			}
		}

		// Access to first or second through a pair iterator is only noted, and the method returns
		// before the increment and end() checks.
		if (isPairIterator && identifierEnd < line.Length && TextHelper.NextNonWhitespaceChar(line, identifierEnd) == '.')
		{
			string iteratorProperty = Identifiers.ReadIdentifier(line, identifierEnd + 1);
			if (iteratorProperty == "first")
			{
				ConversionNotes.Add(NoteKind.IteratorContext_CPlusSource);
				return;
			}
			else if (iteratorProperty == "second")
			{
				ConversionNotes.Add(NoteKind.IteratorContext_CPlusSource);
				return;
			}
		}

		// The copy without whitespace is used to match whole-statement increments. VB lines have
		// no semicolon or ++ forms, so VB gets its own patterns.
		string lineNoSpaces = StringHelper.RemoveWhitespace(line);
		if (App.IsVB)
		{
			if (lineNoSpaces == variableName + "+=1" || lineNoSpaces == variableName + "=" + variableName + "+1")
			{
				if (isIteratorContext)
				{
					// In iterator context a bare increment statement is replaced by the literal
					// text "ignore".
					line = "ignore";
				}
				else
				{
					ConversionNotes.Add(NoteKind.IteratorContext_CPlusSource);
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
				ConversionNotes.Add(NoteKind.IteratorContext_CPlusSource);
			}
			return;
		}

		// VB: "it IsNot v.end()" in a "Do While" or "For" line becomes "it.MoveNext()". The end
		// value is read by the expression reader from just after IsNot, and its last occurrence
		// offset marks where the cut ends.
		if (App.IsVB && identifierEnd < line.Length && TextHelper.StartsWithToken(line, identifierEnd, "IsNot", true, true, true))
		{
			int isNotStartIndex = StringHelper.IndexOfOrdinal(line, "IsNot", identifierEnd);
			string value = Copyright_LorriVik_g3081.Copyright_LorriVik_g3151(line, isNotStartIndex + "IsNot".Length, OperatorPrecedence.None);
			if (StringHelper.EndsWithOrdinal(value, ".end()"))
			{
				if (isIteratorContext)
				{
					if (TextHelper.StartsWithToken(line, 0, "Do While", true, false, true) || TextHelper.StartsWithToken(line, 0, "For", true, false, true))
					{
						int endIndex = StringHelper.IndexOfOrdinal(line, value, isNotStartIndex + "IsNot".Length) + value.Length;
						line = TextHelper.Splice(line, identifierEnd, endIndex - identifierEnd, ".MoveNext()");
					}
				}
				else
				{
					ConversionNotes.Add(NoteKind.IteratorContext_CPlusSource);
				}
			}
		}

		// The C-style "it != v.end()" is handled the same way. The reader starts one character
		// past '!', and the span from identifierEnd through the end value is replaced.
		if (identifierEnd < line.Length && TextHelper.StartsWithToken(line, identifierEnd, "!=", true, true, true))
		{
			int neStartIndex = StringHelper.IndexOfOrdinal(line, "!=", identifierEnd);
			string value = Copyright_LorriVik_g3081.Copyright_LorriVik_g3151(line, neStartIndex + 1, OperatorPrecedence.None);
			if (StringHelper.EndsWithOrdinal(value, ".end()"))
			{
				if (isIteratorContext)
				{
					bool isWhile = TextHelper.StartsWithToken(line, 0, CppKeywords.While, true, false, true);
					// isFor is checked only when the line is not a while.
					bool isFor = !isWhile && TextHelper.StartsWithToken(line, 0, CppKeywords.For, true, false, true);
					if (isWhile || isFor)
					{
						int endIndex = StringHelper.IndexOfOrdinal(line, value, neStartIndex + 1) + value.Length;
						if (App.IsJava)
						{
							line = TextHelper.Splice(line, identifierEnd, endIndex - identifierEnd, ".hasNext()");
						}
						else
						{
							line = TextHelper.Splice(line, identifierEnd, endIndex - identifierEnd, ".MoveNext()");
						}
						// A for loop whose increment clause only advances the iterator (it++,
						// it+=1 or ++it) loses that clause, because hasNext/MoveNext now drives
						// the loop. For example, "for (; it != v.end(); it++)" becomes "for (;
						// it.MoveNext();)" and then "while (it.MoveNext())".
						if (isFor && !App.IsVB && (StringHelper.EndsWithOrdinal(lineNoSpaces, ";" + StringHelper.RemoveWhitespace(variableName) + "++)") || StringHelper.EndsWithOrdinal(lineNoSpaces, ";" + StringHelper.RemoveWhitespace(variableName) + "+=1)") || StringHelper.EndsWithOrdinal(lineNoSpaces, ";++" + StringHelper.RemoveWhitespace(variableName) + ")")))
						{
							// Remove the end section of the for statement, since iteration is now done by the loop.
							int lastSemicolonIndex = line.LastIndexOf(';');
							line = line.Substring(0, lastSemicolonIndex) + ";)";

							// Convert the for to a while.
							int openParenIndex = line.IndexOf('(');
							string forWhileStatementArguments = Brackets.GetParenthesizedText(line, openParenIndex);
							string[] forWhileStatementArgs = TextHelper.SplitTopLevel(forWhileStatementArguments, ';', false);
							// The loop becomes a while only when both the init and increment parts
							// are empty. Otherwise the for with its trimmed increment is kept.
							if (forWhileStatementArgs[0].Trim().Length == 0 && forWhileStatementArgs[2].Length == 0)
							{
								// The original indentation is kept and the condition is trimmed.
								line = TextHelper.GetIndentation(line) + CppKeywords.While + " (" + forWhileStatementArgs[1].Trim() + ")";
							}
						}
					}
				}
				else
				{
					ConversionNotes.Add(NoteKind.IteratorContext_CPlusSource);
				}
			}
		}
	}

	/// <summary>
	/// Finds the first '(' after the name and its matching ')'. It then builds a VariableTypeInfo
	/// for variableName as a classic user-defined type and runs ConvertVariable with callStart just
	/// past that ')'.
	/// </summary>
	private static void _g738(ref string line, string variableName, ref int identifierStart, int identifierEnd)
	{
		int openParenIndex = line.IndexOf('(', identifierEnd);
		if (openParenIndex > -1)
		{
			int closeParenIndex = Brackets.FindClosingParen(line, openParenIndex);
			if (closeParenIndex > -1)
			{
				int callStart = closeParenIndex + 1;
				CPlusToVBConverter.VariableTypeInfo methodAndDeclarationConverter = new CPlusToVBConverter.VariableTypeInfo(variableName, "", "", false, false, TypeCategory.ClassicUserDefinedType, false, new TemplateContext(), false);
				methodAndDeclarationConverter.ConvertVariable(ref line, "", false, ref identifierStart, ref callStart, "", true, false);
			}
		}
	}

	public static void ConvertStdFormat(ref string line)
	{
		// When that check passes, bare "format" words are first qualified to "std::format", so the
		// scan below also finds them.
		if (DeclarationText._g660(""))
		{
			line = TextHelper.ReplaceWord(line, "format", "std::format", true, true);
		}

		int formatIndex = -1;
		// Scanning resumes one past each hit so that every occurrence is visited once.
		// CancelRequested is checked on each pass.
		while ((formatIndex = TextHelper.IndexOfToken(line, "std::format", formatIndex + 1, true)) > -1)
		{
			if (App.CancelRequested)
			{
				return;
			}

			if (TextHelper.NextNonWhitespaceChar(line, formatIndex + "std::format".Length) == '(')
			{
				int openParenIndex = line.IndexOf('(', formatIndex);
				string arguments = Brackets.GetParenthesizedText(line, openParenIndex);
				if (arguments.Length != 0)
				{
					string[] arg = TextHelper.SplitTopLevel(arguments, ',', false);

					if (arg.Length >= 2)
					{
						string firstArg = arg[0].Trim();
						// Only a string-literal first argument containing both braces, followed by
						// at least one value, is converted. Any other call is left untouched.
						if (StringHelper.StartsWithOrdinal(firstArg, "\"") && StringHelper.EndsWithOrdinal(firstArg, "\"") && firstArg.IndexOf('{') != -1 && firstArg.IndexOf('}') != -1)
						{
							string newFormatString = ConvertFormatString(firstArg);
							if (newFormatString.Length > 0)
							{
								int closeParenIndex = Brackets.FindClosingParen(line, openParenIndex);
								if (closeParenIndex == -1)
								{
									// An unmatched paren stops processing of the rest of the line.
									return;
								}

								// Convert the value placeholders.
								line = TextHelper.ReplaceText(line, firstArg, newFormatString, false, false, true);

								// Convert the function name and value arguments.
								if (App.IsCSharp)
								{
									// Use the equivalent of this. "String.Format("{0:N2}", value)".
									line = TextHelper.Splice(line, formatIndex, "std::format".Length, "string.Format");
								}
								else if (App.IsVB)
								{
									// Use the equivalent of this. "String.Format("{0:N2}", value)".
									line = TextHelper.Splice(line, formatIndex, "std::format".Length, "String.Format");
								}
								else if (App.IsJava)
								{
									// Use the equivalent of this: "String.format("%.2f", value)".
									line = TextHelper.Splice(line, formatIndex, "std::format".Length, "String.format");
								}
								else if (App.IsPython)
								{
									// Use the equivalent of this: "'{0:.2f}'.format(value)"
									string valueArguments = "";
									// The value arguments are trimmed and joined with ", ",
									// skipping the format string at index 0.
									for (int i = 1; i < arg.Length; i++)
									{
										if (i > 1)
										{
											valueArguments += ", ";
										}
										valueArguments += arg[i].Trim();
									}
									// The whole call, from "std::format" through ')', is replaced,
									// so std::format("...", x, y) becomes the converted literal
									// followed by ".format(x, y)".
									line = TextHelper.Splice(line, formatIndex, 1 + closeParenIndex - formatIndex, newFormatString + ".format(" + valueArguments + ")");
								}
							}
						}
					}
				}
			}
		}
	}
}
