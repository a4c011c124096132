/*
 * Moves lambda bodies out of a line, stores them under generated tokens and later writes them back
 * as converted statement lines. ReplaceLambdaBodies replaces each body with a token made from a
 * fixed prefix and a running counter. A body closed on the same line is converted at once and
 * stored wrapped in braces, while a body spread over the following lines is collected raw and
 * those lines are removed from the list. WriteLambdaBodies later finds the tokens in a line,
 * converts each stored body through Converter.ConvertFragment, opens a lambda block on the
 * converter state, and writes the line and the bodies to the output. The dictionary and the
 * counter are static and shared by both phases until Reset clears them.
 */
using System;
using System.Text;
using System.Collections.Generic;

internal static class LambdaBodies
{
    private const string LambdaTokenPrefix = "LumoraLambdaToken";

    /// <summary>
    /// Maps each token to its stored statement lines; an entry is removed once WriteLambdaBodies
    /// has expanded it.
    /// </summary>
    private static readonly Dictionary<string, List<string>> lambdaBodies = new Dictionary<string, List<string>>();

    /// <summary>
    /// Keeps tokens unique across calls until Reset, so the first token after Reset ends in "1".
    /// </summary>
    private static int lambdaCounter;

    public static void Reset()
    {
        lambdaCounter = 0;
        lambdaBodies.Clear();
    }

