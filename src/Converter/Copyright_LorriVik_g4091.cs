using System;
using System.Collections.Generic;

internal class VariableTypeInfo : _g2645
{
	private readonly _g4140 _memberConverter;
	private readonly bool _isReference;
	private readonly bool _isMultiDimensionalArray;
	private readonly List<Copyright_LorriVik_g2441> _memberReplacements;
	private readonly bool _isObject;
	private readonly bool _isSystemType;
	private readonly bool _isSpecialGenericType;
	private readonly bool _hasIndexer; // user defined type with indexer

	private readonly string _indexerTypeName;

	private readonly bool _isSystemTuple;
	private readonly bool _isCharEnumerator;
	private readonly VariableTypeInfo _iteratorElement;
	private readonly bool _isReferenceType;
	private readonly bool _isNumeric;
	private readonly bool _isSpecialInteger;
	private readonly bool _isUnsigned;
	private readonly bool _isString;
	private readonly bool _isComplex;
	private readonly bool _isChar;
	private readonly bool _isTupleVariable;
	private readonly bool _applyTrailingConversion;
	private readonly List<_g902> _indexers;

	private readonly _g609 _typeKind;

	private bool _isVector;
	private bool _isListOrDeque;
	private bool _isQueue;
	private bool _isStack;
	private bool _isMap;
	private bool _isSet;
	private bool _isException;
	private bool _isIterator;
	private bool _isMapIterator;

	private VariableTypeInfo _arrayElement;

	private VariableTypeInfo _collectionElement;
	private VariableTypeInfo _indexerElement;

	public readonly bool IsSpan;
	public readonly bool IsNativePointer;

	public readonly bool IsPointer; // pointer, handle or reference
	public readonly bool NeedsDereference;
	public readonly bool ResolveGenericArguments;
	public readonly bool IsIterator;

	private static bool _resolvingIndexer;

