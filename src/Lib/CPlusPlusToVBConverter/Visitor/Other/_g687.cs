using System;
using System.Linq;

internal static partial class _g687
{
	private static void _g703(ref string code)
	{
		if (Copyright_LorriVik_g2911._g2957(code, "M_E", 0, true) > -1)
		{
			if (App._g15)
				code = Copyright_LorriVik_g2911._g2953(code, "M_E", "Math.E", true, true);
			else if (App._g35)
				code = Copyright_LorriVik_g2911._g2953(code, "M_E", "System.Math.E", true, true);
			else if (App._g17)
				code = Copyright_LorriVik_g2911._g2953(code, "M_E", "math.e", true, true);
		}

		if (Copyright_LorriVik_g2911._g2957(code, "M_PI", 0, true) > -1)
		{
			if (App._g15)
				code = Copyright_LorriVik_g2911._g2953(code, "M_PI", "Math.PI", true, true);
			else if (App._g35)
				code = Copyright_LorriVik_g2911._g2953(code, "M_PI", "System.Math.PI", true, true);
			else if (App._g17)
				code = Copyright_LorriVik_g2911._g2953(code, "M_PI", "math.pi", true, true);
		}

		if (App._g14)
			code = Copyright_LorriVik_g2911._g2953(code, "NAN", "double.NaN", true, true);
		else if (App.Copyright_LorriVik_g16)
			code = Copyright_LorriVik_g2911._g2953(code, "NAN", "Double.NaN", true, true);
		else if (App._g15)
			code = Copyright_LorriVik_g2911._g2953(code, "NAN", "Double.NaN", true, true);
		else if (App._g17)
			code = Copyright_LorriVik_g2911._g2953(code, "NAN", "math.nan", true, true);

		string mapping;

		// Math functions
		if (!_g563._g569("abs", 1))
		{
			if (App._g15)
				mapping = "Math.abs";
			else if (App._g35)
				mapping = "System.Math.Abs";
			else if (App._g17)
				mapping = "abs";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "abs", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::abs", mapping, 1);
		}

		if (!_g563._g569("acos", 1))
		{
			if (App._g15)
				mapping = "Math.acos";
			else if (App._g35)
				mapping = "System.Math.Acos";
			else if (App._g17)
				mapping = "math.acos";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "acos", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::acos", mapping, 1);
		}

		if (!_g563._g569("asin", 1))
		{
			if (App._g15)
				mapping = "Math.asin";
			else if (App._g35)
				mapping = "System.Math.Asin";
			else if (App._g17)
				mapping = "math.asin";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "asin", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::asin", mapping, 1);
		}

		if (!_g563._g569("atan", 1))
		{
			if (App._g15)
				mapping = "Math.atan";
			else if (App._g35)
				mapping = "System.Math.Atan";
			else if (App._g17)
				mapping = "math.atan";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "atan", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::atan", mapping, 1);
		}

		if (!_g563._g569("atan2", 2))
		{
			if (App._g15)
				mapping = "Math.atan2";
			else if (App._g35)
				mapping = "System.Math.Atan2";
			else if (App._g17)
				mapping = "math.atan2";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "atan2", mapping, 2);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::atan2", mapping, 2);
		}

