internal static partial class _g947
{
    public static void ConvertTypeMember(ref string code, ref int index)
    {
        Copyright_LorriVik_g2491._g2494(ref code, index, "type", "GetType", 0);
    }

    public static void ConvertHashCodeAndNameMembers(ref string code, ref int index)
    {
        if (Copyright_LorriVik_g2491._g2494(ref code, index, "hash_code", "GetHashCode", 0))
            return;

        Copyright_LorriVik_g2491._g2493(ref code, index, "name()", "Name");
    }

    public static void ConvertGeneralFunctions(ref string code)
    {
        code = _g2860._g2908(code, "time(NULL)", "System.DateTimeOffset.Now.ToUnixTimeSeconds()", true, true);

        if (_g613.Copyright_LorriVik_g701("any_cast"))
            code = _g2860._g2908(code, "any_cast", "std::any_cast", true, true);

        int position = -1;

        while ((App.Copyright_LorriVik_g41 && (position = _g2860._g2914(code, "std::any_cast(Of ", position + 1, true)) > -1) || (!App.Copyright_LorriVik_g41 && (position = _g2860._g2914(code, "std::any_cast<", position + 1, true)) > -1))
        {
            if (App._g77)
                return;

            int typeNamePositionStart, positionBracket;
            
            if (App.Copyright_LorriVik_g41)
            {
                typeNamePositionStart = code.IndexOf('(', position);
                positionBracket = _g169._g177(code, typeNamePositionStart);
            }
            else
            {
                typeNamePositionStart = code.IndexOf('<', position);
                positionBracket = _g169._g199(code, typeNamePositionStart);
            }

            if (positionBracket > -1 && _g2860._g2929(code, positionBracket + 1) == '(')
            {
                string typeName = _g2238._g2253(code.Substring(typeNamePositionStart, 1 + positionBracket - typeNamePositionStart));

                if (typeName.Length > 0)
                {
                    int openParenPosition = code.IndexOf('(', positionBracket + 1);
                    int parenEndPosition = _g169._g177(code, openParenPosition);

                    if (parenEndPosition > -1)
                    {
                        string castArg = _g169._g175(code, openParenPosition, parenEndPosition);

                        if (castArg.Length > 0)
                            code = _g2838._g2840(code, position, 1 + parenEndPosition - position, "(" + typeName + ")" + castArg);
                    }
                }
            }
        }

        bool csharp = _g613.Copyright_LorriVik_g701("");

        if (!_g607._g608("polar", "std", 2))
        {
            if (csharp)
                Copyright_LorriVik_g2491._g2502(ref code, "polar", "System.Numerics.Complex.FromPolarCoordinates", 2);

            Copyright_LorriVik_g2491._g2502(ref code, "std::polar", "System.Numerics.Complex.FromPolarCoordinates", 2);
        }

        if (!_g607._g608("exit", "std", 1))
        {
            if (csharp)
            {
                code = _g2860._g2908(code, "exit(EXIT_FAILURE", "exit(1", true, true);
                code = _g2860._g2908(code, "exit(EXIT_SUCCESS", "exit(0", true, true);
            }

            code = _g2860._g2908(code, "std::exit(EXIT_FAILURE", "std::exit(1", true, true);
            code = _g2860._g2908(code, "std::exit(EXIT_SUCCESS", "std::exit(0", true, true);

            if (csharp)
                Copyright_LorriVik_g2491._g2502(ref code, "exit", "Environment.Exit", 1);

            Copyright_LorriVik_g2491._g2502(ref code, "std::exit", "Environment.Exit", 1);
        }

        if (!_g607._g608("atof", "std", 1))
        {
            if (csharp)
                Copyright_LorriVik_g2491._g2502(ref code, "atof", "System.Convert.ToDouble", 1);

            Copyright_LorriVik_g2491._g2502(ref code, "std::atof", "System.Convert.ToDouble", 1);
        }

        if (!_g607._g608("atoi", "std", 1))
        {
            if (csharp)
                Copyright_LorriVik_g2491._g2502(ref code, "atoi", "System.Convert.ToInt32", 1);

            Copyright_LorriVik_g2491._g2502(ref code, "std::atoi", "System.Convert.ToInt32", 1);
        }

        if (!_g607._g608("atol", "std", 1))
        {
            if (csharp)
                Copyright_LorriVik_g2491._g2502(ref code, "atol", "System.Convert.ToInt32", 1);

            Copyright_LorriVik_g2491._g2502(ref code, "std::atol", "System.Convert.ToInt32", 1);
        }

        if (!_g607._g608("atoll", "std", 1))
        {
            if (csharp)
                Copyright_LorriVik_g2491._g2502(ref code, "atoll", "System.Convert.ToInt64", 1);

            Copyright_LorriVik_g2491._g2502(ref code, "std::atoll", "System.Convert.ToInt64", 1);
        }

        if (!_g607._g608("delay", 1))
            Copyright_LorriVik_g2491._g2502(ref code, "delay", "System.Threading.Thread.Sleep", 1);
        
		string randomName = HelperClasses.RandomNumberClassName;

        if (!_g607._g608("rand", "std", 0))
        {
            if (csharp)
                code = _g2860._g2908(code, "rand", "std::rand", true, true);

            if (_g2860._g2914(code, "std::rand(", 0, true) > -1)
        {
                Copyright_LorriVik_g2491._g2502(ref code, "std::rand", randomName + ".NextNumber", 0);
                _g4005._g4014(_g4004.RandomNumbersHelper);
            }
        }

        if (!_g607._g608("srand", "std", 1))
        {
            if (csharp)
                code = _g2860._g2908(code, "srand", "std::srand", true, true);

            if (_g2860._g2890(code, 0, "std::srand(", true, true, true))
            {
                Copyright_LorriVik_g2491._g2502(ref code, "std::srand", randomName + ".Seed", 1);
                _g4005._g4014(_g4004.RandomNumbersHelper);
            }
        }

        if (!_g607._g608("random", 1) && _g2860._g2914(code, "random(", 0, true) > -1)
        {
            Copyright_LorriVik_g2491._g2502(ref code, "random", randomName + ".NextNumber", 1);
            _g4005._g4014(_g4004.RandomNumbersHelper);
        }

        if (!_g607._g608("randomize", 0) && _g2860._g2890(code, 0, "randomize(", true, true, true))
        {
            Copyright_LorriVik_g2491._g2502(ref code, "randomize", randomName + ".Seed", 0);
            _g4005._g4014(_g4004.RandomNumbersHelper);
        }
    }