	public VariableTypeInfo(string typeName, string genericArguments, string arraySuffix, bool isNativePointer, bool isReference, _g609 typeKind, bool isTupleVariable, Copyright_LorriVik_g2266 scope, bool resolveGenericArguments)
	{
		_g155 = typeName;
		_g3339 = genericArguments;
		_g2652 = scope;

		if (_g3339.Length > 0)
		{
			_g362 = _g2238._g2247(_g3339);
		}

		if (arraySuffix.Length > 0)
		{
			_g3340 = true;
			Copyright_LorriVik_g156 = arraySuffix;
			_g3338 = _g2918._g2978(Copyright_LorriVik_g156, '[');
		}

		_g4082 classInfo;
		bool isKnownClass;
		Copyright_LorriVik_g2646(out classInfo, out isKnownClass);
		List<Copyright_LorriVik_g356> baseTypes;
		if (isKnownClass)
		{
			IsSpan = classInfo._g2833;
			baseTypes = classInfo._g2822;
		}
		else
		{
			baseTypes = null;
		}

		ResolveGenericArguments = resolveGenericArguments;

		_memberReplacements = _g2648(_g155, _g3339, baseTypes);

		bool isLibraryType = Copyright_LorriVik_g2886._g2890(_g155, "std::") || Copyright_LorriVik_g2886._g2890(_g155, "System.");

		if (_g3340)
		{ // array
			_isMultiDimensionalArray = Copyright_LorriVik_g156.IndexOf(',') > -1;
		}

		_typeKind = typeKind;

		_isTupleVariable = isTupleVariable;
		if (_isTupleVariable)
		{ // a tuple variable
			_applyTrailingConversion = true;
		}

		bool isValueLikeType = Copyright_LorriVik_g611._g679(_g155);

		Copyright_LorriVik_g221 fundamentalType;
		if (isKnownClass)
		{
			fundamentalType = Copyright_LorriVik_g221.None;
		}
		else
		{
			fundamentalType = _g3347._g3418(_g155);
			_isNumeric = _g3347._g3404(fundamentalType);
			if (_isNumeric)
			{
				if (fundamentalType != Copyright_LorriVik_g221.SByte && fundamentalType != Copyright_LorriVik_g221.Byte)
				{
					_isSpecialInteger = fundamentalType == Copyright_LorriVik_g221.Long || fundamentalType == Copyright_LorriVik_g221.UnsignedLong || fundamentalType == Copyright_LorriVik_g221.UnsignedInt;
				}
				_isUnsigned = _g3347._g3413(fundamentalType);
			}
		}

		if (fundamentalType == Copyright_LorriVik_g221.None && App._g17)
		{
			_g130._g133(_g155);
		}

		if (_isNumeric == false)
		{
			switch (fundamentalType)
			{
				case Copyright_LorriVik_g221.Double:
					break;
				case Copyright_LorriVik_g221.String:
					_isString = true;
					this._applyTrailingConversion = true;
					break;
				case Copyright_LorriVik_g221.Char:
					_isChar = true;
					break;
				default:
					if (isLibraryType && _g155 == "System.Numerics.Complex")
					{
						_isComplex = true;
					}
					else if (_g155 == "Object")
					{
						_isObject = true;
					}
					else if (_g155 == "System.Type")
					{
						_isSystemType = true;
					}
					else if (_g3339.Length > 0 && _g3347._g3454(_g155))
					{
						_isSpecialGenericType = true;
					}
					else if (_g3339.Length > 0 && Copyright_LorriVik_g611._g612(_g155))
					{
						if (_g3347.Copyright_LorriVik_g3421(_g2238._g2253(_g3339)))
						{
							_hasIndexer = true;
						}
					}
					else if (_isTupleVariable == false)
					{
						Copyright_LorriVik_g3341 = isKnownClass && classInfo._g2675 == _g222.EnumType;
						if (Copyright_LorriVik_g3341 == false)
						{
							this._applyTrailingConversion = !isValueLikeType;
							if (classInfo != null)
							{
								bool hasIndexerFlag;
								bool isPointerFlag;
								bool needsDereferenceFlag;
								classInfo.Copyright_LorriVik_g2841(out hasIndexerFlag, out isPointerFlag, out needsDereferenceFlag);
								IsPointer = isPointerFlag;
								NeedsDereference = needsDereferenceFlag;
							}
						}
					}
					break;
			}

			if (_isSpecialGenericType || _hasIndexer)
			{
				string lastGenericArgument = _g2238._g2253(_g3339);
				_indexerTypeName = _g3798._g3810(_g3347._g3418(lastGenericArgument));
			}
		}

		if (this._isString || isValueLikeType)
		{
			_isReferenceType = false;
		}
		else if (isKnownClass || typeName == "Object")
		{
			_isReferenceType = true;
		}
		else
		{
			_isReferenceType = false;
		}

		IsNativePointer = isNativePointer || fundamentalType == Copyright_LorriVik_g221.IntPtr || fundamentalType == Copyright_LorriVik_g221.UIntPtr;

		_isReference = isReference;

		if (IsNativePointer)
		{
			IsPointer = false;
			NeedsDereference = false;
		}

		if (fundamentalType == Copyright_LorriVik_g221.None && !Copyright_LorriVik_g3341 && _isSpecialGenericType == false)
		{
			if (_g155 == "System.CharEnumerator")
			{
				_isCharEnumerator = true;
			}
			else if (isLibraryType && _g155 == "System.Tuple")
			{
				_isSystemTuple = true;
			}
			else
			{
				ApplyCollectionKind(_g155);
				if (isLibraryType == false && baseTypes != null)
				{
					foreach (Copyright_LorriVik_g356 baseType in baseTypes)
					{
						ApplyBaseType(baseType);
					}
				}
			}

			IsIterator = _isIterator || _isCharEnumerator;

			if (_isCharEnumerator)
			{
				_iteratorElement = new VariableTypeInfo("Char", "", "", false, false, _g609.FundamentalType, false, new Copyright_LorriVik_g2266(), false);
			}
			else if (_isIterator && _g3339.Length > 0 && _g2238._g2247(_g3339) == 1)
			{
				string elementTypeName = _g2238._g2254(_g3339);
				_iteratorElement = new VariableTypeInfo(elementTypeName, "", "", false, false, _g4148._g4039._g973(elementTypeName), false, new Copyright_LorriVik_g2266(), false);
			}

			_indexers = _g4148._g4039._g967(_g155);
			_g3342 = _indexers != null && _indexers.Count > 0;
		}

		_memberConverter = new _g4140(_g155, _g3339, Copyright_LorriVik_g156, IsNativePointer);

		if (_g3340)
		{
			_arrayElement = new VariableTypeInfo(_g155, _g3339, "", isNativePointer, isReference, typeKind, isTupleVariable, _g2652, resolveGenericArguments);
		}
		else if (fundamentalType == Copyright_LorriVik_g221.None && !Copyright_LorriVik_g3341)
		{
			InitializeElementTypes();
		}
	}

