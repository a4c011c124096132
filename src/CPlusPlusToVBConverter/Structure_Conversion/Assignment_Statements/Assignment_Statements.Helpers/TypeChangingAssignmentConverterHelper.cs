/*
 * Rewrites the right-hand side of a C++ assignment, as a string, into VB form for one target type,
 * returning true when a rewrite was applied. The constructor classifies the target into at most
 * one of the enum, char and map or vector flags, and ConvertAssignmentToVB then tries its rewrites
 * in a fixed order, stopping at the first that succeeds. ConvertAssignmentToVB and
 * RemoveExtraPointerDereferenceInOrOutOfParens call each other, so each operand of a compound
 * expression and each branch of an If or IIf call is converted on its own.
 * ReverseRemoveExtraPointerDereferenceInOrOutOfParens finds a parenthesised expression next to a
 * position, converts it in place and shifts the caller's positions when the text length changes.
 */
using System;

internal class TypeChangingAssignmentConverterHelper : TypeChangingAssignmentMatcher
{
    /// <summary>
    /// Picks the prefix that is stripped: "&amp;" when set, "*" when not.
    /// </summary>
    private readonly bool squareBraces;
    private readonly bool isEnumCast;
    private readonly bool isCharCast;
    private readonly bool mapOrSetCharCast;

    /// <summary>
    /// The three flag branches are chained with else, so at most one of isCharCast,
    /// mapOrSetCharCast and isEnumCast is set; the upcastVariableIndex == 0 branch is never reached
    /// when upcastVariableStrings is non-empty.
    /// </summary>
    public TypeChangingAssignmentConverterHelper(string upcastType, string upcastVariable, string expression, bool isSquareBraces) : base(upcastType, upcastVariable, expression)
    {
        squareBraces = isSquareBraces;

        if (upcastVariableStrings.Length > 0)
        {
            if (CPlusPlusParameterHelperClass.ProcessParamModifier(upcastTypeString) == Keyword.Char)
            {
                this.isCharCast = true;
            }
        }
        else if (upcastVariableIndex == 0)
        {
            if (upcastVariableString.Length > 0)
            {
                // Only vector, map and unordered_map type names set mapOrSetCharCast.
                if (upcastTypeString == CPlusPlusTypeInfoHelperClass.GetTypeNameInternally(CPlusPlusType.STLVector) ||
                    upcastTypeString == CPlusPlusTypeInfoHelperClass.GetTypeNameInternally(CPlusPlusType.STLMap) ||
                    upcastTypeString == CPlusPlusTypeInfoHelperClass.GetTypeNameInternally(CPlusPlusType.STLUnorderedMap))
                {
                    this.mapOrSetCharCast = true;
                }
            }
        }
        else if (CPlusPlusParameterHelperClass.IsEnumType(upcastVariableIndex))
        {
            this.isEnumCast = true;
        }
    }

