/*
 * Rewrites C++ math constants, <cmath> calls and std::numeric_limits expressions in a code string
 * into Java, .NET (C# or VB) or Python equivalents. The App target flags pick every replacement
 * name. ConvertMathFunctions strips std:: or runs the MemberReplacer call for both the bare and
 * std:: forms, so both spellings are handled. It skips any function for which _g563._g569 returns
 * true. Calls that need reshaping (isfinite, Python pow, the round family) use a scan loop that
 * matches brackets and splices the string. ConvertNumericLimits separately turns
 * numeric_limits<T>::method() into a type member; both methods check App.CancelRequested and may
 * return with the text only partly converted.
 */
using System;
using System.Linq;

internal static partial class StlMemberConverter
{
	/// <summary>
	/// Works on the text passed by ref, so each step sees the output of earlier steps and the
	/// caller sees every change, including partial work when a cancel makes the method return
	/// early.
	/// </summary>
	private static void ConvertMathFunctions(ref string code)
	{
		// The constant is rewritten only when it occurs as a token; for a target that is none of
		// Java, .NET or Python the text is left unchanged.
		if (TextHelper.IndexOfToken(code, "M_E", 0, true) > -1)
		{
			if (App.IsJava)
				code = TextHelper.ReplaceWord(code, "M_E", "Math.E", true, true);
			else if (App.IsDotNet)
				code = TextHelper.ReplaceWord(code, "M_E", "System.Math.E", true, true);
			else if (App.IsPython)
				code = TextHelper.ReplaceWord(code, "M_E", "math.e", true, true);
		}

		if (TextHelper.IndexOfToken(code, "M_PI", 0, true) > -1)
		{
			if (App.IsJava)
				code = TextHelper.ReplaceWord(code, "M_PI", "Math.PI", true, true);
			else if (App.IsDotNet)
				code = TextHelper.ReplaceWord(code, "M_PI", "System.Math.PI", true, true);
			else if (App.IsPython)
				code = TextHelper.ReplaceWord(code, "M_PI", "math.pi", true, true);
		}

		// NAN has no presence check and is rewritten directly; C# gets the keyword alias double,
		// while VB and Java get the type name Double, and any other target keeps NAN.
		if (App.IsCSharp)
			code = TextHelper.ReplaceWord(code, "NAN", "double.NaN", true, true);
		else if (App.IsVB)
			code = TextHelper.ReplaceWord(code, "NAN", "Double.NaN", true, true);
		else if (App.IsJava)
			code = TextHelper.ReplaceWord(code, "NAN", "Double.NaN", true, true);
		else if (App.IsPython)
			code = TextHelper.ReplaceWord(code, "NAN", "math.nan", true, true);

		// Reassigned in every block before use; for a target outside the listed flags it becomes
		// the empty string, which is then passed on to the MemberReplacer call unchanged.
		string mapping;

		// Math functions
		if (!_g563._g569("abs", 1))
		{
			// Each function block follows one pattern: if _g563._g569 returns false for the C++
			// name and argument count, a target name is chosen and the MemberReplacer call runs
			// for the bare name and then for the std:: form.
			if (App.IsJava)
				mapping = "Math.abs";
			else if (App.IsDotNet)
				mapping = "System.Math.Abs";
			else if (App.IsPython)
				mapping = "abs";
			else
				mapping = "";

			// The last argument matches the count given to _g563._g569 for the same name: 1 here,
			// 2 for atan2, fmod, hypot, max, min, pow and remainder.
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "abs", mapping, 1);
			// The std:: spelling needs its own call because this block does not first rewrite
			// std::abs to abs the way the isfinite and round blocks do.
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::abs", mapping, 1);
		}