	public bool HasElementAccess
	{
		get { return this._isString || _g3340 || this._g3342 || _isTupleVariable; }
	}

	public bool IsClassicUserDefinedType
	{
		get { return this.IsNativePointer == false && _g3340 == false && _typeKind == _g609.ClassicUserDefinedType; }
	}

	private void ApplyBaseType(Copyright_LorriVik_g356 baseType)
	{
		if (baseType != null)
		{
			ApplyCollectionKind(baseType._g359);
			_g4082 classInfo;
			if (!Copyright_LorriVik_g2886._g2890(baseType._g359, "System.") && !Copyright_LorriVik_g2886._g2890(baseType._g359, "std::") && _g4148._g4039._g3015(baseType._g359, baseType._g362, out classInfo) && classInfo._g2822 != null)
			{
				foreach (Copyright_LorriVik_g356 c in classInfo._g2822)
				{
					if (classInfo._g2674 != c._g357 || classInfo._g362 != c._g362)
					{
						if (App._g83)
						{
							return;
						}

						ApplyBaseType(c);
					}
				}
			}
		}
	}

	private void ApplyCollectionKind(string typeName)
	{
		if (typeName == "System.Exception")
		{
			_isException = true;
			return;
		}

		switch (_g2863._g2878(typeName))
		{
			case _g2862.STLLinkedList:
			case _g2862.STLDeque:
				_isListOrDeque = true;
				break;
			case _g2862.STLMap:
			case _g2862.STLUnorderedMap:
				_isMap = true;
				break;
			case _g2862.STLQueue:
				_isQueue = true;
				break;
			case _g2862.STLSet:
			case _g2862.STLUnorderedSet:
				_isSet = true;
				break;
			case _g2862.STLStack:
				_isStack = true;
				break;
			case _g2862.STLVector:
				_isVector = true;
				break;
			case _g2862.None:
				switch (_g2863._g2882(typeName))
				{
					case _g2862.STLVector:
					case _g2862.STLLinkedList:
					case _g2862.STLStack:
					case _g2862.STLQueue:
					case _g2862.STLSet:
					case _g2862.STLUnorderedSet:
						_isIterator = true;
						break;
					case _g2862.STLMap:
					case _g2862.STLUnorderedMap:
						_isIterator = true;
						_isMapIterator = true;
						break;
				}
				break;
		}
	}

	public bool ElementIsEnum
	{
		get { return _collectionElement != null && _collectionElement.Copyright_LorriVik_g3341; }
	}

	public bool ElementIsArray
	{
		get
		{
			return _collectionElement != null && _collectionElement._g3340;
		}
	}

	public bool ElementIsNativePointer
	{
		get
		{
			return _collectionElement != null && _collectionElement.IsNativePointer;
		}
	}

	private void InitializeElementTypes()
	{
		if (_g3339.Length > 0)
		{
			_g3337 = _g3087._g3109(_g155);

			if (_g3337)
			{
				string lastGenericArgument = _g2238._g2253(_g3339);
				if (lastGenericArgument.Length == 0)
				{
					_g3337 = false;
					return;
				}

				_g3342 = true;
				string elementTypeName;
				string elementGenerics;
				string elementArray;
				_g3087._g3128(lastGenericArgument, out elementTypeName, out elementGenerics, out elementArray);
				_g609 elementKind = _g4148._g4039._g973(elementTypeName);
				_collectionElement = new VariableTypeInfo(elementTypeName, elementGenerics, elementArray, false, false, elementKind, false, new Copyright_LorriVik_g2266(), false);
			}
		}
		else if (this._g3342 && _resolvingIndexer == false && _indexers != null)
		{
			string elementTypeName;
			string elementGenerics;
			string elementArray;
			_g3087._g3128(_indexers[0]._g903, out elementTypeName, out elementGenerics, out elementArray);

			string simpleName = _g3087.Copyright_LorriVik_g3136(elementTypeName);

			_resolvingIndexer = _g155 == simpleName || Copyright_LorriVik_g2886._g2892(_g155, "." + simpleName);
			try
			{
				_g609 elementKind = _g4148._g4039._g973(elementTypeName);
				_indexerElement = new VariableTypeInfo(elementTypeName, elementGenerics, elementArray, false, false, elementKind, false, new Copyright_LorriVik_g2266(), false);
			}
			finally
			{
				_resolvingIndexer = false;
			}
		}
	}

