/*
 * Rewrites C++ STL member uses on queues, stacks, exceptions, arrays, lists and sets into Java,
 * .NET (VB or C#) or Python forms by editing the Source string in place. Each converter gets the
 * index just past a variable's name in endIndex and tests the text that follows against a fixed
 * sequence of members. The first match is rewritten and the method stops, so the order of checks
 * decides which rewrite wins. Pushed values go through ConvertPushedValue, and every "empty() →
 * Count == 0" rewrite is followed by ExpressionFixer.FixCountComparison. The array, list and set
 * converters end with the same chain: ConvertReverseSort, then ConvertIteratorMembers, then
 * handling of begin()/cbegin().
 */
using System;
using System.Linq;

internal static partial class StlMemberConverter
{
    /// <summary>
    /// Returns true when a queue member was rewritten or only given a note, and false when nothing
    /// matched, so the caller can try other conversions. The ".back" case adds a note and leaves
    /// the text unchanged.
    /// </summary>
    public static bool ConvertQueueMember(ref String Source, String elementType, ref int startIndex, ref int endIndex)
    {
        // The endIndex < Source.Length test guards the MatchesAt call when the variable name ends
        // the string.
        if (endIndex < Source.Length && StringHelper.MatchesAt(Source, endIndex, ".back", false, true, true))
        {
            ConversionNotes.AddNote(NoteKind.NoEquivalentToSTLQueueBackMethod_CPlusSource);
            return true;
        }
        // && binds tighter than ||, so each side pairs a target test with its own rename: offer
        // for Java, Enqueue for every other target.
        if (App.IsJava && MemberReplacer.ReplaceMember(ref Source, endIndex, "push", "offer") || !App.IsJava && MemberReplacer.ReplaceMember(ref Source, endIndex, "push", "Enqueue"))
        {
            ConvertPushedValue(ref Source, endIndex, elementType);
            return true;
        }
        if (App.IsJava)
        {
            if (MemberReplacer.ReplaceMember(ref Source, endIndex, "pop()", "poll()"))
            {
                return true;
            }
        }
        else if (MemberReplacer.ReplaceMember(ref Source, endIndex, "pop()", "Dequeue()"))
        {
            return true;
        }
        if (App.IsJava)
        {
            if (MemberReplacer.ReplaceMember(ref Source, endIndex, "front()", "peek()"))
            {
                return true;
            }
        }
        else if (MemberReplacer.ReplaceMember(ref Source, endIndex, "front()", "Peek()"))
        {
            return true;
        }

        // size() is rewritten only for .NET. For other targets it is left as written and the
        // method goes on to the empty() checks.
        if (App.IsDotNet && MemberReplacer.ReplaceMember(ref Source, endIndex, "size()", "Count"))
        {
            return true;
        }

        if (App.IsJava)
        {
            if (MemberReplacer.ReplaceMember(ref Source, endIndex, "empty()", "isEmpty()"))
            {
                return true;
            }
        }
        else
        {
            // The rewrite can leave a negated or compared "Count == 0". FixCountComparison tidies
            // that expression and may move startIndex and endIndex, which is why they are passed
            // by ref.
            if (MemberReplacer.ReplaceMember(ref Source, endIndex, "empty()", "Count == 0"))
            {
                ExpressionFixer.FixCountComparison(ref Source, ref startIndex, ref endIndex);
                return true;
            }
        }

        // No queue member matched and Source is unchanged.
        return false;
    }