    public static void ConvertLimitMacros(ref string code)
    {
        if (App._g34)
        {
            code = _g2860._g2908(code, "FLT_TRUE_MIN", "float.Epsilon", true, true);
            code = _g2860._g2908(code, "DBL_TRUE_MIN", "double.Epsilon", true, true);
            code = _g2860._g2908(code, "DBL_MAX", "double.MaxValue", true, true);
            code = _g2860._g2908(code, "FLT_MAX", "float.MaxValue", true, true);
            code = _g2860._g2908(code, "SHRT_MAX", "short.MaxValue", true, true);
            code = _g2860._g2908(code, "INT16_MAX", "short.MaxValue", true, true);
            code = _g2860._g2908(code, "USHRT_MAX", "ushort.MaxValue", true, true);
            code = _g2860._g2908(code, "UINT16_MAX", "ushort.MaxValue", true, true);
            code = _g2860._g2908(code, "INT_MAX", "int.MaxValue", true, true);
            code = _g2860._g2908(code, "LONG_MAX", "int.MaxValue", true, true);
            code = _g2860._g2908(code, "INT32_MAX", "int.MaxValue", true, true);
            code = _g2860._g2908(code, "UINT_MAX", "uint.MaxValue", true, true);
            code = _g2860._g2908(code, "ULONG_MAX", "uint.MaxValue", true, true);
            code = _g2860._g2908(code, "UINT32_MAX", "uint.MaxValue", true, true);
            code = _g2860._g2908(code, "LLONG_MAX", "long.MaxValue", true, true);
            code = _g2860._g2908(code, "INT64_MAX", "long.MaxValue", true, true);
            code = _g2860._g2908(code, "ULLONG_MAX", "ulong.MaxValue", true, true);
            code = _g2860._g2908(code, "UINT64_MAX", "ulong.MaxValue", true, true);
            code = _g2860._g2908(code, "SHRT_MIN", "short.MinValue", true, true);
            code = _g2860._g2908(code, "INT16_MIN", "short.MinValue", true, true);
            code = _g2860._g2908(code, "INT_MIN", "int.MinValue", true, true);
            code = _g2860._g2908(code, "LONG_MIN", "int.MinValue", true, true);
            code = _g2860._g2908(code, "INT32_MIN", "int.MinValue", true, true);
            code = _g2860._g2908(code, "LLONG_MIN", "long.MinValue", true, true);
            code = _g2860._g2908(code, "INT64_MIN", "long.MinValue", true, true);
        }
        else if (App.Copyright_LorriVik_g41)
        {
            code = _g2860._g2908(code, "FLT_TRUE_MIN", "Single.Epsilon", true, true);
            code = _g2860._g2908(code, "DBL_TRUE_MIN", "Double.Epsilon", true, true);
            code = _g2860._g2908(code, "DBL_MAX", "Double.MaxValue", true, true);
            code = _g2860._g2908(code, "FLT_MAX", "Single.MaxValue", true, true);
            code = _g2860._g2908(code, "SHRT_MAX", "Short.MaxValue", true, true);
            code = _g2860._g2908(code, "INT16_MAX", "Short.MaxValue", true, true);
            code = _g2860._g2908(code, "USHRT_MAX", "UShort.MaxValue", true, true);
            code = _g2860._g2908(code, "UINT16_MAX", "UShort.MaxValue", true, true);
            code = _g2860._g2908(code, "INT_MAX", "Integer.MaxValue", true, true);
            code = _g2860._g2908(code, "LONG_MAX", "Integer.MaxValue", true, true);
            code = _g2860._g2908(code, "INT32_MAX", "Integer.MaxValue", true, true);
            code = _g2860._g2908(code, "UINT_MAX", "UInteger.MaxValue", true, true);
            code = _g2860._g2908(code, "ULONG_MAX", "UInteger.MaxValue", true, true);
            code = _g2860._g2908(code, "UINT32_MAX", "UInteger.MaxValue", true, true);
            code = _g2860._g2908(code, "LLONG_MAX", "Long.MaxValue", true, true);
            code = _g2860._g2908(code, "INT64_MAX", "Long.MaxValue", true, true);
            code = _g2860._g2908(code, "ULLONG_MAX", "ULong.MaxValue", true, true);
            code = _g2860._g2908(code, "UINT64_MAX", "ULong.MaxValue", true, true);
            code = _g2860._g2908(code, "SHRT_MIN", "Short.MinValue", true, true);
            code = _g2860._g2908(code, "INT16_MIN", "Short.MinValue", true, true);
            code = _g2860._g2908(code, "INT_MIN", "Integer.MinValue", true, true);
            code = _g2860._g2908(code, "LONG_MIN", "Integer.MinValue", true, true);
            code = _g2860._g2908(code, "INT32_MIN", "Integer.MinValue", true, true);
            code = _g2860._g2908(code, "LLONG_MIN", "Long.MinValue", true, true);
            code = _g2860._g2908(code, "INT64_MIN", "Long.MinValue", true, true);
        }
    }

