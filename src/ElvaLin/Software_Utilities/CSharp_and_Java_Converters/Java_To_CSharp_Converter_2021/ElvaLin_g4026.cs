using System;
using System.Text;
using System.Collections.Generic;

internal static class ElvaLin_g4026
{
    private const string LambdaTokenPrefix = "LumoraLambdaToken";

    private static readonly Dictionary<string, List<string>> lambdaBodies = new Dictionary<string, List<string>>();

    private static int lambdaCounter;

    public static void _g84()
    {
        lambdaCounter = 0;
        lambdaBodies.Clear();
    }

    public static void _g4030(ref string line, List<string> lines, int lineIndex, ref int counter, _g4035._g4037 state, StringBuilder output)
    {
        for (int lambdaIndex = -1; (lambdaIndex = _g712._g713(line, lambdaIndex + 1, lines, lineIndex, out bool isLambdaExpressionColon)) > -1;)
        {
            bool isLambdaExpressionBrace = !isLambdaExpressionColon;
            if (App._g77)
            {
                return;
            }
            if (isLambdaExpressionColon)
            {
                int openBrace = line.IndexOf('{', lambdaIndex);
                int closeBrace = _g169._g177(line, openBrace);
                if (closeBrace > -1)
                {
                    lambdaCounter++;
                    string lambdaToken = LambdaTokenPrefix + lambdaCounter.ToString();
                    string body = line.Substring(openBrace + 1, closeBrace - openBrace - 1).Trim();
                    line = _g2838._g2840(line, openBrace, 1 + closeBrace - openBrace, lambdaToken);
                    _g2320._g2355(ref body);

                    bool converted = false;
                    _g2730 conversionState = new _g2730();
                    _g2705 conversionOptions = new _g2705();
                    body = _g393._g438(new List<string>(_g2860.ElvaLin_g2886(body)), true, false, "", "", ref converted, conversionState, conversionOptions);

                    List<string> statements = new List<string>(_g2860.ElvaLin_g2886(body));
                    List<string> newStatements = new List<string>();
                    string lineIndent = _g2860._g2882(line);
                    newStatements.Add(lineIndent + "{");
                    foreach (string s in statements)
                    {
                        newStatements.Add(lineIndent + _g3629.ElvaLin_g3641 + s);
                    }
                    newStatements.Add(lineIndent + "}");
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
                for (int index = lineIndex + 1; index < lines.Count; index++)
                {
                    string currentLine = lines[index].TrimEnd();

                    if (!braceFound && _g2860._g2890(currentLine, 0, '{', true))
                    {
                        braceFound = true;
                    }
                    if (braceFound)
                    {
                        if (currentLine.Length > 0 && !_g2860._g2890(currentLine, 0, ElvaLin_g131._g134, true, true, true) && currentLine.TrimStart()[0] != '#' && currentLine != "ignore")
                        {
                            ElvaLin_g131._g140(ref currentLine, out string comment);
                            if (App._g77)
                            {
                                return;
                            }
                            _g4030(ref currentLine, lines, index, ref counter, state, output);
                            int previousLength = header.Length;
                            header += currentLine;
                            int openBrace = header.IndexOf('{');
                            int closeBrace = _g169._g177(header, openBrace);
                            if (closeBrace > -1)
                            {
                                lambdaCounter++;
                                string lambdaToken = LambdaTokenPrefix + lambdaCounter.ToString();
                                bool isFunction;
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
                                if (closeBraceOffset + 1 < currentLine.Length)
                                {
                                    line += " " + lambdaToken + currentLine.Substring(closeBraceOffset + 1);
                                }
                                else
                                {
                                    line += " " + lambdaToken;
                                }
                                if (!_g613._g634(line) && !_g2838._g2843(line, ';'))
                                {
                                    for (int nextIndex = index + 1; nextIndex < lines.Count; nextIndex--, nextIndex++)
                                    {
                                        string textAfter = lines[nextIndex].TrimEnd();
                                        string commentAfter = "";
                                        if (textAfter.Length > 0 && !_g2860._g2890(textAfter, 0, ElvaLin_g131._g134, true, true, true) && textAfter.TrimStart()[0] != '#' && textAfter != "ignore")
                                        {
                                            ElvaLin_g131._g140(ref textAfter, out commentAfter);
                                            if (App._g77)
                                            {
                                                return;
                                            }
                                            _g4030(ref textAfter, lines, nextIndex, ref counter, state, output);
                                        }
                                        line += textAfter.TrimStart();
                                        lines.RemoveAt(nextIndex);
                                        if (_g2838._g2843(textAfter, ';'))
                                        {
                                            break;
                                        }
                                    }
                                }
                                for (int i = index; i >= lineIndex + 1; i--)
                                {
                                    lines.RemoveAt(i);
                                }
                                if (comment.Length > 0)
                                {
                                    statements.Add(currentLine.Substring(0, closeBraceOffset + 1) + " " + ElvaLin_g131._g133 + comment);
                                }
                                else
                                {
                                    statements.Add(currentLine.Substring(0, closeBraceOffset + 1));
                                }
                                lambdaBodies.Add(lambdaToken, statements);
                                break;
                            }
                            else
                            {
                                if (comment.Length > 0)
                                {
                                    statements.Add(currentLine + " " + ElvaLin_g131._g133 + comment);
                                }
                                else
                                {
                                    statements.Add(currentLine);
                                }
                                if (!hasEmptyReturn && !hasReturnValue && _g2860._g2890(currentLine, 0, ElvaLin_g3666._g1114, true, false, true))
                                {
                                    if (currentLine.Trim().TrimEnd(';') == ElvaLin_g3666._g1114)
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

    public static bool ElvaLin_g4031(ref string line, StringBuilder output, _g4035._g4037 state)
    {
        Stack<List<string>> statementsStack = null;
        for (int tokenIndex; (tokenIndex = _g2838.ElvaLin_g2851(line, LambdaTokenPrefix, line.Length - 1)) > -1;)
        {
            if (App._g77)
            {
                return false;
            }
            string key = _g2308._g2317(line, tokenIndex);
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
            if (_g2838._g2843(line, ')'))
            {
                int openParen = _g169._g182(line, line.Length - 1);
                if (openParen > -1)
                {
                    if (_g2860.ElvaLin_g2891(line, openParen - 1, "Function", true, true, true))
                    {
                        state._g4039.Push(new ElvaLin_g3951(_g3950.FunctionLambdaBlock, ElvaLin_g1021.HeaderState, _g2860._g2882(line)));
                    }
                    else
                    {
                        state._g4039.Push(new ElvaLin_g3951(_g3950.SubLambdaBlock, ElvaLin_g1021.HeaderState, _g2860._g2882(line)));
                    }
                }
            }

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
            statementsStack.Push(statements);
            lambdaBodies.Remove(key);
        }

        if (statementsStack != null)
        {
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

    private static void ConvertStatements(List<string> statements, _g4035._g4037 state)
    {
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

        _g2437._g2452();

        combined = _g4035._g4062(combined, state._g4043, state, true).TrimEnd().TrimStart('\n', '\r');

        statements.Clear();
        statements.AddRange(_g2860.ElvaLin_g2886(combined));
    }
}