    /// <summary>
    /// Unlike the queue converter, this returns nothing, so callers cannot tell whether anything
    /// changed. In Java only top() is renamed. pop(), size() and empty() keep their C++ spelling
    /// there.
    /// </summary>
    public static void ConvertStackMember(ref String Source, String elementType, ref int startIndex, ref int endIndex)
    {
        if (App.IsJava)
        {
            if (MemberReplacer.ReplaceMember(ref Source, endIndex, "top()", "peek()"))
            {
                return;
            }
        }
        else
        {
            if (MemberReplacer.ReplaceMember(ref Source, endIndex, "top()", "Peek()"))
            {
                return;
            }
            else if (MemberReplacer.ReplaceMember(ref Source, endIndex, "pop()", "Pop()"))
            {
                return;
            }
            else if (MemberReplacer.ReplaceMember(ref Source, endIndex, "size()", "Count"))
            {
                return;
            }
            else if (MemberReplacer.ReplaceMember(ref Source, endIndex, "empty()", "Count == 0"))
            {
                ExpressionFixer.FixCountComparison(ref Source, ref startIndex, ref endIndex);
                return;
            }
        }

        // Only push is left at this point; it is checked after the other renames.
        if (App.IsJava)
        {
            // Java keeps the name push, so ".push(" is only detected here to convert the argument
            // through ConvertPushedValue.
            if (StringHelper.MatchesAt(Source, endIndex, ".push(", false, false, true))
            {
                ConvertPushedValue(ref Source, endIndex, elementType);
                return;
            }
        }
        else if (MemberReplacer.ReplaceMethodCall(ref Source, endIndex, "push", "Push", 1))
        {
            ConvertPushedValue(ref Source, endIndex, elementType);
            return;
        }
    }

    /// <summary>
    /// Turns what() on an exception at index into getMessage() for Java or the Message property for
    /// .NET. Python and any other target are left unchanged.
    /// </summary>
    public static void ConvertExceptionMember(ref String Source, int index)
    {
        if (App.IsJava)
        {
            MemberReplacer.ReplaceMember(ref Source, index, "what()", "getMessage()");
            return;
        }
        if (App.IsDotNet)
        {
            MemberReplacer.ReplaceMember(ref Source, index, "what()", "Message");
            return;
        }
    }

