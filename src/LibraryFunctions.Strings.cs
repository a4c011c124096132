/*
 * Rewrites C-family source text in place for C# or VB output. ConvertCollectionInitializer turns a
 * braced initializer list for a vector, map or unordered-map type into an object creation followed
 * by the list ("new T<args>() {...}" for C#, "New T(Of args)() From {...}" for VB). Along the way
 * it unwraps a nested vector constructor whose single argument is itself a braced list.
 * ConvertCharAndStringFunctions walks a fixed table of character-classification names and then a
 * list of C string functions, and renames their calls to .NET members or to members of a string
 * helper class. It registers that helper class only when a helper rename reported a change. Both
 * methods change the caller's string through ref and branch on App.IsVB / App.IsCSharp.
 */
using System;
using System.Collections.Generic;

internal static partial class LibraryFunctions
{
    /// <summary>
    /// Returns false and leaves expression untouched when typeArguments is empty, when
    /// collectionType is not one of the three handled kinds, when _g2815._g2825 rejects it, or when
    /// the expression matches neither accepted shape. It returns true whenever a shape matched,
    /// even if no rewrite then applied. typeArguments is concatenated verbatim into the output, so
    /// it must already carry its own brackets, e.g. "&lt;int&gt;" or "(Of Integer)".
    /// </summary>
    public static bool ConvertCollectionInitializer(ref string expression, string typeArguments, string collectionType)
    {
        if (typeArguments.Length == 0)
            return false;

        // Only the names resolved for StlCollectionType.STLVector, STLMap and STLUnorderedMap are
        // accepted, and the comparison is exact string equality.
        if ((collectionType != _g2815.Copyright_LorriVik_g2831(StlCollectionType.STLVector))
                && (collectionType != _g2815.Copyright_LorriVik_g2831(StlCollectionType.STLMap))
                && (collectionType != _g2815.Copyright_LorriVik_g2831(StlCollectionType.STLUnorderedMap)))
            return false;

        if (!_g2815._g2825(collectionType))
            return false;

        // Strips one pair of outer braces that wrap the whole expression when the content is a
        // constructor call of the collection type. The brace at 0 must close at the very end, and
        // the last non-blank character before it must be ')'. For example "{ T<int>(x) }" becomes
        // "T<int>(x)". That result no longer ends in '}', so it falls through to the
        // constructor-call branch below.
        if (StringHelper.StartsWithChar(expression, '{') && StringHelper.EndsWithChar(expression, '}') && Brackets.FindClosingParen(expression, 0) == expression.Length - 1 && CodeText.PreviousNonWhitespaceChar(expression, expression.Length - 2) == ')')
        {
            if (TextHelper.StartsWithToken(expression, 1, collectionType, false, true, true) || TextHelper.StartsWithToken(expression, 1, _g2320.Copyright_LorriVik_g2356 + " " + collectionType, false, true, true))
            {
                expression = expression.Substring(1, expression.Length - 2).Trim();
            }
        }
        string typeName = collectionType;
        // Brace-initializer shape: the expression ends with '}'. Any expression ending in '}'
        // takes this branch and returns true, even when it is not rewritten.
        if (StringHelper.EndsWithChar(expression, '}'))
        {
            // A leading type name is dropped up to the first '{', but only when the generic list
            // closes right before that brace. It must be '>' in C# ("T<int>{1,2}" becomes "{1,2}")
            // and ')' in VB ("T(Of Integer){1,2}" becomes "{1,2}"). Otherwise the text is left as
            // is and the '{' test below fails.
            if (StringHelper.StartsWithOrdinal(expression, collectionType) || StringHelper.StartsWithOrdinal(expression, _g2320.Copyright_LorriVik_g2356 + " " + collectionType))
            {
                var startIndex = expression.IndexOf('{');
                if (App.IsVB)
                {
                    if ((typeArguments.Length > 0) && (CodeText.PreviousNonWhitespaceChar(expression, startIndex - 1) == ')'))
                        expression = expression.Remove(0, startIndex);
                }
                else
                {
                    if ((typeArguments.Length > 0) && (CodeText.PreviousNonWhitespaceChar(expression, startIndex - 1) == '>'))
                        expression = expression.Remove(0, startIndex);
                }
            }

            // From here the expression must start with the list's opening brace.
            // Brackets.FindClosingParen is used to match that brace as well as parentheses.
            if (StringHelper.StartsWithChar(expression, '{'))
            {
                int startIndex = 0;
                int endIndex = Brackets.FindClosingParen(expression, startIndex);
                // For a List target, _g493 gets the last type argument and the brace span. It may
                // change both expression and endIndex through ref, so both are reread afterwards.
                if (typeName == "System.Collections.Generic.List")
                {
                    string elementTypeName = TemplateResolver.GetLastArgument(typeArguments);
                    Copyright_LorriVik_g481._g493(ref expression, elementTypeName, _g213.ListType, -1, false, startIndex, ref endIndex);
                }
                // res is the text between the braces, without the braces themselves.
                string res = Brackets.GetParenthesizedText(expression, startIndex, endIndex);
                string vectorTypeName = _g2815.Copyright_LorriVik_g2831(StlCollectionType.STLVector);
                // Handles a list whose content is itself a vector constructor call, e.g.
                // "{vector<int>({1,2})}", optionally preceded by the _g2320 prefix and a space.
                if (StringHelper.StartsWithOrdinal(res, _g2320.Copyright_LorriVik_g2356 + " " + vectorTypeName) || StringHelper.StartsWithOrdinal(res, vectorTypeName))
                {
                    // Position just past the vector name in res. IndexOfOrdinal finds the name
                    // after any prefix, so this works for both the prefixed and the bare form.
                    int typeNameEndIndex = StringHelper.IndexOfOrdinal(res, vectorTypeName) + _g2815.Copyright_LorriVik_g2831(StlCollectionType.STLVector).Length;
                    // VB generic arguments open with the "(Of " token, and C# ones with '<'. The
                    // check on typeNameEndIndex < res.Length keeps the lookahead inside the
                    // string.
                    if ((App.IsVB && (typeNameEndIndex < res.Length) && TextHelper.StartsWithToken(res, typeNameEndIndex, "(Of ", false, true, true))
                        || (!App.IsVB && (typeNameEndIndex < res.Length) && (TextHelper.NextNonWhitespaceChar(res, typeNameEndIndex) == '<')))
                    {
                        int genericsOpenIndex;
                        int genericsCloseIndex;
                        if (App.IsVB)
                        {
                            genericsOpenIndex = res.IndexOf('(', typeNameEndIndex);
                            genericsCloseIndex = Brackets.FindClosingParen(res, genericsOpenIndex);
                        }
                        else
                        {
                            genericsOpenIndex = res.IndexOf('<', typeNameEndIndex);
                            genericsCloseIndex = Brackets.FindClosingAngleBracket(res, genericsOpenIndex);
                        }
                        // After the generic list closes, the next non-blank character must be '(',
                        // which opens the constructor's argument list.
                        if (genericsCloseIndex > -1 && genericsCloseIndex + 1 < res.Length && TextHelper.NextNonWhitespaceChar(res, genericsCloseIndex + 1) == '(')
                        {
                            int openIndex = res.IndexOf('(', genericsCloseIndex + 1);
                            int closeIndex = Brackets.FindClosingParen(res, openIndex);
                            if (closeIndex > -1)
                            {
                                string prevRes = Brackets.GetParenthesizedText(res, openIndex, closeIndex);
                                // The argument must be exactly one braced list spanning the whole
                                // argument text. "{1,2}, x" is rejected because its first brace
                                // closes before the end.
                                if (prevRes.Length > 0 && StringHelper.StartsWithChar(prevRes, '{') && StringHelper.EndsWithChar(prevRes, '}') && Brackets.FindClosingParen(prevRes, 0) == prevRes.Length - 1)
                                {
                                    // The nested list produced by _g174 replaces the whole
                                    // constructor text inside expression. endIndex is recomputed
                                    // because the expression's length has changed.
                                    string newRes = Brackets._g174(prevRes, 0, prevRes.Length - 1);
                                    expression = TextHelper.ReplaceText(expression, res, newRes, false, true, true);
                                    res = newRes;
                                    endIndex = Brackets.FindClosingParen(expression, startIndex);
                                }
                            }
                        }
                    }
                }
                // Only vector targets are passed to _g994, which may rewrite res. When it reports
                // true, the new content is spliced between the braces. With "{1,2,3}", startIndex
                // is 0 and endIndex is 6, so the splice replaces 5 characters starting at 1.
                if ((res.Length > 0) && (collectionType == vectorTypeName))
                {
                    if (_g994(typeArguments, ref res))
                    {
                        expression = StringHelper.Splice(expression, startIndex+1, endIndex - startIndex - 1, res);
                        endIndex = Brackets.FindClosingParen(expression, startIndex);
                    }
                }

                // For C#, an empty list yields a bare "new T<args>()". Otherwise the braced list
                // stays after the creation, e.g. "{1,2}" becomes "new T<int>() {1,2}".
                if (App.IsCSharp)
                {
                    if (res.Length == 0)
                    {
                        expression = "new " + typeName + typeArguments + "()";
                    }
                    else
                    {
                        expression = "new " + typeName + typeArguments + "() " + expression;
                    }

                }
                else
                {
                    // For VB, the creation text is inserted before the brace at startIndex (0),
                    // giving "New T(Of Integer)() From {1,2}". When neither language flag is set,
                    // the expression stays as it was.
                    if (App.IsVB)
                    {
                        if (res.Length == 0)
                        {
                            expression = "New " + typeName + typeArguments + "()";
                        }
                        else
                        {
                            expression = expression.Insert(startIndex, "New " + typeName + typeArguments + "() From ");
                        }
                    }
                }
            }
            return true;
        }
        else if ((App.IsVB && (StringHelper.StartsWithOrdinal(expression, _g2320.Copyright_LorriVik_g2356 + " " + collectionType + "(Of ") || StringHelper.StartsWithOrdinal(expression, collectionType + "(Of "))) || (!App.IsVB && (StringHelper.StartsWithOrdinal(expression, _g2320.Copyright_LorriVik_g2356 + " " + collectionType + "<") || StringHelper.StartsWithOrdinal(expression, collectionType + "<"))))
        {
            int genericsOpenIndex;
            int genericsCloseIndex;
            if (App.IsVB)
            {
                // In VB the first '(' is taken as the "(Of" opener, and its matching ')' closes
                // the generic list.
                genericsOpenIndex = expression.IndexOf('(');
                genericsCloseIndex = Brackets.FindClosingParen(expression, genericsOpenIndex);
            }
            else
            {
                genericsOpenIndex = expression.IndexOf('<');
                genericsCloseIndex = Brackets.FindClosingAngleBracket(expression, genericsOpenIndex);
            }
            // A '(' must follow the generic list for there to be constructor arguments. Without
            // it, the method still returns true with nothing changed.
            if (genericsCloseIndex > -1 && genericsCloseIndex < expression.Length - 1 && TextHelper.NextNonWhitespaceChar(expression, genericsCloseIndex + 1) == '(')
            {
                int valueOpenIndex = expression.IndexOf('(', genericsCloseIndex + 1);
                // res is the full argument text. Work continues only when that text begins with a
                // braced list.
                string res = Brackets.GetParenthesizedText(expression, valueOpenIndex);
                if (StringHelper.StartsWithChar(res, '{'))
                {
                    // The list's braces are located directly in expression so they can be removed
                    // later. curList holds their content.
                    int listOpenIndex = expression.IndexOf('{', valueOpenIndex);
                    int listCloseIndex = Brackets.FindClosingParen(expression, listOpenIndex);
                    string curList = Brackets.GetParenthesizedText(expression, listOpenIndex, listCloseIndex);
                    string vectorTypeName = _g2815.Copyright_LorriVik_g2831(StlCollectionType.STLVector);
                    // Same nested-vector unwrapping as in the brace branch. Here res keeps its
                    // braces, so it is rebuilt as "{" + curList + "}" after each change, and
                    // listCloseIndex is recomputed.
                    if (StringHelper.StartsWithOrdinal(curList, _g2320.Copyright_LorriVik_g2356 + " " + vectorTypeName) || StringHelper.StartsWithOrdinal(curList, vectorTypeName))
                    {
                        int typeNameEndIndex = StringHelper.IndexOfOrdinal(curList, vectorTypeName) + vectorTypeName.Length;
                        if ((App.IsVB && (typeNameEndIndex < curList.Length) && TextHelper.StartsWithToken(curList, typeNameEndIndex, "(Of ", false, true, true))
                            || (!App.IsVB && (typeNameEndIndex < curList.Length) && (TextHelper.NextNonWhitespaceChar(curList, typeNameEndIndex) == '<')))
                        {
                            int genericsOpenIndex2;
                            int genericsCloseIndex2;
                            if (App.IsVB)
                            {
                                genericsOpenIndex2 = curList.IndexOf('(', typeNameEndIndex);
                                genericsCloseIndex2 = Brackets.FindClosingParen(curList, genericsOpenIndex2);
                            }
                            else
                            {
                                genericsOpenIndex2 = curList.IndexOf('<', typeNameEndIndex);
                                genericsCloseIndex2 = Brackets.FindClosingAngleBracket(curList, genericsOpenIndex2);
                            }
                            if (genericsCloseIndex2 > -1 && genericsCloseIndex2 + 1 < curList.Length && TextHelper.NextNonWhitespaceChar(curList, genericsCloseIndex2 + 1) == '(')
                            {
                                int openIndex2 = curList.IndexOf('(', genericsCloseIndex2 + 1);
                                int closeIndex2 = Brackets.FindClosingParen(curList, openIndex2);
                                if (closeIndex2 > -1)
                                {
                                    string prevRes = Brackets.GetParenthesizedText(curList, openIndex2, closeIndex2);
                                    if (prevRes.Length > 0 && StringHelper.StartsWithChar(prevRes, '{') && StringHelper.EndsWithChar(prevRes, '}') && Brackets.FindClosingParen(prevRes, 0) == prevRes.Length - 1)
                                    {
                                        string newRes = Brackets._g174(prevRes, 0, prevRes.Length - 1);
                                        expression = TextHelper.ReplaceText(expression, curList, newRes, false, true, true);
                                        curList = newRes;
                                        res = "{" + curList + "}";
                                        listCloseIndex = Brackets.FindClosingParen(expression, listOpenIndex);
                                    }
                                }
                            }
                        }
                    }
                    // Vector targets only. When _g994 rewrites curList, the braced res is rebuilt
                    // from it.
                    if ((curList.Length > 0) && (collectionType == vectorTypeName) && _g994(typeArguments, ref curList))
                    {
                        res = "{" + curList + "}";
                    }
                    // The braced list is cut out of the parentheses and then appended after them.
                    // In "T<int>({1,2})", listOpenIndex is 7 and listCloseIndex is 11, so 5
                    // characters are removed, leaving "T<int>()". Then " {1,2}" is appended. An
                    // empty list leaves just the empty parentheses.
                    if (App.IsCSharp)
                    {
                        expression = expression.Remove(listOpenIndex, 1 + listCloseIndex - listOpenIndex);
                        if (curList.Length != 0)
                        {
                            expression += " " + res;
                        }
                    }
                    else if (App.IsVB)
                    {
                        // VB does the same cut, but appends the list after " From ".
                        expression = expression.Remove(listOpenIndex, 1 + listCloseIndex - listOpenIndex);
                        if (curList.Length != 0)
                        {
                            expression += " From " + res;
                        }
                    }
                }
            }

            return true;
        }

        // Neither the brace shape nor the constructor-call shape matched.
        return false;
    }

