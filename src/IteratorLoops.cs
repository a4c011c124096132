/*
 * Rewrites loops over C++-style iterators into .NET enumerator form after the header has been
 * turned into Do While or For text. Both entry methods check that the loop compares a registered
 * iterator variable against an end( or cend( call and that its template arguments are empty or in
 * "(Of ...)" form. They then find the body: the lines between the following braces, or else the
 * next code line alone. ReplaceIteratorReferences rewrites dereferences in that range to Current,
 * or to Current.Key and Current.Value for two-argument element types, and turns increment
 * statements into placeholders. Only ConvertDoWhileLoop also rewrites the loop header, to a
 * MoveNext call.
 */
using System;
using System.Collections.Generic;

internal static class IteratorLoops
{
    public static void ConvertDoWhileLoop(ref string line, List<string> lines, int lineIndex)
    {
        string compactLine = StringHelper.RemoveWhitespace(line);
        // Works on a whitespace-free copy; because "cend(" contains "end(", a line calling either
        // one passes this test.
        if (StringHelper.EndsWithOrdinal(compactLine.TrimEnd(')'), ".end(") || compactLine.Contains("std::end(") || compactLine.Contains("end(") || StringHelper.EndsWithOrdinal(compactLine.TrimEnd(')'), ".cend(") || compactLine.Contains("std::cend(") || compactLine.Contains("cend("))
        {
            string iteratorName;
            int doWhileIndex = StringHelper.IndexOfOrdinal(line, "Do While");
            if (doWhileIndex > -1)
            {
                int nameStart = doWhileIndex + "Do While".Length;
                // The iterator name is the qualified identifier right after "Do While" in the
                // unmodified line.
                iteratorName = CodeText.ReadQualifiedIdentifier(line, nameStart);
            }
            else
            {
                iteratorName = "";
            }
            if (iteratorName.Length == 0)
            {
                return;
            }
            VariableData variable = MemberRegistry.Instance.FindVariable(iteratorName);
            // Unknown names and variables whose type is not an iterator leave both the line and
            // the body untouched.
            if (variable == null || !variable.Type.IsIterator)
            {
                return;
            }
            string typeName = variable.Type.TypeName;
            string typeArguments = variable.Type.TemplateArguments;
            // Because && binds tighter than ||, this accepts a type ending in ".Enumerator", empty
            // template arguments, or arguments that start with "(Of " and end with ")".
            if (StringHelper.EndsWithOrdinal(typeName, ".Enumerator") || typeArguments.Length == 0 || StringHelper.StartsWithOrdinal(typeArguments, "(Of ") && StringHelper.EndsWithChar(typeArguments, ')'))
            {
                bool blockFound = false;
                int blockStart = -1;
                int blockEnd = -1;
                if (BlockScanner.IsFollowedByBlock(line, lines, lineIndex))
                {
                    if (BlockScanner.FindLine(lines, "{", lineIndex + 1, true, false, out int openBraceIndex, "", false))
                    {
                        // The body ends on the line before the matching closing brace; a result
                        // below 1 leaves blockFound false, and nothing is rewritten.
                        blockEnd = BlockScanner.FindClosingBrace(lines, openBraceIndex) - 1;
                        if (blockEnd > -1)
                        {
                            blockFound = true;
                            blockStart = openBraceIndex + 1;
                        }
                    }
                }
                else
                {
                    // Without braces the body is the single next code line.
                    blockStart = LineSearch.NextCodeLine(lines, lineIndex + 1, true);
                    blockEnd = blockStart;
                    blockFound = true;
                }
                if (blockFound)
                {
                    bool isPair = false;
                    if (typeArguments.Length > 0)
                    {
                        // Dropping the first and last characters turns "(Of Integer, String)" into
                        // "Of Integer, String", which splits at the top-level comma into two
                        // parts, so isPair becomes true; "(Of Integer)" gives one part.
                        typeArguments = typeArguments.Substring(1, typeArguments.Length - 2).Trim();
                        isPair = TextHelper.SplitTopLevel(typeArguments, ',', false).Length == 2;
                    }
                    if (StringHelper.StartsWithOrdinal(compactLine, "DoWhile" + iteratorName + "!="))
                    {
                        if (StringHelper.EndsWithOrdinal(compactLine, ".end())") || compactLine.Contains("std::end(") || compactLine.Contains("end(") || StringHelper.EndsWithOrdinal(compactLine, ".cend())") || compactLine.Contains("std::cend(") || compactLine.Contains("cend("))
                        {
                            // Only a header whose whitespace-free form starts with "DoWhile", the
                            // name and "!=" is replaced, keeping its indentation and giving "Do
                            // While it.MoveNext()"; any trailing comment on the header is dropped.
                            line = TextHelper.GetIndentation(line) + "Do While " + iteratorName + ".MoveNext()";
                        }
                    }
                    // The body is rewritten even when the header keeps its original form.
                    ReplaceIteratorReferences(lines, blockStart, blockEnd, iteratorName, isPair);
                }
            }
        }
    }