    public static void ReplaceLambdaBodies(ref string line, List<string> lines, int lineIndex, ref int counter, Converter.ConverterInfo state, StringBuilder output)
    {
        // Each search starts one character past the previous hit and ends when _g712._g713 returns
        // -1; its out flag picks between the same-line and multi-line cases.
        for (int lambdaIndex = -1; (lambdaIndex = _g712._g713(line, lambdaIndex + 1, lines, lineIndex, out bool isLambdaExpressionColon)) > -1;)
        {
            bool isLambdaExpressionBrace = !isLambdaExpressionColon;
            // On cancellation the line keeps whatever replacements were already made.
            if (App.CancelRequested)
            {
                return;
            }
            if (isLambdaExpressionColon)
            {
                int openBrace = line.IndexOf('{', lambdaIndex);
                // Without a matching closing brace this lambda is skipped, and the search moves
                // on.
                int closeBrace = Brackets.FindClosingParen(line, openBrace);
                if (closeBrace > -1)
                {
                    lambdaCounter++;
                    string lambdaToken = LambdaTokenPrefix + lambdaCounter.ToString();
                    string body = line.Substring(openBrace + 1, closeBrace - openBrace - 1).Trim();
                    // The braces and everything between them give way to the token: with the open
                    // brace at 10 and the close at 14, 1 + 14 - 10 = 5 characters are replaced.
                    line = StringHelper.Splice(line, openBrace, 1 + closeBrace - openBrace, lambdaToken);
                    _g2320._g2355(ref body);

                    bool converted = false;
                    _g2730 conversionState = new _g2730();
                    _g2705 conversionOptions = new _g2705();
                    // The body is converted with newly created state and option objects, so it
                    // does not share the enclosing conversion's state.
                    body = _g393._g438(new List<string>(TextHelper.SplitLines(body)), true, false, "", "", ref converted, conversionState, conversionOptions);

                    List<string> statements = new List<string>(TextHelper.SplitLines(body));
                    List<string> newStatements = new List<string>();
                    string lineIndent = TextHelper.GetIndentation(line);
                    // The stored body is a "{" line, the converted lines each prefixed with the
                    // line's indentation and _g3629.ElvaLin_g3641, and a "}" line at that
                    // indentation.
                    newStatements.Add(lineIndent + "{");
                    foreach (string s in statements)
                    {
                        newStatements.Add(lineIndent + _g3629.ElvaLin_g3641 + s);
                    }
                    newStatements.Add(lineIndent + "}");
                    // Dictionary.Add throws on a duplicate key, which the counter prevents until
                    // Reset clears both.
                    lambdaBodies.Add(lambdaToken, newStatements);
                }
            }
            else if (isLambdaExpressionBrace)
            {
                List<string> statements = new List<string>();
                bool hasEmptyReturn = false;
                bool hasReturnValue = false;
                bool hasOtherValue = false;
                string header = "";
                bool braceFound = false;
                // Lines before the first one starting with "{" are stored unchanged; from that
                // brace on, code lines are accumulated until their braces balance.
                for (int index = lineIndex + 1; index < lines.Count; index++)
                {
                    string currentLine = lines[index].TrimEnd();

                    if (!braceFound && TextHelper.StartsWithToken(currentLine, 0, '{', true))
                    {
                        braceFound = true;
                    }
                    if (braceFound)
                    {
                        // Blank lines, comment lines, preprocessor lines and "ignore" placeholders
                        // are stored as they are and take no part in brace matching.
                        if (currentLine.Length > 0 && !TextHelper.StartsWithToken(currentLine, 0, Comments.CppMarker, true, true, true) && currentLine.TrimStart()[0] != '#' && currentLine != "ignore")
                        {
                            Comments.SplitComment(ref currentLine, out string comment);
                            if (App.CancelRequested)
                            {
                                return;
                            }
                            // The recursive call replaces lambdas nested in this body line first,
                            // so they become tokens inside the outer body and share the same
                            // counter and dictionary.
                            ReplaceLambdaBodies(ref currentLine, lines, index, ref counter, state, output);
                            // header concatenates code lines without separators, and
                            // previousLength marks where this line begins in it: with header "{
                            // a;" and the line "}) x", a closing brace found at 4 maps to offset 0
                            // in the line.
                            int previousLength = header.Length;
                            header += currentLine;
                            int openBrace = header.IndexOf('{');
                            int closeBrace = Brackets.FindClosingParen(header, openBrace);
                            if (closeBrace > -1)
                            {
                                lambdaCounter++;
                                string lambdaToken = LambdaTokenPrefix + lambdaCounter.ToString();
                                bool isFunction;
                                // Only the first Return line decides: a bare Return makes
                                // isFunction false, a Return with a value makes it true, and no
                                // Return leaves it false.
                                if (hasEmptyReturn)
                                {
                                    isFunction = false;
                                }
                                else
                                {
                                    if (hasReturnValue || hasOtherValue)
                                    {
                                        isFunction = true;
                                    }
                                    else
                                    {
                                        isFunction = false;
                                    }
                                }
                                _g3973._g3994(ref line, isFunction, state, lines, lineIndex);
                                int closeBraceOffset = closeBrace - previousLength;
                                // Text after the closing brace stays on the lambda's line after
                                // the token, so "}), y)" leaves "), y)" following it.
                                if (closeBraceOffset + 1 < currentLine.Length)
                                {
                                    line += " " + lambdaToken + currentLine.Substring(closeBraceOffset + 1);
                                }
                                else
                                {
                                    line += " " + lambdaToken;
                                }
                                // Following lines are joined onto the line until one ends with
                                // ";", unless _g613._g634 accepts the line or it already ends with
                                // ";".
                                if (!_g613._g634(line) && !StringHelper.EndsWithChar(line, ';'))
                                {
                                    // Decrementing and then incrementing nextIndex leaves it
                                    // unchanged, which is needed because RemoveAt shifts the next
                                    // line into the same index.
                                    for (int nextIndex = index + 1; nextIndex < lines.Count; nextIndex--, nextIndex++)
                                    {
                                        string textAfter = lines[nextIndex].TrimEnd();
                                        string commentAfter = "";
                                        if (textAfter.Length > 0 && !TextHelper.StartsWithToken(textAfter, 0, Comments.CppMarker, true, true, true) && textAfter.TrimStart()[0] != '#' && textAfter != "ignore")
                                        {
                                            Comments.SplitComment(ref textAfter, out commentAfter);
                                            if (App.CancelRequested)
                                            {
                                                return;
                                            }
                                            ReplaceLambdaBodies(ref textAfter, lines, nextIndex, ref counter, state, output);
                                        }
                                        line += textAfter.TrimStart();
                                        lines.RemoveAt(nextIndex);
                                        if (StringHelper.EndsWithChar(textAfter, ';'))
                                        {
                                            break;
                                        }
                                    }
                                }
                                // The body lines, from the one holding the closing brace back to
                                // the line after lineIndex, are removed back to front so the
                                // remaining indices stay valid.
                                for (int i = index; i >= lineIndex + 1; i--)
                                {
                                    lines.RemoveAt(i);
                                }
                                if (comment.Length > 0)
                                {
                                    // The last stored statement keeps only the text up to and
                                    // including the closing brace, plus its comment.
                                    statements.Add(currentLine.Substring(0, closeBraceOffset + 1) + " " + Comments.VbMarker + comment);
                                }
                                else
                                {
                                    statements.Add(currentLine.Substring(0, closeBraceOffset + 1));
                                }
                                lambdaBodies.Add(lambdaToken, statements);
                                // Only one multi-line body is taken per hit; the outer loop then
                                // searches the rest of the line.
                                break;
                            }
                            else
                            {
                                if (comment.Length > 0)
                                {
                                    statements.Add(currentLine + " " + Comments.VbMarker + comment);
                                }
                                else
                                {
                                    statements.Add(currentLine);
                                }
                                // Only the first Return line is counted, and a trailing ";" is
                                // ignored when deciding whether it is bare.
                                if (!hasEmptyReturn && !hasReturnValue && TextHelper.StartsWithToken(currentLine, 0, VbKeywords.Return, true, false, true))
                                {
                                    if (currentLine.Trim().TrimEnd(';') == VbKeywords.Return)
                                    {
                                        hasEmptyReturn = true;
                                    }
                                    else
                                    {
                                        hasReturnValue = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            statements.Add(currentLine);
                        }
                    }
                    else
                    {
                        statements.Add(currentLine);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when at least one token was expanded and written to output; it returns
    /// false when the line has no token or its last token is unreadable or not stored.
    /// </summary>
    public static bool WriteLambdaBodies(ref string line, StringBuilder output, Converter.ConverterInfo state)
    {
        Stack<List<string>> statementsStack = null;
        // Tokens are taken from the right: each pass finds the last token, saves the text after
        // it, and cuts the line just before it.
        for (int tokenIndex; (tokenIndex = StringHelper.LastIndexOfOrdinal(line, LambdaTokenPrefix, line.Length - 1)) > -1;)
        {
            if (App.CancelRequested)
            {
                return false;
            }
            string key = Identifiers.ReadIdentifier(line, tokenIndex);
            if (key.Length == 0)
            {
                return false;
            }
            else if (!lambdaBodies.ContainsKey(key))
            {
                return false;
            }

            string restOfLine;
            int afterToken = tokenIndex + key.Length;
            if (afterToken < line.Length)
            {
                restOfLine = line.Substring(afterToken);
            }
            else
            {
                restOfLine = "";
            }
            line = line.Substring(0, tokenIndex).TrimEnd();

            List<string> statements = lambdaBodies[key];
            // A remaining line whose closing parenthesis matches an opener preceded by "Function",
            // such as "Dim f = Function(x As Integer)", opens a FunctionLambdaBlock; any other
            // matched parenthesis opens a SubLambdaBlock, and both wait for the opening brace.
            if (StringHelper.EndsWithChar(line, ')'))
            {
                int openParen = Brackets.FindOpeningBracket(line, line.Length - 1);
                if (openParen > -1)
                {
                    if (CodeText.EndsWithTokenAt(line, openParen - 1, "Function", true, true, true))
                    {
                        state.Blocks.Push(new Block(BlockKind.FunctionLambdaBlock, BraceState.WaitingForOpeningBrace, TextHelper.GetIndentation(line)));
                    }
                    else
                    {
                        state.Blocks.Push(new Block(BlockKind.SubLambdaBlock, BraceState.WaitingForOpeningBrace, TextHelper.GetIndentation(line)));
                    }
                }
            }

            // state._g4043 is set only when it was false and is restored afterwards, so a nested
            // expansion does not clear a setting made by an outer one.
            bool resetFlag;
            if (state._g4043)
            {
                resetFlag = false;
            }
            else
            {
                state._g4043 = true;
                resetFlag = true;
            }
            ConvertStatements(statements, state);
            // Text that followed the token is appended to the last converted statement, keeping it
            // after the body's closing brace.
            if (restOfLine.Length > 0)
            {
                statements[statements.Count - 1] += restOfLine;
            }
            if (resetFlag)
            {
                state._g4043 = false;
            }

            if (statementsStack == null)
            {
                statementsStack = new Stack<List<string>>();
            }
            // Bodies are pushed from right to left, so popping them writes them left to right
            // after the line.
            statementsStack.Push(statements);
            // Removing the entry means each token is expanded only once.
            lambdaBodies.Remove(key);
        }

        if (statementsStack != null)
        {
            // Each written line is preceded by a CRLF, and an empty remaining line is not written
            // at all.
            if (line.Length > 0)
            {
                output.Append("\r\n" + line);
            }

            while (statementsStack.Count > 0)
            {
                List<string> poppedStatements = statementsStack.Pop();
                for (int index = 0; index < poppedStatements.Count; index++)
                {
                    output.Append("\r\n" + poppedStatements[index]);
                }
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    private static void ConvertStatements(List<string> statements, Converter.ConverterInfo state)
    {
        // Joins the statements with CRLF, so ["a", "b"] becomes "a\r\nb" for a single conversion
        // pass.
        string combined = "";
        for (int index = 0; index < statements.Count; index++)
        {
            string val = statements[index];
            if (index > 0)
            {
                combined += "\r\n";
            }
            combined += val;
        }

        ConversionNotes._g2452();

        // Converts the block as one fragment, then drops trailing whitespace and leading line
        // breaks.
        combined = Converter.ConvertFragment(combined, state._g4043, state, true).TrimEnd().TrimStart('\n', '\r');

        // The list is refilled in place so the caller's reference sees the converted lines.
        statements.Clear();
        statements.AddRange(TextHelper.SplitLines(combined));
    }
}
