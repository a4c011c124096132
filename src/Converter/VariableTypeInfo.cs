/*
 * Describes one variable's type and rewrites the text of a line around an occurrence of that
 * variable. The type is given as a name, generic arguments and an array suffix. The constructor
 * sorts the type into flags (numeric, string, char, library collection kind, iterator, pointer,
 * reference type) using registry class data and base types. It also builds child VariableTypeInfo
 * objects for the element reached by indexing an array, a generic collection or an indexer, and
 * for an iterator's element. ConvertVariable starts at the variable and walks through each
 * following bracketed index with NextElement, applying ConvertAccess and then one type-specific
 * member conversion at each step. Positions are passed as ref start/end indices so that helpers
 * can move them as text is inserted.
 */
using System;
using System.Collections.Generic;

internal class VariableTypeInfo : _g2645
{
	/// <summary>
	/// Built at the end of the constructor from the type parts and the pointer flag;
	/// ConvertVariable runs the converter of whichever type is current at each step.
	/// </summary>
	private readonly ArgumentConverter _memberConverter;
	private readonly bool _isReference;
	private readonly bool _isMultiDimensionalArray;
	/// <summary>
	/// Computed from the type name, the generic arguments and the class's base types; base types
	/// are null when the registry has no class for the name.
	/// </summary>
	private readonly List<Copyright_LorriVik_g2441> _memberReplacements;
	private readonly bool _isObject;
	private readonly bool _isSystemType;
	private readonly bool _isSpecialGenericType;
	private readonly bool _hasIndexer; // user defined type with indexer

	/// <summary>
	/// Set only when _isSpecialGenericType or _hasIndexer is true, from the last generic argument;
	/// it is passed to the indexer conversion in ConvertVariable.
	/// </summary>
	private readonly string _indexerTypeName;

	private readonly bool _isSystemTuple;
	private readonly bool _isCharEnumerator;
	/// <summary>
	/// Char for System.CharEnumerator, or the single generic argument of any other iterator;
	/// ConvertVariable recurses into it after converting the iterator itself.
	/// </summary>
	private readonly VariableTypeInfo _iteratorElement;
	private readonly bool _isReferenceType;
	private readonly bool _isNumeric;
	private readonly bool _isSpecialInteger;
	private readonly bool _isUnsigned;
	private readonly bool _isString;
	private readonly bool _isComplex;
	private readonly bool _isChar;
	private readonly bool _isTupleVariable;
	/// <summary>
	/// True for tuple variables, strings and non-enum types that are not value-like; ConvertAccess
	/// then runs one more _g924._g933 pass.
	/// </summary>
	private readonly bool _applyTrailingConversion;
	private readonly List<_g902> _indexers;

	private readonly TypeCategory _category;

	/// <summary>
	/// These flags are mutable because ApplyCollectionKind sets them for the type and again for
	/// every base type, so flags only accumulate across the hierarchy.
	/// </summary>
	private bool _isVector;
	private bool _isListOrDeque;
	private bool _isQueue;
	private bool _isStack;
	private bool _isMap;
	private bool _isSet;
	private bool _isException;
	private bool _isIterator;
	private bool _isMapIterator;

	/// <summary>
	/// The type left after indexing every rank: the same name and generic arguments with an empty
	/// array suffix.
	/// </summary>
	private VariableTypeInfo _arrayElement;

	private VariableTypeInfo _collectionElement;
	/// <summary>
	/// Built from the first registered indexer's type, and only when the type has no generic
	/// arguments.
	/// </summary>
	private VariableTypeInfo _indexerElement;

	public readonly bool HasCallOperator;
	public readonly bool IsNativePointer;

	public readonly bool HasIndirectionOperator; // class with a unary operator*
	public readonly bool HasArrowOperator;
	public readonly bool ResolveGenericArguments;
	public readonly bool IsIterator;

	/// <summary>
	/// Static recursion guard: true while building the indexer element of a type whose indexer
	/// returns that same type, so the nested constructor skips building its own indexer element. It
	/// is shared by all instances.
	/// </summary>
	private static bool _resolvingIndexer;

