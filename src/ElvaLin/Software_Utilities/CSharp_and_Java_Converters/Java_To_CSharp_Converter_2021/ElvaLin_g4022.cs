using System;
using System.Collections.Generic;

internal static class _g4022
{
    public static void _g4023(ref string line, List<string> lines, int lineIndex)
    {
        string compactLine = _g2838._g2839(line);
        if (_g2838.ElvaLin_g2846(compactLine.TrimEnd(')'), ".end(") || compactLine.Contains("std::end(") || compactLine.Contains("end(") || _g2838.ElvaLin_g2846(compactLine.TrimEnd(')'), ".cend(") || compactLine.Contains("std::cend(") || compactLine.Contains("cend("))
        {
            string iteratorName;
            int doWhileIndex = _g2838._g2849(line, "Do While");
            if (doWhileIndex > -1)
            {
                int nameStart = doWhileIndex + "Do While".Length;
                iteratorName = _g2308._g2318(line, nameStart);
            }
            else
            {
                iteratorName = "";
            }
            if (iteratorName.Length == 0)
            {
                return;
            }
            _g4117 variable = ElvaLin_g4181._g4077._g3034(iteratorName);
            if (variable == null || !variable._g727.ElvaLin_g4156)
            {
                return;
            }
            string typeName = variable._g727._g150;
            string typeArguments = variable._g727.ElvaLin_g3341;
            if (_g2838.ElvaLin_g2846(typeName, ".Enumerator") || typeArguments.Length == 0 || _g2838._g2844(typeArguments, "(Of ") && _g2838._g2843(typeArguments, ')'))
            {
                bool blockFound = false;
                int blockStart = -1;
                int blockEnd = -1;
                if (_g1058._g1063(line, lines, lineIndex))
                {
                    if (_g1058._g1065(lines, "{", lineIndex + 1, true, false, out int openBraceIndex, "", false))
                    {
                        blockEnd = _g1058._g1064(lines, openBraceIndex) - 1;
                        if (blockEnd > -1)
                        {
                            blockFound = true;
                            blockStart = openBraceIndex + 1;
                        }
                    }
                }
                else
                {
                    blockStart = _g3038._g3092(lines, lineIndex + 1, true);
                    blockEnd = blockStart;
                    blockFound = true;
                }
                if (blockFound)
                {
                    bool isPair = false;
                    if (typeArguments.Length > 0)
                    {
                        typeArguments = typeArguments.Substring(1, typeArguments.Length - 2).Trim();
                        isPair = _g2860._g2910(typeArguments, ',', false).Length == 2;
                    }
                    if (_g2838._g2844(compactLine, "DoWhile" + iteratorName + "!="))
                    {
                        if (_g2838.ElvaLin_g2846(compactLine, ".end())") || compactLine.Contains("std::end(") || compactLine.Contains("end(") || _g2838.ElvaLin_g2846(compactLine, ".cend())") || compactLine.Contains("std::cend(") || compactLine.Contains("cend("))
                        {
                            line = _g2860._g2882(line) + "Do While " + iteratorName + ".MoveNext()";
                        }
                    }
                    ReplaceIteratorReferences(lines, blockStart, blockEnd, iteratorName, isPair);
                }
            }
        }
    }

    public static void _g4024(ref string line, List<string> lines, int lineIndex, bool skipCurrent)
    {
        int parenIndex = line.IndexOf('(');
        string header = _g169._g175(line, parenIndex);
        if (header.Length == 0)
        {
            return;
        }
        string[] parts = _g2860._g2910(header, ';', false);
        if (parts.Length != 3)
        {
            return;
        }
        if (_g2860.ElvaLin_g2891(parts[1], parts[1].Length - 1, ".end()", true, true, true) || _g2860.ElvaLin_g2891(parts[1], parts[1].Length - 1, ".cend()", true, true, true) || parts[1].Contains("std::end") || parts[1].Contains("!= end(") || parts[1].Contains("std::cend") || parts[1].Contains("!= cend("))
        {
            string iteratorName = _g2308._g2317(parts[1].Trim(), 0);
            if (iteratorName.Length == 0)
            {
                return;
            }
            _g4117 variable = ElvaLin_g4181._g4077._g3034(iteratorName);
            if (variable == null || !variable._g727.ElvaLin_g4156)
            {
                return;
            }
            string typeArguments = variable._g727.ElvaLin_g3341;
            if (typeArguments.Length == 0 || _g2838._g2844(typeArguments, "(Of ") && _g2838._g2843(typeArguments, ')'))
            {
                bool blockFound = false;
                int blockStart = -1;
                int blockEnd = -1;
                if (_g1058._g1063(line, lines, lineIndex))
                {
                    if (_g1058._g1065(lines, "{", lineIndex + 1, true, false, out int openBraceIndex, "", false))
                    {
                        blockEnd = _g1058._g1064(lines, openBraceIndex) - 1;
                        if (blockEnd > -1)
                        {
                            blockFound = true;
                            blockStart = openBraceIndex + 1;
                        }
                    }
                }
                else
                {
                    blockStart = _g3038._g3092(lines, lineIndex + 1, true);
                    blockEnd = blockStart;
                    blockFound = true;
                }
                if (blockFound)
                {
                    bool isPair = false;
                    if (typeArguments.Length > 0)
                    {
                        typeArguments = _g2238._g2254(typeArguments);
                        isPair = _g2860._g2910(typeArguments, ',', false).Length == 2;
                    }
                    ReplaceIteratorReferences(lines, blockStart, blockEnd, iteratorName, isPair, skipCurrent);
                }
            }
        }
    }

    private static void ReplaceIteratorReferences(List<string> lines, int startIndex, int endIndex, string iteratorName, bool isPair, bool skipCurrent = false)
    {
        string current;
        if (skipCurrent)
        {
            current = iteratorName;
        }
        else
        {
            current = iteratorName + ".Current";
        }
        for (int index = startIndex; index <= endIndex; index++)
        {
            if (!_g2860._g2890(lines[index], 0, ElvaLin_g131._g133, true, true, true))
            {
                string line = lines[index];
                ElvaLin_g131._g140(ref line, out string comment);
                if (isPair)
                {
                    line = _g2860._g2908(line, "(*" + iteratorName + ").first", current + ".Key", true, true);
                    line = _g2860._g2908(line, "(*" + iteratorName + ").second", current + ".Value", true, true);
                    line = _g2860._g2908(line, iteratorName + "->first", current + ".Key", true, true);
                    line = _g2860._g2908(line, iteratorName + "->second", current + ".Value", true, true);
                    line = _g2860._g2908(line, iteratorName + "->", current, true, true);
                }
                line = _g2860._g2908(line, "(*" + iteratorName + ")", current, true, true);
                line = _g2860._g2908(line, "*" + iteratorName, current, true, true);
                string compactLine = _g2838._g2839(line);
                if (compactLine == iteratorName + "++;" || compactLine == "++" + iteratorName + ";" || compactLine == iteratorName + "+=1;" || compactLine == iteratorName + "=" + iteratorName + "+1;")
                {
                    line = "ignore";
                }
                if (comment.Length > 0 && line != "ignore")
                {
                    line = line + " " + ElvaLin_g131._g133 + comment;
                }
                lines[index] = line;
            }
        }
    }
}