		if (App._g15 && !_g563._g569("cbrt", 1))
		{
			mapping = "Math.cbrt";
			_g2527.Copyright_LorriVik_g2541(ref code, "cbrt", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::cbrt", mapping, 1);
		}

		if (!_g563._g569("ceil", 1))
		{
			if (App._g15)
				mapping = "Math.ceil";
			else if (App._g35)
				mapping = "System.Math.Ceiling";
			else if (App._g17)
				mapping = "math.ceil";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "ceil", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::ceil", mapping, 1);
		}

		if (!_g563._g569("cos", 1))
		{
			if (App._g15)
				mapping = "Math.cos";
			else if (App._g35)
				mapping = "System.Math.Cos";
			else if (App._g17)
				mapping = "math.cos";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "cos", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::cos", mapping, 1);
		}

		if (!_g563._g569("cosh", 1))
		{
			if (App._g15)
				mapping = "Math.cosh";
			else if (App._g35)
				mapping = "System.Math.Cosh";
			else if (App._g17)
				mapping = "math.cosh";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "cosh", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::cosh", mapping, 1);
		}

		if (!_g563._g569("exp", 1))
		{
			if (App._g15)
				mapping = "Math.exp";
			else if (App._g35)
				mapping = "System.Math.Exp";
			else if (App._g17)
				mapping = "math.exp";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "exp", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::exp", mapping, 1);
		}

		if (App._g15 || App._g17)
		{
			if (!_g563._g569("expm1", 1))
			{
				if (App._g15)
					mapping = "Math.expm1";
				else if (App._g17)
					mapping = "math.expm1";
				else
					mapping = "";

				_g2527.Copyright_LorriVik_g2541(ref code, "expm1", mapping, 1);
				_g2527.Copyright_LorriVik_g2541(ref code, "std::expm1", mapping, 1);
			}
		}

		if (!_g563._g569("fabs", 1))
		{
			if (App._g15)
				mapping = "Math.abs";
			else if (App._g35)
				mapping = "System.Math.Abs";
			else if (App._g17)
				mapping = "abs";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "fabs", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::fabs", mapping, 1);
		}

		if (!_g563._g569("floor", 1))
		{
			if (App._g15)
				mapping = "Math.floor";
			else if (App._g35)
				mapping = "System.Math.Floor";
			else if (App._g17)
				mapping = "math.floor";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "floor", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::floor", mapping, 1);
		}

		if (App._g15 || App._g17)
		{
			if (!_g563._g569("fmod", 2))
			{
				if (App._g15)
					mapping = "Math.floorMod";
				else if (App._g17)
					mapping = "math.fmod";
				else
					mapping = "";

				_g2527.Copyright_LorriVik_g2541(ref code, "fmod", mapping, 2);
				_g2527.Copyright_LorriVik_g2541(ref code, "std::fmod", mapping, 2);
			}
		}

		if (App._g15 || App._g17)
		{
			if (!_g563._g569("hypot", 2))
			{
				if (App._g15)
					mapping = "Math.hypot";
				else if (App._g17)
					mapping = "math.hypot";
				else
					mapping = "";

				_g2527.Copyright_LorriVik_g2541(ref code, "hypot", mapping, 2);
				_g2527.Copyright_LorriVik_g2541(ref code, "std::hypot", mapping, 2);
			}
		}

		if (!_g563._g569("isfinite", 1))
		{
			code = Copyright_LorriVik_g2911._g2953(code, "std::isfinite", "isfinite", true, true);

			int indexOfISFINITE = -1;
			while ((indexOfISFINITE = Copyright_LorriVik_g2911._g2957(code, "isfinite(", indexOfISFINITE + 1, true)) > -1)
			{
				if (App._g79)
					return;

				int functionArgumentsOpenParenIndex = code.IndexOf('(', indexOfISFINITE);
				int functionArgumentsCloseParenIndex = _g139._g147(code, functionArgumentsOpenParenIndex);
				if (functionArgumentsCloseParenIndex > -1)
				{
					string argument = _g139._g145(code, functionArgumentsOpenParenIndex, functionArgumentsCloseParenIndex);
					if (argument.Length > 0 && Copyright_LorriVik_g2911._g2955(argument, ',', false).Length == 1)
					{
						if (App._g15)
							code = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(code, indexOfISFINITE, functionArgumentsCloseParenIndex + 1 - indexOfISFINITE, "(! Double.isInfinite(" + argument + ") && ! Double.isNaN(" + argument + "))");
						else if (App._g35)
							code = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(code, indexOfISFINITE, functionArgumentsCloseParenIndex + 1 - indexOfISFINITE, "(! Double.IsInfinity(" + argument + ") && ! Double.IsNaN(" + argument + "))");
						else if (App._g17)
						{
							code = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(code, indexOfISFINITE, "isfinite".Length, "math.isfinite");
						}
					}
				}
			}
		}

		if (!_g563._g569("isinf", 1))
		{
			if (App._g15)
				mapping = "Double.isInfinite";
			else if (App._g35)
				mapping = "System.Double.IsInfinity";
			else if (App._g17)
				mapping = "math.isinf";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "isinf", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::isinf", mapping, 1);
		}

		if (!_g563._g569("isnan", 1))
		{
			if (App._g15)
				mapping = "Double.isNaN";
			else if (App._g35)
				mapping = "System.Double.IsNaN";
			else if (App._g17)
				mapping = "math.isnan";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "isnan", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::isnan", mapping, 1);
		}

		if (!_g563._g569("labs", 1))
		{
			if (App._g15)
				mapping = "Math.abs";
			else if (App._g35)
				mapping = "System.Math.Abs";
			else if (App._g17)
				mapping = "abs";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "labs", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::labs", mapping, 1);
		}

		if (!_g563._g569("log", 1))
		{
			if (App._g15)
				mapping = "Math.log";
			else if (App._g35)
				mapping = "System.Math.Log";
			else if (App._g17)
				mapping = "math.log";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "log", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::log", mapping, 1);
		}

		if (!_g563._g569("log10", 1))
		{
			if (App._g15)
				mapping = "Math.log10";
			else if (App._g35)
				mapping = "System.Math.Log10";
			else if (App._g17)
				mapping = "math.log10";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "log10", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::log10", mapping, 1);
		}

		if (App._g15 || App._g17)
		{
			if (!_g563._g569("log1p", 1))
			{
				if (App._g15)
					mapping = "Math.log1p";
				else if (App._g17)
					mapping = "math.log1p";
				else
					mapping = "";

				_g2527.Copyright_LorriVik_g2541(ref code, "log1p", mapping, 1);
				_g2527.Copyright_LorriVik_g2541(ref code, "std::log1p", mapping, 1);
			}
		}

		if (!_g563._g569("__max", 2))
		{
			if (App._g15)
				mapping = "Math.max";
			else if (App._g35)
				mapping = "System.Math.Max";
			else if (App._g17)
				mapping = "max";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "__max", mapping, 2);
		}

