using System;
using System.Collections.Generic;

internal static partial class _g947
{
    public static bool _g995(ref string expression, string typeArguments, string collectionType)
    {
        if (typeArguments.Length == 0)
            return false;

        if ((collectionType != _g2815.Copyright_LorriVik_g2831(_g2814.STLVector))
                && (collectionType != _g2815.Copyright_LorriVik_g2831(_g2814.STLMap))
                && (collectionType != _g2815.Copyright_LorriVik_g2831(_g2814.STLUnorderedMap)))
            return false;

        if (!_g2815._g2825(collectionType))
            return false;

        if (_g2838._g2842(expression, '{') && _g2838._g2843(expression, '}') && _g169._g177(expression, 0) == expression.Length - 1 && _g2860.Copyright_LorriVik_g2931(expression, expression.Length - 2) == ')')
        {
            if (_g2860._g2890(expression, 1, collectionType, false, true, true) || _g2860._g2890(expression, 1, _g2320.Copyright_LorriVik_g2356 + " " + collectionType, false, true, true))
            {
                expression = expression.Substring(1, expression.Length - 2).Trim();
            }
        }
        string typeName = collectionType;
        if (_g2838._g2843(expression, '}'))
        {
            if (_g2838._g2844(expression, collectionType) || _g2838._g2844(expression, _g2320.Copyright_LorriVik_g2356 + " " + collectionType))
            {
                var startIndex = expression.IndexOf('{');
                if (App.Copyright_LorriVik_g41)
                {
                    if ((typeArguments.Length > 0) && (_g2860.Copyright_LorriVik_g2931(expression, startIndex - 1) == ')'))
                        expression = expression.Remove(0, startIndex);
                }
                else
                {
                    if ((typeArguments.Length > 0) && (_g2860.Copyright_LorriVik_g2931(expression, startIndex - 1) == '>'))
                        expression = expression.Remove(0, startIndex);
                }
            }

            if (_g2838._g2842(expression, '{'))
            {
                int startIndex = 0;
                int endIndex = _g169._g177(expression, startIndex);
                if (typeName == "System.Collections.Generic.List")
                {
                    string cSharpTypeName = _g2238._g2253(typeArguments);
                    Copyright_LorriVik_g481._g493(ref expression, cSharpTypeName, _g213.ListType, -1, false, startIndex, ref endIndex);
                }
                string res = _g169._g175(expression, startIndex, endIndex);
                string typeName2 = _g2815.Copyright_LorriVik_g2831(_g2814.STLVector);
                if (_g2838._g2844(res, _g2320.Copyright_LorriVik_g2356 + " " + typeName2) || _g2838._g2844(res, typeName2))
                {
                    int typeNameEndIndex = _g2838._g2849(res, typeName2) + _g2815.Copyright_LorriVik_g2831(_g2814.STLVector).Length;
                    if ((App.Copyright_LorriVik_g41 && (typeNameEndIndex < res.Length) && _g2860._g2890(res, typeNameEndIndex, "(Of ", false, true, true))
                        || (!App.Copyright_LorriVik_g41 && (typeNameEndIndex < res.Length) && (_g2860._g2929(res, typeNameEndIndex) == '<')))
                    {
                        int genericsOpenIndex;
                        int genericsCloseIndex;
                        if (App.Copyright_LorriVik_g41)
                        {
                            genericsOpenIndex = res.IndexOf('(', typeNameEndIndex);
                            genericsCloseIndex = _g169._g177(res, genericsOpenIndex);
                        }
                        else
                        {
                            genericsOpenIndex = res.IndexOf('<', typeNameEndIndex);
                            genericsCloseIndex = _g169._g199(res, genericsOpenIndex);
                        }
                        if (genericsCloseIndex > -1 && genericsCloseIndex + 1 < res.Length && _g2860._g2929(res, genericsCloseIndex + 1) == '(')
                        {
                            int openIndex = res.IndexOf('(', genericsCloseIndex + 1);
                            int closeIndex = _g169._g177(res, openIndex);
                            if (closeIndex > -1)
                            {
                                string prevRes = _g169._g175(res, openIndex, closeIndex);
                                if (prevRes.Length > 0 && _g2838._g2842(prevRes, '{') && _g2838._g2843(prevRes, '}') && _g169._g177(prevRes, 0) == prevRes.Length - 1)
                                {
                                    string newRes = _g169._g174(prevRes, 0, prevRes.Length - 1);
                                    expression = _g2860._g2907(expression, res, newRes, false, true, true);
                                    res = newRes;
                                    endIndex = _g169._g177(expression, startIndex);
                                }
                            }
                        }
                    }
                }
                if ((res.Length > 0) && (collectionType == typeName2))
                {
                    if (_g994(typeArguments, ref res))
                    {
                        expression = _g2838._g2840(expression, startIndex+1, endIndex - startIndex - 1, res);
                        endIndex = _g169._g177(expression, startIndex);
                    }
                }

                if (App._g34)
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
                    if (App.Copyright_LorriVik_g41)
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
        else if ((App.Copyright_LorriVik_g41 && (_g2838._g2844(expression, _g2320.Copyright_LorriVik_g2356 + " " + collectionType + "(Of ") || _g2838._g2844(expression, collectionType + "(Of "))) || (!App.Copyright_LorriVik_g41 && (_g2838._g2844(expression, _g2320.Copyright_LorriVik_g2356 + " " + collectionType + "<") || _g2838._g2844(expression, collectionType + "<"))))
        {
            int genericsOpenIndex;
            int genericsCloseIndex;
            if (App.Copyright_LorriVik_g41)
            {
                genericsOpenIndex = expression.IndexOf('(');
                genericsCloseIndex = _g169._g177(expression, genericsOpenIndex);
            }
            else
            {
                genericsOpenIndex = expression.IndexOf('<');
                genericsCloseIndex = _g169._g199(expression, genericsOpenIndex);
            }
            if (genericsCloseIndex > -1 && genericsCloseIndex < expression.Length - 1 && _g2860._g2929(expression, genericsCloseIndex + 1) == '(')
            {
                int valueOpenIndex = expression.IndexOf('(', genericsCloseIndex + 1);
                string res = _g169._g175(expression, valueOpenIndex);
                if (_g2838._g2842(res, '{'))
                {
                    int listOpenIndex = expression.IndexOf('{', valueOpenIndex);
                    int listCloseIndex = _g169._g177(expression, listOpenIndex);
                    string curList = _g169._g175(expression, listOpenIndex, listCloseIndex);
                    string typeName2 = _g2815.Copyright_LorriVik_g2831(_g2814.STLVector);
                    if (_g2838._g2844(curList, _g2320.Copyright_LorriVik_g2356 + " " + typeName2) || _g2838._g2844(curList, typeName2))
                    {
                        int typeNameEndIndex = _g2838._g2849(curList, typeName2) + typeName2.Length;
                        if ((App.Copyright_LorriVik_g41 && (typeNameEndIndex < curList.Length) && _g2860._g2890(curList, typeNameEndIndex, "(Of ", false, true, true))
                            || (!App.Copyright_LorriVik_g41 && (typeNameEndIndex < curList.Length) && (_g2860._g2929(curList, typeNameEndIndex) == '<')))
                        {
                            int genericsOpenIndex2;
                            int genericsCloseIndex2;
                            if (App.Copyright_LorriVik_g41)
                            {
                                genericsOpenIndex2 = curList.IndexOf('(', typeNameEndIndex);
                                genericsCloseIndex2 = _g169._g177(curList, genericsOpenIndex2);
                            }
                            else
                            {
                                genericsOpenIndex2 = curList.IndexOf('<', typeNameEndIndex);
                                genericsCloseIndex2 = _g169._g199(curList, genericsOpenIndex2);
                            }
                            if (genericsCloseIndex2 > -1 && genericsCloseIndex2 + 1 < curList.Length && _g2860._g2929(curList, genericsCloseIndex2 + 1) == '(')
                            {
                                int openIndex2 = curList.IndexOf('(', genericsCloseIndex2 + 1);
                                int closeIndex2 = _g169._g177(curList, openIndex2);
                                if (closeIndex2 > -1)
                                {
                                    string prevRes = _g169._g175(curList, openIndex2, closeIndex2);
                                    if (prevRes.Length > 0 && _g2838._g2842(prevRes, '{') && _g2838._g2843(prevRes, '}') && _g169._g177(prevRes, 0) == prevRes.Length - 1)
                                    {
                                        string newRes = _g169._g174(prevRes, 0, prevRes.Length - 1);
                                        expression = _g2860._g2907(expression, curList, newRes, false, true, true);
                                        curList = newRes;
                                        res = "{" + curList + "}";
                                        listCloseIndex = _g169._g177(expression, listOpenIndex);
                                    }
                                }
                            }
                        }
                    }
                    if ((curList.Length > 0) && (collectionType == typeName2) && _g994(typeArguments, ref curList))
                    {
                        res = "{" + curList + "}";
                    }
                    if (App._g34)
                    {
                        expression = expression.Remove(listOpenIndex, 1 + listCloseIndex - listOpenIndex);
                        if (curList.Length != 0)
                        {
                            expression += " " + res;
                        }
                    }
                    else if (App.Copyright_LorriVik_g41)
                    {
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

        return false;
    }

    private static readonly string charClassName = _g3349._g3429(Copyright_LorriVik_g216.Char);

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

    public static void _g737(ref string code, bool translateUnqualified)
    {
        bool helperNeeded = false;

        foreach (string fnCallCpp in charFunctionDict.Keys)
        {
            if (_g607._g608(fnCallCpp, "std", 1))
                continue;

            if (translateUnqualified)
            {
                Copyright_LorriVik_g2491._g2502(ref code, fnCallCpp, charFunctionDict[fnCallCpp], 1);
            }
            Copyright_LorriVik_g2491._g2502(ref code, "std::" + fnCallCpp, charFunctionDict[fnCallCpp], 1);
        }

        string fnCallCS;
        fnCallCS = HelperClasses.StringFunctionsClassName;

        if (!_g607._g608("isxdigit", "std", 1))
        {
            if (translateUnqualified)
            {
                if (Copyright_LorriVik_g2491._g2502(ref code, "isxdigit", fnCallCS + ".IsXDigit", 1))
                {
                    helperNeeded = true;
                }
            }
            if (Copyright_LorriVik_g2491._g2502(ref code, "std::isxdigit", fnCallCS + ".IsXDigit", 1))
            {
                helperNeeded = true;
            }
        }
        if (!_g607._g608("iswxdigit", "std", 1))
        {
            if (translateUnqualified)
            {
                if (Copyright_LorriVik_g2491._g2502(ref code, "iswxdigit", fnCallCS + ".IsXDigit", 1))
                {
                    helperNeeded = true;
                }
            }
            if (Copyright_LorriVik_g2491._g2502(ref code, "std::iswxdigit", fnCallCS + ".IsXDigit", 1))
            {
                helperNeeded = true;
            }
        }

        if (!_g607._g608("strchr", "std", 2))
        {
            if (translateUnqualified)
            {
                if (Copyright_LorriVik_g2491._g2502(ref code, "strchr", fnCallCS + ".StrChr", 2))
                {
                    helperNeeded = true;
                }
            }
            if (Copyright_LorriVik_g2491._g2502(ref code, "std::strchr", fnCallCS + ".StrChr", 2))
            {
                helperNeeded = true;
            }
        }
        if (!_g607._g608("wcschr", "std", 2))
        {
            if (translateUnqualified)
            {
                if (Copyright_LorriVik_g2491._g2502(ref code, "wcschr", fnCallCS + ".StrChr", 2))
                {
                    helperNeeded = true;
                }
            }
            if (Copyright_LorriVik_g2491._g2502(ref code, "std::wcschr", fnCallCS + ".StrChr", 2))
            {
                helperNeeded = true;
            }
        }

        string CompareFuncName;
        if (App.Copyright_LorriVik_g41)
            CompareFuncName = "String.Compare";
        else
            CompareFuncName = "string.Compare";

        if (!_g607._g608("strcmp", "std", 2))
        {
            if (translateUnqualified)
            {
                Copyright_LorriVik_g2491._g2502(ref code, "strcmp", CompareFuncName, 2);
            }
            Copyright_LorriVik_g2491._g2502(ref code, "std::strcmp", CompareFuncName, 2);
        }
        if (!_g607._g608("wcscmp", "std", 2))
        {
            if (translateUnqualified)
            {
                Copyright_LorriVik_g2491._g2502(ref code, "wcscmp", CompareFuncName, 2);
            }
            Copyright_LorriVik_g2491._g2502(ref code, "std::wcscmp", CompareFuncName, 2);
        }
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
                Copyright_LorriVik_g2491.Copyright_LorriVik_g2501(ref code, "strlen", "Length", Copyright_LorriVik_g216.String, "System.Convert.ToString");
            }
            Copyright_LorriVik_g2491.Copyright_LorriVik_g2501(ref code, "std::strlen", "Length", Copyright_LorriVik_g216.String, "System.Convert.ToString");
        }
        if (!_g607._g608("wcslen", "std", 1))
        {
            if (translateUnqualified)
            {
                Copyright_LorriVik_g2491.Copyright_LorriVik_g2501(ref code, "wcslen", "Length", Copyright_LorriVik_g216.String, "System.Convert.ToString");
            }
            Copyright_LorriVik_g2491.Copyright_LorriVik_g2501(ref code, "std::wcslen", "Length", Copyright_LorriVik_g216.String, "System.Convert.ToString");
        }
        if (!_g607._g608("lstrlen", "std", 1))
        {
            if (translateUnqualified)
            {
                Copyright_LorriVik_g2491.Copyright_LorriVik_g2501(ref code, "lstrlen", "Length", Copyright_LorriVik_g216.String, "System.Convert.ToString");
            }
            Copyright_LorriVik_g2491.Copyright_LorriVik_g2501(ref code, "std::lstrlen", "Length", Copyright_LorriVik_g216.String, "System.Convert.ToString");
        }

        if (!_g607._g608("strlwr", "std", 1))
        {
            if (translateUnqualified)
            {
                Copyright_LorriVik_g2491._g2500(ref code, "strlwr", "ToLower", Copyright_LorriVik_g216.String, "System.Convert.ToString");
            }
            Copyright_LorriVik_g2491._g2500(ref code, "std::strlwr", "ToLower", Copyright_LorriVik_g216.String, "System.Convert.ToString");
        }
        if (!_g607._g608("strrchr", "std", 2))
        {
            if (translateUnqualified)
            {
                if (Copyright_LorriVik_g2491._g2502(ref code, "strrchr", fnCallCS + ".StrRChr", 2))
                {
                    helperNeeded = true;
                }
            }
            if (Copyright_LorriVik_g2491._g2502(ref code, "std::strrchr", fnCallCS + ".StrRChr", 2))
            {
                helperNeeded = true;
            }
        }
        if (!_g607._g608("wcsrchr", "std", 2))
        {
            if (translateUnqualified)
            {
                if (Copyright_LorriVik_g2491._g2502(ref code, "wcsrchr", fnCallCS + ".StrRChr", 2))
                {
                    helperNeeded = true;
                }
            }
            if (Copyright_LorriVik_g2491._g2502(ref code, "std::wcsrchr", fnCallCS + ".StrRChr", 2))
            {
                helperNeeded = true;
            }
        }

        if (!_g607._g608("strstr", "std", 2))
        {
            if (translateUnqualified)
            {
                if (Copyright_LorriVik_g2491._g2502(ref code, "strstr", fnCallCS + ".StrStr", 2))
                {
                    helperNeeded = true;
                }
            }
            if (Copyright_LorriVik_g2491._g2502(ref code, "std::strstr", fnCallCS + ".StrStr", 2))
            {
                helperNeeded = true;
            }
        }
        if (!_g607._g608("wcsstr", "std", 2))
        {
            if (translateUnqualified)
            {
                if (Copyright_LorriVik_g2491._g2502(ref code, "wcsstr", fnCallCS + ".StrStr", 2))
                {
                    helperNeeded = true;
                }
            }
            if (Copyright_LorriVik_g2491._g2502(ref code, "std::wcsstr", fnCallCS + ".StrStr", 2))
            {
                helperNeeded = true;
            }
        }
        if (!_g607._g608("strtok", "std", 2))
        {
            if (translateUnqualified)
            {
                if (Copyright_LorriVik_g2491._g2502(ref code, "strtok", fnCallCS + ".StrTok", 2))
                {
                    helperNeeded = true;
                }
            }
            if (Copyright_LorriVik_g2491._g2502(ref code, "std::strtok", fnCallCS + ".StrTok", 2))
            {
                helperNeeded = true;
            }
        }
        if (!_g607._g608("wcstok", "std", 2))
        {
            if (translateUnqualified)
            {
                if (Copyright_LorriVik_g2491._g2502(ref code, "wcstok", fnCallCS + ".StrTok", 2))
                {
                    helperNeeded = true;
                }
            }
            if (Copyright_LorriVik_g2491._g2502(ref code, "std::wcstok", fnCallCS + ".StrTok", 2))
            {
                helperNeeded = true;
            }
        }
        if (!_g607._g608("strtok_s", "std", 2))
        {
            if (translateUnqualified)
            {
                _g720.Copyright_LorriVik_g736(ref code, "strtok_s");
                if (Copyright_LorriVik_g2491._g2502(ref code, "strtok_s", fnCallCS + ".StrTok", 2))
                {
                    helperNeeded = true;
                }
            }
            _g720.Copyright_LorriVik_g736(ref code, "std::strtok_s");
            if (Copyright_LorriVik_g2491._g2502(ref code, "std::strtok_s", fnCallCS + ".StrTok", 2))
            {
                helperNeeded = true;
            }
        }
        if (!_g607._g608("wcstok_s", "std", 2))
        {
            if (translateUnqualified)
            {
                _g720.Copyright_LorriVik_g736(ref code, "wcstok_s");
                if (Copyright_LorriVik_g2491._g2502(ref code, "wcstok_s", fnCallCS + ".StrTok", 2))
                {
                    helperNeeded = true;
                }
            }
            _g720.Copyright_LorriVik_g736(ref code, "std::wcstok_s");
            if (Copyright_LorriVik_g2491._g2502(ref code, "std::wcstok_s", fnCallCS + ".StrTok", 2))
            {
                helperNeeded = true;
            }
        }

        if (!_g607._g608("strupr", "std", 1))
        {
            if (translateUnqualified)
            {
                Copyright_LorriVik_g2491._g2500(ref code, "strupr", "ToUpper", Copyright_LorriVik_g216.String, "System.Convert.ToString");
            }
            Copyright_LorriVik_g2491._g2500(ref code, "std::strupr", "ToUpper", Copyright_LorriVik_g216.String, "System.Convert.ToString");
        }

        if (helperNeeded)
        {
            _g4005._g4014(_g4004.StringFunctionsHelper);
        }
    }

    private static readonly string[] WinAPIsThatProduceLibraries = new string[] { "LoadLibrary", "LoadLibraryEx", "AfxLoadLibrary", "GetModuleHandle" };
}