		if (!_g563._g569("acos", 1))
		{
			if (App.IsJava)
				mapping = "Math.acos";
			else if (App.IsDotNet)
				mapping = "System.Math.Acos";
			else if (App.IsPython)
				mapping = "math.acos";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "acos", mapping, 1);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::acos", mapping, 1);
		}

		if (!_g563._g569("asin", 1))
		{
			if (App.IsJava)
				mapping = "Math.asin";
			else if (App.IsDotNet)
				mapping = "System.Math.Asin";
			else if (App.IsPython)
				mapping = "math.asin";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "asin", mapping, 1);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::asin", mapping, 1);
		}

		if (!_g563._g569("atan", 1))
		{
			if (App.IsJava)
				mapping = "Math.atan";
			else if (App.IsDotNet)
				mapping = "System.Math.Atan";
			else if (App.IsPython)
				mapping = "math.atan";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "atan", mapping, 1);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::atan", mapping, 1);
		}

		// Two-argument function, so both the guard and the replacer calls use a count of 2.
		if (!_g563._g569("atan2", 2))
		{
			if (App.IsJava)
				mapping = "Math.atan2";
			else if (App.IsDotNet)
				mapping = "System.Math.Atan2";
			else if (App.IsPython)
				mapping = "math.atan2";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "atan2", mapping, 2);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::atan2", mapping, 2);
		}

		// IsJava is tested first, so for other targets _g563._g569 is never called and cbrt stays
		// as written.
		if (App.IsJava && !_g563._g569("cbrt", 1))
		{
			mapping = "Math.cbrt";
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "cbrt", mapping, 1);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::cbrt", mapping, 1);
		}

		if (!_g563._g569("ceil", 1))
		{
			// On .NET the name changes to Ceiling rather than keeping the C++ spelling.
			if (App.IsJava)
				mapping = "Math.ceil";
			else if (App.IsDotNet)
				mapping = "System.Math.Ceiling";
			else if (App.IsPython)
				mapping = "math.ceil";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "ceil", mapping, 1);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::ceil", mapping, 1);
		}

		if (!_g563._g569("cos", 1))
		{
			if (App.IsJava)
				mapping = "Math.cos";
			else if (App.IsDotNet)
				mapping = "System.Math.Cos";
			else if (App.IsPython)
				mapping = "math.cos";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "cos", mapping, 1);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::cos", mapping, 1);
		}

		if (!_g563._g569("cosh", 1))
		{
			if (App.IsJava)
				mapping = "Math.cosh";
			else if (App.IsDotNet)
				mapping = "System.Math.Cosh";
			else if (App.IsPython)
				mapping = "math.cosh";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "cosh", mapping, 1);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::cosh", mapping, 1);
		}

		if (!_g563._g569("exp", 1))
		{
			if (App.IsJava)
				mapping = "Math.exp";
			else if (App.IsDotNet)
				mapping = "System.Math.Exp";
			else if (App.IsPython)
				mapping = "math.exp";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "exp", mapping, 1);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::exp", mapping, 1);
		}

		// expm1 is only converted for Java and Python; .NET output keeps expm1 as written.
		if (App.IsJava || App.IsPython)
		{
			if (!_g563._g569("expm1", 1))
			{
				if (App.IsJava)
					mapping = "Math.expm1";
				else if (App.IsPython)
					mapping = "math.expm1";
				else
					mapping = "";

				MemberReplacer.Copyright_LorriVik_g2541(ref code, "expm1", mapping, 1);
				MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::expm1", mapping, 1);
			}
		}

		// fabs gets the same target names as abs, and labs below does the same.
		if (!_g563._g569("fabs", 1))
		{
			if (App.IsJava)
				mapping = "Math.abs";
			else if (App.IsDotNet)
				mapping = "System.Math.Abs";
			else if (App.IsPython)
				mapping = "abs";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "fabs", mapping, 1);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::fabs", mapping, 1);
		}

		if (!_g563._g569("floor", 1))
		{
			if (App.IsJava)
				mapping = "Math.floor";
			else if (App.IsDotNet)
				mapping = "System.Math.Floor";
			else if (App.IsPython)
				mapping = "math.floor";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "floor", mapping, 1);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::floor", mapping, 1);
		}

		// Only Java and Python targets are handled; Java receives Math.floorMod and Python
		// math.fmod.
		if (App.IsJava || App.IsPython)
		{
			if (!_g563._g569("fmod", 2))
			{
				if (App.IsJava)
					mapping = "Math.floorMod";
				else if (App.IsPython)
					mapping = "math.fmod";
				else
					mapping = "";

				MemberReplacer.Copyright_LorriVik_g2541(ref code, "fmod", mapping, 2);
				MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::fmod", mapping, 2);
			}
		}

		// hypot is converted only for Java and Python, with two arguments.
		if (App.IsJava || App.IsPython)
		{
			if (!_g563._g569("hypot", 2))
			{
				if (App.IsJava)
					mapping = "Math.hypot";
				else if (App.IsPython)
					mapping = "math.hypot";
				else
					mapping = "";

				MemberReplacer.Copyright_LorriVik_g2541(ref code, "hypot", mapping, 2);
				MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::hypot", mapping, 2);
			}
		}

		if (!_g563._g569("isfinite", 1))
		{
			// Turning std::isfinite into isfinite first lets the one scan loop below handle both
			// spellings.
			code = TextHelper.ReplaceWord(code, "std::isfinite", "isfinite", true, true);

			// Starting at -1 makes the first search begin at index 0, and each later search starts
			// one past the previous match.
			int indexOfISFINITE = -1;
			while ((indexOfISFINITE = TextHelper.IndexOfToken(code, "isfinite(", indexOfISFINITE + 1, true)) > -1)
			{
				// Returning here leaves any matches not yet reached unconverted in the ref string.
				if (App.CancelRequested)
					return;

				// The open paren is the one ending the matched "isfinite(" token, and
				// FindClosingParen pairs it, so nested parentheses inside the argument stay in the
				// argument.
				int functionArgumentsOpenParenIndex = code.IndexOf('(', indexOfISFINITE);
				int functionArgumentsCloseParenIndex = Brackets.FindClosingParen(code, functionArgumentsOpenParenIndex);
				if (functionArgumentsCloseParenIndex > -1)
				{
					string argument = Brackets.GetParenthesizedText(code, functionArgumentsOpenParenIndex, functionArgumentsCloseParenIndex);
					// Only a non-empty single top-level argument is rewritten; isfinite() or
					// isfinite(a, b) is left as is.
					if (argument.Length > 0 && TextHelper.SplitTopLevel(argument, ',', false).Length == 1)
					{
						// For example, Java output for "isfinite(x)" spans from the name through
						// ")" and becomes "(! Double.isInfinite(x) && ! Double.isNaN(x))".
						if (App.IsJava)
							code = TextHelper.Splice(code, indexOfISFINITE, functionArgumentsCloseParenIndex + 1 - indexOfISFINITE, "(! Double.isInfinite(" + argument + ") && ! Double.isNaN(" + argument + "))");
						else if (App.IsDotNet)
							code = TextHelper.Splice(code, indexOfISFINITE, functionArgumentsCloseParenIndex + 1 - indexOfISFINITE, "(! Double.IsInfinity(" + argument + ") && ! Double.IsNaN(" + argument + "))");
						else if (App.IsPython)
						{
							// Python replaces only the 8 characters of the name, so the
							// parentheses and argument stay in place: "isfinite(x)" becomes
							// "math.isfinite(x)".
							code = TextHelper.Splice(code, indexOfISFINITE, "isfinite".Length, "math.isfinite");
						}
					}
				}
			}
		}

		// The targets here are members of the Double type rather than Math, and isnan below does
		// the same.
		if (!_g563._g569("isinf", 1))
		{
			if (App.IsJava)
				mapping = "Double.isInfinite";
			else if (App.IsDotNet)
				mapping = "System.Double.IsInfinity";
			else if (App.IsPython)
				mapping = "math.isinf";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "isinf", mapping, 1);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::isinf", mapping, 1);
		}

		if (!_g563._g569("isnan", 1))
		{
			if (App.IsJava)
				mapping = "Double.isNaN";
			else if (App.IsDotNet)
				mapping = "System.Double.IsNaN";
			else if (App.IsPython)
				mapping = "math.isnan";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "isnan", mapping, 1);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::isnan", mapping, 1);
		}

		if (!_g563._g569("labs", 1))
		{
			if (App.IsJava)
				mapping = "Math.abs";
			else if (App.IsDotNet)
				mapping = "System.Math.Abs";
			else if (App.IsPython)
				mapping = "abs";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "labs", mapping, 1);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::labs", mapping, 1);
		}

		if (!_g563._g569("log", 1))
		{
			if (App.IsJava)
				mapping = "Math.log";
			else if (App.IsDotNet)
				mapping = "System.Math.Log";
			else if (App.IsPython)
				mapping = "math.log";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "log", mapping, 1);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::log", mapping, 1);
		}

		if (!_g563._g569("log10", 1))
		{
			if (App.IsJava)
				mapping = "Math.log10";
			else if (App.IsDotNet)
				mapping = "System.Math.Log10";
			else if (App.IsPython)
				mapping = "math.log10";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "log10", mapping, 1);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::log10", mapping, 1);
		}

		if (App.IsJava || App.IsPython)
		{
			if (!_g563._g569("log1p", 1))
			{
				if (App.IsJava)
					mapping = "Math.log1p";
				else if (App.IsPython)
					mapping = "math.log1p";
				else
					mapping = "";

				MemberReplacer.Copyright_LorriVik_g2541(ref code, "log1p", mapping, 1);
				MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::log1p", mapping, 1);
			}
		}

		// __max has no std:: form, so it has a single replacer call; __min below is handled the
		// same way.
		if (!_g563._g569("__max", 2))
		{
			if (App.IsJava)
				mapping = "Math.max";
			else if (App.IsDotNet)
				mapping = "System.Math.Max";
			else if (App.IsPython)
				mapping = "max";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "__max", mapping, 2);
		}

		if (!_g563._g569("max", 2))
		{
			if (App.IsJava)
				mapping = "Math.max";
			else if (App.IsDotNet)
				mapping = "System.Math.Max";
			else if (App.IsPython)
				mapping = "max";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "max", mapping, 2);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::max", mapping, 2);
		}

		if (!_g563._g569("__min", 2))
		{
			if (App.IsJava)
				mapping = "Math.min";
			else if (App.IsDotNet)
				mapping = "System.Math.Min";
			else if (App.IsPython)
				mapping = "min";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "__min", mapping, 2);
		}

		if (!_g563._g569("min", 2))
		{
			if (App.IsJava)
				mapping = "Math.min";
			else if (App.IsDotNet)
				mapping = "System.Math.Min";
			else if (App.IsPython)
				mapping = "min";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "min", mapping, 2);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::min", mapping, 2);
		}

		// Python turns pow into the ** operator by reshaping the text; the other targets use the
		// usual name mapping in the else branch.
		if (!_g563._g569("pow", 2))
		{
			if (App.IsPython)
			{
				// Rewriting std::pow to pow first lets the scan below catch both spellings.
				code = TextHelper.ReplaceWord(code, "std::pow", "pow", true, true);

				int indexOfPOW = -1;
				while ((indexOfPOW = TextHelper.IndexOfToken(code, "pow(", indexOfPOW + 1, true)) > -1)
				{
					int functionArgumentsOpenParenIndex = code.IndexOf('(', indexOfPOW);
					int functionArgumentsCloseParenIndex = Brackets.FindClosingParen(code, functionArgumentsOpenParenIndex);
					if (functionArgumentsCloseParenIndex > -1)
					{
						string argument = Brackets.GetParenthesizedText(code, functionArgumentsOpenParenIndex, functionArgumentsCloseParenIndex);
						if (argument.Length > 0)
						{
							// Splitting only on top-level commas keeps commas inside nested calls
							// such as pow(f(a, b), 2) with their argument, and only exactly two
							// parts are rewritten.
							string[] arguments = TextHelper.SplitTopLevel(argument, ',', false);
							// Both arguments are trimmed, and the span from "pow" through the
							// closing paren is replaced: "pow(x, 2)" becomes "x ** 2".
							if (arguments.Length == 2)
								code = TextHelper.Splice(code, indexOfPOW, functionArgumentsCloseParenIndex + 1 - indexOfPOW, arguments[0].Trim() + " ** " + arguments[1].Trim());
						}
					}
				}
			}
			else
			{
				if (App.IsJava)
					mapping = "Math.pow";
				else if (App.IsDotNet)
					mapping = "System.Math.Pow";
				else
					mapping = "";

				MemberReplacer.Copyright_LorriVik_g2541(ref code, "pow", mapping, 2);
				MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::pow", mapping, 2);
			}
		}

		if (!_g563._g569("remainder", 2))
		{
			if (App.IsJava)
				mapping = "Math.IEEEremainder";
			else if (App.IsDotNet)
				mapping = "System.Math.IEEERemainder";
			else if (App.IsPython)
				mapping = "math.remainder";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "remainder", mapping, 2);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::remainder", mapping, 2);
		}

		if (!_g563._g569("round", 1))
		{
			// As with isfinite, the std:: form is reduced to the bare name so one loop handles
			// both.
			code = TextHelper.ReplaceWord(code, "std::round", "round", true, true);

			int indexOfROUND = -1;
			while ((indexOfROUND = TextHelper.IndexOfToken(code, "round(", indexOfROUND + 1, true)) > -1)
			{
				if (App.CancelRequested)
					return;

				// The open paren is the one ending the matched "round(" token, and the close paren
				// is its bracket-matched partner.
				int functionArgumentsOpenParenIndex = code.IndexOf('(', indexOfROUND);
				int functionArgumentsCloseParenIndex = Brackets.FindClosingParen(code, functionArgumentsOpenParenIndex);
				if (functionArgumentsCloseParenIndex > -1)
				{
					// Java and Python replace only the name and keep the argument list as it is.
					if (App.IsJava)
						code = TextHelper.Splice(code, indexOfROUND, "round".Length, "Math.round");
					else if (App.IsPython)
						code = TextHelper.Splice(code, indexOfROUND, "round".Length, "round");
					else if (App.IsDotNet)
					{
						// When the _g3347 call on the argument text returns BuiltInType.Float, the
						// result is cast back to a single-precision type.
						if (_g3347.Copyright_LorriVik_g3491(Brackets.GetParenthesizedText(code, functionArgumentsOpenParenIndex, functionArgumentsCloseParenIndex)) == BuiltInType.Float)
						{
							if (App.IsVB)
							{
								// The insert at the closing paren comes before the name splice
								// because the splice changes the string length before that index
								// and would shift it; the extra ")" here closes the "CSng(" the
								// splice opens.
								code = code.Insert(functionArgumentsCloseParenIndex, ", System.MidpointRounding.AwayFromZero)");
								code = TextHelper.Splice(code, indexOfROUND, "round".Length, "CSng(System.Math.Round");
							}
							else
							{
								code = code.Insert(functionArgumentsCloseParenIndex, ", System.MidpointRounding.AwayFromZero");
								// C# output for float: "round(f)" becomes
								// "(float)System.Math.Round(f,
								// System.MidpointRounding.AwayFromZero)".
								code = TextHelper.Splice(code, indexOfROUND, "round".Length, "(float)System.Math.Round");
							}
						}
						else
						{
							// For any other argument type, "round(x)" becomes
							// "System.Math.Round(x, System.MidpointRounding.AwayFromZero)".
							code = code.Insert(functionArgumentsCloseParenIndex, ", System.MidpointRounding.AwayFromZero");
							code = TextHelper.Splice(code, indexOfROUND, "round".Length, "System.Math.Round");
						}
					}
				}
			}
		}

		// Unlike round, lround makes no type check on .NET and always converts the result to int,
		// through CInt in VB or an (int) cast in C#.
		if (!_g563._g569("lround", 1))
		{
			code = TextHelper.ReplaceWord(code, "std::lround", "lround", true, true);

			int indexOfLROUND = -1;
			while ((indexOfLROUND = TextHelper.IndexOfToken(code, "lround(", indexOfLROUND + 1, true)) > -1)
			{
				if (App.CancelRequested)
					return;

				int functionArgumentsOpenParenIndex = code.IndexOf('(', indexOfLROUND);
				int functionArgumentsCloseParenIndex = Brackets.FindClosingParen(code, functionArgumentsOpenParenIndex);
				if (functionArgumentsCloseParenIndex > -1)
				{
					// Java and Python map lround to their plain round functions by replacing the
					// 6-character name.
					if (App.IsJava)
						code = TextHelper.Splice(code, indexOfLROUND, "lround".Length, "Math.round");
					else if (App.IsPython)
						code = TextHelper.Splice(code, indexOfLROUND, "lround".Length, "round");
					else if (App.IsDotNet)
					{
						if (App.IsVB)
						{
							// Inserting at the closing paren first keeps both indices valid, and
							// the added ")" closes "CInt(".
							code = code.Insert(functionArgumentsCloseParenIndex, ", System.MidpointRounding.AwayFromZero)");
							code = TextHelper.Splice(code, indexOfLROUND, "lround".Length, "CInt(System.Math.Round");
						}
						else
						{
							code = code.Insert(functionArgumentsCloseParenIndex, ", System.MidpointRounding.AwayFromZero");
							code = TextHelper.Splice(code, indexOfLROUND, "lround".Length, "(int)System.Math.Round");
						}
					}
				}
			}
		}

		// Same shape as lround, but the .NET result is converted to long, through CLng or a (long)
		// cast.
		if (!_g563._g569("llround", 1))
		{
			code = TextHelper.ReplaceWord(code, "std::llround", "llround", true, true);

			int indexOfLLROUND = -1;
			while ((indexOfLLROUND = TextHelper.IndexOfToken(code, "llround(", indexOfLLROUND + 1, true)) > -1)
			{
				if (App.CancelRequested)
					return;

				int functionArgumentsOpenParenIndex = code.IndexOf('(', indexOfLLROUND);
				int functionArgumentsCloseParenIndex = Brackets.FindClosingParen(code, functionArgumentsOpenParenIndex);
				if (functionArgumentsCloseParenIndex > -1)
				{
					if (App.IsJava)
						code = TextHelper.Splice(code, indexOfLLROUND, "llround".Length, "Math.round");
					else if (App.IsPython)
						code = TextHelper.Splice(code, indexOfLLROUND, "llround".Length, "round");
					else if (App.IsDotNet)
					{
						if (App.IsVB)
						{
							code = code.Insert(functionArgumentsCloseParenIndex, ", System.MidpointRounding.AwayFromZero)");
							code = TextHelper.Splice(code, indexOfLLROUND, "llround".Length, "CLng(System.Math.Round");
						}
						else
						{
							code = code.Insert(functionArgumentsCloseParenIndex, ", System.MidpointRounding.AwayFromZero");
							code = TextHelper.Splice(code, indexOfLLROUND, "llround".Length, "(long)System.Math.Round");
						}
					}
				}
			}
		}

		if (!_g563._g569("sin", 1))
		{
			if (App.IsJava)
				mapping = "Math.sin";
			else if (App.IsDotNet)
				mapping = "System.Math.Sin";
			else if (App.IsPython)
				mapping = "math.sin";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "sin", mapping, 1);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::sin", mapping, 1);
		}

		if (!_g563._g569("sinh", 1))
		{
			if (App.IsJava)
				mapping = "Math.sinh";
			else if (App.IsDotNet)
				mapping = "System.Math.Sinh";
			else if (App.IsPython)
				mapping = "math.sinh";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "sinh", mapping, 1);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::sinh", mapping, 1);
		}

		if (!_g563._g569("sqrt", 1))
		{
			if (App.IsJava)
				mapping = "Math.sqrt";
			else if (App.IsDotNet)
				mapping = "System.Math.Sqrt";
			else if (App.IsPython)
				mapping = "math.sqrt";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "sqrt", mapping, 1);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::sqrt", mapping, 1);
		}

		if (!_g563._g569("tan", 1))
		{
			if (App.IsJava)
				mapping = "Math.tan";
			else if (App.IsDotNet)
				mapping = "System.Math.Tan";
			else if (App.IsPython)
				mapping = "math.tan";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "tan", mapping, 1);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::tan", mapping, 1);
		}

		if (!_g563._g569("tanh", 1))
		{
			if (App.IsJava)
				mapping = "Math.tanh";
			else if (App.IsDotNet)
				mapping = "System.Math.Tanh";
			else if (App.IsPython)
				mapping = "math.tanh";
			else
				mapping = "";

			MemberReplacer.Copyright_LorriVik_g2541(ref code, "tanh", mapping, 1);
			MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::tanh", mapping, 1);
		}

		// trunc is converted only for .NET and Python, so Java output keeps trunc.
		if (App.IsDotNet || App.IsPython)
		{
			if (!_g563._g569("trunc", 1))
			{
				if (App.IsDotNet)
					mapping = "System.Math.Truncate";
				else if (App.IsPython)
					mapping = "math.trunc";
				else
					mapping = "";

				MemberReplacer.Copyright_LorriVik_g2541(ref code, "trunc", mapping, 1);
				MemberReplacer.Copyright_LorriVik_g2541(ref code, "std::trunc", mapping, 1);
			}
		}
	}

	/// <summary>
	/// Handles only the form numeric_limits&lt;T&gt;::method() (VB: numeric_limits(Of T)::method())
	/// for max, min, lowest and infinity; anything else, including every Python target, is left as
	/// written.
	/// </summary>
	public static void ConvertNumericLimits(ref string code)
	{
		// Reducing the std:: form to the bare name lets one search match both spellings.
		code = TextHelper.ReplaceWord(code, "std::numeric_limits", "numeric_limits", true, true);

		int indexOfNUMERIC_LIMITS = -1;
		while ((indexOfNUMERIC_LIMITS = TextHelper.IndexOfToken(code, "numeric_limits", indexOfNUMERIC_LIMITS + 1, true)) > -1)
		{
			if (App.CancelRequested)
				return;

			// VB output spells the template argument as "(Of ", while the other targets keep '<',
			// which may follow after whitespace.
			if ((App.IsVB && TextHelper.StartsWithToken(code, indexOfNUMERIC_LIMITS + "numeric_limits".Length, "(Of ", false, true, true))
			    || (! App.IsVB && TextHelper.NextNonWhitespaceChar(code, indexOfNUMERIC_LIMITS + "numeric_limits".Length) == '<'))
			{
				int functionArgumentsOpenParenIndex;
				int functionArgumentsCloseParenIndex;
				if (App.IsVB)
				{
					// In VB the type list is a parenthesized group, so normal paren matching finds
					// its end.
					functionArgumentsOpenParenIndex = code.IndexOf('(', indexOfNUMERIC_LIMITS);
					functionArgumentsCloseParenIndex = Brackets.FindClosingParen(code, functionArgumentsOpenParenIndex);
				}
				else
				{
					// Other targets search for the '<'; the matching '>' index returned by _g168
					// is then used as the close index.
					functionArgumentsOpenParenIndex = code.IndexOf('<', indexOfNUMERIC_LIMITS);
					functionArgumentsCloseParenIndex = Brackets._g168(code, functionArgumentsOpenParenIndex);
				}

				// A match needs a found closer, at least one more character, and "::" directly
				// after it; otherwise the search moves on one past this match.
				if (functionArgumentsCloseParenIndex > -1 && functionArgumentsCloseParenIndex + 1 < code.Length && TextHelper.StartsWithToken(code, functionArgumentsCloseParenIndex + 1, "::", false, true, true))
				{
					string type = Brackets.GetParenthesizedText(code, functionArgumentsOpenParenIndex, functionArgumentsCloseParenIndex);
					if (App.IsVB)
						type = type.Substring("Of ".Length); // removes "Of " from result

					string method = Identifiers.ReadIdentifier(code, functionArgumentsCloseParenIndex + 3); // 3 for "(Of xxx)::" -- closing paren and two colons
					int openParenAfterMethodIndex = functionArgumentsCloseParenIndex + 3 + method.Length;
					// Only an empty argument list is accepted, so the span to replace ends at the
					// first ')' after the method name.
					if (TextHelper.StartsWithToken(code, openParenAfterMethodIndex, "()", false, true, true))
					{
						int closeParenAfterMethodIndex = code.IndexOf(')', openParenAfterMethodIndex);

						// An empty name means no replacement; isDouble adds a leading minus sign
						// to the result.
						string name = "";
						bool isDouble = false;
						switch (method)
						{
							case "max":
								// C#: "numeric_limits<int>::max()" becomes "int.MaxValue"; the
								// type text is used exactly as written between the brackets.
								if (App.IsCSharp || App.IsVB)
									name = "MaxValue";
								else if (App.IsJava)
									name = "MAX_VALUE";
								break;
							case "min":
								BuiltInType typeMin = _g3347._g3483(type);
								// For double or float, min keeps an empty name, so such text is
								// left unconverted.
								if (typeMin != BuiltInType.Double && typeMin != BuiltInType.Float)
								{
									if (App.IsCSharp || App.IsVB)
										name = "MinValue";
									else if (App.IsJava)
										name = "MIN_VALUE";
								}
								break;
							case "lowest":
								// On .NET, lowest uses the MinValue member of the type for every
								// type.
								if (App.IsCSharp || App.IsVB)
									name = "MinValue";
								else if (App.IsJava)
								{
									BuiltInType typeLowest = _g3347._g3483(type);
									// For Java floating types, lowest becomes the negated maximum,
									// e.g. "numeric_limits<double>::lowest()" gives
									// "-double.MAX_VALUE".
									if (typeLowest == BuiltInType.Double || typeLowest == BuiltInType.Float)
									{
										isDouble = true;
										name = "MAX_VALUE"; // Java's Double.MIN_VALUE is === .NET's System.Double.Epsilon -- MIN_NORMAL = 2.2250738585072014E-308 === System.Double.MinValue
									}
									else
										name = "MIN_VALUE";
								}
								break;
							case "infinity":
								// infinity maps to the positive-infinity member of the written
								// type.
								if (App.IsCSharp || App.IsVB)
									name = "PositiveInfinity";
								else if (App.IsJava)
									name = "POSITIVE_INFINITY";
								break;
						} //switch

						// The replaced span runs from the start of "numeric_limits" through the
						// ')' after the method name, so the whole expression becomes type.member.
						if (name.Length > 0)
							code = TextHelper.Splice(code, indexOfNUMERIC_LIMITS, closeParenAfterMethodIndex + 1 - indexOfNUMERIC_LIMITS, (isDouble ? "-" : "") + type + "." + name);
					}
				}
			}
		}
	}
}