    public static void ConvertForLoop(ref string line, List<string> lines, int lineIndex, bool skipCurrent)
    {
        // The header is the text inside the first parentheses on the line; an empty result stops
        // the conversion here.
        int parenIndex = line.IndexOf('(');
        string header = Brackets.GetParenthesizedText(line, parenIndex);
        if (header.Length == 0)
        {
            return;
        }
        // A C-style header must split into exactly three top-level parts: initializer, condition
        // and step.
        string[] parts = TextHelper.SplitTopLevel(header, ';', false);
        if (parts.Length != 3)
        {
            return;
        }
        if (CodeText.EndsWithTokenAt(parts[1], parts[1].Length - 1, ".end()", true, true, true) || CodeText.EndsWithTokenAt(parts[1], parts[1].Length - 1, ".cend()", true, true, true) || parts[1].Contains("std::end") || parts[1].Contains("!= end(") || parts[1].Contains("std::cend") || parts[1].Contains("!= cend("))
        {
            // The iterator name is the identifier at the start of the condition, so "it !=
            // v.end()" yields "it".
            string iteratorName = Identifiers.ReadIdentifier(parts[1].Trim(), 0);
            if (iteratorName.Length == 0)
            {
                return;
            }
            VariableData variable = MemberRegistry.Instance.FindVariable(iteratorName);
            if (variable == null || !variable.Type.IsIterator)
            {
                return;
            }
            string typeArguments = variable.Type.TemplateArguments;
            // Unlike the Do While case, a type name ending in ".Enumerator" is not accepted on its
            // own here.
            if (typeArguments.Length == 0 || StringHelper.StartsWithOrdinal(typeArguments, "(Of ") && StringHelper.EndsWithChar(typeArguments, ')'))
            {
                bool blockFound = false;
                int blockStart = -1;
                int blockEnd = -1;
                if (BlockScanner.IsFollowedByBlock(line, lines, lineIndex))
                {
                    if (BlockScanner.FindLine(lines, "{", lineIndex + 1, true, false, out int openBraceIndex, "", false))
                    {
                        blockEnd = BlockScanner.FindClosingBrace(lines, openBraceIndex) - 1;
                        if (blockEnd > -1)
                        {
                            blockFound = true;
                            blockStart = openBraceIndex + 1;
                        }
                    }
                }
                else
                {
                    blockStart = LineSearch.NextCodeLine(lines, lineIndex + 1, true);
                    blockEnd = blockStart;
                    blockFound = true;
                }
                if (blockFound)
                {
                    bool isPair = false;
                    if (typeArguments.Length > 0)
                    {
                        typeArguments = TemplateResolver._g2254(typeArguments);
                        isPair = TextHelper.SplitTopLevel(typeArguments, ',', false).Length == 2;
                    }
                    // The For line itself is left unchanged; only the body lines are rewritten,
                    // and skipCurrent is passed through.
                    ReplaceIteratorReferences(lines, blockStart, blockEnd, iteratorName, isPair, skipCurrent);
                }
            }
        }
    }

    private static void ReplaceIteratorReferences(List<string> lines, int startIndex, int endIndex, string iteratorName, bool isPair, bool skipCurrent = false)
    {
        string current;
        // With skipCurrent each dereference becomes the bare iterator name, otherwise the name
        // followed by ".Current".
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
            // Lines that start with a VB comment marker are skipped entirely.
            if (!TextHelper.StartsWithToken(lines[index], 0, Comments.VbMarker, true, true, true))
            {
                string line = lines[index];
                // The trailing comment is split off so that replacements touch only code, and it
                // is reattached afterwards.
                Comments.SplitComment(ref line, out string comment);
                if (isPair)
                {
                    // Pair member accesses are replaced before the general "(*it)" and "*it"
                    // rules, which would otherwise turn "(*it).first" into "it.Current.first";
                    // with this order, "it->second" becomes "it.Current.Value".
                    line = TextHelper.ReplaceWord(line, "(*" + iteratorName + ").first", current + ".Key", true, true);
                    line = TextHelper.ReplaceWord(line, "(*" + iteratorName + ").second", current + ".Value", true, true);
                    line = TextHelper.ReplaceWord(line, iteratorName + "->first", current + ".Key", true, true);
                    line = TextHelper.ReplaceWord(line, iteratorName + "->second", current + ".Value", true, true);
                    line = TextHelper.ReplaceWord(line, iteratorName + "->", current, true, true);
                }
                // "(*it)" is replaced before "*it" so that the parentheses are removed along with
                // the star.
                line = TextHelper.ReplaceWord(line, "(*" + iteratorName + ")", current, true, true);
                line = TextHelper.ReplaceWord(line, "*" + iteratorName, current, true, true);
                string compactLine = StringHelper.RemoveWhitespace(line);
                // The four increment forms, such as "++it;" or "it = it + 1;", become the
                // placeholder line "ignore", and their comments are not reattached.
                if (compactLine == iteratorName + "++;" || compactLine == "++" + iteratorName + ";" || compactLine == iteratorName + "+=1;" || compactLine == iteratorName + "=" + iteratorName + "+1;")
                {
                    line = "ignore";
                }
                if (comment.Length > 0 && line != "ignore")
                {
                    line = line + " " + Comments.VbMarker + comment;
                }
                lines[index] = line;
            }
        }
    }
}