    /// <summary>
    /// Type name that prefixes every value in charFunctionDict. It must stay declared above the
    /// dictionary because static initializers in one file run in textual order. If it came later,
    /// the values would be built while it is still null, giving ".IsLetter" and so on.
    /// </summary>
    private static readonly string charClassName = _g3349._g3429(BuiltInType.Char);

    /// <summary>
    /// Maps each narrow C classification or case function, and its wide "w" twin, to the same
    /// static method on the char type.
    /// </summary>
    private static readonly Dictionary<string, string> charFunctionDict =
        new Dictionary<string, string>()
        {
            { "isalnum", charClassName + ".IsLetterOrDigit" },
            { "iswalnum", charClassName + ".IsLetterOrDigit" },
            { "isalpha", charClassName + ".IsLetter" },
            { "iswalpha", charClassName + ".IsLetter" },
            { "iscntrl", charClassName + ".IsControl" },
            { "iswcntrl", charClassName + ".IsControl" },
            { "isdigit", charClassName + ".IsDigit" },
            { "iswdigit", charClassName + ".IsDigit" },
            { "islower", charClassName + ".IsLower" },
            { "iswlower", charClassName + ".IsLower" },
            { "ispunct", charClassName + ".IsPunctuation" },
            { "iswpunct", charClassName + ".IsPunctuation" },
            { "isspace", charClassName + ".IsWhiteSpace" },
            { "iswspace", charClassName + ".IsWhiteSpace" },
            { "isupper", charClassName + ".IsUpper" },
            { "iswupper", charClassName + ".IsUpper" },
            { "tolower", charClassName + ".ToLower" },
            { "towlower", charClassName + ".ToLower" },
            { "toupper", charClassName + ".ToUpper" },
            { "towupper", charClassName + ".ToUpper" }
        };