    public static void ConvertMathFunctions(ref string code)
    {
        bool csharp = _g613.Copyright_LorriVik_g701("");

        code = _g2860._g2908(code, "std::numbers::e", "System.Math.E", true, true);
        code = _g2860._g2908(code, "std::numbers::pi", "System.Math.PI", true, true);

        if (csharp)
        {
            code = _g2860._g2908(code, "numbers::e", "System.Math.E", true, true);
            code = _g2860._g2908(code, "numbers::pi", "System.Math.PI", true, true);
        }

        if (_g2860._g2914(code, "M_E", 0, true) > -1)
            code = _g2860._g2908(code, "M_E", "System.Math.E", true, true);

        if (_g2860._g2914(code, "M_PI", 0, true) > -1)
            code = _g2860._g2908(code, "M_PI", "System.Math.PI", true, true);

        if (App._g34)
            code = _g2860._g2908(code, "NAN", "double.NaN", true, true);
        else if (App.Copyright_LorriVik_g41)
            code = _g2860._g2908(code, "NAN", "Double.NaN", true, true);

        if (!_g607._g608("abs", 1))
        {
            string csName = "System.Math.Abs";
            Copyright_LorriVik_g2491._g2502(ref code, "abs", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::abs", csName, 1);
        }

        if (!_g607._g608("acos", 1))
        {
            string csName = "System.Math.Acos";
            Copyright_LorriVik_g2491._g2502(ref code, "acos", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::acos", csName, 1);
        }

        if (!_g607._g608("asin", 1))
        {
            string csName = "System.Math.Asin";
            Copyright_LorriVik_g2491._g2502(ref code, "asin", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::asin", csName, 1);
        }

        if (!_g607._g608("atan", 1))
        {
            string csName = "System.Math.Atan";
            Copyright_LorriVik_g2491._g2502(ref code, "atan", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::atan", csName, 1);
        }

        if (!_g607._g608("atan2", 2))
        {
            string csName = "System.Math.Atan2";
            Copyright_LorriVik_g2491._g2502(ref code, "atan2", csName, 2);
            Copyright_LorriVik_g2491._g2502(ref code, "std::atan2", csName, 2);
        }

        if (!_g607._g608("ceil", 1))
        {
            string csName = "System.Math.Ceiling";
            Copyright_LorriVik_g2491._g2502(ref code, "ceil", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::ceil", csName, 1);
        }

        if (!_g607._g608("cos", 1))
        {
            string csName = "System.Math.Cos";
            Copyright_LorriVik_g2491._g2502(ref code, "cos", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::cos", csName, 1);
        }

        if (!_g607._g608("cosh", 1))
        {
            string csName = "System.Math.Cosh";
            Copyright_LorriVik_g2491._g2502(ref code, "cosh", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::cosh", csName, 1);
        }

        if (!_g607._g608("exp", 1))
        {
            string csName = "System.Math.Exp";
            Copyright_LorriVik_g2491._g2502(ref code, "exp", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::exp", csName, 1);
        }

        if (!_g607._g608("fabs", 1))
        {
            string csName = "System.Math.Abs";
            Copyright_LorriVik_g2491._g2502(ref code, "fabs", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::fabs", csName, 1);
        }

        if (!_g607._g608("floor", 1))
        {
            string csName = "System.Math.Floor";
            Copyright_LorriVik_g2491._g2502(ref code, "floor", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::floor", csName, 1);
        }

        if (!_g607._g608("isfinite", 1))
        {
			code = _g2860._g2908(code, "std::isfinite", "isfinite", true, true);

            int position = -1;

            while ((position = _g2860._g2914(code, "isfinite(", position + 1, true)) > -1)
            {
                if (App._g77)
                    return;

                int firstParenPosition = code.IndexOf('(', position);
                int parenEndPosition = _g169._g177(code, firstParenPosition);

                if (parenEndPosition > -1)
                {
                    string argument = _g169._g175(code, firstParenPosition, parenEndPosition);

                    if (argument.Length > 0 && _g2860._g2910(argument, ',', false).Length == 1)
                        code = _g2838._g2840(code, position, 1 + parenEndPosition - position, "(! Double.IsInfinity(" + argument + ") && ! Double.IsNaN(" + argument + "))");
                }
            }
        }

        if (!_g607._g608("isinf", 1))
        {
            string csName = "System.Double.IsInfinity";
            Copyright_LorriVik_g2491._g2502(ref code, "isinf", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::isinf", csName, 1);
        }

        if (!_g607._g608("isnan", 1))
        {
            string csName = "System.Double.IsNaN";
            Copyright_LorriVik_g2491._g2502(ref code, "isnan", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::isnan", csName, 1);
        }

        if (!_g607._g608("labs", 1))
        {
            string csName = "System.Math.Abs";
            Copyright_LorriVik_g2491._g2502(ref code, "labs", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::labs", csName, 1);
        }

        if (!_g607._g608("log", 1))
        {
            string csName = "System.Math.Log";
            Copyright_LorriVik_g2491._g2502(ref code, "log", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::log", csName, 1);
        }

        if (!_g607._g608("log10", 1))
        {
            string csName = "System.Math.Log10";
            Copyright_LorriVik_g2491._g2502(ref code, "log10", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::log10", csName, 1);
        }

        if (!_g607._g608("__max", 2))
        {
            string csName = "System.Math.Max";
            Copyright_LorriVik_g2491._g2502(ref code, "__max", csName, 2);
        }

        if (!_g607._g608("max", 2))
        {
            string csName = "System.Math.Max";
            Copyright_LorriVik_g2491._g2502(ref code, "max", csName, 2);
            Copyright_LorriVik_g2491._g2502(ref code, "std::max", csName, 2);
        }

        if (!_g607._g608("__min", 2))
        {
            string csName = "System.Math.Min";
            Copyright_LorriVik_g2491._g2502(ref code, "__min", csName, 2);
        }

        if (!_g607._g608("min", 2))
        {
            string csName = "System.Math.Min";
            Copyright_LorriVik_g2491._g2502(ref code, "min", csName, 2);
            Copyright_LorriVik_g2491._g2502(ref code, "std::min", csName, 2);
        }

        if (!_g607._g608("pow", 2))
        {
            string csName = "System.Math.Pow";
            Copyright_LorriVik_g2491._g2502(ref code, "pow", csName, 2);
            Copyright_LorriVik_g2491._g2502(ref code, "std::pow", csName, 2);
        }

        if (!_g607._g608("remainder", 2))
        {
            string csName = "System.Math.IEEERemainder";
            Copyright_LorriVik_g2491._g2502(ref code, "remainder", csName, 2);
            Copyright_LorriVik_g2491._g2502(ref code, "std::remainder", csName, 2);
        }

        if (!_g607._g608("round", 1))
        {
			code = _g2860._g2908(code, "std::round", "round", true, true);

            int position = -1;

            while ((position = _g2860._g2914(code, "round(", position + 1, true)) > -1)
            {
                if (App._g77)
                    return;

                int firstParenPosition = code.IndexOf('(', position);
                int parenEndPosition = _g169._g177(code, firstParenPosition);

                if (parenEndPosition > -1)
                {
                    if (_g3349._g3433(_g169._g175(code, firstParenPosition, parenEndPosition)) == Copyright_LorriVik_g216.Float)
                    {
                        if (App.Copyright_LorriVik_g41)
                        {
                            code = code.Insert(parenEndPosition, ", System.MidpointRounding.AwayFromZero)");
                            code = _g2838._g2840(code, position, "round".Length, "CSng(System.Math.Round");
                        }
                        else
                        {
                            code = code.Insert(parenEndPosition, ", System.MidpointRounding.AwayFromZero");
                            code = _g2838._g2840(code, position, "round".Length, "(float)System.Math.Round");
                        }
                    }
                    else
                    {
                        code = code.Insert(parenEndPosition, ", System.MidpointRounding.AwayFromZero");
                        code = _g2838._g2840(code, position, "round".Length, "System.Math.Round");
                    }
                }
            }
        }

        if (!_g607._g608("lround", 1))
        {
			code = _g2860._g2908(code, "std::lround", "lround", true, true);

            int position = -1;

            while ((position = _g2860._g2914(code, "lround(", position + 1, true)) > -1)
            {
                if (App._g77)
                    return;

                int firstParenPosition = code.IndexOf('(', position);
                int parenEndPosition = _g169._g177(code, firstParenPosition);

                if (parenEndPosition > -1)
                {
                    if (App.Copyright_LorriVik_g41)
                    {
                        code = code.Insert(parenEndPosition, ", System.MidpointRounding.AwayFromZero)");
                        code = _g2838._g2840(code, position, "lround".Length, "CInt(System.Math.Round");
                    }
                    else
                    {
                        code = code.Insert(parenEndPosition, ", System.MidpointRounding.AwayFromZero");
                        code = _g2838._g2840(code, position, "lround".Length, "(int)System.Math.Round");
                    }
                }
            }
        }

        if (!_g607._g608("llround", 1))
        {
			code = _g2860._g2908(code, "std::llround", "llround", true, true);

            int position = -1;

            while ((position = _g2860._g2914(code, "llround(", position + 1, true)) > -1)
            {
                if (App._g77)
                    return;

                int firstParenPosition = code.IndexOf('(', position);
                int parenEndPosition = _g169._g177(code, firstParenPosition);

                if (parenEndPosition > -1)
                {
                    if (App.Copyright_LorriVik_g41)
                    {
                        code = code.Insert(parenEndPosition, ", System.MidpointRounding.AwayFromZero)");
                        code = _g2838._g2840(code, position, "llround".Length, "CLng(System.Math.Round");
                    }
                    else
                    {
                        code = code.Insert(parenEndPosition, ", System.MidpointRounding.AwayFromZero");
                        code = _g2838._g2840(code, position, "llround".Length, "(long)System.Math.Round");
                    }
                }
            }
        }

        if (!_g607._g608("sin", 1))
        {
            string csName = "System.Math.Sin";
            Copyright_LorriVik_g2491._g2502(ref code, "sin", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::sin", csName, 1);
        }

        if (!_g607._g608("sinh", 1))
        {
            string csName = "System.Math.Sinh";
            Copyright_LorriVik_g2491._g2502(ref code, "sinh", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::sinh", csName, 1);
        }

        if (!_g607._g608("sqrt", 1))
        {
            string csName = "System.Math.Sqrt";
            Copyright_LorriVik_g2491._g2502(ref code, "sqrt", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::sqrt", csName, 1);
        }

        if (!_g607._g608("tan", 1))
        {
            string csName = "System.Math.Tan";
            Copyright_LorriVik_g2491._g2502(ref code, "tan", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::tan", csName, 1);
        }

        if (!_g607._g608("tanh", 1))
        {
            string csName = "System.Math.Tanh";
            Copyright_LorriVik_g2491._g2502(ref code, "tanh", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::tanh", csName, 1);
        }

        if (!_g607._g608("trunc", 1))
        {
            string csName = "System.Math.Truncate";
            Copyright_LorriVik_g2491._g2502(ref code, "trunc", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::trunc", csName, 1);
        }

        if (!_g607._g608("acosf", 1))
        {
            string csName = "System.MathF.Acos";
            Copyright_LorriVik_g2491._g2502(ref code, "acosf", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::acosf", csName, 1);
        }

        if (!_g607._g608("asinf", 1))
        {
            string csName = "System.MathF.Asin";
            Copyright_LorriVik_g2491._g2502(ref code, "asinf", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::asinf", csName, 1);
        }

        if (!_g607._g608("atanf", 1))
        {
            string csName = "System.MathF.Atan";
            Copyright_LorriVik_g2491._g2502(ref code, "atanf", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::atanf", csName, 1);
        }

        if (!_g607._g608("atan2f", 2))
        {
            string csName = "System.MathF.Atan2";
            Copyright_LorriVik_g2491._g2502(ref code, "atan2f", csName, 2);
            Copyright_LorriVik_g2491._g2502(ref code, "std::atan2f", csName, 2);
        }

        if (!_g607._g608("ceilf", 1))
        {
            string csName = "System.MathF.Ceiling";
            Copyright_LorriVik_g2491._g2502(ref code, "ceilf", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::ceilf", csName, 1);
        }

        if (!_g607._g608("cosf", 1))
        {
            string csName = "System.MathF.Cos";
            Copyright_LorriVik_g2491._g2502(ref code, "cosf", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::cosf", csName, 1);
        }

        if (!_g607._g608("coshf", 1))
        {
            string csName = "System.MathF.Cosh";
            Copyright_LorriVik_g2491._g2502(ref code, "coshf", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::coshf", csName, 1);
        }

        if (!_g607._g608("expf", 1))
        {
            string csName = "System.MathF.Exp";
            Copyright_LorriVik_g2491._g2502(ref code, "expf", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::expf", csName, 1);
        }

        if (!_g607._g608("floorf", 1))
        {
            string csName = "System.MathF.Floor";
            Copyright_LorriVik_g2491._g2502(ref code, "floorf", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::floorf", csName, 1);
        }

        if (!_g607._g608("logf", 1))
        {
            string csName = "System.MathF.Log";
            Copyright_LorriVik_g2491._g2502(ref code, "logf", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::logf", csName, 1);
        }

        if (!_g607._g608("log10f", 1))
        {
            string csName = "System.MathF.Log10";
            Copyright_LorriVik_g2491._g2502(ref code, "log10f", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::log10f", csName, 1);
        }

        if (!_g607._g608("powf", 2))
        {
            string csName = "System.MathF.Pow";
            Copyright_LorriVik_g2491._g2502(ref code, "powf", csName, 2);
            Copyright_LorriVik_g2491._g2502(ref code, "std::powf", csName, 2);
        }

        if (!_g607._g608("remainderf", 2))
        {
            string csName = "System.MathF.IEEERemainder";
            Copyright_LorriVik_g2491._g2502(ref code, "remainderf", csName, 2);
            Copyright_LorriVik_g2491._g2502(ref code, "std::remainderf", csName, 2);
        }

        if (!_g607._g608("sinf", 1))
        {
            string csName = "System.MathF.Sin";
            Copyright_LorriVik_g2491._g2502(ref code, "sinf", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::sinf", csName, 1);
        }

        if (!_g607._g608("sinhf", 1))
        {
            string csName = "System.MathF.Sinh";
            Copyright_LorriVik_g2491._g2502(ref code, "sinhf", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::sinhf", csName, 1);
        }

        if (!_g607._g608("sqrtf", 1))
        {
            string csName = "System.MathF.Sqrt";
            Copyright_LorriVik_g2491._g2502(ref code, "sqrtf", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::sqrtf", csName, 1);
        }

        if (!_g607._g608("tanf", 1))
        {
            string csName = "System.MathF.Tan";
            Copyright_LorriVik_g2491._g2502(ref code, "tanf", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::tanf", csName, 1);
        }

        if (!_g607._g608("tanhf", 1))
        {
            string csName = "System.MathF.Tanh";
            Copyright_LorriVik_g2491._g2502(ref code, "tanhf", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::tanhf", csName, 1);
        }

        if (!_g607._g608("truncf", 1))
        {
            string csName = "System.MathF.Truncate";
            Copyright_LorriVik_g2491._g2502(ref code, "truncf", csName, 1);
            Copyright_LorriVik_g2491._g2502(ref code, "std::truncf", csName, 1);
        }
    }
}
