internal static partial class LibraryFunctions
{
    /// <summary>
    /// Rewrites a member access named type at index into a call to GetType, forwarding the literal
    /// 0 as the last argument to MemberReplacer.ReplaceMethodCall. The index parameter is taken by
    /// ref so it matches the other member converters, but it is passed on by value here.
    /// </summary>
    public static void ConvertTypeMember(ref string code, ref int index)
    {
        MemberReplacer.ReplaceMethodCall(ref code, index, "type", "GetType", 0);
    }

    /// <summary>
    /// Handles two member names at the same index, trying them in order: hash_code first, then
    /// name(). The second rewrite is attempted only when the first one reports that nothing was
    /// replaced.
    /// </summary>
    public static void ConvertHashCodeAndNameMembers(ref string code, ref int index)
    {
        // When MemberReplacer.ReplaceMethodCall returns true, the text at index has already
        // changed, so returning here keeps the name() check from running against the edited text.
        if (MemberReplacer.ReplaceMethodCall(ref code, index, "hash_code", "GetHashCode", 0))
            return;

        // The pattern includes the empty parentheses, so a call written as name() is turned into a
        // bare property access, Name, with no parentheses left.
        MemberReplacer.ReplaceMember(ref code, index, "name()", "Name");
    }

    /// <summary>
    /// Works on the whole text in passes, one after another: time(NULL), any_cast calls, polar,
    /// exit, the ato* conversions, delay, and the random-number functions. Every pass reassigns
    /// code, so each later pass sees the output of the earlier ones. If cancellation is requested
    /// while the any_cast loop is running, the method returns early and leaves the caller's string
    /// partly converted.
    /// </summary>
    public static void ConvertGeneralFunctions(ref string code)
    {
        // The whole call text time(NULL) is matched and replaced with a .NET expression for the
        // current Unix time in seconds.
        code = TextHelper.ReplaceWord(code, "time(NULL)", "System.DateTimeOffset.Now.ToUnixTimeSeconds()", true, true);

        // When the _g613 check passes for "any_cast", an unqualified any_cast is first prefixed
        // with std::. After that, the loop below only has to look for the qualified spelling.
        if (_g613.Copyright_LorriVik_g701("any_cast"))
            code = TextHelper.ReplaceWord(code, "any_cast", "std::any_cast", true, true);

        // position starts at -1 so that the first search begins at offset 0. Each later search
        // begins one character after the last match.
        int position = -1;

        // Looks for the VB spelling std::any_cast(Of or the C# spelling std::any_cast<, depending
        // on App.IsVB. The loop stops when IndexOfToken returns -1. For example, in C# the text
        // std::any_cast<int>(v) becomes "(int)" followed by the text taken from the call's
        // parentheses.
        while ((App.IsVB && (position = TextHelper.IndexOfToken(code, "std::any_cast(Of ", position + 1, true)) > -1) || (!App.IsVB && (position = TextHelper.IndexOfToken(code, "std::any_cast<", position + 1, true)) > -1))
        {
            if (App.CancelRequested)
                return;

            int typeNamePositionStart, positionBracket;
            
            // In VB the type list opens with the first '(' after the match and ends at its
            // matching ')'. In C# it sits between the '<' and its matching '>'.
            if (App.IsVB)
            {
                typeNamePositionStart = code.IndexOf('(', position);
                positionBracket = Brackets.FindClosingParen(code, typeNamePositionStart);
            }
            else
            {
                typeNamePositionStart = code.IndexOf('<', position);
                positionBracket = Brackets.FindClosingAngleBracket(code, typeNamePositionStart);
            }

            // The rewrite happens only when the closing bracket was found and the next
            // non-whitespace character is '('. A bare type mention with no call after it is
            // skipped.
            if (positionBracket > -1 && TextHelper.NextNonWhitespaceChar(code, positionBracket + 1) == '(')
            {
                // The substring runs from the opening bracket through the closing one, for example
                // "<int>" or "(Of Integer)". The type used in the cast is whatever
                // TemplateResolver.GetLastArgument returns for that text.
                string typeName = TemplateResolver.GetLastArgument(code.Substring(typeNamePositionStart, 1 + positionBracket - typeNamePositionStart));

                if (typeName.Length > 0)
                {
                    // The argument list starts at the first '(' after the closing type bracket.
                    // The check above has already confirmed that this '(' is the next
                    // non-whitespace character.
                    int openParenPosition = code.IndexOf('(', positionBracket + 1);
                    int parenEndPosition = Brackets.FindClosingParen(code, openParenPosition);

                    if (parenEndPosition > -1)
                    {
                        string castArg = Brackets.GetParenthesizedText(code, openParenPosition, parenEndPosition);

                        // The replaced length, 1 + parenEndPosition - position, covers everything
                        // from the s of std:: through the call's closing paren. For example, if
                        // position is 10 and the paren closes at 30, 21 characters are replaced.
                        // An empty argument leaves the text as it was.
                        if (castArg.Length > 0)
                            code = StringHelper.Splice(code, position, 1 + parenEndPosition - position, "(" + typeName + ")" + castArg);
                    }
                }
            }
        }

        // This flag is read once and reused by every pass below. When it is false, only the
        // std::-qualified spellings of polar, exit and the ato* functions are converted, and any
        // bare spellings are left alone.
        bool translateUnqualified = _g613.Copyright_LorriVik_g701("");

        // Each block below runs only when _g607._g608 returns false for that name, "std" and the
        // given argument count. The same count is then passed to
        // MemberReplacer.ReplaceFunctionCall.
        if (!_g607._g608("polar", "std", 2))
        {
            if (translateUnqualified)
                MemberReplacer.ReplaceFunctionCall(ref code, "polar", "System.Numerics.Complex.FromPolarCoordinates", 2);

            MemberReplacer.ReplaceFunctionCall(ref code, "std::polar", "System.Numerics.Complex.FromPolarCoordinates", 2);
        }

        if (!_g607._g608("exit", "std", 1))
        {
            if (translateUnqualified)
            {
                // These literal substitutions must run before exit is renamed below, because they
                // match on the original exit( text. The 1 and 0 values stand in for the
                // EXIT_FAILURE and EXIT_SUCCESS macros.
                code = TextHelper.ReplaceWord(code, "exit(EXIT_FAILURE", "exit(1", true, true);
                code = TextHelper.ReplaceWord(code, "exit(EXIT_SUCCESS", "exit(0", true, true);
            }

            code = TextHelper.ReplaceWord(code, "std::exit(EXIT_FAILURE", "std::exit(1", true, true);
            code = TextHelper.ReplaceWord(code, "std::exit(EXIT_SUCCESS", "std::exit(0", true, true);

            // Bare and qualified spellings are both sent to Environment.Exit with one argument. By
            // this point the argument has already been turned into 0 or 1 wherever one of the two
            // macros was written.
            if (translateUnqualified)
                MemberReplacer.ReplaceFunctionCall(ref code, "exit", "Environment.Exit", 1);

            MemberReplacer.ReplaceFunctionCall(ref code, "std::exit", "Environment.Exit", 1);
        }

        if (!_g607._g608("atof", "std", 1))
        {
            if (translateUnqualified)
                MemberReplacer.ReplaceFunctionCall(ref code, "atof", "System.Convert.ToDouble", 1);

            MemberReplacer.ReplaceFunctionCall(ref code, "std::atof", "System.Convert.ToDouble", 1);
        }

        if (!_g607._g608("atoi", "std", 1))
        {
            if (translateUnqualified)
                MemberReplacer.ReplaceFunctionCall(ref code, "atoi", "System.Convert.ToInt32", 1);

            MemberReplacer.ReplaceFunctionCall(ref code, "std::atoi", "System.Convert.ToInt32", 1);
        }

        // atol is given the same Int32 target as atoi, while atoll goes to Int64 in the next
        // block.
        if (!_g607._g608("atol", "std", 1))
        {
            if (translateUnqualified)
                MemberReplacer.ReplaceFunctionCall(ref code, "atol", "System.Convert.ToInt32", 1);

            MemberReplacer.ReplaceFunctionCall(ref code, "std::atol", "System.Convert.ToInt32", 1);
        }

        if (!_g607._g608("atoll", "std", 1))
        {
            if (translateUnqualified)
                MemberReplacer.ReplaceFunctionCall(ref code, "atoll", "System.Convert.ToInt64", 1);

            MemberReplacer.ReplaceFunctionCall(ref code, "std::atoll", "System.Convert.ToInt64", 1);
        }

        // delay is checked with the two-argument form of _g607._g608, with no namespace. Only the
        // unqualified spelling is converted, into a Thread.Sleep call with the same single
        // argument.
        if (!_g607._g608("delay", 1))
            MemberReplacer.ReplaceFunctionCall(ref code, "delay", "System.Threading.Thread.Sleep", 1);
        
		// All four random-number rewrites below use this helper class name as the prefix, for
		// either .NextNumber or .Seed.
		string randomName = HelperClasses.RandomNumberClassName;

        if (!_g607._g608("rand", "std", 0))
        {
            // When translateUnqualified is set, bare rand is turned into std::rand first. After
            // that, the single qualified rewrite below handles both spellings.
            if (translateUnqualified)
                code = TextHelper.ReplaceWord(code, "rand", "std::rand", true, true);

            // The helper class is marked as used only if at least one std::rand( call is actually
            // present. If none is found, the registry is left unchanged.
            if (TextHelper.IndexOfToken(code, "std::rand(", 0, true) > -1)
        {
                MemberReplacer.ReplaceFunctionCall(ref code, "std::rand", randomName + ".NextNumber", 0);
                HelperClassRegistry.MarkUsed(HelperClassType.RandomNumbersHelper);
            }
        }

        // srand follows the same steps as rand: qualify it, rewrite it to the helper's Seed method
        // with one argument, then mark the helper as used.
        if (!_g607._g608("srand", "std", 1))
        {
            if (translateUnqualified)
                code = TextHelper.ReplaceWord(code, "srand", "std::srand", true, true);

            // Unlike the rand block, this test is a StartsWithToken check at offset 0, rather than
            // a search through the whole text.
            if (TextHelper.StartsWithToken(code, 0, "std::srand(", true, true, true))
            {
                MemberReplacer.ReplaceFunctionCall(ref code, "std::srand", randomName + ".Seed", 1);
                HelperClassRegistry.MarkUsed(HelperClassType.RandomNumbersHelper);
            }
        }

        // The one-argument random( call maps to NextNumber with that argument. The zero-argument
        // std::rand above maps to NextNumber with no arguments.
        if (!_g607._g608("random", 1) && TextHelper.IndexOfToken(code, "random(", 0, true) > -1)
        {
            MemberReplacer.ReplaceFunctionCall(ref code, "random", randomName + ".NextNumber", 1);
            HelperClassRegistry.MarkUsed(HelperClassType.RandomNumbersHelper);
        }

        // randomize( is detected with the same offset-0 StartsWithToken test that srand uses. It
        // is rewritten to the parameterless Seed call.
        if (!_g607._g608("randomize", 0) && TextHelper.StartsWithToken(code, 0, "randomize(", true, true, true))
        {
            MemberReplacer.ReplaceFunctionCall(ref code, "randomize", randomName + ".Seed", 0);
            HelperClassRegistry.MarkUsed(HelperClassType.RandomNumbersHelper);
        }
    }