	/// <summary>
	/// The order of the steps matters: IsEnum, fundamentalType and baseTypes are all settled before
	/// the collection and element steps that read them.
	/// </summary>
	public VariableTypeInfo(string typeName, string genericArguments, string arraySuffix, bool isNativePointer, bool isReference, TypeCategory category, bool isTupleVariable, TemplateContext context, bool resolveGenericArguments)
	{
		TypeName = typeName;
		GenericArguments = genericArguments;
		Context = context;

		if (GenericArguments.Length > 0)
		{
			// Left at its default when there are no generic arguments.
			GenericArgumentCount = TemplateResolver.CountArguments(GenericArguments);
		}

		if (arraySuffix.Length > 0)
		{
			IsArray = true;
			ArraySuffix = arraySuffix;
			// Counts '[' only, so "[][]" gives rank 2, while "[,]" gives rank 1 and is marked
			// multi-dimensional below because of its comma.
			ArrayRank = TextHelper.CountOccurrences(ArraySuffix, '[');
		}

		ClassData classInfo;
		bool isKnownClass;
		GetClassInfo(out classInfo, out isKnownClass);
		List<BaseTypeInfo> baseTypes;
		if (isKnownClass)
		{
			HasCallOperator = classInfo.HasCallOperator;
			baseTypes = classInfo.BaseTypes;
		}
		else
		{
			baseTypes = null;
		}

		ResolveGenericArguments = resolveGenericArguments;

		_memberReplacements = GetMemberReplacements(TypeName, GenericArguments, baseTypes);

		// A prefix test only; it limits Complex and Tuple detection and stops the walk through
		// base types.
		bool isLibraryType = StringHelper.StartsWithOrdinal(TypeName, "std::") || StringHelper.StartsWithOrdinal(TypeName, "System.");

		if (IsArray)
		{ // array
			_isMultiDimensionalArray = ArraySuffix.IndexOf(',') > -1;
		}

		_category = category;

		_isTupleVariable = isTupleVariable;
		if (_isTupleVariable)
		{ // a tuple variable
			_applyTrailingConversion = true;
		}

		bool isValueLikeType = Copyright_LorriVik_g611._g679(TypeName);

		BuiltInType fundamentalType;
		// A class known to the registry never gets a fundamental type, so the numeric, string and
		// char flags stay false for it.
		if (isKnownClass)
		{
			fundamentalType = BuiltInType.None;
		}
		else
		{
			fundamentalType = _g3347._g3418(TypeName);
			_isNumeric = _g3347._g3404(fundamentalType);
			if (_isNumeric)
			{
				// SByte and Byte are never special integers; among the other numeric types only
				// Long, UnsignedLong and UnsignedInt are. Unsigned is still computed for the byte
				// types.
				if (fundamentalType != BuiltInType.SByte && fundamentalType != BuiltInType.Byte)
				{
					_isSpecialInteger = fundamentalType == BuiltInType.Long || fundamentalType == BuiltInType.UnsignedLong || fundamentalType == BuiltInType.UnsignedInt;
				}
				_isUnsigned = _g3347._g3413(fundamentalType);
			}
		}

		if (fundamentalType == BuiltInType.None && App._g17)
		{
			_g130._g133(TypeName);
		}

		if (_isNumeric == false)
		{
			// Double has its own case so that it sets nothing; in the default branch the first
			// matching test wins.
			switch (fundamentalType)
			{
				case BuiltInType.Double:
					break;
				case BuiltInType.String:
					_isString = true;
					this._applyTrailingConversion = true;
					break;
				case BuiltInType.Char:
					_isChar = true;
					break;
				default:
					if (isLibraryType && TypeName == "System.Numerics.Complex")
					{
						_isComplex = true;
					}
					else if (TypeName == "Object")
					{
						_isObject = true;
					}
					else if (TypeName == "System.Type")
					{
						_isSystemType = true;
					}
					else if (GenericArguments.Length > 0 && _g3347._g3454(TypeName))
					{
						_isSpecialGenericType = true;
					}
					else if (GenericArguments.Length > 0 && Copyright_LorriVik_g611._g612(TypeName))
					{
						if (_g3347.Copyright_LorriVik_g3421(TemplateResolver.GetLastArgument(GenericArguments)))
						{
							_hasIndexer = true;
						}
					}
					else if (_isTupleVariable == false)
					{
						IsEnum = isKnownClass && classInfo.Kind == TypeKind.EnumType;
						if (IsEnum == false)
						{
							// Value-like types get no trailing conversion; operator flags are
							// taken only from a known class.
							this._applyTrailingConversion = !isValueLikeType;
							if (classInfo != null)
							{
								bool hasIndexerFlag;
								bool hasIndirectionOperator;
								bool hasArrowOperator;
								classInfo.Copyright_LorriVik_g2841(out hasIndexerFlag, out hasIndirectionOperator, out hasArrowOperator);
								HasIndirectionOperator = hasIndirectionOperator;
								HasArrowOperator = hasArrowOperator;
							}
						}
					}
					break;
			}

			// Both flags take their indexer type name from the last generic argument.
			if (_isSpecialGenericType || _hasIndexer)
			{
				string lastGenericArgument = TemplateResolver.GetLastArgument(GenericArguments);
				_indexerTypeName = _g3798._g3810(_g3347._g3418(lastGenericArgument));
			}
		}

		// Strings and value-like types are not reference types; known classes and "Object" are;
		// fundamentals and unknown names are not.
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

		// IntPtr and UIntPtr count as native pointers even when they are not declared as pointers.
		IsNativePointer = isNativePointer || fundamentalType == BuiltInType.IntPtr || fundamentalType == BuiltInType.UIntPtr;

		_isReference = isReference;

		// Pointer types drop any indirection or arrow operator that came from the class data.
		if (IsNativePointer)
		{
			HasIndirectionOperator = false;
			HasArrowOperator = false;
		}

		// Collection and iterator classification runs only for non-fundamental, non-enum,
		// non-special-generic types.
		if (fundamentalType == BuiltInType.None && !IsEnum && _isSpecialGenericType == false)
		{
			if (TypeName == "System.CharEnumerator")
			{
				_isCharEnumerator = true;
			}
			else if (isLibraryType && TypeName == "System.Tuple")
			{
				_isSystemTuple = true;
			}
			else
			{
				ApplyCollectionKind(TypeName);
				// Base types are walked only for non-library types that have class data.
				if (isLibraryType == false && baseTypes != null)
				{
					foreach (BaseTypeInfo baseType in baseTypes)
					{
						ApplyBaseType(baseType);
					}
				}
			}

			IsIterator = _isIterator || _isCharEnumerator;

			if (_isCharEnumerator)
			{
				_iteratorElement = new VariableTypeInfo("Char", "", "", false, false, TypeCategory.FundamentalType, false, new TemplateContext(), false);
			}
			else if (_isIterator && GenericArguments.Length > 0 && TemplateResolver.CountArguments(GenericArguments) == 1)
			{
				string elementTypeName = TemplateResolver._g2254(GenericArguments);
				_iteratorElement = new VariableTypeInfo(elementTypeName, "", "", false, false, MemberRegistry.Instance.GetTypeCategory(elementTypeName), false, new TemplateContext(), false);
			}

			// _indexers and IsIndexable are set only in this branch; for every other type they
			// keep their defaults.
			_indexers = MemberRegistry.Instance.GetIndexers(TypeName);
			IsIndexable = _indexers != null && _indexers.Count > 0;
		}

		_memberConverter = new ArgumentConverter(TypeName, GenericArguments, ArraySuffix, IsNativePointer);

		// Arrays use _arrayElement and never build collection or indexer elements.
		if (IsArray)
		{
			_arrayElement = new VariableTypeInfo(TypeName, GenericArguments, "", isNativePointer, isReference, category, isTupleVariable, Context, resolveGenericArguments);
		}
		else if (fundamentalType == BuiltInType.None && !IsEnum)
		{
			InitializeElementTypes();
		}
	}