	private VariableTypeInfo NextElement(ref string line, ref string expression, ref int end, out _g3335 elementKind)
	{
		elementKind = _g3335.None;

		if (_g3340)
		{
			if (end < line.Length && _g2918._g2980(line, end) == '[')
			{
				int idx = line.IndexOf('[', end);
				char next = _g2918._g2980(line, idx + 1);
				if (next != ']' && next != ',' && next != '[')
				{
					int rank;
					int close = _g172._g199(line, idx, this._g3338, out rank);
					if (close > -1)
					{
						end = close + 1;
						if (rank == this._g3338)
						{
							expression = expression + line.Substring(idx, 1 + close - idx);

							if (_arrayElement != null)
							{
								elementKind = _g3335.ArrayObjectType;
								return _arrayElement;
							}
							return null;
						}
					}
				}
			}
		}
		else if (_g3337)
		{
			if (_collectionElement == null)
			{
				return null;
			}

			if (end < line.Length && _g2918._g2980(line, end) == '[')
			{
				int idx = line.IndexOf('[', end);
				int close = _g172._g180(line, idx);
				if (close > -1)
				{
					expression = expression + line.Substring(end, 1 + close - end);
					end = close + 1;
					elementKind = _g3335._g3099;
					return _collectionElement;
				}
			}
		}
		else if (_indexerElement != null && end < line.Length && _g2918._g2980(line, end) == '[')
		{
			int idx = line.IndexOf('[', end);
			if (_g2918._g2980(line, idx + 1) != ']')
			{
				int close = _g172._g180(line, idx);
				if (close > -1)
				{
					expression = expression + line.Substring(end, 1 + close - end);
					end = close + 1;
					elementKind = _g3335.NonGenericTypeWithIndexer;
					return _indexerElement;
				}
			}
		}

		return null;
	}