    /// <summary>
    /// Replaces C limit macros with the matching .NET type constants. C# keyword types are used for
    /// C#, and VB type names for VB. If the target is neither language, nothing changes.
    /// </summary>
    public static void ConvertLimitMacros(ref string code)
    {
        // In both branches, LONG and ULONG limits map to the 32-bit int and uint types, and the
        // LLONG and INT64 limits map to 64-bit long. The *_TRUE_MIN macros map to Epsilon, which
        // is the smallest positive value of the type.
        if (App.IsCSharp)
        {
            code = TextHelper.ReplaceWord(code, "FLT_TRUE_MIN", "float.Epsilon", true, true);
            code = TextHelper.ReplaceWord(code, "DBL_TRUE_MIN", "double.Epsilon", true, true);
            code = TextHelper.ReplaceWord(code, "DBL_MAX", "double.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "FLT_MAX", "float.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "SHRT_MAX", "short.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "INT16_MAX", "short.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "USHRT_MAX", "ushort.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "UINT16_MAX", "ushort.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "INT_MAX", "int.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "LONG_MAX", "int.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "INT32_MAX", "int.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "UINT_MAX", "uint.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "ULONG_MAX", "uint.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "UINT32_MAX", "uint.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "LLONG_MAX", "long.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "INT64_MAX", "long.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "ULLONG_MAX", "ulong.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "UINT64_MAX", "ulong.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "SHRT_MIN", "short.MinValue", true, true);
            code = TextHelper.ReplaceWord(code, "INT16_MIN", "short.MinValue", true, true);
            code = TextHelper.ReplaceWord(code, "INT_MIN", "int.MinValue", true, true);
            code = TextHelper.ReplaceWord(code, "LONG_MIN", "int.MinValue", true, true);
            code = TextHelper.ReplaceWord(code, "INT32_MIN", "int.MinValue", true, true);
            code = TextHelper.ReplaceWord(code, "LLONG_MIN", "long.MinValue", true, true);
            code = TextHelper.ReplaceWord(code, "INT64_MIN", "long.MinValue", true, true);
        }
        else if (App.IsVB)
        {
            // This VB table mirrors the C# one entry for entry. The only difference is the VB type
            // names: Single, Short, Integer, UInteger, Long and ULong.
            code = TextHelper.ReplaceWord(code, "FLT_TRUE_MIN", "Single.Epsilon", true, true);
            code = TextHelper.ReplaceWord(code, "DBL_TRUE_MIN", "Double.Epsilon", true, true);
            code = TextHelper.ReplaceWord(code, "DBL_MAX", "Double.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "FLT_MAX", "Single.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "SHRT_MAX", "Short.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "INT16_MAX", "Short.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "USHRT_MAX", "UShort.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "UINT16_MAX", "UShort.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "INT_MAX", "Integer.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "LONG_MAX", "Integer.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "INT32_MAX", "Integer.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "UINT_MAX", "UInteger.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "ULONG_MAX", "UInteger.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "UINT32_MAX", "UInteger.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "LLONG_MAX", "Long.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "INT64_MAX", "Long.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "ULLONG_MAX", "ULong.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "UINT64_MAX", "ULong.MaxValue", true, true);
            code = TextHelper.ReplaceWord(code, "SHRT_MIN", "Short.MinValue", true, true);
            code = TextHelper.ReplaceWord(code, "INT16_MIN", "Short.MinValue", true, true);
            code = TextHelper.ReplaceWord(code, "INT_MIN", "Integer.MinValue", true, true);
            code = TextHelper.ReplaceWord(code, "LONG_MIN", "Integer.MinValue", true, true);
            code = TextHelper.ReplaceWord(code, "INT32_MIN", "Integer.MinValue", true, true);
            code = TextHelper.ReplaceWord(code, "LLONG_MIN", "Long.MinValue", true, true);
            code = TextHelper.ReplaceWord(code, "INT64_MIN", "Long.MinValue", true, true);
        }
    }

    /// <summary>
    /// Rewrites C math constants and &lt;cmath&gt; calls into System.Math and System.MathF. Most
    /// functions go through a plain rename by MemberReplacer.ReplaceFunctionCall. isfinite, round,
    /// lround and llround are rebuilt by hand in scanning loops, because their output needs extra
    /// arguments or casts. If cancellation is requested inside one of those loops, the method
    /// returns with the text partly converted.
    /// </summary>
    public static void ConvertMathFunctions(ref string code)
    {
        // Here the flag only controls the numbers::e and numbers::pi spellings without std::. The
        // function blocks below always convert both the bare and the std:: spellings.
        bool translateUnqualified = _g613.Copyright_LorriVik_g701("");

        // The longer std::numbers:: spellings are replaced before the bare numbers:: ones.
        code = TextHelper.ReplaceWord(code, "std::numbers::e", "System.Math.E", true, true);
        code = TextHelper.ReplaceWord(code, "std::numbers::pi", "System.Math.PI", true, true);

        if (translateUnqualified)
        {
            code = TextHelper.ReplaceWord(code, "numbers::e", "System.Math.E", true, true);
            code = TextHelper.ReplaceWord(code, "numbers::pi", "System.Math.PI", true, true);
        }

        // The IndexOfToken test only skips the ReplaceWord call when M_E is not present. The
        // replacement itself would produce the same text either way.
        if (TextHelper.IndexOfToken(code, "M_E", 0, true) > -1)
            code = TextHelper.ReplaceWord(code, "M_E", "System.Math.E", true, true);

        if (TextHelper.IndexOfToken(code, "M_PI", 0, true) > -1)
            code = TextHelper.ReplaceWord(code, "M_PI", "System.Math.PI", true, true);

        // NAN is replaced only for C# or VB, using the keyword form double.NaN for C# and the type
        // name Double.NaN for VB.
        if (App.IsCSharp)
            code = TextHelper.ReplaceWord(code, "NAN", "double.NaN", true, true);
        else if (App.IsVB)
            code = TextHelper.ReplaceWord(code, "NAN", "Double.NaN", true, true);

        // Each block runs only when _g607._g608 returns false for that name and argument count. It
        // then renames both the bare call and the std:: call to one .NET method, which is shared
        // through netName.
        if (!_g607._g608("abs", 1))
        {
            string netName = "System.Math.Abs";
            MemberReplacer.ReplaceFunctionCall(ref code, "abs", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::abs", netName, 1);
        }

        if (!_g607._g608("acos", 1))
        {
            string netName = "System.Math.Acos";
            MemberReplacer.ReplaceFunctionCall(ref code, "acos", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::acos", netName, 1);
        }

        if (!_g607._g608("asin", 1))
        {
            string netName = "System.Math.Asin";
            MemberReplacer.ReplaceFunctionCall(ref code, "asin", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::asin", netName, 1);
        }

        if (!_g607._g608("atan", 1))
        {
            string netName = "System.Math.Atan";
            MemberReplacer.ReplaceFunctionCall(ref code, "atan", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::atan", netName, 1);
        }

        if (!_g607._g608("atan2", 2))
        {
            string netName = "System.Math.Atan2";
            MemberReplacer.ReplaceFunctionCall(ref code, "atan2", netName, 2);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::atan2", netName, 2);
        }

        if (!_g607._g608("ceil", 1))
        {
            string netName = "System.Math.Ceiling";
            MemberReplacer.ReplaceFunctionCall(ref code, "ceil", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::ceil", netName, 1);
        }

        if (!_g607._g608("cos", 1))
        {
            string netName = "System.Math.Cos";
            MemberReplacer.ReplaceFunctionCall(ref code, "cos", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::cos", netName, 1);
        }

        if (!_g607._g608("cosh", 1))
        {
            string netName = "System.Math.Cosh";
            MemberReplacer.ReplaceFunctionCall(ref code, "cosh", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::cosh", netName, 1);
        }

        if (!_g607._g608("exp", 1))
        {
            string netName = "System.Math.Exp";
            MemberReplacer.ReplaceFunctionCall(ref code, "exp", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::exp", netName, 1);
        }

        // fabs, like labs further down, is sent to the same System.Math.Abs target as abs.
        if (!_g607._g608("fabs", 1))
        {
            string netName = "System.Math.Abs";
            MemberReplacer.ReplaceFunctionCall(ref code, "fabs", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::fabs", netName, 1);
        }

        if (!_g607._g608("floor", 1))
        {
            string netName = "System.Math.Floor";
            MemberReplacer.ReplaceFunctionCall(ref code, "floor", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::floor", netName, 1);
        }

        // isfinite is built out of two checks instead of being renamed. std:: is stripped first,
        // so the loop only has to search for the bare isfinite( spelling.
        if (!_g607._g608("isfinite", 1))
        {
			code = TextHelper.ReplaceWord(code, "std::isfinite", "isfinite", true, true);

            int position = -1;

            // Each search starts one character past the previous match. The rewritten text no
            // longer contains isfinite(, so a converted call is never picked up a second time.
            while ((position = TextHelper.IndexOfToken(code, "isfinite(", position + 1, true)) > -1)
            {
                if (App.CancelRequested)
                    return;

                int firstParenPosition = code.IndexOf('(', position);
                int parenEndPosition = Brackets.FindClosingParen(code, firstParenPosition);

                if (parenEndPosition > -1)
                {
                    string argument = Brackets.GetParenthesizedText(code, firstParenPosition, parenEndPosition);

                    // The rewrite happens only when the argument is non-empty and has no top-level
                    // comma. For example, isfinite(x) becomes (! Double.IsInfinity(x) && !
                    // Double.IsNaN(x)). The argument text appears twice in the result.
                    if (argument.Length > 0 && TextHelper.SplitTopLevel(argument, ',', false).Length == 1)
                        code = StringHelper.Splice(code, position, 1 + parenEndPosition - position, "(! Double.IsInfinity(" + argument + ") && ! Double.IsNaN(" + argument + "))");
                }
            }
        }

        // isinf and isnan map directly to the matching System.Double predicates, each with one
        // argument.
        if (!_g607._g608("isinf", 1))
        {
            string netName = "System.Double.IsInfinity";
            MemberReplacer.ReplaceFunctionCall(ref code, "isinf", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::isinf", netName, 1);
        }

        if (!_g607._g608("isnan", 1))
        {
            string netName = "System.Double.IsNaN";
            MemberReplacer.ReplaceFunctionCall(ref code, "isnan", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::isnan", netName, 1);
        }

        if (!_g607._g608("labs", 1))
        {
            string netName = "System.Math.Abs";
            MemberReplacer.ReplaceFunctionCall(ref code, "labs", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::labs", netName, 1);
        }

        if (!_g607._g608("log", 1))
        {
            string netName = "System.Math.Log";
            MemberReplacer.ReplaceFunctionCall(ref code, "log", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::log", netName, 1);
        }

        if (!_g607._g608("log10", 1))
        {
            string netName = "System.Math.Log10";
            MemberReplacer.ReplaceFunctionCall(ref code, "log10", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::log10", netName, 1);
        }

        // __max and __min have no std:: form. Each is renamed on its own, before the plain max and
        // min blocks run.
        if (!_g607._g608("__max", 2))
        {
            string netName = "System.Math.Max";
            MemberReplacer.ReplaceFunctionCall(ref code, "__max", netName, 2);
        }

        if (!_g607._g608("max", 2))
        {
            string netName = "System.Math.Max";
            MemberReplacer.ReplaceFunctionCall(ref code, "max", netName, 2);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::max", netName, 2);
        }

        if (!_g607._g608("__min", 2))
        {
            string netName = "System.Math.Min";
            MemberReplacer.ReplaceFunctionCall(ref code, "__min", netName, 2);
        }

        if (!_g607._g608("min", 2))
        {
            string netName = "System.Math.Min";
            MemberReplacer.ReplaceFunctionCall(ref code, "min", netName, 2);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::min", netName, 2);
        }

        if (!_g607._g608("pow", 2))
        {
            string netName = "System.Math.Pow";
            MemberReplacer.ReplaceFunctionCall(ref code, "pow", netName, 2);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::pow", netName, 2);
        }

        if (!_g607._g608("remainder", 2))
        {
            string netName = "System.Math.IEEERemainder";
            MemberReplacer.ReplaceFunctionCall(ref code, "remainder", netName, 2);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::remainder", netName, 2);
        }

        // round is rebuilt instead of renamed, so that a MidpointRounding.AwayFromZero argument
        // can be added. std:: is stripped first, so only the bare round( spelling has to be found.
        if (!_g607._g608("round", 1))
        {
			code = TextHelper.ReplaceWord(code, "std::round", "round", true, true);

            int position = -1;

            while ((position = TextHelper.IndexOfToken(code, "round(", position + 1, true)) > -1)
            {
                if (App.CancelRequested)
                    return;

                // The insertion is done at the closing paren before the name is spliced at
                // position. Because the inserted text comes after position, position still points
                // at the name when the splice runs.
                int firstParenPosition = code.IndexOf('(', position);
                int parenEndPosition = Brackets.FindClosingParen(code, firstParenPosition);

                if (parenEndPosition > -1)
                {
                    // A cast back to float is added only when _g3349._g3433 returns
                    // BuiltInType.Float for the argument text. For any other result, the plain
                    // Math.Round form below is used.
                    if (_g3349._g3433(Brackets.GetParenthesizedText(code, firstParenPosition, parenEndPosition)) == BuiltInType.Float)
                    {
                        // In VB the inserted text ends with an extra ')'. That ')' closes the
                        // CSng( that the splice puts in place of round. For example, round(x)
                        // becomes CSng(System.Math.Round(x,
                        // System.MidpointRounding.AwayFromZero)).
                        if (App.IsVB)
                        {
                            code = code.Insert(parenEndPosition, ", System.MidpointRounding.AwayFromZero)");
                            code = StringHelper.Splice(code, position, "round".Length, "CSng(System.Math.Round");
                        }
                        else
                        {
                            code = code.Insert(parenEndPosition, ", System.MidpointRounding.AwayFromZero");
                            code = StringHelper.Splice(code, position, "round".Length, "(float)System.Math.Round");
                        }
                    }
                    else
                    {
                        // For example, round(x) becomes System.Math.Round(x,
                        // System.MidpointRounding.AwayFromZero). Only the five characters of round
                        // are replaced, so the original '(' is kept.
                        code = code.Insert(parenEndPosition, ", System.MidpointRounding.AwayFromZero");
                        code = StringHelper.Splice(code, position, "round".Length, "System.Math.Round");
                    }
                }
            }
        }

        // lround uses the same insert-then-splice order as round, but it always adds a cast: (int)
        // in C#, or CInt( closed by the extra inserted ')' in VB.
        if (!_g607._g608("lround", 1))
        {
			code = TextHelper.ReplaceWord(code, "std::lround", "lround", true, true);

            int position = -1;

            while ((position = TextHelper.IndexOfToken(code, "lround(", position + 1, true)) > -1)
            {
                if (App.CancelRequested)
                    return;

                int firstParenPosition = code.IndexOf('(', position);
                int parenEndPosition = Brackets.FindClosingParen(code, firstParenPosition);

                if (parenEndPosition > -1)
                {
                    // The VB branch and the C# branch differ only in how the cast is written. Both
                    // insert the AwayFromZero argument just before the original closing paren.
                    if (App.IsVB)
                    {
                        code = code.Insert(parenEndPosition, ", System.MidpointRounding.AwayFromZero)");
                        code = StringHelper.Splice(code, position, "lround".Length, "CInt(System.Math.Round");
                    }
                    else
                    {
                        code = code.Insert(parenEndPosition, ", System.MidpointRounding.AwayFromZero");
                        code = StringHelper.Splice(code, position, "lround".Length, "(int)System.Math.Round");
                    }
                }
            }
        }

        // llround follows the same steps as lround, but the cast is (long) in C# and CLng in VB.
        if (!_g607._g608("llround", 1))
        {
			code = TextHelper.ReplaceWord(code, "std::llround", "llround", true, true);

            int position = -1;

            while ((position = TextHelper.IndexOfToken(code, "llround(", position + 1, true)) > -1)
            {
                if (App.CancelRequested)
                    return;

                int firstParenPosition = code.IndexOf('(', position);
                int parenEndPosition = Brackets.FindClosingParen(code, firstParenPosition);

                if (parenEndPosition > -1)
                {
                    if (App.IsVB)
                    {
                        code = code.Insert(parenEndPosition, ", System.MidpointRounding.AwayFromZero)");
                        code = StringHelper.Splice(code, position, "llround".Length, "CLng(System.Math.Round");
                    }
                    else
                    {
                        code = code.Insert(parenEndPosition, ", System.MidpointRounding.AwayFromZero");
                        code = StringHelper.Splice(code, position, "llround".Length, "(long)System.Math.Round");
                    }
                }
            }
        }

        if (!_g607._g608("sin", 1))
        {
            string netName = "System.Math.Sin";
            MemberReplacer.ReplaceFunctionCall(ref code, "sin", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::sin", netName, 1);
        }

        if (!_g607._g608("sinh", 1))
        {
            string netName = "System.Math.Sinh";
            MemberReplacer.ReplaceFunctionCall(ref code, "sinh", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::sinh", netName, 1);
        }

        if (!_g607._g608("sqrt", 1))
        {
            string netName = "System.Math.Sqrt";
            MemberReplacer.ReplaceFunctionCall(ref code, "sqrt", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::sqrt", netName, 1);
        }

        if (!_g607._g608("tan", 1))
        {
            string netName = "System.Math.Tan";
            MemberReplacer.ReplaceFunctionCall(ref code, "tan", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::tan", netName, 1);
        }

        if (!_g607._g608("tanh", 1))
        {
            string netName = "System.Math.Tanh";
            MemberReplacer.ReplaceFunctionCall(ref code, "tanh", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::tanh", netName, 1);
        }

        if (!_g607._g608("trunc", 1))
        {
            string netName = "System.Math.Truncate";
            MemberReplacer.ReplaceFunctionCall(ref code, "trunc", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::trunc", netName, 1);
        }

        // From this point on, the single-precision f-suffixed functions are sent to System.MathF
        // instead of System.Math. Their argument counts are the same as for the double versions.
        if (!_g607._g608("acosf", 1))
        {
            string netName = "System.MathF.Acos";
            MemberReplacer.ReplaceFunctionCall(ref code, "acosf", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::acosf", netName, 1);
        }

        if (!_g607._g608("asinf", 1))
        {
            string netName = "System.MathF.Asin";
            MemberReplacer.ReplaceFunctionCall(ref code, "asinf", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::asinf", netName, 1);
        }

        if (!_g607._g608("atanf", 1))
        {
            string netName = "System.MathF.Atan";
            MemberReplacer.ReplaceFunctionCall(ref code, "atanf", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::atanf", netName, 1);
        }

        if (!_g607._g608("atan2f", 2))
        {
            string netName = "System.MathF.Atan2";
            MemberReplacer.ReplaceFunctionCall(ref code, "atan2f", netName, 2);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::atan2f", netName, 2);
        }

        if (!_g607._g608("ceilf", 1))
        {
            string netName = "System.MathF.Ceiling";
            MemberReplacer.ReplaceFunctionCall(ref code, "ceilf", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::ceilf", netName, 1);
        }

        if (!_g607._g608("cosf", 1))
        {
            string netName = "System.MathF.Cos";
            MemberReplacer.ReplaceFunctionCall(ref code, "cosf", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::cosf", netName, 1);
        }

        if (!_g607._g608("coshf", 1))
        {
            string netName = "System.MathF.Cosh";
            MemberReplacer.ReplaceFunctionCall(ref code, "coshf", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::coshf", netName, 1);
        }

        if (!_g607._g608("expf", 1))
        {
            string netName = "System.MathF.Exp";
            MemberReplacer.ReplaceFunctionCall(ref code, "expf", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::expf", netName, 1);
        }

        if (!_g607._g608("floorf", 1))
        {
            string netName = "System.MathF.Floor";
            MemberReplacer.ReplaceFunctionCall(ref code, "floorf", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::floorf", netName, 1);
        }

        if (!_g607._g608("logf", 1))
        {
            string netName = "System.MathF.Log";
            MemberReplacer.ReplaceFunctionCall(ref code, "logf", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::logf", netName, 1);
        }

        if (!_g607._g608("log10f", 1))
        {
            string netName = "System.MathF.Log10";
            MemberReplacer.ReplaceFunctionCall(ref code, "log10f", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::log10f", netName, 1);
        }

        if (!_g607._g608("powf", 2))
        {
            string netName = "System.MathF.Pow";
            MemberReplacer.ReplaceFunctionCall(ref code, "powf", netName, 2);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::powf", netName, 2);
        }

        if (!_g607._g608("remainderf", 2))
        {
            string netName = "System.MathF.IEEERemainder";
            MemberReplacer.ReplaceFunctionCall(ref code, "remainderf", netName, 2);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::remainderf", netName, 2);
        }

        if (!_g607._g608("sinf", 1))
        {
            string netName = "System.MathF.Sin";
            MemberReplacer.ReplaceFunctionCall(ref code, "sinf", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::sinf", netName, 1);
        }

        if (!_g607._g608("sinhf", 1))
        {
            string netName = "System.MathF.Sinh";
            MemberReplacer.ReplaceFunctionCall(ref code, "sinhf", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::sinhf", netName, 1);
        }

        if (!_g607._g608("sqrtf", 1))
        {
            string netName = "System.MathF.Sqrt";
            MemberReplacer.ReplaceFunctionCall(ref code, "sqrtf", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::sqrtf", netName, 1);
        }

        if (!_g607._g608("tanf", 1))
        {
            string netName = "System.MathF.Tan";
            MemberReplacer.ReplaceFunctionCall(ref code, "tanf", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::tanf", netName, 1);
        }

        if (!_g607._g608("tanhf", 1))
        {
            string netName = "System.MathF.Tanh";
            MemberReplacer.ReplaceFunctionCall(ref code, "tanhf", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::tanhf", netName, 1);
        }

        if (!_g607._g608("truncf", 1))
        {
            string netName = "System.MathF.Truncate";
            MemberReplacer.ReplaceFunctionCall(ref code, "truncf", netName, 1);
            MemberReplacer.ReplaceFunctionCall(ref code, "std::truncf", netName, 1);
        }
    }
}