    /// <summary>
    /// The squareBrace argument is handed only to the cast helpers; the &amp; or * prefix test uses
    /// the squareBraces field instead.
    /// </summary>
    public bool ConvertAssignmentToVB(ref string assignmentExpression, bool squareBrace)
    {
        // Sub-operands and If/IIf branches are converted first; when any of them changes, the
        // whole expression is returned as is.
        if (RemoveExtraPointerDereferenceInOrOutOfParens(ref assignmentExpression))
        {
            return true;
        }

        // With squareBraces set, "&x" becomes "x" and "*p" is left for the later steps; without
        // it, "*p" becomes "p".
        if (squareBraces)
        {
            if (assignmentExpression.StartsWith("&"))
            {
                assignmentExpression = assignmentExpression.Remove(0, 1);
                return true;
            }
        }
        else if (assignmentExpression.StartsWith("*"))
        {
            assignmentExpression = assignmentExpression.Remove(0, 1);
            return true;
        }

        // A literal 0 becomes Nothing only for square-brace targets or when upcastVariableIndex
        // equals Keyword.String; other targets keep "0".
        if (squareBraces || upcastVariableIndex == Keyword.String)
        {
            if (assignmentExpression == "0")
            {
                assignmentExpression = "Nothing";
                return true;
            }
        }

        // A helper that declines falls through to the optional and brace-list steps below rather
        // than returning false.
        if (isEnumCast)
        {
            if (IntAndEnumMembers.ConvertIntAndEnumCasts(ref assignmentExpression))
            {
                return true;
            }

            if (CastHelperClass.ProcessTypeCasts(ref assignmentExpression, upcastTypeString, upcastVariableIndex, squareBrace))
            {
                return true;
            }
        }
        else if (isCharCast)
        {
            if (StringFunctions.MakeIntoCharArray(assignmentExpression))
            {
                assignmentExpression += ".ToCharArray()";
                return true;
            }
        }
        else if (upcastVariableIndex == Keyword.Boolean)
        {
            if (CastHelperClass.ProcessBoolTypeCasts(ref assignmentExpression, squareBrace))
            {
                return true;
            }
        }
        else if (mapOrSetCharCast)
        {
            if (ArrayHandling.ConvertMapAndSetCharAssignments(ref assignmentExpression, upcastVariableString, upcastTypeString))
            {
                return true;
            }
        }

        if (isOptional)
        {
            if (assignmentExpression == "std::nullopt" || (CPlusPlusConverter.cppMemberFuncNamesAvailable("") && (assignmentExpression == "nullopt")))
            {
                assignmentExpression = "Nothing";
                return true;
            }

            // The parentheses are dropped in both forms: "std::make_optional(5)" gives "5", and
            // "std::make_optional(a ? b : c)" gives "(a ? b : c)" so the ternary stays grouped.
            if (assignmentExpression.StartsWith("std::make_optional(") || (CPlusPlusConverter.cppMemberFuncNamesAvailable("") && assignmentExpression.StartsWith("make_optional")))
            {
                int openParenIndex = assignmentExpression.IndexOf('(');
                int closeParenIndex = ParenthesesMatcher.FindClose(assignmentExpression, openParenIndex);
                // With no matching close paren the text is left alone and later steps still run.
                if (closeParenIndex > -1)
                {
                    string parameters = ParenthesesMatcher.GetContentWithinParens(assignmentExpression, openParenIndex, closeParenIndex);
                    if (ExpressionHelper.IsTernaryOperator(parameters))
                    {
                        assignmentExpression = $"({parameters})";
                    }
                    else
                    {
                        assignmentExpression = parameters;
                    }
                    return true;
                }
            }
        }

        // The DirectCast test runs on the TrimInternal form, while the slice is cut from the
        // untrimmed text between its first '{' and last '}', turning "DirectCast({1, 2}, Foo)"
        // into "{1, 2}" when the trimmed form matches.
        string vbAssignStmt = StringExtensions.TrimInternal(assignmentExpression);
        string castExpr = UpCast.Generate(upcastTypeString, -1);
        if (vbAssignStmt.StartsWith("DirectCast({"))
        {
            if (vbAssignStmt.EndsWith("}," + upcastTypeString + ")") || vbAssignStmt.EndsWith("}," + castExpr + ")"))
            {
                int beginCast = assignmentExpression.IndexOf('{');
                int endCast = assignmentExpression.LastIndexOf('}');
                assignmentExpression = assignmentExpression.Substring(beginCast, 1 + endCast - beginCast);
            }
        }

        // The list is wrapped as "= {...}" so ProcessTypeCast sees an assignment sentence from
        // index 0; the text after the first '=' is taken back afterwards.
        if (assignmentExpression.StartsWith("{") && assignmentExpression.EndsWith("}"))
        {
            string sentence = $"= {assignmentExpression}";
            // A dotted type name uses castExpr when TypeNamesMatch accepts it, otherwise the raw
            // type name.
            if (upcastTypeString.IndexOf('.') > -1)
            {
                if (CPlusPlusParameterHelperClass.TypeNamesMatch(castExpr, upcastTypeString))
                {
                    CastHelperClass.ProcessTypeCast(ref sentence, 0, castExpr, upcastVariableString, upcastVariableStrings);
                }
                else
                {
                    CastHelperClass.ProcessTypeCast(ref sentence, 0, upcastTypeString, upcastVariableString, upcastVariableStrings);
                }
            }
            else
            {
                CastHelperClass.ProcessTypeCast(ref sentence, 0, upcastTypeString, upcastVariableString, upcastVariableStrings);
            }

            string convertedExpression = sentence.Substring(sentence.IndexOf('=') + 1).TrimStart();
            // Success is judged by comparing text, so a cast that leaves the list unchanged yields
            // false.
            if (convertedExpression != assignmentExpression)
            {
                assignmentExpression = convertedExpression;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true only when a recursive conversion of some operand or If/IIf branch changed it; a
    /// multi-operand match skips the If/IIf check entirely.
    /// </summary>
    private bool RemoveExtraPointerDereferenceInOrOutOfParens(ref string assignmentExpr)
    {
        int open, expressionStart;
        string leftCastExpr, rightExpr;
        if (ExpressionHelper.isMultipleOperandExpression(assignmentExpr, out open, out leftCastExpr, out expressionStart, out rightExpr))
        {
            bool rightIsConvertedCast = false;
            if (!ExpressionHelper.IsEmptyExpression(rightExpr))
            {
                // Splicing the right operand first leaves everything before expressionStart in
                // place, so open still points at the left operand as long as it comes earlier.
                int rightOriginalLength = rightExpr.Length;
                // Nested calls pass squareBrace false, though the squareBraces field still applies
                // to them.
                if (ConvertAssignmentToVB(ref rightExpr, false))
                {
                    rightIsConvertedCast = true;
                    assignmentExpr = StringFunctions.ReplaceAtIndex(assignmentExpr, expressionStart, rightOriginalLength, rightExpr);
                }
            }

            bool leftIsConvertedCast = false;
            if (!ExpressionHelper.IsEmptyExpression(leftCastExpr))
            {
                int leftOriginalLength = leftCastExpr.Length;
                if (ConvertAssignmentToVB(ref leftCastExpr, false))
                {
                    leftIsConvertedCast = true;
                    assignmentExpr = StringFunctions.ReplaceAtIndex(assignmentExpr, open, leftOriginalLength, leftCastExpr);
                }
            }

            if (leftIsConvertedCast || rightIsConvertedCast)
            {
                return true;
            }
            return false;
        }

        if (assignmentExpr.StartsWith("If(") || assignmentExpr.StartsWith("IIf("))
        {
            int openParenIndex = assignmentExpr.IndexOf('(');
            int closeIndex = ParenthesesMatcher.FindClose(assignmentExpr, openParenIndex);
            // Only handles text that is a single If or IIf call, its matching ')' being the last
            // character.
            if (closeIndex > -1 && closeIndex == assignmentExpr.Length - 1)
            {
                string iIfParameters = ParenthesesMatcher.GetContentWithinParens(assignmentExpr, openParenIndex, closeIndex);
                if (iIfParameters.Length > 0)
                {
                    // Two elements are the two-argument If(value, fallback); three are
                    // If(condition, trueValue, falseValue); any other count is left alone.
                    string[] elements = StringFunctions.Split(iIfParameters, ',', false);
                    if (elements.Length == 2)
                    {
                        leftCastExpr = elements[0].Trim();
                        rightExpr = elements[1].Trim();

                        bool trueValueIsConvertedCast = false;
                        if (!ExpressionHelper.IsEmptyExpression(leftCastExpr))
                        {
                            if (ConvertAssignmentToVB(ref leftCastExpr, false))
                            {
                                trueValueIsConvertedCast = true;
                            }
                        }

                        bool falseValueIsConvertedCast = false;
                        if (!ExpressionHelper.IsEmptyExpression(rightExpr))
                        {
                            if (ConvertAssignmentToVB(ref rightExpr, false))
                            {
                                falseValueIsConvertedCast = true;
                            }
                        }

                        if (trueValueIsConvertedCast || falseValueIsConvertedCast)
                        {
                            // Rebuilt from trimmed parts joined by ", ", so "If(x,*p)" becomes
                            // "If(x, p)" when squareBraces is off.
                            assignmentExpr = StringFunctions.ReplaceAtIndex(assignmentExpr, openParenIndex + 1, closeIndex - openParenIndex - 1, leftCastExpr + ", " + rightExpr);
                            return true;
                        }
                    }
                    else if (elements.Length == 3)
                    {
                        // The condition is kept as it is; only the two result values are
                        // converted.
                        string booleanExpr = elements[0].Trim();
                        leftCastExpr = elements[1].Trim();
                        rightExpr = elements[2].Trim();

                        bool trueValueIsConvertedCast = false;
                        if (!ExpressionHelper.IsEmptyExpression(leftCastExpr))
                        {
                            if (ConvertAssignmentToVB(ref leftCastExpr, false))
                            {
                                trueValueIsConvertedCast = true;
                            }
                        }

                        bool falseValueIsConvertedCast = false;
                        if (!ExpressionHelper.IsEmptyExpression(rightExpr))
                        {
                            if (ConvertAssignmentToVB(ref rightExpr, false))
                            {
                                falseValueIsConvertedCast = true;
                            }
                        }

                        if (trueValueIsConvertedCast || falseValueIsConvertedCast)
                        {
                            assignmentExpr = StringFunctions.ReplaceAtIndex(assignmentExpr, openParenIndex + 1, closeIndex - openParenIndex - 1, booleanExpr + ", " + leftCastExpr + ", " + rightExpr);
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Works on text around start: first a parenthesised expression found at or after
    /// startWithoutLeadingWhitespace, else one found before start, converting at most one of them.
    /// </summary>
    public void ReverseRemoveExtraPointerDereferenceInOrOutOfParens(ref string expr, ref int start, ref int startWithoutLeadingWhitespace)
    {
        const char Close = ')';

        // A ')' just before start ends the method without any change.
        if (start > 0)
        {
            if (StringFunctions.CharAt(expr, start - 1) == Close)
            {
                return;
            }
        }

        if (startWithoutLeadingWhitespace < expr.Length)
        {
            string beforeOpenParen;
            // squareBrace comes from this helper and is forwarded to the conversion below.
            beforeOpenParen = ExpressionHelper.getStringBeforeCloseParen(expr, startWithoutLeadingWhitespace, out bool squareBrace);
            if (beforeOpenParen.Length > 0)
            {
                // The open paren sits just after the returned text, so the expression lookup
                // begins at openParenIndex - 1.
                int openParenIndex = StringExtensions.IndexOf(expr, beforeOpenParen, startWithoutLeadingWhitespace) + beforeOpenParen.Length;
                string parenExpression = ExpressionHelper.GetParenthesesExpressionBetween(expr, openParenIndex - 1, SquareBraceMatch.None).Trim();
                int origParenExprLength = parenExpression.Length;
                if (origParenExprLength == 0)
                {
                    return;
                }

                // The converted text is placed where the trimmed expression is first found from
                // openParenIndex; start is not moved in this branch.
                int parenExprIndex = StringExtensions.IndexOf(expr, parenExpression, openParenIndex);
                if (ConvertAssignmentToVB(ref parenExpression, squareBrace))
                {
                    expr = StringFunctions.ReplaceAtIndex(expr, parenExprIndex, origParenExprLength, parenExpression);
                }
                return;
            }
        }

        if (start > 0)
        {
            if (startWithoutLeadingWhitespace < expr.Length)
            {
                // A '.' at startWithoutLeadingWhitespace stops the backward search.
                if (StringFunctions.GetCharAt(expr, startWithoutLeadingWhitespace) == '.')
                {
                    return;
                }
            }

            string afterOpenParen = ExpressionHelper.getStringAfterOpenParen(expr, start);
            if (afterOpenParen.Length > 0)
            {
                // Searches back from start - 1 for the text before the position.
                int openParenIndex = StringExtensions.LastIndexOf(expr, afterOpenParen, start - 1);
                string parenExpression = ExpressionHelper.getStringUpToCloseParen(expr, openParenIndex, SquareBraceMatch.None).Trim();
                int origParenExprLength = parenExpression.Length;
                if (origParenExprLength == 0)
                {
                    return;
                }
                int parenExprIndex = StringExtensions.LastIndexOf(expr, parenExpression, openParenIndex);
                // This backward case always converts with squareBrace true.
                if (ConvertAssignmentToVB(ref parenExpression, true))
                {
                    expr = StringFunctions.ReplaceAtIndex(expr, parenExprIndex, origParenExprLength, parenExpression);
                    // Both positions shift by the change in length: "*p" turning into "p" moves
                    // each back by one.
                    start += parenExpression.Length - origParenExprLength;
                    startWithoutLeadingWhitespace += parenExpression.Length - origParenExprLength;
                }
            }
        }
    }
}