		if (!_g563._g569("max", 2))
		{
			if (App._g15)
				mapping = "Math.max";
			else if (App._g35)
				mapping = "System.Math.Max";
			else if (App._g17)
				mapping = "max";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "max", mapping, 2);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::max", mapping, 2);
		}

		if (!_g563._g569("__min", 2))
		{
			if (App._g15)
				mapping = "Math.min";
			else if (App._g35)
				mapping = "System.Math.Min";
			else if (App._g17)
				mapping = "min";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "__min", mapping, 2);
		}

		if (!_g563._g569("min", 2))
		{
			if (App._g15)
				mapping = "Math.min";
			else if (App._g35)
				mapping = "System.Math.Min";
			else if (App._g17)
				mapping = "min";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "min", mapping, 2);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::min", mapping, 2);
		}

		if (!_g563._g569("pow", 2))
		{
			if (App._g17)
			{
				code = Copyright_LorriVik_g2911._g2953(code, "std::pow", "pow", true, true);

				int indexOfPOW = -1;
				while ((indexOfPOW = Copyright_LorriVik_g2911._g2957(code, "pow(", indexOfPOW + 1, true)) > -1)
				{
					int functionArgumentsOpenParenIndex = code.IndexOf('(', indexOfPOW);
					int functionArgumentsCloseParenIndex = _g139._g147(code, functionArgumentsOpenParenIndex);
					if (functionArgumentsCloseParenIndex > -1)
					{
						string argument = _g139._g145(code, functionArgumentsOpenParenIndex, functionArgumentsCloseParenIndex);
						if (argument.Length > 0)
						{
							string[] arguments = Copyright_LorriVik_g2911._g2955(argument, ',', false);
							if (arguments.Length == 2)
								code = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(code, indexOfPOW, functionArgumentsCloseParenIndex + 1 - indexOfPOW, arguments[0].Trim() + " ** " + arguments[1].Trim());
						}
					}
				}
			}
			else
			{
				if (App._g15)
					mapping = "Math.pow";
				else if (App._g35)
					mapping = "System.Math.Pow";
				else
					mapping = "";

				_g2527.Copyright_LorriVik_g2541(ref code, "pow", mapping, 2);
				_g2527.Copyright_LorriVik_g2541(ref code, "std::pow", mapping, 2);
			}
		}

		if (!_g563._g569("remainder", 2))
		{
			if (App._g15)
				mapping = "Math.IEEEremainder";
			else if (App._g35)
				mapping = "System.Math.IEEERemainder";
			else if (App._g17)
				mapping = "math.remainder";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "remainder", mapping, 2);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::remainder", mapping, 2);
		}

		if (!_g563._g569("round", 1))
		{
			code = Copyright_LorriVik_g2911._g2953(code, "std::round", "round", true, true);

			int indexOfROUND = -1;
			while ((indexOfROUND = Copyright_LorriVik_g2911._g2957(code, "round(", indexOfROUND + 1, true)) > -1)
			{
				if (App._g79)
					return;

				int functionArgumentsOpenParenIndex = code.IndexOf('(', indexOfROUND);
				int functionArgumentsCloseParenIndex = _g139._g147(code, functionArgumentsOpenParenIndex);
				if (functionArgumentsCloseParenIndex > -1)
				{
					if (App._g15)
						code = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(code, indexOfROUND, "round".Length, "Math.round");
					else if (App._g17)
						code = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(code, indexOfROUND, "round".Length, "round");
					else if (App._g35)
					{
						if (_g3347.Copyright_LorriVik_g3491(_g139._g145(code, functionArgumentsOpenParenIndex, functionArgumentsCloseParenIndex)) == Copyright_LorriVik_g186.Float)
						{
							if (App.Copyright_LorriVik_g16)
							{
								code = code.Insert(functionArgumentsCloseParenIndex, ", System.MidpointRounding.AwayFromZero)");
								code = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(code, indexOfROUND, "round".Length, "CSng(System.Math.Round");
							}
							else
							{
								code = code.Insert(functionArgumentsCloseParenIndex, ", System.MidpointRounding.AwayFromZero");
								code = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(code, indexOfROUND, "round".Length, "(float)System.Math.Round");
							}
						}
						else
						{
							code = code.Insert(functionArgumentsCloseParenIndex, ", System.MidpointRounding.AwayFromZero");
							code = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(code, indexOfROUND, "round".Length, "System.Math.Round");
						}
					}
				}
			}
		}

		if (!_g563._g569("lround", 1))
		{
			code = Copyright_LorriVik_g2911._g2953(code, "std::lround", "lround", true, true);

			int indexOfLROUND = -1;
			while ((indexOfLROUND = Copyright_LorriVik_g2911._g2957(code, "lround(", indexOfLROUND + 1, true)) > -1)
			{
				if (App._g79)
					return;

				int functionArgumentsOpenParenIndex = code.IndexOf('(', indexOfLROUND);
				int functionArgumentsCloseParenIndex = _g139._g147(code, functionArgumentsOpenParenIndex);
				if (functionArgumentsCloseParenIndex > -1)
				{
					if (App._g15)
						code = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(code, indexOfLROUND, "lround".Length, "Math.round");
					else if (App._g17)
						code = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(code, indexOfLROUND, "lround".Length, "round");
					else if (App._g35)
					{
						if (App.Copyright_LorriVik_g16)
						{
							code = code.Insert(functionArgumentsCloseParenIndex, ", System.MidpointRounding.AwayFromZero)");
							code = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(code, indexOfLROUND, "lround".Length, "CInt(System.Math.Round");
						}
						else
						{
							code = code.Insert(functionArgumentsCloseParenIndex, ", System.MidpointRounding.AwayFromZero");
							code = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(code, indexOfLROUND, "lround".Length, "(int)System.Math.Round");
						}
					}
				}
			}
		}

		if (!_g563._g569("llround", 1))
		{
			code = Copyright_LorriVik_g2911._g2953(code, "std::llround", "llround", true, true);

			int indexOfLLROUND = -1;
			while ((indexOfLLROUND = Copyright_LorriVik_g2911._g2957(code, "llround(", indexOfLLROUND + 1, true)) > -1)
			{
				if (App._g79)
					return;

				int functionArgumentsOpenParenIndex = code.IndexOf('(', indexOfLLROUND);
				int functionArgumentsCloseParenIndex = _g139._g147(code, functionArgumentsOpenParenIndex);
				if (functionArgumentsCloseParenIndex > -1)
				{
					if (App._g15)
						code = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(code, indexOfLLROUND, "llround".Length, "Math.round");
					else if (App._g17)
						code = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(code, indexOfLLROUND, "llround".Length, "round");
					else if (App._g35)
					{
						if (App.Copyright_LorriVik_g16)
						{
							code = code.Insert(functionArgumentsCloseParenIndex, ", System.MidpointRounding.AwayFromZero)");
							code = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(code, indexOfLLROUND, "llround".Length, "CLng(System.Math.Round");
						}
						else
						{
							code = code.Insert(functionArgumentsCloseParenIndex, ", System.MidpointRounding.AwayFromZero");
							code = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(code, indexOfLLROUND, "llround".Length, "(long)System.Math.Round");
						}
					}
				}
			}
		}

		if (!_g563._g569("sin", 1))
		{
			if (App._g15)
				mapping = "Math.sin";
			else if (App._g35)
				mapping = "System.Math.Sin";
			else if (App._g17)
				mapping = "math.sin";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "sin", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::sin", mapping, 1);
		}

		if (!_g563._g569("sinh", 1))
		{
			if (App._g15)
				mapping = "Math.sinh";
			else if (App._g35)
				mapping = "System.Math.Sinh";
			else if (App._g17)
				mapping = "math.sinh";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "sinh", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::sinh", mapping, 1);
		}

		if (!_g563._g569("sqrt", 1))
		{
			if (App._g15)
				mapping = "Math.sqrt";
			else if (App._g35)
				mapping = "System.Math.Sqrt";
			else if (App._g17)
				mapping = "math.sqrt";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "sqrt", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::sqrt", mapping, 1);
		}

		if (!_g563._g569("tan", 1))
		{
			if (App._g15)
				mapping = "Math.tan";
			else if (App._g35)
				mapping = "System.Math.Tan";
			else if (App._g17)
				mapping = "math.tan";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "tan", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::tan", mapping, 1);
		}

		if (!_g563._g569("tanh", 1))
		{
			if (App._g15)
				mapping = "Math.tanh";
			else if (App._g35)
				mapping = "System.Math.Tanh";
			else if (App._g17)
				mapping = "math.tanh";
			else
				mapping = "";

			_g2527.Copyright_LorriVik_g2541(ref code, "tanh", mapping, 1);
			_g2527.Copyright_LorriVik_g2541(ref code, "std::tanh", mapping, 1);
		}

		if (App._g35 || App._g17)
		{
			if (!_g563._g569("trunc", 1))
			{
				if (App._g35)
					mapping = "System.Math.Truncate";
				else if (App._g17)
					mapping = "math.trunc";
				else
					mapping = "";

				_g2527.Copyright_LorriVik_g2541(ref code, "trunc", mapping, 1);
				_g2527.Copyright_LorriVik_g2541(ref code, "std::trunc", mapping, 1);
			}
		}
	}

	public static void _g704(ref string code)
	{
		code = Copyright_LorriVik_g2911._g2953(code, "std::numeric_limits", "numeric_limits", true, true);

		int indexOfNUMERIC_LIMITS = -1;
		while ((indexOfNUMERIC_LIMITS = Copyright_LorriVik_g2911._g2957(code, "numeric_limits", indexOfNUMERIC_LIMITS + 1, true)) > -1)
		{
			if (App._g79)
				return;

			if ((App.Copyright_LorriVik_g16 && Copyright_LorriVik_g2911._g2934(code, indexOfNUMERIC_LIMITS + "numeric_limits".Length, "(Of ", false, true, true))
			    || (! App.Copyright_LorriVik_g16 && Copyright_LorriVik_g2911._g2972(code, indexOfNUMERIC_LIMITS + "numeric_limits".Length) == '<'))
			{
				int functionArgumentsOpenParenIndex;
				int functionArgumentsCloseParenIndex;
				if (App.Copyright_LorriVik_g16)
				{
					functionArgumentsOpenParenIndex = code.IndexOf('(', indexOfNUMERIC_LIMITS);
					functionArgumentsCloseParenIndex = _g139._g147(code, functionArgumentsOpenParenIndex);
				}
				else
				{
					functionArgumentsOpenParenIndex = code.IndexOf('<', indexOfNUMERIC_LIMITS);
					functionArgumentsCloseParenIndex = _g139._g168(code, functionArgumentsOpenParenIndex);
				}

				if (functionArgumentsCloseParenIndex > -1 && functionArgumentsCloseParenIndex + 1 < code.Length && Copyright_LorriVik_g2911._g2934(code, functionArgumentsCloseParenIndex + 1, "::", false, true, true))
				{
					string type = _g139._g145(code, functionArgumentsOpenParenIndex, functionArgumentsCloseParenIndex);
					if (App.Copyright_LorriVik_g16)
						type = type.Substring("Of ".Length); // removes "Of " from result

					string method = _g2283._g2292(code, functionArgumentsCloseParenIndex + 3); // 3 for "(Of xxx)::" -- closing paren and two colons
					int openParenAfterMethodIndex = functionArgumentsCloseParenIndex + 3 + method.Length;
					if (Copyright_LorriVik_g2911._g2934(code, openParenAfterMethodIndex, "()", false, true, true))
					{
						int closeParenAfterMethodIndex = code.IndexOf(')', openParenAfterMethodIndex);

						string name = "";
						bool isDouble = false;
						switch (method)
						{
							case "max":
								if (App._g14 || App.Copyright_LorriVik_g16)
									name = "MaxValue";
								else if (App._g15)
									name = "MAX_VALUE";
								break;
							case "min":
								Copyright_LorriVik_g186 typeMin = _g3347._g3483(type);
								if (typeMin != Copyright_LorriVik_g186.Double && typeMin != Copyright_LorriVik_g186.Float)
								{
									if (App._g14 || App.Copyright_LorriVik_g16)
										name = "MinValue";
									else if (App._g15)
										name = "MIN_VALUE";
								}
								break;
							case "lowest":
								if (App._g14 || App.Copyright_LorriVik_g16)
									name = "MinValue";
								else if (App._g15)
								{
									Copyright_LorriVik_g186 type3 = _g3347._g3483(type);
									if (type3 == Copyright_LorriVik_g186.Double || type3 == Copyright_LorriVik_g186.Float)
									{
										isDouble = true;
										name = "MAX_VALUE"; // Java's Double.MIN_VALUE is === .NET's System.Double.Epsilon -- MIN_NORMAL = 2.2250738585072014E-308 === System.Double.MinValue
									}
									else
										name = "MIN_VALUE";
								}
								break;
							case "infinity":
								if (App._g14 || App.Copyright_LorriVik_g16)
									name = "PositiveInfinity";
								else if (App._g15)
									name = "POSITIVE_INFINITY";
								break;
						} //switch

						if (name.Length > 0)
							code = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(code, indexOfNUMERIC_LIMITS, closeParenAfterMethodIndex + 1 - indexOfNUMERIC_LIMITS, (isDouble ? "-" : "") + type + "." + name);
					}
				}
			}
		}
	}
}
