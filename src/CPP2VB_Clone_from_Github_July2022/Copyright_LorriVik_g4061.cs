internal class Copyright_LorriVik_g4061 : _g2805
{
	public readonly bool _g4062;
	public readonly bool _g4063;
	public readonly string _g4064;

	public Copyright_LorriVik_g4091 _g4065 { get; private set; }
	public _g4147 Copyright_LorriVik_g4066 { get; private set; }
	public string _g4067 { get; private set; }

	public Copyright_LorriVik_g4061(string name, string fullName, string ownerName, bool isStatic, bool isVirtual, bool isConst, int startIndex, int endIndex, System.Collections.Generic.List<_g3995> arguments, string pointerType, string pointerClass, string pointerFunction, bool isArray, bool isPointer, bool isReference, _g609 typeDetails, bool isMemberPointer, bool isConstPointer, Copyright_LorriVik_g2266 templateDetails, bool isNested, _g4147 origin, string replacement, bool firstOption, bool secondOption) : base(name, isConst, isStatic, isVirtual, fullName, ownerName, isPointer, name == fullName, isReference, startIndex, endIndex, arguments)
	{
		this._g4064 = App.Copyright_LorriVik_g16.Trim();
		_g4068(origin, replacement);

		this._g4062 = firstOption;
		this._g4063 = secondOption;

		if (isPointer || (_g342 && pointerType.Length > 0))
		{
			_g4065 = new Copyright_LorriVik_g4091(pointerType, pointerClass, pointerFunction, isMemberPointer, isConstPointer, typeDetails, isArray, templateDetails, isNested);
		}
	}
	public new Copyright_LorriVik_g4061 Copyright_LorriVik_g216
	{
		get
		{
			return (Copyright_LorriVik_g4061)base.Copyright_LorriVik_g216;
		}
	}

	public override bool _g2808
	{
		get
		{
			return (_g4065 != null);
		}
	}

	public override bool _g2647(string text, bool strict, out string type, out string className, out string functionName)
	{
		return _g4065._g2647(text, strict, out type, out className, out functionName);
	}

	public override bool _g2800(string text, out string type, out string className, out string functionName)
	{
		return _g4065._g2800(text, out type, out className, out functionName, false);
	}

	public void _g4068(_g4147 origin, string replacement)
	{
		this.Copyright_LorriVik_g4066 = origin;
		this._g4067 = replacement;
	}

	private bool UsesPointerOperators
	{
		get
		{
			return (!Copyright_LorriVik_g341 && _g4065 != null && (_g4065.Copyright_LorriVik_g2831 || _g4065._g2832));
		}
	}

	public bool _g4070(ref string line, ref int position, string context, bool strict, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> copiedArguments, bool pointerCall, bool option)
	{
		if (!Copyright_LorriVik_g341 && _g2674.Length > 0)
		{
			if (pointerCall && !UsesPointerOperators)
			{
				return false;
			}

			string callerType, classInstance;
			int classNameStart, classNameEnd;
			if (_g2423._g2430(line, _g402, position, _g220.Global, _g343, _g2798, _g2799, _g2797, out callerType, out classInstance, context, out classNameStart, out classNameEnd, _g2442, strict, _g218.UserCode, Copyright_LorriVik_g2756, Copyright_LorriVik_g2806, _g2807))
			{
				if (_g343)
				{
					_g477._g485(ref line, ref callerType, _g402, _g2798, ref classNameStart, ref classNameEnd, ref position);
				}
				else if (Copyright_LorriVik_g2886._g2890(callerType, "(New ") && _g2918._g2942(line, 0, callerType, true, true, true))
				{
					line = _g2918.Copyright_LorriVik_g2936(line) + "Call " + line.TrimStart();
					classNameStart += "Call ".Length;
					position = position + "Call ".Length;
					classNameEnd += "Call ".Length;
				}

				if (ConvertCall(ref line, _g220.Global, context, _g402, pointerCall, callerType, classInstance, strict, copiedArguments, ref classNameStart, ref position, ref classNameEnd, option))
				{
					return true;
				}
			}
			

			if (!Copyright_LorriVik_g341 && TryConvertFunctionPointerCall(ref line, context, _g220.Global, strict, ref position))
			{
				return true;
			}
		}

		return false;
	}


	private bool TryConvertFunctionPointerCall(ref string line, string context, _g220 level, bool strict, ref int position)
	{
		if (!Copyright_LorriVik_g341 && !_g342)
		{
			int equal = _g2918._g2964(line, "= &" + _g2798 + "." + _g402, 0, false, true);
			if (equal > -1)
			{
				line = _g2918._g2959(line, equal, "= &".Length, "= ");
			}

			string callerType;
			int classNameStart, classNameEnd;
			if (_g2423.Copyright_LorriVik_g2431(line, _g402, position, level, _g343, _g2798, _g2799, _g2797, out callerType, context, out classNameStart, out classNameEnd, strict, _g218.UserCode, false))
			{
				if (classNameStart - 1 > 0 && _g2918._g2982(line, classNameStart - 1) == ')')
				{
					int lastCloseParen = line.LastIndexOf(')', position - 1);
					if (lastCloseParen - 1 > 0 && _g2918._g2982(line, lastCloseParen - 1) == ')')
					{
						int openParenPosition = _g172._g185(line, lastCloseParen);
						if (openParenPosition > -1)
						{
							int openToClose = 1 + lastCloseParen - openParenPosition;
							line = line.Remove(openParenPosition, openToClose);
							position = position - openToClose;
						}
					}
				}
				return true;
			}
		}
		return false;
	}

	public void _g4072(ref string line, string context, bool strict, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> copiedArguments, bool pointerCall, bool option)
	{
		if (!Copyright_LorriVik_g341 && _g2918._g2964(line, _g402, 0, false, true) > -1)
		{
			ConvertCalls(ref line, _g402, _g220.ClassLevel, context, strict, copiedArguments, pointerCall, option);
		}
	}

	public void _g4073(ref string line, string classContext, string globalContext, bool strict, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> copiedArguments, bool pointerCall, bool option)
	{
		if (Copyright_LorriVik_g341)
		{
			return;
		}

		if (_g343)
		{
			if (_g2918._g2964(line, _g402, 0, false, true) > -1)
			{
				ConvertCalls(ref line, _g402, _g220.ClassLevel, classContext, strict, copiedArguments, pointerCall, option);
			}
		}
		else if (_g2795 || Copyright_LorriVik_g2796)
		{
			if (_g2918._g2964(line, _g402, 0, false, true) > -1)
			{
				ConvertCalls(ref line, _g402, _g220.Global, globalContext, strict, copiedArguments, pointerCall, option);
			}
		}
	}

	public bool _g4074(ref string line, int position, string context, bool strict, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> copiedArguments, bool pointerCall)
	{
		string callerType, classInstance;
		int classNameStart, classNameEnd;
		if (_g2423._g2430(line, "Me.New", position, _g220.ClassLevel, _g343, _g2798, _g2799, _g2797, out callerType, out classInstance, context, out classNameStart, out classNameEnd, _g2442, strict, _g218.UserCode, Copyright_LorriVik_g2756, Copyright_LorriVik_g2806, _g2807))
		{
			if (ConvertCall(ref line, _g220.ClassLevel, context, "Me.New", pointerCall, callerType, classInstance, strict, copiedArguments, ref classNameStart, ref position, ref classNameEnd, false))
			{
				return true;
			}
		}

		return false;
	}

	public bool _g4075(ref string line, int position, string context, string baseClassName, bool strict, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> copiedArguments, bool pointerCall)
	{
		string callerType, classInstance;
		int classNameStart, classNameEnd;
		if (_g2798 == baseClassName && _g2423._g2430(line, "MyBase.New", position, _g220.ClassLevel, _g343, _g2798, _g2799, _g2797, out callerType, out classInstance, context, out classNameStart, out classNameEnd, _g2442, strict, _g218.UserCode, Copyright_LorriVik_g2756, Copyright_LorriVik_g2806, _g2807))
		{
			if (ConvertCall(ref line, _g220.ClassLevel, context, "MyBase.New", pointerCall, callerType, classInstance, strict, copiedArguments, ref classNameStart, ref position, ref classNameEnd, false))
			{
				return true;
			}
		}

		return false;
	}

	public bool Copyright_LorriVik_g4076(ref string line, string searchName, int startIndex, string context, bool strict, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> copiedArguments, bool pointerCall, bool option)
	{
		if (!Copyright_LorriVik_g341 && _g2674.Length > 0)
		{
			int searchPosition = _g2918._g2964(line, searchName, startIndex, false, true);
			string callerType, classInstance;
			int classNameStart, classNameEnd;
			if (_g2423._g2430(line, searchName, searchPosition, _g220.ClassLevel, _g343, _g2798, _g2799, _g2797, out callerType, out classInstance, context, out classNameStart, out classNameEnd, _g2442, strict, _g218.UserCode, Copyright_LorriVik_g2756, Copyright_LorriVik_g2806, _g2807))
			{
				if (ConvertCall(ref line, _g220.ClassLevel, context, searchName, pointerCall, callerType, classInstance, strict, copiedArguments, ref classNameStart, ref searchPosition, ref classNameEnd, option))
				{
					return true;
				}
			}
		}

		return false;
	}

	private void ConvertCalls(ref string line, string searchName, _g220 level, string context, bool strict, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> copiedArguments, bool pointerCall, bool option)
	{
		if (pointerCall && !UsesPointerOperators)
		{
			return;
		}

		int searchPosition = -1;
		while ((searchPosition = _g2918._g2964(line, searchName, searchPosition + 1, false, true)) > -1)
		{
			if (App._g83)
			{
				return;
			}
			string callerType, classInstance;
			int classNameStart, classNameEnd;
			if (_g2423._g2430(line, searchName, searchPosition, level, _g343, _g2798, _g2799, _g2797, out callerType, out classInstance, context, out classNameStart, out classNameEnd, _g2442, strict, _g218.UserCode, Copyright_LorriVik_g2756, Copyright_LorriVik_g2806, _g2807))
			{
				ConvertCall(ref line, level, context, searchName, pointerCall, callerType, classInstance, strict, copiedArguments, ref classNameStart, ref searchPosition, ref classNameEnd, option);
			}
		}
		if (!Copyright_LorriVik_g341)
		{
			AddMissingAddressOf(ref line, context, level, strict);
		}
	}

	private void AddMissingAddressOf(ref string line, string context, _g220 level, bool strict)
	{
		if (!Copyright_LorriVik_g341 && !_g342)
		{
			int searchPosition = -1;
			while ((searchPosition = _g2918._g2964(line, _g402, searchPosition + 1, false, true)) > -1)
			{
				if (App._g83)
				{
					return;
				}
				string callerType;
				int classNameStart, classNameEnd;
				if (_g2423.Copyright_LorriVik_g2431(line, _g402, searchPosition, level, _g343, _g2798, _g2799, _g2797, out callerType, context, out classNameStart, out classNameEnd, strict, _g218.UserCode, false))
				{
					if (!_g2918._g2943(line, classNameStart - 1, _g3638._g3640, true, false, true))
					{
						if (_g2918._g2982(line, searchPosition - 1) == ')')
						{
							int lastCloseParen = line.LastIndexOf(')', searchPosition - 1);
							if (_g2918._g2982(line, lastCloseParen - 1) == ')')
							{
								int openParenPosition = _g172._g185(line, lastCloseParen);
								if (openParenPosition > -1)
								{
									int openToClose = 1 + lastCloseParen - openParenPosition;
									line = line.Remove(openParenPosition, openToClose);
									searchPosition -= openToClose;
									classNameStart -= openToClose;
								}
							}
						}
						line = line.Insert(classNameStart, _g3638._g3640 + " ");
						searchPosition += _g3638._g3640.Length + 1;
					}
				}
			}
		}
	}

	private bool ConvertCall(ref string line, _g220 level, string context, string searchName, bool pointerCall, string callerType, string classInstance, bool strict, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> copiedArguments, ref int classNameStart, ref int position, ref int classNameEnd, bool option) // Updates the positions if anything was converted.
	{
		if (pointerCall)
		{
			if (_g4065 != null)
			{
				if (_g340 && classInstance.Length == 0 && Copyright_LorriVik_g806 > 0)
				{
					classInstance = _g2238.Copyright_LorriVik_g2241(line, position, classNameEnd, Copyright_LorriVik_g2756);
				}
				int copyPartsStart = classNameStart;
				_g4065.Copyright_LorriVik_g4136(ref line, callerType, strict, ref classNameStart, ref classNameEnd, classInstance, true, true);
				position = position + (classNameStart - copyPartsStart);
			}

			return true;
		}

		if (!_g342)
		{
			int openParenPosition = _g3087.Copyright_LorriVik_g3126(line, position, searchName, out classInstance);
			if (openParenPosition == -1)
			{
				return false;
			}
			int closeParenPosition = _g172._g180(line, openParenPosition);
			if (closeParenPosition == -1)
			{
				return false;
			}
			string arguments = _g172._g178(line, openParenPosition, closeParenPosition);

			if (arguments.Length > 0)
			{
				string[] parts = _g2918._g2963(arguments, ',', false);
				string reference = "";
				int sub;
				for (int i = 0; i < parts.Length; i++)
				{
					if (i > 0)
					{
						reference += ", ";
					}

					string argument = parts[i].Trim();
					_g4140 argumentReferenceConversion = Copyright_LorriVik_g2756[i]._g3998(callerType, classInstance);
					if (argumentReferenceConversion != null)
					{
						argumentReferenceConversion._g4144(ref argument); // Convert in/out/ref args.
					}

					if (Copyright_LorriVik_g2756[i]._g2660 && Copyright_LorriVik_g2886._g2888(argument, '{'))
					{
						argument = _g3638.Copyright_LorriVik_g1106 + " List(Of " + Copyright_LorriVik_g2756[i].Copyright_LorriVik_g2661 + ")() From " + argument;
					}
					else if (Copyright_LorriVik_g2756[i]._g2657)
					{
						argument = argument.TrimStart(' ', '&');
					}
					else
					{
						AddCopyConstructorCall(i, ref argument, copiedArguments);
					}

					reference += argument;
				}

				line = _g2918._g2959(line, openParenPosition + 1, closeParenPosition - openParenPosition - 1, reference);
				sub = closeParenPosition;
				closeParenPosition = _g172._g180(line, openParenPosition);

				if (closeParenPosition < sub)
				{
					classNameEnd = classNameEnd - (sub - closeParenPosition);
				}
				else if (closeParenPosition > sub)
				{
					classNameEnd = classNameEnd + (closeParenPosition - sub);
				}
			}
		}

		if (classNameStart > 0 && classNameEnd < line.Length && _g2918._g2982(line, classNameStart - 1) == '(' && _g2918._g2980(line, classNameEnd) == ')')
		{
			int ifOrWhileParen = line.LastIndexOf('(', classNameStart - 1);
			if (((line.Substring(0, ifOrWhileParen).Trim() == _g3638.Copyright_LorriVik_g1101 && Copyright_LorriVik_g2886._g2887(line.Substring(classNameEnd)) == ")Then") || (line.Substring(0, ifOrWhileParen).Trim() == _g3638._g1090 && Copyright_LorriVik_g2886._g2887(line.Substring(classNameEnd)) == ")Then")) || (Copyright_LorriVik_g2886._g2887(line.Substring(0, ifOrWhileParen)) == "DoWhile" && line.Substring(classNameEnd).Trim() == ")"))
			{
				int closeParenLocation = line.IndexOf(')', classNameEnd);
				line = line.Remove(closeParenLocation, 1);
				line = line.Remove(ifOrWhileParen, 1);
				classNameStart = classNameStart - 1;
				position = position - 1;
				classNameEnd = classNameEnd - 1;
			}
		}

		if (_g4065 != null && position < line.Length && _g2918._g2942(line, position, searchName, false, true, true))
		{
			if (_g340 && classInstance.Length == 0 && Copyright_LorriVik_g806 > 0)
			{
				classInstance = _g2238.Copyright_LorriVik_g2241(line, position, classNameEnd, Copyright_LorriVik_g2756);
			}
			int copyPartsStart = classNameStart;
			_g4065.Copyright_LorriVik_g4136(ref line, callerType, strict, ref classNameStart, ref classNameEnd, classInstance, true, false);
			position = position + (classNameStart - copyPartsStart);
		}

		if (!Copyright_LorriVik_g341 && position < line.Length && _g2918._g2942(line, position, searchName, false, true, true))
		{
			string equivalentFuncOrClassInstance = "";
			if (_g4067.Length > 0)
			{
				if (callerType.Length == 0)
				{
					if (_g4148._g4039._g3035(_g4067) || _g4148._g4039._g3037(_g402, _g4067))
					{
						if (_g343)
						{
							equivalentFuncOrClassInstance = _g2674;
						}
						else
						{
							equivalentFuncOrClassInstance = _g3638.Copyright_LorriVik_g3701;
						}
					}
				}

				line = _g2918._g2959(line, position, searchName.Length, _g4067);

			}
			else if (callerType.Length == 0 && _g4148._g4039.Copyright_LorriVik_g3036(_g402))
			{
				if (_g343)
				{
					equivalentFuncOrClassInstance = _g2674;
				}
				else
				{
					equivalentFuncOrClassInstance = _g3638.Copyright_LorriVik_g3701;
				}
			}

			if (equivalentFuncOrClassInstance.Length > 0)
			{
				line = line.Insert(position, equivalentFuncOrClassInstance + ".");
				position = position + (equivalentFuncOrClassInstance + ".").Length;
			}
		}

		return true;
	}

	private void AddCopyConstructorCall(int argumentIndex, ref string argument, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> copiedArguments)
	{
		_g4084 classUsesCopyConstructor;
		if (Options._g839._g858 && !Copyright_LorriVik_g341 && !Copyright_LorriVik_g2756[argumentIndex]._g2658 && _g4148._g4039._g975(argument, out classUsesCopyConstructor) && classUsesCopyConstructor._g4065._g155 != _g402 && _g402 != Copyright_LorriVik_g611._g707 && !Copyright_LorriVik_g2886._g2892(_g402, "TangibleNameManglePostfix"))
		{
			if (copiedArguments == null || !copiedArguments.ContainsKey(_g402) || !copiedArguments[_g402].Contains(argumentIndex))
			{
				if (TangibleSettings._g3304(classUsesCopyConstructor._g4065._g155))
				{
					return;
				}
				argument = _g2379.Copyright_LorriVik_g2416 + " " + classUsesCopyConstructor._g4065._g155 + classUsesCopyConstructor._g4065._g3339 + "(" + argument + ")";
				_g4082 classFuncUsesCopyConstructor = _g4148._g4039._g3013(classUsesCopyConstructor._g4065._g155);
				if (classFuncUsesCopyConstructor != null && !classFuncUsesCopyConstructor._g2828)
				{ // Don't add if already compiler added.
					Copyright_LorriVik_g2486._g2509(_g365.CopyConstructor);
				}
			}
		}
	}

	public void Copyright_LorriVik_g4081(System.Collections.Generic.List<string> templateParameters, System.Collections.Generic.List<string> templateArguments)
	{
		if (templateParameters != null && templateArguments != null && templateParameters.Count == templateArguments.Count)
		{
			for (int i = 0; i < templateParameters.Count; i++)
			{
				if (_g4065._g155 == templateParameters[i])
				{
					string callerType, removedClass, removedFunction;
					_g3087._g3128(templateArguments[i], out callerType, out removedClass, out removedFunction);
					Copyright_LorriVik_g3766._g3773(ref removedClass, ref removedFunction);
					_g4065 = new Copyright_LorriVik_g4091(callerType, removedClass, removedFunction, false, false, _g4148._g4039._g973(callerType), false, new Copyright_LorriVik_g2266(), false);
					return;
				}
			}
		}
	}
}