	public void ConvertVariable(ref string line, string contextType, bool isDeclaration, ref int start, ref int end, string declaringMember, bool skipTupleConversion, bool pointerOnly)
	{
		string resolvedTypeName = _g155;
		string resolvedGenerics = _g3339;
		string resolvedArray = Copyright_LorriVik_g156;
		VariableTypeInfo current;
		if (_g2238._g2242(declaringMember, _g2652, contextType, ref resolvedTypeName, ref resolvedGenerics, ref resolvedArray, false))
		{
			Copyright_LorriVik_g3766._g3773(ref resolvedGenerics, ref resolvedArray);
			_g609 resolvedKind = _g4148._g4039._g973(resolvedTypeName);
			current = new VariableTypeInfo(resolvedTypeName, resolvedGenerics, resolvedArray, false, false, resolvedKind, false, new Copyright_LorriVik_g2266(), false);
		}
		else if (ResolveGenericArguments)
		{
			string contextGenerics = _g4148._g4039.Copyright_LorriVik_g3061(contextType);
			current = new VariableTypeInfo(_g155, contextGenerics, Copyright_LorriVik_g156, IsNativePointer, _isReference, _typeKind, _isTupleVariable, new Copyright_LorriVik_g2266(), false);
		}
		else
		{
			current = this;
		}

		bool isBracketed = _g3087._g3123(line, start, end);
		if (isBracketed)
		{
			end++;
			start--;
		}

		try
		{
			string variable = line.Substring(start, end - start);
			bool first = true;
			while (first || current._g3337 || current._indexerElement != null || current._g3340)
			{
				if (first)
				{
					first = false;
				}
				else
				{
					_g3335 elementKind;
					current = current.NextElement(ref line, ref variable, ref end, out elementKind);
					if (current == null)
					{
						return;
					}

				}

				if (pointerOnly)
				{
					if (current.IsNativePointer == false)
					{
						if (current.IsPointer)
						{
							_g477._g572(ref line, variable, current._g155, "Indirection", false, ref start, ref end);
						}
						if (current.NeedsDereference)
						{
							_g477._g573(ref line, current._g155, "Dereference", end);
						}
					}
				}
				else
				{
					if (current._g3340 && current._isMultiDimensionalArray == false || current._isTupleVariable)
					{
						_g477.Copyright_LorriVik_g576(ref line, variable, ref start, ref end);
					}

					ConvertAccess(ref line, current, variable, isDeclaration, ref start, ref end);
					if (current._isChar && current._isTupleVariable == false && current._g3340 == false)
					{
						_g3798._g3837(ref line, variable, ref start, ref end);
					}

					current._memberConverter.Copyright_LorriVik_g4146(ref line, ref start, ref end);

					if (current._g3340)
					{
						if (end >= line.Length)
						{
							continue;
						}
						if (Copyright_LorriVik_g721._g760(ref line, variable, start, end))
						{
							return;
						}
						if (_g2918._g2980(line, end) == '[')
						{
							continue;
						}
						_g3798._g3845(ref line, variable, "", ref start, ref end);
						return;
					}


					Copyright_LorriVik_g2441 replacement;
					if (current._memberReplacements != null && MemberReplacements._g2484(ref line, current._memberReplacements, variable, ref start, ref end, out replacement))
					{
						return;
					}

					if (current._isNumeric)
					{
						if (current._isSpecialInteger)
						{
							_g477._g529(ref line, ref start, ref end);
						}
						if (current._isUnsigned && end < line.Length && _g2918._g2942(line, end, "-", true, true, true))
						{
							int minusIndex = line.IndexOf('-', end);
							string operand = _g3087._g3152(line, minusIndex, _g3085.None);
							string operandType;
							string operandGenerics;
							string operandArray;

							if (operand.Length > 0 && _g3347._g3030(operand, out operandType, out operandGenerics, out operandArray, false, false) && _g3347._g3413(operandType))
							{
								line = line.Insert(end, ")");
								line = line.Insert(start, "CInt(");
								start += "CInt(".Length;
								end = start + variable.Length;
							}
						}
					}
					if (current._isReferenceType)
					{
						_g3798._g3845(ref line, variable, "", ref start, ref end);
					}

					if (current._isString || current._isTupleVariable)
					{
						ConvertStringOrTuple(ref line, current._isString, current._isTupleVariable, current.IsNativePointer, skipTupleConversion, variable, ref start, ref end);
					}
					else if (current._isComplex)
					{
						_g983.Copyright_LorriVik_g996(ref line, variable, ref start, ref end);
					}
					else if (current._isObject)
					{
						Copyright_LorriVik_g721._g769(ref line, variable, ref start, ref end);
					}
					else if (current._isSystemType)
					{
						Copyright_LorriVik_g721._g770(ref line, variable, ref start, ref end);
					}
					else if (current._isVector)
					{
						// vector
						Copyright_LorriVik_g721.Copyright_LorriVik_g766(ref line, variable, current._g3339, ref start, ref end);
					}
					else if (current._isListOrDeque) // list or deque
					{
						Copyright_LorriVik_g721._g762(ref line, variable, current._g3339, ref start, ref end);
					}
					else if (current._isQueue) // queue
					{
						Copyright_LorriVik_g721._g757(ref line, current._g3339, ref start, ref end);
					}
					else if (current._isStack)
					{
						Copyright_LorriVik_g721._g758(ref line, current._g3339, ref start, ref end);
					}
					else if (current._isMap)
					{
						Copyright_LorriVik_g721._g765(ref line, variable, current._g3339, ref start, ref end, current._g155);
					}
					else if (current._isSet) // set or unordered set
					{
						Copyright_LorriVik_g721._g763(ref line, variable, current._g3339, ref start, ref end);
					}
					else if (current._isIterator || current._isCharEnumerator) // C++ iterator
					{
						Copyright_LorriVik_g721.Copyright_LorriVik_g771(ref line, variable, current._isCharEnumerator, current._isMapIterator, ref start, ref end);

						if (current._iteratorElement != null)
						{
							if (end < line.Length && _g2918._g2942(line, end, ".Current", false, true, true))
							{
								int currentEnd = end + ".Current".Length;
								current._iteratorElement.ConvertVariable(ref line, contextType, isDeclaration, ref start, ref currentEnd, "", skipTupleConversion, pointerOnly);
							}
							else
							{
								current._iteratorElement.ConvertVariable(ref line, contextType, isDeclaration, ref start, ref end, "", skipTupleConversion, pointerOnly);
							}
						}
					}
					else if (current._isException)
					{ // System exception
						Copyright_LorriVik_g721._g759(ref line, end);
					}
					else if (current._isSystemTuple)
					{ // Tuple
						_g983._g989(ref line, variable, current._g3339, ref start, ref end);
					}
					else if (current._hasIndexer)
					{ // user defined type with indexer
						_g983.Copyright_LorriVik_g991(ref line, variable, current._indexerTypeName, ref start, ref end);
					}
					else if (current.IsSpan)
					{ // span
						Copyright_LorriVik_g721._g768(ref line, start, end);
					}
				}
			}
		}
		finally
		{
			if (isBracketed)
			{
				start++;
				end--;
			}
		}
	}