    /// <summary>
    /// variableName occupies Source from startIndex up to endIndex. The method returns true when a
    /// member access was rewritten, or when a whole sort or reverse statement was replaced.
    /// </summary>
    public static bool ConvertArrayMember(ref string Source, string variableName, int startIndex, int endIndex)
    {
        if (endIndex < Source.Length && StringHelper.MatchesAt(Source, endIndex, ".size()", false, true, true))
        {
            if (App.IsJava)
            {
                // Java and .NET replace only the ".size()" suffix and keep the variable name in
                // front of it.
                Source = StringHelper.ReplaceRange(Source, endIndex, ".size()".Length, ".length");
            }
            else if (App.IsDotNet)
            {
                Source = StringHelper.ReplaceRange(Source, endIndex, ".size()".Length, ".Length");
            }
            else if (App.IsPython)
            {
                // Python wraps the whole expression instead, so the range starts at startIndex.
                // With "arr.size()", startIndex 0 and endIndex 3, the length is 3 + 7 - 0 = 10 and
                // the text becomes "len(arr)".
                Source = StringHelper.ReplaceRange(Source, startIndex, endIndex + ".size()".Length - startIndex, "len(" + variableName + ")");
            }
            return true;
        }
        if (endIndex < Source.Length && StringHelper.MatchesAt(Source, endIndex, ".empty()", false, true, true))
        {
            if (App.IsJava)
            {
                Source = StringHelper.ReplaceRange(Source, endIndex, ".empty()".Length, ".length == 0");
            }
            else if (App.IsDotNet)
            {
                Source = StringHelper.ReplaceRange(Source, endIndex, ".empty()".Length, ".Length == 0");
            }
            else if (App.IsPython)
            {
                // The same whole-range replacement is used here, so for Python "arr.empty()"
                // becomes "not arr".
                Source = StringHelper.ReplaceRange(Source, startIndex, endIndex + ".empty()".Length - startIndex, "not " + variableName);
            }

            return true;
        }
        if (endIndex < Source.Length && StringHelper.MatchesAt(Source, endIndex, ".front()", false, true, true))
        {
            // The same index syntax is used for every target.
            Source = StringHelper.ReplaceRange(Source, endIndex, ".front()".Length, "[0]");
            return true;
        }
        if (endIndex < Source.Length && StringHelper.MatchesAt(Source, endIndex, ".back()", false, true, true))
        {
            if (App.IsJava)
            {
                // "arr.back()" becomes "arr[arr.length - 1]". The name is repeated inside the
                // brackets because the target has no last-element accessor.
                Source = StringHelper.ReplaceRange(Source, endIndex, ".back()".Length, "[" + variableName + ".length - 1]");
            }
            else if (App.IsDotNet)
            {
                Source = StringHelper.ReplaceRange(Source, endIndex, ".back()".Length, "[" + variableName + ".Length - 1]");
            }
            else if (App.IsPython)
            {
                Source = StringHelper.ReplaceRange(Source, endIndex, ".back()".Length, "[len(" + variableName + ") - 1]");
            }
            return true;
        }
        if (endIndex < Source.Length && StringHelper.MatchesAt(Source, endIndex, ".at(", false, true, true))
        {
            // The '(' found here belongs to ".at(", so FindClosing gives its matching ')' even
            // when the argument holds nested calls.
            int i = Source.IndexOf('(', endIndex);
            int closeIndex = Brackets.FindClosing(Source, i);

            if (closeIndex > -1)
            {
                // The closing bracket is replaced first. Replacing ".at(" (four characters) with
                // "[" (one) before it would shift closeIndex left by three and hit the wrong
                // character.
                Source = StringHelper.ReplaceRange(Source, closeIndex, 1, "]");
                Source = StringHelper.ReplaceRange(Source, endIndex, ".at(".Length, "[");
            }

            // true is returned even when no closing bracket was found and nothing was changed.
            return true;
        }

        // On .NET, std::sort(v.rbegin(), v.rend()) is first normalised into begin/end/std::greater
        // form so the sort branch below can turn it into a descending sort.
        if (App.IsDotNet)
        {
            ConvertReverseSort(ref Source, variableName, startIndex, endIndex);
        }

        // This runs before the begin() handling and may move startIndex and endIndex.
        ConvertIteratorMembers(ref Source, variableName, ref startIndex, ref endIndex);

        if (endIndex < Source.Length)
        {
            if (StringHelper.MatchesAt(Source, endIndex, ".begin()", false, true, true) || StringHelper.MatchesAt(Source, endIndex, ".cbegin()", false, true, true))
            {
                // This branch applies only when the variable is the first argument of a call, that
                // is, the previous non-space character before it is '('. LastIndexOf then finds
                // that parenthesis.
                if (startIndex - 1 > 0 && StringHelper.PreviousNonSpaceChar(Source, startIndex - 1) == '(')
                {
                    int i = Source.LastIndexOf('(', startIndex);
                    int closeIndex = Brackets.FindClosing(Source, i);

                    if (closeIndex > -1)
                    {
                        int iteratorIndex;

                        if (StringHelper.MatchesAt(Source, endIndex, ".begin()", false, true, true))
                        {
                            iteratorIndex = endIndex + ".begin()".Length;
                        }
                        else
                        {
                            iteratorIndex = endIndex + ".cbegin()".Length;
                        }

                        // A comma after begin() means a second argument follows, as in a range
                        // call such as sort(v.begin(), v.end()).
                        if (StringHelper.NextNonSpaceChar(Source, iteratorIndex) == ',')
                        {
                            int separatorIndex = Source.IndexOf(',', iteratorIndex);
                            // The text before '(' must be exactly sort or std::sort (or reverse
                            // for non-Java targets). The MatchesAt checks at index 0 also require
                            // the statement to start with that name. In Java, equivalentReverse is
                            // always false.
                            var function = Source.Substring(0, i).Trim();
                            bool equivalentSort = (function == "std::sort" || function == "sort") && (StringHelper.MatchesAt(Source, 0, "std::sort", true, true, true) || StringHelper.MatchesAt(Source, 0, "sort", true, true, true));
                            bool equivalentReverse = App.IsJava ? false : (function == "std::reverse" || function == "reverse") && (StringHelper.MatchesAt(Source, 0, "std::reverse", true, true, true) || StringHelper.MatchesAt(Source, 0, "reverse", true, true, true));

                            // The call's ')' must be the last character once trailing ';' and
                            // spaces are trimmed, so the whole statement is this one call. For "
                            // std::sort(v.begin(), v.end());", trimming leaves the ')' last.
                            if ((equivalentSort || equivalentReverse) && closeIndex == Source.TrimEnd(new char[]{';', ' '}).Length - 1)
                            {
                                // endIterator is everything after the first comma, for example
                                // "v.end(), std::less". The std:: prefixes are then dropped so the
                                // comparisons below see "v.end(), less".
                                string endIterator = Source.Substring(separatorIndex + 1, closeIndex - separatorIndex - 1).Trim();

                                if (equivalentSort)
                                {
                                    endIterator = StringHelper.ReplaceWord(endIterator, "std::less", "less", false, true);
                                    endIterator = StringHelper.ReplaceWord(endIterator, "std::greater", "greater", false, true);

                                    // This is an ascending sort over the whole container:
                                    // end()/cend(), either alone or with less. The whole line is
                                    // replaced, keeping only its indentation.
                                    if (endIterator == variableName + ".end()" || TextCompare.EqualsIgnoringSpaces(endIterator, variableName + ".end(), less") || endIterator == variableName + ".cend()" || TextCompare.EqualsIgnoringSpaces(endIterator, variableName + ".cend(), less"))
                                    {
                                        if (App.IsVB)
                                        {
                                            // VB statements carry no semicolon. The C#, Java and
                                            // Python forms follow below.
                                            Source = StringHelper.GetIndentation(Source) + "System.Array.Sort(" + variableName + ")";
                                        }
                                        else if (App.IsCSharp)
                                        {
                                            Source = StringHelper.GetIndentation(Source) + "System.Array.Sort(" + variableName + ");";
                                        }
                                        else if (App.IsJava)
                                        {
                                            Source = StringHelper.GetIndentation(Source) + "Arrays.sort(" + variableName + ");";
                                        }
                                        else if (App.IsPython)
                                        {
                                            Source = StringHelper.GetIndentation(Source) + variableName + ".sort()";
                                        }

                                        // Source was rebuilt from scratch, so the indexes are
                                        // reset to the first whole-word occurrence of the variable
                                        // in the new text.
                                        startIndex = StringHelper.IndexOfWord(Source, variableName, 0, true);
                                        endIndex = startIndex + variableName.Length;

                                        return true;
                                    }
                                    if (App.IsDotNet)
                                    {
                                        // A greater comparator becomes a descending sort that
                                        // negates CompareTo. For example, "v.end(), greater"
                                        // produces System.Array.Sort(v, (a, b) => -1 *
                                        // a.CompareTo(b)) in C#.
                                        if (TextCompare.EqualsIgnoringSpaces(endIterator, variableName + ".end(), greater"))
                                        {
                                            if (App.IsVB)
                                            {
                                                Source = StringHelper.GetIndentation(Source) + "System.Array.Sort(" + variableName + ", Function(a, b) -1 * a.CompareTo(b))";
                                            }
                                            else if (App.IsCSharp)
                                            {
                                                Source = StringHelper.GetIndentation(Source) + "System.Array.Sort(" + variableName + ", (a, b) => -1 * a.CompareTo(b));";
                                            }

                                            startIndex = StringHelper.IndexOfWord(Source, variableName, 0, true);
                                            endIndex = startIndex + variableName.Length;

                                            return true;
                                        }

                                        // Any other two-part tail is treated as an end iterator
                                        // plus a custom comparator. The end iterator is not
                                        // checked, and the comparator text is passed through
                                        // unchanged with a note.
                                        string[] arguments = StringHelper.SplitOutsideBrackets(endIterator, ',', false);

                                        if (arguments.Length == 2)
                                        {
                                            ConversionNotes.AddNote(NoteKind.NoEquivalentToCompareParameterOfStandardSort_CPlusToDotNet);
                                            string comparer = arguments[1].Trim();
                                            // The semicolon is added only for C#, leaving VB
                                            // without one.
                                            Source = StringHelper.GetIndentation(Source) + "System.Array.Sort(" + variableName + ", " + comparer + ")" + (App.IsCSharp ? ";" : "");
                                            startIndex = StringHelper.IndexOfWord(Source, variableName, 0, true);
                                            endIndex = startIndex + variableName.Length;

                                            return true;
                                        }
                                    }
                                }
                                else if (equivalentReverse && endIterator == variableName + ".end()")
                                {
                                    // Reverse is rewritten only when the end iterator is a plain
                                    // .end(). A reverse with a comparator-like tail, or with
                                    // cend(), falls through and returns false.
                                    if (App.IsVB)
                                    {
                                        Source = StringHelper.GetIndentation(Source) + "System.Array.Reverse(" + variableName + ")";
                                    }
                                    else if (App.IsCSharp)
                                    {
                                        Source = StringHelper.GetIndentation(Source) + "System.Array.Reverse(" + variableName + ");";
                                    }
                                    else if (App.IsPython)
                                    {
                                        Source = StringHelper.GetIndentation(Source) + variableName + ".reverse()";
                                    }

                                    // The line was replaced, so the indexes are recomputed as in
                                    // the sort cases.
                                    startIndex = StringHelper.IndexOfWord(Source, variableName, 0, true);
                                    endIndex = startIndex + variableName.Length;

                                    return true;
                                }
                            }
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Rewrites a two-argument sort over v.rbegin() and v.rend() into sort(v.begin(), v.end(),
    /// std::greater). The later begin() handling then treats it as a descending sort. The indexes
    /// are passed by value and are not updated.
    /// </summary>
    private static void ConvertReverseSort(ref string Source, string variableName, int startIndex, int endIndex)
    {
        if (endIndex < Source.Length && StringHelper.MatchesAt(Source, endIndex, ".rbegin()", false, true, true))
        {
            if (startIndex - 1 > 0 && StringHelper.PreviousNonSpaceChar(Source, startIndex - 1) == '(')
            {
                int i = Source.LastIndexOf('(', startIndex);
                int closeIndex = Brackets.FindClosing(Source, i);

                if (closeIndex > -1)
                {
                    var function = Source.Substring(0, i).Trim();

                    if (function == "std::sort" || function == "sort")
                    {
                        if (StringHelper.MatchesAt(Source, 0, "std::sort", true, true, true) || StringHelper.MatchesAt(Source, 0, "sort", true, true, true))
                        {
                            // GetContents returns the text between the parentheses at i and
                            // closeIndex. An empty argument list skips the rewrite.
                            string arguments = Brackets.GetContents(Source, i, closeIndex);

                            if (arguments.Length > 0)
                            {
                                string[] argumentsList = StringHelper.SplitOutsideBrackets(arguments, ',', false);

                                // Both arguments must name this variable exactly, with rbegin()
                                // first and rend() second. Any other arguments or order leave the
                                // call unchanged.
                                if (argumentsList.Length == 2 && argumentsList[0].Trim() == variableName + ".rbegin()" && argumentsList[1].Trim() == variableName + ".rend()")
                                {
                                    // Only the text inside the parentheses is replaced, so
                                    // "sort(v.rbegin(), v.rend());" becomes "sort(v.begin(),
                                    // v.end(), std::greater);".
                                    Source = StringHelper.ReplaceRange(Source, i + 1, closeIndex - i - 1, variableName + ".begin(), " + variableName + ".end(), std::greater");
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Converts one member use on a list variable. erase and insert only add a note and leave the
    /// text unchanged. Other members are renamed to Java or .NET equivalents, and the first rename
    /// that succeeds ends the method.
    /// </summary>
    public static void ConvertListMember(ref String Source, String variableName, String elementType, ref int startIndex, ref int endIndex)
    {
        if (endIndex < Source.Length && StringHelper.MatchesAt(Source, endIndex, ".erase", false, true, true))
        {
            ConversionNotes.AddNote(NoteKind.NoEquivalentToSTLListEraseMethod_CPlusSource);
            return;
        }
        if (endIndex < Source.Length && StringHelper.MatchesAt(Source, endIndex, ".insert", false, true, true))
        {
            ConversionNotes.AddNote(NoteKind.NoEquivalentToSTLListInsertMethod_CPlusSource);
            return;
        }
        // Java and non-Java renames are tried separately. After either, the pushed argument is
        // converted for elementType.
        if (App.IsJava && MemberReplacer.ReplaceMember(ref Source, endIndex, "push_back", "addLast"))
        {
            ConvertPushedValue(ref Source, endIndex, elementType);
            return;
        }
        if (!App.IsJava && (MemberReplacer.ReplaceMember(ref Source, endIndex, "push_back", "AddLast")))
        {
            ConvertPushedValue(ref Source, endIndex, elementType);
            return;
        }
        if (App.IsJava && MemberReplacer.ReplaceMember(ref Source, endIndex, "push_front", "addFirst"))
        {
            ConvertPushedValue(ref Source, endIndex, elementType);
            return;
        }
        if (!App.IsJava && (MemberReplacer.ReplaceMember(ref Source, endIndex, "push_front", "AddFirst")))
        {
            ConvertPushedValue(ref Source, endIndex, elementType);
            return;
        }

        if (App.IsJava)
        {
            if (MemberReplacer.ReplaceMember(ref Source, endIndex, "pop_back()", "removeLast()"))
            {
                return;
            }
        }
        else if (MemberReplacer.ReplaceMember(ref Source, endIndex, "pop_back()", "RemoveLast()"))
        {
            return;
        }
        if (App.IsJava)
        {
            if (MemberReplacer.ReplaceMember(ref Source, endIndex, "pop_front()", "removeFirst()"))
            {
                return;
            }
        }
        else if (MemberReplacer.ReplaceMember(ref Source, endIndex, "pop_front()", "RemoveFirst()"))
        {
            return;
        }

        if (App.IsJava)
        {
            if (MemberReplacer.ReplaceMember(ref Source, endIndex, "back()", "getLast()"))
            {
                return;
            }
        }
        else if (MemberReplacer.ReplaceMember(ref Source, endIndex, "back()", "Last.Value"))
        {
            return;
        }

        if (App.IsJava)
        {
            if (MemberReplacer.ReplaceMember(ref Source, endIndex, "front()", "getFirst()"))
            {
                return;
            }
        }
        else if (MemberReplacer.ReplaceMember(ref Source, endIndex, "front()", "First.Value"))
        {
            return;
        }

        if (App.IsDotNet)
        {
            // "remove" is matched without parentheses so that its argument list is kept.
            if (MemberReplacer.ReplaceMember(ref Source, endIndex, "remove", "Remove"))
            {
                return;
            }
            if (MemberReplacer.ReplaceMember(ref Source, endIndex, "size()", "Count"))
            {
                return;
            }
            if (MemberReplacer.ReplaceMember(ref Source, endIndex, "clear()", "Clear()"))
            {
                return;
            }
        }

        if (App.IsJava)
        {
            if (MemberReplacer.ReplaceMember(ref Source, endIndex, "empty()", "isEmpty()"))
            {
                return;
            }
        }
        else
        {
            if (MemberReplacer.ReplaceMember(ref Source, endIndex, "empty()", "Count == 0"))
            {
                ExpressionFixer.FixCountComparison(ref Source, ref startIndex, ref endIndex);
                return;
            }
        }

        // These run only when no member above matched.
        ConvertReverseSort(ref Source, variableName, startIndex, endIndex);
        ConvertIteratorMembers(ref Source, variableName, ref startIndex, ref endIndex);

        if (endIndex < Source.Length)
        {
            if (StringHelper.MatchesAt(Source, endIndex, ".begin()", false, true, true) || StringHelper.MatchesAt(Source, endIndex, ".cbegin()", false, true, true))
            {
                // ConvertBeginIterator may rewrite the surrounding expression and move the indexes
                // before begin() or cbegin() is renamed.
                ConvertBeginIterator(ref Source, variableName, ref startIndex, ref endIndex);

                if (App.IsJava)
                {
                    // begin() is tried first; only if it fails is cbegin() renamed to the same
                    // method.
                    if (MemberReplacer.ReplaceMember(ref Source, endIndex, "begin()", "iterator()"))
                    {
                        return;
                    }

                    MemberReplacer.ReplaceMember(ref Source, endIndex, "cbegin()", "iterator()");
                }
                else
                {
                    if (MemberReplacer.ReplaceMember(ref Source, endIndex, "begin()", "GetEnumerator()"))
                    {
                        return;
                    }

                    MemberReplacer.ReplaceMember(ref Source, endIndex, "cbegin()", "GetEnumerator()");
                }
            }
        }
    }

    /// <summary>
    /// Follows the list converter's pattern for set members: empty, clear and size first, then
    /// insert, then the shared iterator chain.
    /// </summary>
    public static void ConvertSetMember(ref String Source, String variableName, String elementType, ref int startIndex, ref int endIndex)
    {
        if (App.IsJava)
        {
            if (MemberReplacer.ReplaceMember(ref Source, endIndex, "empty()", "isEmpty()"))
            {
                return;
            }
        }
        else
        {
            if (MemberReplacer.ReplaceMember(ref Source, endIndex, "empty()", "Count == 0"))
            {
                ExpressionFixer.FixCountComparison(ref Source, ref startIndex, ref endIndex);
                return;
            }
        }

        if (App.IsDotNet)
        {
            if (MemberReplacer.ReplaceMember(ref Source, endIndex, "clear()", "Clear()"))
            {
                return;
            }
            if (MemberReplacer.ReplaceMember(ref Source, endIndex, "size()", "Count"))
            {
                return;
            }
        }

        if (App.IsJava)
        {
            // The final argument of 1 restricts the rename to a single-argument insert. Other
            // insert calls are left unchanged.
            if (MemberReplacer.ReplaceMethodCall(ref Source, endIndex, "insert", "add", 1))
            {
                return;
            }
        }
        else
        {
            if (MemberReplacer.ReplaceMethodCall(ref Source, endIndex, "insert", "Add", 1))
            {
                return;
            }
        }

        // As with lists, the reverse-sort normalisation and the iterator members are tried only
        // after every direct rename has failed.
        ConvertReverseSort(ref Source, variableName, startIndex, endIndex);
        ConvertIteratorMembers(ref Source, variableName, ref startIndex, ref endIndex);

        if (endIndex < Source.Length)
        {
            if (StringHelper.MatchesAt(Source, endIndex, ".begin()", false, true, true) || StringHelper.MatchesAt(Source, endIndex, ".cbegin()", false, true, true))
            {
                // The begin() branch here matches the list version, ending in iterator() for Java
                // or GetEnumerator() for other targets.
                ConvertBeginIterator(ref Source, variableName, ref startIndex, ref endIndex);

                if (App.IsJava)
                {
                    if (MemberReplacer.ReplaceMember(ref Source, endIndex, "begin()", "iterator()"))
                    {
                        return;
                    }

                    MemberReplacer.ReplaceMember(ref Source, endIndex, "cbegin()", "iterator()");
                }
                else
                {
                    if (MemberReplacer.ReplaceMember(ref Source, endIndex, "begin()", "GetEnumerator()"))
                    {
                        return;
                    }

                    MemberReplacer.ReplaceMember(ref Source, endIndex, "cbegin()", "GetEnumerator()");
                }
            }
        }
    }
}
