/*
 * Classifies the type of one variable into flags and nested equivalents, then passes the text
 * around each use of that variable to fix helpers chosen by those flags. The constructor runs the
 * classification once, using the type registry, the fundamental-type helpers and the container
 * lookups. It also builds child equivalents for array elements, smart pointer targets, indexer
 * return types and container elements. ApplyFixes takes a text and a start/end range of an
 * expression of this type and runs the matching fixes. When index brackets follow the expression,
 * it steps through GetNextEquivalent to the element's equivalent and fixes again, keeping start
 * and end in step with every rewrite.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;

/// <summary>
/// All fields are set only by the constructor and its helpers; ApplyFixes and its helpers only read
/// them, so one instance can serve every use of a variable.
/// </summary>
internal sealed class Conversion_CPlusPlusEquivalent : VariableTypeBase
{
	private readonly MemberAccessFixer _memberAccessFixer;
	private readonly bool _isMultidimensionalArray;
	private readonly List<ReplacementInfo> _functionStaticVariableRegExReplacements;
	private readonly bool _isObject;
	private readonly bool _isSystemType;
	private readonly bool _isFixedFundamentalTemplate;
	private readonly bool _isWrapperOfFundamental;
	private readonly string _fundamentalConversionName;
	private readonly bool _isTuple;
	private readonly bool _isCharEnumerator;
	/// <summary>
	/// Element type used after ".Current": Char for a CharEnumerator, or the single template
	/// argument of a type that derives from a container.
	/// </summary>
	private readonly Conversion_CPlusPlusEquivalent _elementEquivalent;
	private readonly bool _requiresValueCopy;
	private readonly bool _isIntegral;
	private readonly bool _isLongOrUnsignedInt;
	private readonly bool _isUnsigned;
	private readonly bool _isString;
	private readonly bool _isComplex;
	private readonly bool _isChar;
	/// <summary>
	/// Set for static variables, strings and non-enum, non-immutable user types; it makes
	/// ApplyCopyFixes run the trailing-operator fix as its last step.
	/// </summary>
	private readonly bool _applyFinalAdjustment;
	/// <summary>
	/// Indexers registered for TypeName; only the first one's return type is used, to build
	/// _indexerEquivalent.
	/// </summary>
	private readonly List<IndexerInfo> _indexers;
	private bool _isVector;
	private bool _isList;
	private bool _isQueue;
	private bool _isStack;
	private bool _isMap;
	private bool _isSet;
	private bool _isException;
	/// <summary>
	/// Set when a type or one of its bases is not itself a container kind but has a container as
	/// its base kind; _derivesFromMap also marks the map kinds.
	/// </summary>
	private bool _derivesFromContainer;
	private bool _derivesFromMap;
	/// <summary>
	/// The same type without array symbols, returned once an index expression follows an array
	/// variable.
	/// </summary>
	private Conversion_CPlusPlusEquivalent _arrayElementEquivalent;
	/// <summary>
	/// Equivalent of the last template argument of a smart pointer type.
	/// </summary>
	private Conversion_CPlusPlusEquivalent _smartPointerTarget;
	private Conversion_CPlusPlusEquivalent _indexerEquivalent;
	public readonly bool IsStruct;
	public readonly bool _isPointer;
	public readonly bool _hasIndirectionOperator;
	public readonly bool _hasDereferenceOperator;
	public readonly bool _isReferenceToPointer;
	public readonly bool _isEnumerable;
	public readonly ReferenceType _referenceType;
	public readonly bool _isReference;
	public readonly bool _isStaticVariable;
	/// <summary>
	/// Shared by all instances. While an indexer equivalent is being built for a type whose indexer
	/// returns that same type, the nested constructor sees true and builds no indexer equivalent of
	/// its own, so construction cannot recurse without end.
	/// </summary>
	private static bool _disableSelfReferenceWorkaroundFlag;

	/// <summary>
	/// arraySymbols drives array handling. For example, "[,]" gives IsArray, ArrayBracketCount 1
	/// and a multidimensional array, while "[][]" gives ArrayBracketCount 2 and not
	/// multidimensional.
	/// </summary>
	public Conversion_CPlusPlusEquivalent(string typeName, string templateArguments, string arraySymbols, bool isPointer, bool isReference, ReferenceType referenceType, bool isStaticVariable, Conversion_ConstructorNoParens constructorNoParens, bool isReferenceToPointer)
	{
		TypeName = typeName;
		TemplateArguments = templateArguments;
		ConstructorNoParens = constructorNoParens;

		// Without template arguments, TemplateArgumentCount keeps its default.
		if (TemplateArguments.Length > 0)
		{
			TemplateArgumentCount = TemplateArgumentHelper.GetArgumentCount(TemplateArguments);
		}

		if (arraySymbols.Length > 0)
		{
			IsArray = true;
			ArraySymbols = arraySymbols;
			ArrayBracketCount = StringHelper.CountOccurrences(ArraySymbols, '[');
		}

		TypeDeclarationInfo declaration;
		bool declarationFound;
		// A found declaration marks a registered user type. Such types skip fundamental
		// classification below, and their base types feed the container walk.
		TryGetTypeDeclaration(out declaration, out declarationFound);

		List<BaseTypeInfo> baseTypes;

		if (declarationFound)
		{
			IsStruct = declaration.IsStruct;
			baseTypes = declaration.BaseTypes;
		}
		else
		{
			baseTypes = null;
		}

		_isReferenceToPointer = isReferenceToPointer;
		_functionStaticVariableRegExReplacements = GetStaticVariableReplacements(TypeName, TemplateArguments, baseTypes);

		// The library prefix gates the Complex and Tuple checks and stops the walk through base
		// types.
		bool isLibraryType = StringExtensions.StartsWithOrdinal(TypeName, "std::") || StringExtensions.StartsWithOrdinal(TypeName, "System.");

		if (IsArray)
		{
			_isMultidimensionalArray = ArraySymbols.IndexOf(',') > -1;
		}

		_referenceType = referenceType;
		_isStaticVariable = isStaticVariable;

		// Static variables get the final adjustment whatever their type.
		if (_isStaticVariable)
		{
			_applyFinalAdjustment = true;
		}

		bool isImmutableType = TypeNames.IsImmutableType(TypeName);
		FundamentalType fundamentalType;

		// A registered type is never treated as fundamental, even when its name matches one.
		if (declarationFound)
		{
			fundamentalType = FundamentalType.None;
		}
		else
		{
			fundamentalType = FundamentalTypes.GetFundamentalType(TypeName);
			_isIntegral = FundamentalTypes.IsIntegral(fundamentalType);

			if (_isIntegral)
			{
				// Byte and SByte leave the wide flag false. Among the other integral types only
				// Long, UnsignedLong and UnsignedInt set it, so an unsigned short is unsigned but
				// not wide.
				if (fundamentalType != FundamentalType.SByte && fundamentalType != FundamentalType.Byte)
				{
					_isLongOrUnsignedInt = fundamentalType == FundamentalType.Long || fundamentalType == FundamentalType.UnsignedLong || fundamentalType == FundamentalType.UnsignedInt;
				}

				_isUnsigned = FundamentalTypes.IsUnsigned(fundamentalType);
			}
		}

		if (!declarationFound && fundamentalType == FundamentalType.None && App.CollectUnknownTypes)
		{
			UnknownTypes.Register(TypeName);
		}

		// Integral types skip this classification entirely. Double falls through it without
		// setting any flag.
		if (!_isIntegral)
		{
			if (fundamentalType == FundamentalType.String)
			{
				_isString = true;
				_applyFinalAdjustment = true;
			}
			else if (fundamentalType == FundamentalType.Char)
			{
				_isChar = true;
			}
			else if (fundamentalType != FundamentalType.Double)
			{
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
				else if (TemplateArguments.Length > 0 && FundamentalTypes.IsFixedFundamentalTemplate(TypeName))
				{
					_isFixedFundamentalTemplate = true;
				}
				else if (TemplateArguments.Length > 0 && TypeNames.IsWrapperType(TypeName))
				{
					// A wrapper type counts only when its last template argument names a
					// fundamental type.
					if (FundamentalTypes.IsFundamentalTypeName(TemplateArgumentHelper.GetLastArgument(TemplateArguments)))
					{
						_isWrapperOfFundamental = true;
					}
				}
				else if (!_isStaticVariable)
				{
					IsEnum = declarationFound && declaration.Kind == TypeKind.EnumType;

					if (!IsEnum)
					{
						_applyFinalAdjustment = !isImmutableType;

						if (declaration != null)
						{
							bool hasOperators;
							bool hasIndirection;
							bool hasDereference;
							declaration.GetIndirectionOperators(out hasOperators, out hasIndirection, out hasDereference);
							_hasIndirectionOperator = hasIndirection;
							_hasDereferenceOperator = hasDereference;
						}
					}
				}

				// Both template kinds take their conversion function from the fundamental type of
				// the last template argument.
				if (_isFixedFundamentalTemplate || _isWrapperOfFundamental)
				{
					string wrappedTypeName = TemplateArgumentHelper.GetLastArgument(TemplateArguments);
					_fundamentalConversionName = ConversionFixes.GetConversionFunction(FundamentalTypes.GetFundamentalType(wrappedTypeName));
				}
			}
		}

		// Strings and immutable types need no value copy. Registered types and "Object" do.
		// Everything else, fundamental types included, does not.
		if (_isString || isImmutableType)
		{
			_requiresValueCopy = false;
		}
		else if (declarationFound || typeName == "Object")
		{
			_requiresValueCopy = true;
		}
		else
		{
			_requiresValueCopy = false;
		}

		// IntPtr and UIntPtr count as pointers even without a pointer symbol. Pointers never keep
		// the operator flags set above.
		_isPointer = isPointer || fundamentalType == FundamentalType.IntPtr || fundamentalType == FundamentalType.UIntPtr;
		_isReference = isReference;

		if (_isPointer)
		{
			_hasIndirectionOperator = false;
			_hasDereferenceOperator = false;
		}

		// Container, tuple and enumerator checks apply only to non-fundamental types that are
		// neither enums nor fixed fundamental templates.
		if (fundamentalType == FundamentalType.None && !IsEnum && !_isFixedFundamentalTemplate)
		{
			if (TypeName == "System.CharEnumerator")
			{
				_isCharEnumerator = true;
			}
			else if (isLibraryType && TypeName == "System.Tuple")
			{
				_isTuple = true;
			}
			else
			{
				SetContainerFlags(TypeName);

				if (!isLibraryType && baseTypes != null)
				{
					foreach (BaseTypeInfo baseType in baseTypes)
					{
						CollectBaseTypes(baseType);
					}
				}
			}

			// Only CharEnumerator and types that derive from a container are enumerable. A direct
			// vector, list or map sets its own flag instead.
			_isEnumerable = _derivesFromContainer || _isCharEnumerator;

			if (_isCharEnumerator)
			{
				_elementEquivalent = new Conversion_CPlusPlusEquivalent("Char", "", "", false, false, ReferenceType.FundamentalType, false, new Conversion_ConstructorNoParens(), false);
			}
			else if (_derivesFromContainer && TemplateArguments.Length > 0 && TemplateArgumentHelper.GetArgumentCount(TemplateArguments) == 1)
			{
				string elementTypeName = TemplateArgumentHelper.GetFirstArgument(TemplateArguments);
				_elementEquivalent = new Conversion_CPlusPlusEquivalent(elementTypeName, "", "", false, false, TypeRegistry.Instance.GetReferenceType(elementTypeName), false, new Conversion_ConstructorNoParens(), false);
			}

			_indexers = TypeRegistry.Instance.GetIndexers(TypeName);
			HasIndexer = _indexers != null && _indexers.Count > 0;
		}

		// Every type gets a member access fixer, which ApplyFixes runs on each pass.
		_memberAccessFixer = new MemberAccessFixer(TypeName, TemplateArguments, ArraySymbols, _isPointer);

		// The element equivalent has no array symbols, so it nests at most one level. The early
		// return means arrays never get smart pointer or indexer equivalents.
		if (IsArray)
		{
			_arrayElementEquivalent = new Conversion_CPlusPlusEquivalent(TypeName, TemplateArguments, "", isPointer, isReference, referenceType, isStaticVariable, ConstructorNoParens, isReferenceToPointer);
			return;
		}

		if (fundamentalType == FundamentalType.None && !IsEnum)
		{
			InitializeElementEquivalents();
		}
	}

	/// <summary>
	/// InitializeElementEquivalents also sets HasIndexer for smart pointers, so they count here
	/// too.
	/// </summary>
	public bool RequiresSpecialHandling
	{
		get
		{
			return _isString || IsArray || HasIndexer || _isStaticVariable;
		}
	}

	/// <summary>
	/// Checked by ApplyReturnCopy before it wraps a returned value in a construction.
	/// </summary>
	public bool IsCopyableUserDefinedType
	{
		get
		{
			return !_isPointer && !IsArray && _referenceType == ReferenceType.ClassicUserDefinedType;
		}
	}

	/// <summary>
	/// Sets container flags for a base type, then recurses through the bases of a registered
	/// non-library base. Flags are only ever set, so a container anywhere in the chain marks the
	/// type. Entries with the declaring type's own name and template count are skipped to avoid
	/// looping on themselves, and a cancel request stops the walk.
	/// </summary>
	private void CollectBaseTypes(BaseTypeInfo baseType)
	{
		if (baseType == null)
		{
			return;
		}

		SetContainerFlags(baseType.FullName);

		TypeDeclarationInfo declaration;

		if (!StringExtensions.StartsWithOrdinal(baseType.FullName, "System.") && !StringExtensions.StartsWithOrdinal(baseType.FullName, "std::") && TypeRegistry.Instance.TryGetTypeDeclaration(baseType.FullName, baseType.TemplateArgumentCount, out declaration) && declaration.BaseTypes != null)
		{
			foreach (BaseTypeInfo inheritedType in declaration.BaseTypes)
			{
				if (declaration.Name != inheritedType.Name || declaration.TemplateArgumentCount != inheritedType.TemplateArgumentCount)
				{
					if (App.CancelRequested)
					{
						return;
					}

					CollectBaseTypes(inheritedType);
				}
			}
		}
	}

	/// <summary>
	/// Maps a type name to one container flag. A name that is not a container but has a container
	/// base kind sets _derivesFromContainer instead, plus _derivesFromMap for map kinds. Other
	/// kinds leave every flag unchanged.
	/// </summary>
	private void SetContainerFlags(string typeName)
	{
		if (typeName == "System.Exception")
		{
			_isException = true;
		}
		else
		{
			Conversion_STLContainerEquivalent stlContainerEquivalent = STLContainers.GetContainerKind(typeName);

			switch (stlContainerEquivalent)
			{
				case Conversion_STLContainerEquivalent.STLLinkedList:
				case Conversion_STLContainerEquivalent.STLDeque:
					_isList = true;
					break;
				case Conversion_STLContainerEquivalent.STLMap:
				case Conversion_STLContainerEquivalent.STLUnorderedMap:
					_isMap = true;
					break;
				case Conversion_STLContainerEquivalent.STLQueue:
					_isQueue = true;
					break;
				case Conversion_STLContainerEquivalent.STLSet:
				case Conversion_STLContainerEquivalent.STLUnorderedSet:
					_isSet = true;
					break;
				case Conversion_STLContainerEquivalent.STLStack:
					_isStack = true;
					break;
				case Conversion_STLContainerEquivalent.STLVector:
					_isVector = true;
					break;
				case Conversion_STLContainerEquivalent.None:
					switch (STLContainers.GetBaseContainerKind(typeName))
					{
						case Conversion_STLContainerEquivalent.STLVector:
						case Conversion_STLContainerEquivalent.STLLinkedList:
						case Conversion_STLContainerEquivalent.STLStack:
						case Conversion_STLContainerEquivalent.STLQueue:
						case Conversion_STLContainerEquivalent.STLSet:
						case Conversion_STLContainerEquivalent.STLUnorderedSet:
							_derivesFromContainer = true;
							break;
						case Conversion_STLContainerEquivalent.STLMap:
						case Conversion_STLContainerEquivalent.STLUnorderedMap:
							_derivesFromContainer = true;
							_derivesFromMap = true;
							break;
					}
					break;
			}
		}
	}

	public bool SmartPointerTargetIsEnum
	{
		get
		{
			return _smartPointerTarget != null && _smartPointerTarget.IsEnum;
		}
	}

	public bool SmartPointerTargetIsArray
	{
		get
		{
			return _smartPointerTarget != null && _smartPointerTarget.IsArray;
		}
	}

	public bool SmartPointerTargetIsPointer
	{
		get
		{
			return _smartPointerTarget != null && _smartPointerTarget._isPointer;
		}
	}

	/// <summary>
	/// A templated smart pointer gets an equivalent for its target. A non-templated type with an
	/// indexer gets one for its first indexer's return type. A templated non-smart-pointer type
	/// gets neither.
	/// </summary>
	private void InitializeElementEquivalents()
	{
		if (TemplateArguments.Length > 0)
		{
			IsSmartPointer = Declarations.IsSmartPointerType(TypeName);

			if (IsSmartPointer)
			{
				string targetDeclaration = TemplateArgumentHelper.GetLastArgument(TemplateArguments);

				// An empty last template argument leaves the type treated as an ordinary template.
				if (targetDeclaration.Length == 0)
				{
					IsSmartPointer = false;
					return;
				}

				// Marking the smart pointer as indexed lets ApplyFixes keep stepping into its
				// target.
				HasIndexer = true;

				string targetTypeName;
				string targetTemplateArguments;
				string targetArraySymbols;
				Declarations.SplitDeclaration(targetDeclaration, out targetTypeName, out targetTemplateArguments, out targetArraySymbols);
				ReferenceType targetReferenceType = TypeRegistry.Instance.GetReferenceType(targetTypeName);
				_smartPointerTarget = new Conversion_CPlusPlusEquivalent(targetTypeName, targetTemplateArguments, targetArraySymbols, false, false, targetReferenceType, false, new Conversion_ConstructorNoParens(), false);
				return;
			}
		}
		else if (HasIndexer && !_disableSelfReferenceWorkaroundFlag && _indexers != null)
		{
			string indexedTypeName;
			string indexedTemplateArguments;
			string indexedArraySymbols;
			Declarations.SplitDeclaration(_indexers[0].ReturnType, out indexedTypeName, out indexedTemplateArguments, out indexedArraySymbols);
			string unqualifiedName = Declarations.GetUnqualifiedName(indexedTypeName);
			// For example, TypeName "Ns.Matrix" whose indexer returns "Matrix" gives unqualified
			// name "Matrix", and the "." + name suffix test matches, so the flag turns true. An
			// indexer returning "Row" leaves it false, and Row may build its own indexer
			// equivalent.
			_disableSelfReferenceWorkaroundFlag = TypeName == unqualifiedName || StringExtensions.EndsWithOrdinal(TypeName, "." + unqualifiedName);

			try
			{
				ReferenceType indexedReferenceType = TypeRegistry.Instance.GetReferenceType(indexedTypeName);
				_indexerEquivalent = new Conversion_CPlusPlusEquivalent(indexedTypeName, indexedTemplateArguments, indexedArraySymbols, false, false, indexedReferenceType, false, new Conversion_ConstructorNoParens(), false);
			}
			finally
			{
				// Because the flag is static, this reset, made even when construction throws, is
				// what lets later unrelated types build indexer equivalents.
				_disableSelfReferenceWorkaroundFlag = false;
			}
		}
	}

	/// <summary>
	/// If an index bracket follows position end, this appends the index to expression, moves end
	/// past the closing bracket and returns the equivalent of the indexed value. Otherwise it
	/// returns null, which ends the ApplyFixes loop.
	/// </summary>
	private Conversion_CPlusPlusEquivalent GetNextEquivalent(ref string text, ref string expression, ref int end, out IndexingKind indexingKind)
	{
		indexingKind = IndexingKind.None;

		if (IsArray)
		{
			if (end < text.Length && StringHelper.FirstNonSpaceChar(text, end) == '[')
			{
				int openingBracket = text.IndexOf('[', end);
				char nextChar = StringHelper.FirstNonSpaceChar(text, openingBracket + 1);

				// Brackets that open empty, with a comma or with another bracket, as in "[]" or
				// "[,", are not read as indexing.
				if (nextChar != ']' && nextChar != ',' && nextChar != '[')
				{
					int bracketCount;
					int closingBracket = Brackets.FindClosingBracket(text, openingBracket, ArrayBracketCount, out bracketCount);

					if (closingBracket > -1)
					{
						end = closingBracket + 1;

						// When the reported count differs from ArrayBracketCount, end has already
						// moved past the bracket but null is still returned.
						if (bracketCount == ArrayBracketCount)
						{
							// The array path appends from the bracket itself, while the smart
							// pointer and indexer paths append from end and keep any space before
							// it.
							expression = expression + text.Substring(openingBracket, 1 + closingBracket - openingBracket);

							if (_arrayElementEquivalent != null)
							{
								indexingKind = IndexingKind.ArrayObjectType;
								return _arrayElementEquivalent;
							}

							return null;
						}
					}
				}
			}
		}
		else if (IsSmartPointer)
		{
			if (_smartPointerTarget == null)
			{
				return null;
			}

			if (end < text.Length && StringHelper.FirstNonSpaceChar(text, end) == '[')
			{
				int openingBracket = text.IndexOf('[', end);
				int closingBracket = Brackets.FindClosingBracket(text, openingBracket);

				if (closingBracket > -1)
				{
					expression = expression + text.Substring(end, 1 + closingBracket - end);
					end = closingBracket + 1;
					indexingKind = IndexingKind.SmartPointerElement;
					return _smartPointerTarget;
				}
			}
		}
		else if (_indexerEquivalent != null && end < text.Length && StringHelper.FirstNonSpaceChar(text, end) == '[')
		{
			int openingBracket = text.IndexOf('[', end);

			// Empty brackets "[]" are not an index here.
			if (StringHelper.FirstNonSpaceChar(text, openingBracket + 1) != ']')
			{
				int closingBracket = Brackets.FindClosingBracket(text, openingBracket);

				if (closingBracket > -1)
				{
					expression = expression + text.Substring(end, 1 + closingBracket - end);
					end = closingBracket + 1;
					indexingKind = IndexingKind.NonGenericTypeWithIndexer;
					return _indexerEquivalent;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// start and end delimit one expression of the equivalent's type in text; both are updated as
	/// the text is rewritten. With applyOperatorFixesOnly, only the indirection and dereference
	/// operator calls are inserted.
	/// </summary>
	public static void ApplyFixes(Conversion_CPlusPlusEquivalent equivalent, ref string text, bool isInitializer, ref int start, ref int end, bool skipStaticFix, bool applyOperatorFixesOnly)
	{
		bool isWrapped = Declarations.IsWrappedInParentheses(text, start, end);

		// Surrounding parentheses are included in the range while fixing, then removed again in
		// the finally block.
		if (isWrapped)
		{
			end = end + 1;
			start = start - 1;
		}

		try
		{
			// expression is taken once and grows as GetNextEquivalent appends indexes, so later
			// passes match, for example, "a[i]" instead of "a".
			string expression = text.Substring(start, end - start);
			bool isFirstPass = true;

			// After the first pass, the loop continues only while the current equivalent can be
			// indexed further.
			while (isFirstPass || (equivalent.IsSmartPointer || (equivalent._indexerEquivalent != null || equivalent.IsArray)))
			{
				if (isFirstPass)
				{
					isFirstPass = false;
				}
				else
				{
					IndexingKind indexingKind;
					equivalent = equivalent.GetNextEquivalent(ref text, ref expression, ref end, out indexingKind);

					if (equivalent == null)
					{
						return;
					}
				}

				if (applyOperatorFixesOnly)
				{
					if (!equivalent._isPointer)
					{
						if (equivalent._hasIndirectionOperator)
						{
							VbFixes.ReplaceOperatorCall(ref text, expression, equivalent.TypeName, "Indirection", false, ref start, ref end);
						}

						if (equivalent._hasDereferenceOperator)
						{
							VbFixes.InsertOperatorCall(ref text, equivalent.TypeName, "Dereference", end);
						}
					}
				}
				else
				{
					// This condition reads as (single-dimension array) or static variable.
					if (equivalent.IsArray && !equivalent._isMultidimensionalArray || equivalent._isStaticVariable)
					{
						VbFixes.FixArrayCopy(ref text, expression, ref start, ref end);
					}

					ApplyCopyFixes(ref text, equivalent, expression, isInitializer, ref start, ref end);

					if (equivalent._isChar && !equivalent._isStaticVariable && !equivalent.IsArray)
					{
						ConversionFixes.FixCharConversion(ref text, expression, ref start, ref end);
					}

					equivalent._memberAccessFixer.Apply(ref text, ref start, ref end);

					if (equivalent.IsArray)
					{
						if (end >= text.Length)
						{
							// With end at the end of text, the next pass's GetNextEquivalent
							// returns null, so the method returns.
							continue;
						}

						if (TypeFixes.TryFixArrayMethodCall(ref text, expression, start, end))
						{
							return;
						}

						// A following index is handled by stepping into the element equivalent on
						// the next pass.
						if (StringHelper.FirstNonSpaceChar(text, end) == '[')
						{
							continue;
						}

						// Arrays stop here and never reach the type-specific chain below.
						ConversionFixes.FixValueCopy(ref text, expression, "", ref start, ref end);
						return;
					}

					ReplacementInfo appliedReplacement;

					// A matching static-variable replacement ends all further fixing.
					if (equivalent._functionStaticVariableRegExReplacements != null && ReplacementApplier.TryApply(ref text, equivalent._functionStaticVariableRegExReplacements, expression, ref start, ref end, out appliedReplacement))
					{
						return;
					}

					if (equivalent._isIntegral)
					{
						if (equivalent._isLongOrUnsignedInt)
						{
							VbFixes.FixWideIntegerExpression(ref text, ref start, ref end);
						}

						// For an unsigned value followed by minus and an unsigned operand, the
						// expression is wrapped in CInt(...). If the check passes for "x - y" with
						// start 0 and end 1, the text becomes "CInt(x) - y", with start 5 and end
						// 6.
						if (equivalent._isUnsigned && end < text.Length && StringHelper.StartsWithAt(text, end, "-", true, true, true))
						{
							int minusIndex = text.IndexOf('-', end);
							string operand = Declarations.GetOperandAfter(text, minusIndex, OperandOptions.None);
							string operandTypeName;
							string operandTemplateArguments;
							string operandArraySymbols;

							if (operand.Length > 0 && FundamentalTypes.TryGetExpressionType(operand, out operandTypeName, out operandTemplateArguments, out operandArraySymbols, false, false) && FundamentalTypes.IsUnsigned(operandTypeName))
							{
								text = text.Insert(end, ")");
								text = text.Insert(start, "CInt(");
								start = start + "CInt(".Length;
								end = start + expression.Length;
							}
						}
					}

					if (equivalent._requiresValueCopy)
					{
						ConversionFixes.FixValueCopy(ref text, expression, "", ref start, ref end);
					}

					// Only the first matching type kind in this chain is applied.
					if (equivalent._isString || equivalent._isStaticVariable)
					{
						ApplyStringAndStaticFixes(ref text, equivalent._isString, equivalent._isStaticVariable, equivalent._isPointer, skipStaticFix, expression, ref start, ref end);
					}
					else if (equivalent._isComplex)
					{
						TypeFixes.FixComplex(ref text, expression, ref start, ref end);
					}
					else if (equivalent._isObject)
					{
						TypeFixes.FixObject(ref text, ref end);
					}
					else if (equivalent._isSystemType)
					{
						TypeFixes.FixSystemType(ref text, ref end);
					}
					else if (equivalent._isVector)
					{
						TypeFixes.FixVector(ref text, expression, equivalent.TemplateArguments, ref start, ref end);
					}
					else if (equivalent._isList)
					{
						TypeFixes.FixList(ref text, expression, equivalent.TemplateArguments, ref start, ref end);
					}
					else if (equivalent._isQueue)
					{
						TypeFixes.FixQueue(ref text, equivalent.TemplateArguments, ref start, ref end);
					}
					else if (equivalent._isStack)
					{
						TypeFixes.FixStack(ref text, equivalent.TemplateArguments, ref start, ref end);
					}
					else if (equivalent._isMap)
					{
						TypeFixes.FixMap(ref text, expression, ref start, ref end);
					}
					else if (equivalent._isSet)
					{
						TypeFixes.FixSet(ref text, expression, ref start, ref end);
					}
					else if (equivalent._derivesFromContainer || equivalent._isCharEnumerator)
					{
						TypeFixes.FixEnumerable(ref text, expression, equivalent._isCharEnumerator, equivalent._derivesFromMap, ref start, ref end);

						if (equivalent._elementEquivalent != null)
						{
							// When ".Current" follows, the element fix covers the range through
							// ".Current" using a local end, so the caller's end is not moved in
							// that case.
							if (end < text.Length && StringHelper.StartsWithAt(text, end, ".Current", false, true, true))
							{
								int currentEnd = end + ".Current".Length;
								ApplyFixes(equivalent._elementEquivalent, ref text, isInitializer, ref start, ref currentEnd, skipStaticFix, applyOperatorFixesOnly);
							}
							else
							{
								ApplyFixes(equivalent._elementEquivalent, ref text, isInitializer, ref start, ref end, skipStaticFix, applyOperatorFixesOnly);
							}
						}
					}
					else if (equivalent._isException)
					{
						TypeFixes.FixException(ref text, end);
					}
					else if (equivalent._isTuple)
					{
						TypeFixes.FixTuple(ref text, expression, equivalent.TemplateArguments, ref start, ref end);
					}
					else if (equivalent._isWrapperOfFundamental)
					{
						TypeFixes.FixFundamentalWrapper(ref text, expression, equivalent._fundamentalConversionName, ref start, ref end);
					}
					else if (equivalent.IsStruct)
					{
						VbFixes.FixStructAccess(ref text, end);
					}
				}
			}
		}
		finally
		{
			if (isWrapped)
			{
				start = start + 1;
				end = end - 1;
			}
		}
	}

	/// <summary>
	/// Runs the normalizing, pointer and array fixes, then inserts a copy when the expression is
	/// assigned at the start of a statement or returned as the whole of a return statement.
	/// </summary>
	private static void ApplyCopyFixes(ref string text, Conversion_CPlusPlusEquivalent equivalent, string expression, bool isInitializer, ref int start, ref int end)
	{
		Declarations.NormalizeExpression(ref text, expression);

		if (equivalent.IsArray)
		{
			ExpressionFixes.FixArrayPrefix(ref text, expression, ref start, ref end);
		}

		bool pointerAccessFixed = false;

		if (equivalent._isPointer || equivalent._isString || equivalent.IsArray)
		{
			pointerAccessFixed = ExpressionFixes.TryFixPointerAccess(ref text, expression, equivalent._isString || equivalent.IsArray, ref start, ref end);
		}

		if (equivalent.IsArray)
		{
			ExpressionFixes.FixTrailingOperators(ref text, expression, ref start, ref end);
		}

		if (!equivalent._isString && !equivalent.IsArray && !equivalent._isReference && !equivalent._isStaticVariable)
		{
			// A pointer is copied only when its access was rewritten, or when the expression is Me
			// or MyBase.
			if (pointerAccessFixed || !equivalent._isPointer || expression == "Me" || expression == "MyBase")
			{
				if (Options.Current.ConvertCopyConstructors)
				{
					// Empty text before start means the expression begins the line, and the
					// trimmed line must start with "expression=".
					if (!isInitializer && text.Substring(0, start).Trim().Length == 0 && StringHelper.StartsWithAt(StringExtensions.TrimmedText(text), 0, expression + "=", false, false, true))
					{
						VbFixes.InsertCopyOnAssignment(ref text, expression, equivalent._referenceType, equivalent._isPointer, equivalent.TypeName, equivalent.TemplateArguments, pointerAccessFixed);
					}
					else if (text.Substring(0, start).Trim() == VbSyntax.ReturnKeyword && end == text.Length)
					{
						ApplyReturnCopy(ref text, expression, equivalent, ref start, ref end);
					}
				}
			}
		}

		if (equivalent._applyFinalAdjustment)
		{
			ExpressionFixes.FixTrailingOperators(ref text, expression, ref start, ref end);
		}
	}

	/// <summary>
	/// Rebuilds the whole line as leading whitespace, the return keyword and a construction of the
	/// type from expression. For expression "p" of type Point, start then points at "p" inside
	/// "(p)" and end is one past it. A copy constructor is requested when the registered
	/// declaration lacks one.
	/// </summary>
	private static void ApplyReturnCopy(ref string text, string expression, Conversion_CPlusPlusEquivalent equivalent, ref int start, ref int end)
	{
		if (Options.Current.ConvertCopyConstructors && equivalent.IsCopyableUserDefinedType)
		{
			if (CopyConstructorExclusions.IsExcluded(equivalent.TypeName))
			{
				return;
			}

			string construction = VbKeywords.NewKeyword + " " + equivalent.TypeName + equivalent.TemplateArguments;
			text = StringHelper.GetLeadingWhitespace(text) + VbSyntax.ReturnKeyword + " " + construction + "(" + expression + ")";
			start = StringExtensions.IndexOfOrdinal(text, "(" + expression + ")") + 1;
			end = start + expression.Length;

			TypeDeclarationInfo declaration = TypeRegistry.Instance.GetTypeDeclaration(equivalent.TypeName);

			if (declaration != null && !declaration.HasCopyConstructor)
			{
				RequiredMembers.Add(RequiredMember.CopyConstructor);
			}
		}
	}

	private static void ApplyStringAndStaticFixes(ref string text, bool isString, bool isStatic, bool isPointer, bool skipStaticFix, string expression, ref int start, ref int end)
	{
		// Removes a space before an index bracket and puts one before "+", so the matches further
		// on see a fixed spacing.
		text = StringHelper.ReplaceToken(text, expression + " [", expression + "[", true, false, true);
		text = StringHelper.ReplaceToken(text, expression + "+", expression + " +", true, false, true);

		if (isStatic && !skipStaticFix)
		{
			VbFixes.FixStaticStringAccess(ref text, expression, start, end);
		}

		if (isString)
		{
			TypeFixes.FixString(ref text, expression, ref start, ref end);
		}

		// Handles an index after a string or static, unless it opens with a quote or is followed
		// by member access.
		if (end < text.Length && StringHelper.FirstNonSpaceChar(text, end) == '[')
		{
			int openingBracket = text.IndexOf('[', end);

			if (text[openingBracket + 1] != '"')
			{
				int closingBracket = Brackets.FindClosingBracket(text, openingBracket);

				if (closingBracket > -1)
				{
					if (closingBracket + 1 == text.Length || !StringHelper.StartsWithAt(text, closingBracket + 1, VbSyntax.DotOperator, true, true, true))
					{
						// An assignment "= " that is not "==" to an indexed character is rewritten
						// as a whole statement and ends the method, except for static pointers.
						if (closingBracket + 1 < text.Length && StringHelper.FirstNonSpaceChar(text, closingBracket + 1) == '=' && !StringHelper.StartsWithAt(text, closingBracket + 1, "==", true, true, true))
						{
							if (!(isStatic && isPointer))
							{
								VbFixes.FixStringCharAssignment(ref text, expression, openingBracket, closingBracket);
								return;
							}
						}
						else
						{
							int indexEnd = closingBracket + 1;
							int originalStart = start;
							// The conversion works on the expression plus its index, with a local
							// end, so only the shift in start is carried into end.
							ConversionFixes.FixCharConversion(ref text, text.Substring(start, 1 + closingBracket - start), ref start, ref indexEnd);

							if (originalStart != start)
							{
								end = end + (start - originalStart);
							}

							openingBracket = text.IndexOf('[', end);
							string indexContents = Brackets.GetBracketContents(text, openingBracket);

							// A single, non-empty index becomes ".Chars[...]". Multi-argument
							// indexes such as "[i, j]" are left unchanged.
							if (indexContents.Length > 0 && StringHelper.SplitOutsideBrackets(indexContents, ',', false).Length == 1)
							{
								text = StringExtensions.ReplaceCharAt(text, openingBracket, ".Chars[");
							}
						}
					}
				}
			}
		}

		// Exactly one of these two final fixes runs: string conversion for non-static variables,
		// static access for static ones.
		if (!isStatic)
		{
			ConversionFixes.FixStringConversion(ref text, expression, ref start, ref end);
		}

		if (isStatic)
		{
			VbFixes.FixStaticAccess(ref text, ref start, ref end);
		}
	}
}