	private static void ConvertAccess(ref string line, VariableTypeInfo info, string variable, bool isDeclaration, ref int start, ref int end)
	{
		_g3087._g3134(ref line, variable);

		if (info._g3340)
		{
			_g924._g925(ref line, variable, ref start, ref end);
		}

		bool handled = false;
		if (info.IsNativePointer || info._isString || info._g3340)
		{
			handled = _g924._g927(ref line, variable, info._isString || info._g3340, ref start, ref end);
		}

		if (info._g3340)
		{
			_g924._g933(ref line, variable, ref start, ref end);
		}

		if (info._isString == false && info._g3340 == false && info._isReference == false && info._isTupleVariable == false && (handled || info.IsNativePointer == false || variable == "Me" || variable == "MyBase") && Options._g839._g858)
		{
			if (isDeclaration == false && line.Substring(0, start).Trim().Length == 0 && _g2918._g2942(Copyright_LorriVik_g2886._g2887(line), 0, variable + "=", false, false, true))
			{
				_g477._g538(ref line, variable, info._typeKind, info.IsNativePointer, info._g155, info._g3339, handled);
			}
			else if (line.Substring(0, start).Trim() == _g3638._g1118 && end == line.Length)
			{
				ConvertToConstructorCall(ref line, variable, info, ref start, ref end);
			}
		}

		if (info._applyTrailingConversion)
		{
			_g924._g933(ref line, variable, ref start, ref end);
		}
	}

	private static void ConvertToConstructorCall(ref string line, string variable, VariableTypeInfo info, ref int start, ref int end)
	{
		if (Options._g839._g858 && info.IsClassicUserDefinedType)
		{
			if (TorbeLio._g3304(info._g155))
			{
				return;
			}

			string newExpression = _g2379.Copyright_LorriVik_g2416 + " " + info._g155 + info._g3339;

			line = _g2918.Copyright_LorriVik_g2936(line) + _g3638._g1118 + " " + newExpression + "(" + variable + ")";

			start = Copyright_LorriVik_g2886._g2895(line, "(" + variable + ")") + 1;
			end = start + variable.Length;

			_g4082 classInfo = _g4148._g4039._g3013(info._g155);

			if (classInfo != null && classInfo._g2828 == false)
			{
				Copyright_LorriVik_g2486._g2509(_g365.CopyConstructor);
			}
		}
	}

	private static void ConvertStringOrTuple(ref string line, bool isString, bool isTuple, bool isNativePointer, bool skipTupleConversion, string variable, ref int start, ref int end)
	{
		line = _g2918._g2960(line, variable + " [", variable + "[", true, false, true);
		line = _g2918._g2960(line, variable + "+", variable + " +", true, false, true);

		if (isTuple && skipTupleConversion == false)
		{
			_g477._g502(ref line, variable, start, end);
		}

		if (isString)
		{
			Copyright_LorriVik_g721._g753(ref line, variable, ref start, ref end);
		}

		if (end < line.Length && _g2918._g2980(line, end) == '[')
		{
			int idx = line.IndexOf('[', end);

			if (idx + 1 < line.Length && line[idx + 1] != '"')
			{
				int close = _g172._g180(line, idx);
				if (close > -1)
				{
					if (close + 1 == line.Length || _g2918._g2942(line, close + 1, _g3638._g3643, true, true, true) == false)
					{
						if (close + 1 < line.Length && _g2918._g2980(line, close + 1) == '=' && _g2918._g2942(line, close + 1, "==", true, true, true) == false)
						{
							if ((isTuple && isNativePointer) == false)
							{
								_g477._g494(ref line, variable, idx, close);
								return;
							}
						}
						else
						{
							int i = close + 1;
							int oldPos = start;
							_g3798._g3837(ref line, line.Substring(start, 1 + close - start), ref start, ref i);
							if (oldPos != start)
							{
								end += start - oldPos;
							}

							idx = line.IndexOf('[', end);
							string indexArguments = _g172._g178(line, idx);
							if (indexArguments.Length > 0 && _g2918._g2963(indexArguments, ',', false).Length == 1)
							{
								line = _g2918._g2959(line, idx, 1, ".Chars[");
							}
						}
					}
				}
			}
		}

		if (isTuple == false)
		{
			_g3798._g3812(ref line, variable, ref start, ref end);
		}

		if (isTuple)
		{
			_g477.Copyright_LorriVik_g501(ref line, ref start, ref end);
		}
	}
}