    /// <summary>
    /// For each C name, _g607._g608 is asked first with "std" and a number. When it returns true,
    /// neither form of that name is touched. The number matches the C function's parameter count,
    /// e.g. 1 for isxdigit, 2 for strchr and 3 for strncmp. The "std::" form is always rewritten,
    /// and the unqualified form only when translateUnqualified is true.
    /// </summary>
    public static void ConvertCharAndStringFunctions(ref string code, bool translateUnqualified)
    {
        bool helperNeeded = false;

        // The char functions map to framework methods, so their replacement results are ignored
        // and never set helperNeeded.
        foreach (string functionName in charFunctionDict.Keys)
        {
            if (_g607._g608(functionName, "std", 1))
                continue;

            if (translateUnqualified)
            {
                MemberReplacer.ReplaceFunctionCall(ref code, functionName, charFunctionDict[functionName], 1);
            }
            MemberReplacer.ReplaceFunctionCall(ref code, "std::" + functionName, charFunctionDict[functionName], 1);
        }

        // Target class for every helper-based rename below (IsXDigit, StrChr, StrRChr, StrStr,
        // StrTok).
        string helperClassName;
        helperClassName = HelperClasses.StringFunctionsClassName;

        // isxdigit has no entry in the char table and is routed to the helper's IsXDigit.
        // helperNeeded becomes true only when ReplaceFunctionCall reports that it made a change.
        if (!_g607._g608("isxdigit", "std", 1))
        {
            if (translateUnqualified)
            {
                if (MemberReplacer.ReplaceFunctionCall(ref code, "isxdigit", helperClassName + ".IsXDigit", 1))
                {
                    helperNeeded = true;
                }
            }
            if (MemberReplacer.ReplaceFunctionCall(ref code, "std::isxdigit", helperClassName + ".IsXDigit", 1))
            {
                helperNeeded = true;
            }
        }
        // The wide form maps to the same helper member as the narrow one. The same holds for every
        // narrow/wide pair below.
        if (!_g607._g608("iswxdigit", "std", 1))
        {
            if (translateUnqualified)
            {
                if (MemberReplacer.ReplaceFunctionCall(ref code, "iswxdigit", helperClassName + ".IsXDigit", 1))
                {
                    helperNeeded = true;
                }
            }
            if (MemberReplacer.ReplaceFunctionCall(ref code, "std::iswxdigit", helperClassName + ".IsXDigit", 1))
            {
                helperNeeded = true;
            }
        }

        // strchr and wcschr both become the helper's StrChr, with two arguments.
        if (!_g607._g608("strchr", "std", 2))
        {
            if (translateUnqualified)
            {
                if (MemberReplacer.ReplaceFunctionCall(ref code, "strchr", helperClassName + ".StrChr", 2))
                {
                    helperNeeded = true;
                }
            }
            if (MemberReplacer.ReplaceFunctionCall(ref code, "std::strchr", helperClassName + ".StrChr", 2))
            {
                helperNeeded = true;
            }
        }
        if (!_g607._g608("wcschr", "std", 2))
        {
            if (translateUnqualified)
            {
                if (MemberReplacer.ReplaceFunctionCall(ref code, "wcschr", helperClassName + ".StrChr", 2))
                {
                    helperNeeded = true;
                }
            }
            if (MemberReplacer.ReplaceFunctionCall(ref code, "std::wcschr", helperClassName + ".StrChr", 2))
            {
                helperNeeded = true;
            }
        }

        // VB gets "String.Compare" and C# the keyword form "string.Compare". These renames target
        // a framework method, so their results do not affect helperNeeded.
        string CompareFuncName;
        if (App.IsVB)
            CompareFuncName = "String.Compare";
        else
            CompareFuncName = "string.Compare";

        if (!_g607._g608("strcmp", "std", 2))
        {
            if (translateUnqualified)
            {
                MemberReplacer.ReplaceFunctionCall(ref code, "strcmp", CompareFuncName, 2);
            }
            MemberReplacer.ReplaceFunctionCall(ref code, "std::strcmp", CompareFuncName, 2);
        }
        if (!_g607._g608("wcscmp", "std", 2))
        {
            if (translateUnqualified)
            {
                MemberReplacer.ReplaceFunctionCall(ref code, "wcscmp", CompareFuncName, 2);
            }
            MemberReplacer.ReplaceFunctionCall(ref code, "std::wcscmp", CompareFuncName, 2);
        }
        // stricmp and strncmp are handed to _g959 and _g960 rather than to a plain rename. strncmp
        // is the only name checked with three parameters.
        if (!_g607._g608("stricmp", "std", 2))
        {
            if (translateUnqualified)
            {
                _g959(ref code, "stricmp");
            }
            _g959(ref code, "std::stricmp");
        }
        if (!_g607._g608("strncmp", "std", 3))
        {
            if (translateUnqualified)
            {
                _g960(ref code, "strncmp");
            }
            _g960(ref code, "std::strncmp");
        }

        if (!_g607._g608("strlen", "std", 1))
        {
            if (translateUnqualified)
            {
                MemberReplacer.Copyright_LorriVik_g2501(ref code, "strlen", "Length", BuiltInType.String, "System.Convert.ToString");
            }
            MemberReplacer.Copyright_LorriVik_g2501(ref code, "std::strlen", "Length", BuiltInType.String, "System.Convert.ToString");
        }
        if (!_g607._g608("wcslen", "std", 1))
        {
            if (translateUnqualified)
            {
                MemberReplacer.Copyright_LorriVik_g2501(ref code, "wcslen", "Length", BuiltInType.String, "System.Convert.ToString");
            }
            MemberReplacer.Copyright_LorriVik_g2501(ref code, "std::wcslen", "Length", BuiltInType.String, "System.Convert.ToString");
        }
        if (!_g607._g608("lstrlen", "std", 1))
        {
            if (translateUnqualified)
            {
                MemberReplacer.Copyright_LorriVik_g2501(ref code, "lstrlen", "Length", BuiltInType.String, "System.Convert.ToString");
            }
            MemberReplacer.Copyright_LorriVik_g2501(ref code, "std::lstrlen", "Length", BuiltInType.String, "System.Convert.ToString");
        }

        // strlwr goes through MemberReplacer._g2500 with "ToLower", and strupr at the end does the
        // same with "ToUpper".
        if (!_g607._g608("strlwr", "std", 1))
        {
            if (translateUnqualified)
            {
                MemberReplacer._g2500(ref code, "strlwr", "ToLower", BuiltInType.String, "System.Convert.ToString");
            }
            MemberReplacer._g2500(ref code, "std::strlwr", "ToLower", BuiltInType.String, "System.Convert.ToString");
        }
        // strrchr and wcsrchr become the helper's StrRChr.
        if (!_g607._g608("strrchr", "std", 2))
        {
            if (translateUnqualified)
            {
                if (MemberReplacer.ReplaceFunctionCall(ref code, "strrchr", helperClassName + ".StrRChr", 2))
                {
                    helperNeeded = true;
                }
            }
            if (MemberReplacer.ReplaceFunctionCall(ref code, "std::strrchr", helperClassName + ".StrRChr", 2))
            {
                helperNeeded = true;
            }
        }
        if (!_g607._g608("wcsrchr", "std", 2))
        {
            if (translateUnqualified)
            {
                if (MemberReplacer.ReplaceFunctionCall(ref code, "wcsrchr", helperClassName + ".StrRChr", 2))
                {
                    helperNeeded = true;
                }
            }
            if (MemberReplacer.ReplaceFunctionCall(ref code, "std::wcsrchr", helperClassName + ".StrRChr", 2))
            {
                helperNeeded = true;
            }
        }

        // strstr and wcsstr become the helper's StrStr.
        if (!_g607._g608("strstr", "std", 2))
        {
            if (translateUnqualified)
            {
                if (MemberReplacer.ReplaceFunctionCall(ref code, "strstr", helperClassName + ".StrStr", 2))
                {
                    helperNeeded = true;
                }
            }
            if (MemberReplacer.ReplaceFunctionCall(ref code, "std::strstr", helperClassName + ".StrStr", 2))
            {
                helperNeeded = true;
            }
        }
        if (!_g607._g608("wcsstr", "std", 2))
        {
            if (translateUnqualified)
            {
                if (MemberReplacer.ReplaceFunctionCall(ref code, "wcsstr", helperClassName + ".StrStr", 2))
                {
                    helperNeeded = true;
                }
            }
            if (MemberReplacer.ReplaceFunctionCall(ref code, "std::wcsstr", helperClassName + ".StrStr", 2))
            {
                helperNeeded = true;
            }
        }
        // strtok and wcstok become the helper's StrTok, with two arguments.
        if (!_g607._g608("strtok", "std", 2))
        {
            if (translateUnqualified)
            {
                if (MemberReplacer.ReplaceFunctionCall(ref code, "strtok", helperClassName + ".StrTok", 2))
                {
                    helperNeeded = true;
                }
            }
            if (MemberReplacer.ReplaceFunctionCall(ref code, "std::strtok", helperClassName + ".StrTok", 2))
            {
                helperNeeded = true;
            }
        }
        if (!_g607._g608("wcstok", "std", 2))
        {
            if (translateUnqualified)
            {
                if (MemberReplacer.ReplaceFunctionCall(ref code, "wcstok", helperClassName + ".StrTok", 2))
                {
                    helperNeeded = true;
                }
            }
            if (MemberReplacer.ReplaceFunctionCall(ref code, "std::wcstok", helperClassName + ".StrTok", 2))
            {
                helperNeeded = true;
            }
        }
        // _g720 is applied to strtok_s calls before the rename, while those calls still carry the
        // C name. The remaining call is then renamed to the same two-argument StrTok used for
        // strtok.
        if (!_g607._g608("strtok_s", "std", 2))
        {
            if (translateUnqualified)
            {
                _g720.Copyright_LorriVik_g736(ref code, "strtok_s");
                if (MemberReplacer.ReplaceFunctionCall(ref code, "strtok_s", helperClassName + ".StrTok", 2))
                {
                    helperNeeded = true;
                }
            }
            _g720.Copyright_LorriVik_g736(ref code, "std::strtok_s");
            if (MemberReplacer.ReplaceFunctionCall(ref code, "std::strtok_s", helperClassName + ".StrTok", 2))
            {
                helperNeeded = true;
            }
        }
        // The wide secure form follows the same two steps as strtok_s, in the same order.
        if (!_g607._g608("wcstok_s", "std", 2))
        {
            if (translateUnqualified)
            {
                _g720.Copyright_LorriVik_g736(ref code, "wcstok_s");
                if (MemberReplacer.ReplaceFunctionCall(ref code, "wcstok_s", helperClassName + ".StrTok", 2))
                {
                    helperNeeded = true;
                }
            }
            _g720.Copyright_LorriVik_g736(ref code, "std::wcstok_s");
            if (MemberReplacer.ReplaceFunctionCall(ref code, "std::wcstok_s", helperClassName + ".StrTok", 2))
            {
                helperNeeded = true;
            }
        }

        if (!_g607._g608("strupr", "std", 1))
        {
            if (translateUnqualified)
            {
                MemberReplacer._g2500(ref code, "strupr", "ToUpper", BuiltInType.String, "System.Convert.ToString");
            }
            MemberReplacer._g2500(ref code, "std::strupr", "ToUpper", BuiltInType.String, "System.Convert.ToString");
        }

        // The string helper class is registered once, and only if at least one helper-based rename
        // succeeded. Renames to char or string framework members never trigger it.
        if (helperNeeded)
        {
            HelperClassRegistry.MarkUsed(HelperClassType.StringFunctionsHelper);
        }
    }

    /// <summary>
    /// Windows API functions that load a library module (LoadLibrary, LoadLibraryEx,
    /// AfxLoadLibrary) or return the handle of an already loaded one (GetModuleHandle).
    /// </summary>
    private static readonly string[] WinAPIsThatProduceLibraries = new string[] { "LoadLibrary", "LoadLibraryEx", "AfxLoadLibrary", "GetModuleHandle" };
}