	public bool HasElementAccess
	{
		get { return this._isString || IsArray || this.IsIndexable || _isTupleVariable; }
	}

	/// <summary>
	/// Required by ConvertToConstructorCall before it rewrites a return statement.
	/// </summary>
	public bool IsClassicUserDefinedType
	{
		get { return this.IsNativePointer == false && IsArray == false && _category == TypeCategory.ClassicUserDefinedType; }
	}

	/// <summary>
	/// Applies the base type's collection kind, then recurses into that base's own known bases.
	/// Library bases are not followed, and neither is an entry that matches the class itself by
	/// name and generic argument count. App.CancelRequested stops the walk early.
	/// </summary>
	private void ApplyBaseType(BaseTypeInfo baseType)
	{
		if (baseType != null)
		{
			ApplyCollectionKind(baseType._g359);
			ClassData classInfo;
			if (!StringHelper.StartsWithOrdinal(baseType._g359, "System.") && !StringHelper.StartsWithOrdinal(baseType._g359, "std::") && MemberRegistry.Instance.TryFindType(baseType._g359, baseType.GenericArgumentCount, out classInfo) && classInfo.BaseTypes != null)
			{
				foreach (BaseTypeInfo c in classInfo.BaseTypes)
				{
					if (classInfo.ClassName != c._g357 || classInfo.GenericArgumentCount != c.GenericArgumentCount)
					{
						if (App.CancelRequested)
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
		// System.Exception sets only the exception flag and returns before the collection lookups.
		if (typeName == "System.Exception")
		{
			_isException = true;
			return;
		}

		switch (_g2863._g2878(typeName))
		{
			case StlCollectionType.STLLinkedList:
			case StlCollectionType.STLDeque:
				_isListOrDeque = true;
				break;
			case StlCollectionType.STLMap:
			case StlCollectionType.STLUnorderedMap:
				_isMap = true;
				break;
			case StlCollectionType.STLQueue:
				_isQueue = true;
				break;
			case StlCollectionType.STLSet:
			case StlCollectionType.STLUnorderedSet:
				_isSet = true;
				break;
			case StlCollectionType.STLStack:
				_isStack = true;
				break;
			case StlCollectionType.STLVector:
				_isVector = true;
				break;
			// When the name is not a collection, a second lookup decides whether it is an iterator
			// over one; the map kinds also mark a map iterator.
			case StlCollectionType.None:
				switch (_g2863._g2882(typeName))
				{
					case StlCollectionType.STLVector:
					case StlCollectionType.STLLinkedList:
					case StlCollectionType.STLStack:
					case StlCollectionType.STLQueue:
					case StlCollectionType.STLSet:
					case StlCollectionType.STLUnorderedSet:
						_isIterator = true;
						break;
					case StlCollectionType.STLMap:
					case StlCollectionType.STLUnorderedMap:
						_isIterator = true;
						_isMapIterator = true;
						break;
				}
				break;
		}
	}

	/// <summary>
	/// These look only at _collectionElement, so they are false for arrays and for indexer-based
	/// elements.
	/// </summary>
	public bool ElementIsEnum
	{
		get { return _collectionElement != null && _collectionElement.IsEnum; }
	}

	public bool ElementIsArray
	{
		get
		{
			return _collectionElement != null && _collectionElement.IsArray;
		}
	}

	public bool ElementIsNativePointer
	{
		get
		{
			return _collectionElement != null && _collectionElement.IsNativePointer;
		}
	}

	/// <summary>
	/// A generic collection's element comes from its last generic argument, split into name,
	/// generics and array suffix. An empty last argument clears IsGenericCollection and builds
	/// nothing.
	/// </summary>
	private void InitializeElementTypes()
	{
		if (GenericArguments.Length > 0)
		{
			IsGenericCollection = _g3087._g3109(TypeName);

			if (IsGenericCollection)
			{
				string lastGenericArgument = TemplateResolver.GetLastArgument(GenericArguments);
				if (lastGenericArgument.Length == 0)
				{
					IsGenericCollection = false;
					return;
				}

				IsIndexable = true;
				string elementTypeName;
				string elementGenerics;
				string elementArray;
				DeclarationText.SplitType(lastGenericArgument, out elementTypeName, out elementGenerics, out elementArray);
				TypeCategory elementCategory = MemberRegistry.Instance.GetTypeCategory(elementTypeName);
				_collectionElement = new VariableTypeInfo(elementTypeName, elementGenerics, elementArray, false, false, elementCategory, false, new TemplateContext(), false);
			}
		}
		else if (this.IsIndexable && _resolvingIndexer == false && _indexers != null)
		{
			string elementTypeName;
			string elementGenerics;
			string elementArray;
			DeclarationText.SplitType(_indexers[0]._g903, out elementTypeName, out elementGenerics, out elementArray);

			string simpleName = Identifiers.GetLastSegment(elementTypeName);

			// Example: TypeName "Ns.Node" whose indexer returns "Node" gives simpleName "Node";
			// the type ends with ".Node", so the guard is set before the nested construction.
			_resolvingIndexer = TypeName == simpleName || StringHelper.EndsWithOrdinal(TypeName, "." + simpleName);
			try
			{
				TypeCategory elementCategory = MemberRegistry.Instance.GetTypeCategory(elementTypeName);
				_indexerElement = new VariableTypeInfo(elementTypeName, elementGenerics, elementArray, false, false, elementCategory, false, new TemplateContext(), false);
			}
			finally
			{
				// Resets the guard even when the nested constructor throws.
				_resolvingIndexer = false;
			}
		}
	}

	/// <summary>
	/// Consumes one bracketed index that follows end: it appends the index text to expression,
	/// moves end past the ']' and returns the element type. It returns null when no index follows
	/// or when the text does not match.
	/// </summary>
	private VariableTypeInfo NextElement(ref string line, ref string expression, ref int end, out IndexerTargetType elementKind)
	{
		elementKind = IndexerTargetType.None;

		if (IsArray)
		{
			if (end < line.Length && TextHelper.NextNonWhitespaceChar(line, end) == '[')
			{
				int idx = line.IndexOf('[', end);
				char next = TextHelper.NextNonWhitespaceChar(line, idx + 1);
				// "[]", "[," and "[[" do not start an index expression, so nothing is consumed.
				if (next != ']' && next != ',' && next != '[')
				{
					int rank;
					int close = Brackets._g199(line, idx, this.ArrayRank, out rank);
					if (close > -1)
					{
						end = close + 1;
						// Only an index covering all ArrayRank dimensions yields the element; for
						// arrays the appended text starts at '[', while the other branches also
						// keep the whitespace before it.
						if (rank == this.ArrayRank)
						{
							expression = expression + line.Substring(idx, 1 + close - idx);

							if (_arrayElement != null)
							{
								elementKind = IndexerTargetType.ArrayObjectType;
								return _arrayElement;
							}
							return null;
						}
					}
				}
			}
		}
		else if (IsGenericCollection)
		{
			// A collection without an element ends the walk.
			if (_collectionElement == null)
			{
				return null;
			}

			if (end < line.Length && TextHelper.NextNonWhitespaceChar(line, end) == '[')
			{
				int idx = line.IndexOf('[', end);
				int close = Brackets.FindClosingParen(line, idx);
				if (close > -1)
				{
					expression = expression + line.Substring(end, 1 + close - end);
					end = close + 1;
					elementKind = IndexerTargetType._g3099;
					return _collectionElement;
				}
			}
		}
		else if (_indexerElement != null && end < line.Length && TextHelper.NextNonWhitespaceChar(line, end) == '[')
		{
			int idx = line.IndexOf('[', end);
			if (TextHelper.NextNonWhitespaceChar(line, idx + 1) != ']')
			{
				int close = Brackets.FindClosingParen(line, idx);
				if (close > -1)
				{
					expression = expression + line.Substring(end, 1 + close - end);
					end = close + 1;
					elementKind = IndexerTargetType.NonGenericTypeWithIndexer;
					return _indexerElement;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Picks the type to start from. If template arguments resolve, a fresh info is built for the
	/// resolved type; otherwise, if ResolveGenericArguments is set, the type is rebuilt with
	/// generics from the qualifier's expression type; otherwise this instance is used.
	/// </summary>
	public void ConvertVariable(ref string line, string qualifier, bool isDeclaration, ref int start, ref int end, string templateArguments, bool skipTupleConversion, bool pointerOnly)
	{
		string resolvedTypeName = TypeName;
		string resolvedGenerics = GenericArguments;
		string resolvedArray = ArraySuffix;
		VariableTypeInfo current;
		if (TemplateResolver.Resolve(templateArguments, Context, qualifier, ref resolvedTypeName, ref resolvedGenerics, ref resolvedArray, false))
		{
			DeclarationText.NormalizeTypeParts(ref resolvedGenerics, ref resolvedArray);
			TypeCategory resolvedCategory = MemberRegistry.Instance.GetTypeCategory(resolvedTypeName);
			current = new VariableTypeInfo(resolvedTypeName, resolvedGenerics, resolvedArray, false, false, resolvedCategory, false, new TemplateContext(), false);
		}
		else if (ResolveGenericArguments)
		{
			string qualifierGenerics = MemberRegistry.Instance.GetExpressionType(qualifier);
			current = new VariableTypeInfo(TypeName, qualifierGenerics, ArraySuffix, IsNativePointer, _isReference, _category, _isTupleVariable, new TemplateContext(), false);
		}
		else
		{
			current = this;
		}

		// Bracketed variables are widened by one character on each side; the finally block shrinks
		// them back, also on the early returns.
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
			// The first pass converts the variable itself. Later passes run only while the current
			// type can be indexed, and each one calls NextElement to extend variable and end; a
			// null result ends conversion.
			while (first || current.IsGenericCollection || current._indexerElement != null || current.IsArray)
			{
				if (first)
				{
					first = false;
				}
				else
				{
					IndexerTargetType elementKind;
					current = current.NextElement(ref line, ref variable, ref end, out elementKind);
					if (current == null)
					{
						return;
					}

				}

				// In pointer-only mode only class indirection and arrow operators are rewritten,
				// and nothing else is converted.
				if (pointerOnly)
				{
					if (current.IsNativePointer == false)
					{
						if (current.HasIndirectionOperator)
						{
							_g477._g572(ref line, variable, current.TypeName, "Indirection", false, ref start, ref end);
						}
						if (current.HasArrowOperator)
						{
							_g477._g573(ref line, current.TypeName, "Dereference", end);
						}
					}
				}
				else
				{
					// && binds tighter than ||, so this means single-dimension arrays or tuple
					// variables.
					if (current.IsArray && current._isMultiDimensionalArray == false || current._isTupleVariable)
					{
						_g477.Copyright_LorriVik_g576(ref line, variable, ref start, ref end);
					}

					ConvertAccess(ref line, current, variable, isDeclaration, ref start, ref end);
					// Char conversion applies only to plain char variables, not to char arrays or
					// tuples.
					if (current._isChar && current._isTupleVariable == false && current.IsArray == false)
					{
						_g3798._g3837(ref line, variable, ref start, ref end);
					}

					current._memberConverter.Copyright_LorriVik_g4146(ref line, ref start, ref end);

					// For arrays, reaching the end of the line continues the loop, and NextElement
					// then returns null, which ends conversion. A following '[' moves on to the
					// next element; anything else finalizes the array and returns.
					if (current.IsArray)
					{
						if (end >= line.Length)
						{
							continue;
						}
						if (StlMemberConverter.ConvertArrayMember(ref line, variable, start, end))
						{
							return;
						}
						if (TextHelper.NextNonWhitespaceChar(line, end) == '[')
						{
							continue;
						}
						_g3798._g3845(ref line, variable, "", ref start, ref end);
						return;
					}


					Copyright_LorriVik_g2441 replacement;
					// A matching member replacement finishes this variable.
					if (current._memberReplacements != null && MemberReplacements._g2484(ref line, current._memberReplacements, variable, ref start, ref end, out replacement))
					{
						return;
					}

					if (current._isNumeric)
					{
						// Applies only to the special integers Long, UnsignedLong and UnsignedInt.
						if (current._isSpecialInteger)
						{
							_g477._g529(ref line, ref start, ref end);
						}
						// Unsigned minus unsigned is wrapped in CInt. Example: "x - y" with start
						// 0 and end 1 becomes "CInt(x) - y", with start 5 and end 6.
						if (current._isUnsigned && end < line.Length && TextHelper.StartsWithToken(line, end, "-", true, true, true))
						{
							int minusIndex = line.IndexOf('-', end);
							string operand = _g3087._g3152(line, minusIndex, OperatorPrecedence.None);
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

					// A type can carry several kind flags from its base types; only the first flag
					// in this order is used.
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
						StlMemberConverter._g769(ref line, variable, ref start, ref end);
					}
					else if (current._isSystemType)
					{
						StlMemberConverter._g770(ref line, variable, ref start, ref end);
					}
					else if (current._isVector)
					{
						// vector
						StlMemberConverter.ConvertVectorMember(ref line, variable, current.GenericArguments, ref start, ref end);
					}
					else if (current._isListOrDeque) // list or deque
					{
						StlMemberConverter.ConvertListMember(ref line, variable, current.GenericArguments, ref start, ref end);
					}
					else if (current._isQueue) // queue
					{
						StlMemberConverter.ConvertQueueMember(ref line, current.GenericArguments, ref start, ref end);
					}
					else if (current._isStack)
					{
						StlMemberConverter.ConvertStackMember(ref line, current.GenericArguments, ref start, ref end);
					}
					else if (current._isMap)
					{
						StlMemberConverter.ConvertMapMember(ref line, variable, current.GenericArguments, ref start, ref end, current.TypeName);
					}
					else if (current._isSet) // set or unordered set
					{
						StlMemberConverter.ConvertSetMember(ref line, variable, current.GenericArguments, ref start, ref end);
					}
					else if (current._isIterator || current._isCharEnumerator) // C++ iterator
					{
						StlMemberConverter.Copyright_LorriVik_g771(ref line, variable, current._isCharEnumerator, current._isMapIterator, ref start, ref end);

						// After ".Current" the element is converted with a separate end index, so
						// this call's end is not moved. Template arguments are not passed on.
						if (current._iteratorElement != null)
						{
							if (end < line.Length && TextHelper.StartsWithToken(line, end, ".Current", false, true, true))
							{
								int currentEnd = end + ".Current".Length;
								current._iteratorElement.ConvertVariable(ref line, qualifier, isDeclaration, ref start, ref currentEnd, "", skipTupleConversion, pointerOnly);
							}
							else
							{
								current._iteratorElement.ConvertVariable(ref line, qualifier, isDeclaration, ref start, ref end, "", skipTupleConversion, pointerOnly);
							}
						}
					}
					else if (current._isException)
					{ // System exception
						StlMemberConverter.ConvertExceptionMember(ref line, end);
					}
					else if (current._isSystemTuple)
					{ // Tuple
						_g983._g989(ref line, variable, current.GenericArguments, ref start, ref end);
					}
					else if (current._hasIndexer)
					{ // user defined type with indexer
						_g983.Copyright_LorriVik_g991(ref line, variable, current._indexerTypeName, ref start, ref end);
					}
					else if (current.HasCallOperator)
					{ // functor
						StlMemberConverter._g768(ref line, start, end);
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

	/// <summary>
	/// Access-conversion steps run in a fixed order: array steps around the pointer/string step,
	/// then copy detection, then the trailing conversion. handled records whether the
	/// pointer/string step changed anything.
	/// </summary>
	private static void ConvertAccess(ref string line, VariableTypeInfo info, string variable, bool isDeclaration, ref int start, ref int end)
	{
		_g3087._g3134(ref line, variable);

		if (info.IsArray)
		{
			_g924._g925(ref line, variable, ref start, ref end);
		}

		bool handled = false;
		if (info.IsNativePointer || info._isString || info.IsArray)
		{
			handled = _g924._g927(ref line, variable, info._isString || info.IsArray, ref start, ref end);
		}

		if (info.IsArray)
		{
			_g924._g933(ref line, variable, ref start, ref end);
		}

		// Copy detection skips strings, arrays, references and tuples. A pointer qualifies only if
		// the pointer step handled it or it is Me/MyBase, and the option must be enabled.
		if (info._isString == false && info.IsArray == false && info._isReference == false && info._isTupleVariable == false && (handled || info.IsNativePointer == false || variable == "Me" || variable == "MyBase") && Options.CPlusPlusOptions.DetectCopyAssignmentOrConstruction)
		{
			// Matches a non-declaration line that, with whitespace removed, starts with
			// "variable=" and has only whitespace before the variable.
			if (isDeclaration == false && line.Substring(0, start).Trim().Length == 0 && TextHelper.StartsWithToken(StringHelper.RemoveWhitespace(line), 0, variable + "=", false, false, true))
			{
				_g477._g538(ref line, variable, info._category, info.IsNativePointer, info.TypeName, info.GenericArguments, handled);
			}
			else if (line.Substring(0, start).Trim() == VbKeywords.Return && end == line.Length)
			{
				ConvertToConstructorCall(ref line, variable, info, ref start, ref end);
			}
		}

		if (info._applyTrailingConversion)
		{
			_g924._g933(ref line, variable, ref start, ref end);
		}
	}

	/// <summary>
	/// Rewrites a whole return line as indentation, Return and a new-expression of the type with
	/// the variable as its argument. start and end are then moved to the variable inside the
	/// parentheses. Types excluded by IsCopyConstructionExcluded are left unchanged.
	/// </summary>
	private static void ConvertToConstructorCall(ref string line, string variable, VariableTypeInfo info, ref int start, ref int end)
	{
		if (Options.CPlusPlusOptions.DetectCopyAssignmentOrConstruction && info.IsClassicUserDefinedType)
		{
			if (TorbeLio.IsCopyConstructionExcluded(info.TypeName))
			{
				return;
			}

			string newExpression = _g2379.Copyright_LorriVik_g2416 + " " + info.TypeName + info.GenericArguments;

			line = TextHelper.GetIndentation(line) + VbKeywords.Return + " " + newExpression + "(" + variable + ")";

			// Locates the first "(variable)" in the new line, one past its '('.
			start = StringHelper.IndexOfOrdinal(line, "(" + variable + ")") + 1;
			end = start + variable.Length;

			ClassData classInfo = MemberRegistry.Instance.FindTypeForName(info.TypeName);

			// Adds a note when the class is known but has no copy constructor.
			if (classInfo != null && classInfo.HasCopyConstructor == false)
			{
				ConversionNotes.Add(NoteKind.CopyConstructor);
			}
		}
	}

	private static void ConvertStringOrTuple(ref string line, bool isString, bool isTuple, bool isNativePointer, bool skipTupleConversion, string variable, ref int start, ref int end)
	{
		// Spacing is normalized first: "s [" becomes "s[" and "s+" becomes "s +".
		line = TextHelper.ReplaceText(line, variable + " [", variable + "[", true, false, true);
		line = TextHelper.ReplaceText(line, variable + "+", variable + " +", true, false, true);

		if (isTuple && skipTupleConversion == false)
		{
			_g477._g502(ref line, variable, start, end);
		}

		if (isString)
		{
			StlMemberConverter.ConvertStringMember(ref line, variable, ref start, ref end);
		}

		if (end < line.Length && TextHelper.NextNonWhitespaceChar(line, end) == '[')
		{
			int idx = line.IndexOf('[', end);

			// An index that starts with a quote is skipped.
			if (idx + 1 < line.Length && line[idx + 1] != '"')
			{
				int close = Brackets.FindClosingParen(line, idx);
				if (close > -1)
				{
					if (close + 1 == line.Length || TextHelper.StartsWithToken(line, close + 1, VbKeywords._g3643, true, true, true) == false)
					{
						// An assignment to the element ("s[i] = …", but not "==") is handed to
						// _g477._g494, which ends the method; for tuple pointers this is skipped.
						if (close + 1 < line.Length && TextHelper.NextNonWhitespaceChar(line, close + 1) == '=' && TextHelper.StartsWithToken(line, close + 1, "==", true, true, true) == false)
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
							// Converts the whole "s[…]" text as a char access; any shift of start
							// is carried over to end.
							_g3798._g3837(ref line, line.Substring(start, 1 + close - start), ref start, ref i);
							if (oldPos != start)
							{
								end += start - oldPos;
							}

							idx = line.IndexOf('[', end);
							string indexArguments = Brackets.GetParenthesizedText(line, idx);
							// Only a single top-level index argument becomes ".Chars[": "s[i]"
							// becomes "s.Chars[i]", while "s[i, j]" is left unchanged.
							if (indexArguments.Length > 0 && TextHelper.SplitTopLevel(indexArguments, ',', false).Length == 1)
							{
								line = StringHelper.Splice(line, idx, 1, ".Chars[");
							}
						}
					}
				}
			}
		}

		// Strings end with _g3798._g3812, and tuples with the other _g477 call.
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
