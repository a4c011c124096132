/// <summary>
/// Holds one function's declaration data and rewrites calls to, and references of, that function
/// inside a line of converted source text. Each public entry point uses ReferenceParser to confirm
/// a call site and then hands the shared start, position and end offsets to ConvertCall, which
/// rewrites arguments, drops redundant condition parentheses, converts return type text and applies
/// renames or qualifiers. Every edit moves text, so each step shifts those ref offsets before the
/// next step reads them. ConvertCalls repeats this for every token match and then adds AddressOf to
/// non-call references, unless cancellation is requested.
/// </summary>
internal class FunctionData : FunctionDefinition
{
	public readonly bool IsVirtual;
	public readonly bool IsPureVirtual;
	/// <summary>
	/// Trimmed copy of App.CurrentLine taken at construction, so it records the source line being
	/// processed when this function was registered.
	/// </summary>
	public readonly string ContextName;

	/// <summary>
	/// Set only by the constructor's return type rule or by ReplaceType; HasReturnTypeInfo and
	/// UsesPointerOperators report false while it is null.
	/// </summary>
	public VariableTypeInfo Type { get; private set; }
	public RenameReason RenameReason { get; private set; }
	public string NewName { get; private set; }

	public FunctionData(string name, string className, string scopeKey, bool isPrivate, bool isProtected, bool isShared, int parameterCount, int requiredParameterCount, System.Collections.Generic.List<ParameterData> parameters, string returnTypeName, string returnTemplateArguments, string returnArraySuffix, bool returnIsTupleVariable, bool hasReturnType, bool isVariadic, TypeCategory returnCategory, bool returnIsPointer, bool returnIsReference, TemplateContext context, bool resolveGenericArguments, RenameReason renameReason, string newName, bool isVirtual, bool isPureVirtual) : base(name, isShared, isPrivate, isProtected, className, scopeKey, hasReturnType, name == className, isVariadic, parameterCount, requiredParameterCount, parameters)
	{
		this.ContextName = App.CurrentLine.Trim();
		SetRename(renameReason, newName);

		this.IsVirtual = isVirtual;
		this.IsPureVirtual = isPureVirtual;

		// Builds return type info when the declaration has a return type, or when it has no
		// argument list but still names a non-empty type.
		if (hasReturnType || (HasNoArgumentList && returnTypeName.Length > 0))
		{
			Type = new VariableTypeInfo(returnTypeName, returnTemplateArguments, returnArraySuffix, returnIsPointer, returnIsReference, returnCategory, returnIsTupleVariable, context, resolveGenericArguments);
		}
	}
	/// <summary>
	/// Hides the base Clone to return the derived type; the cast throws InvalidCastException if the
	/// base clone is not a FunctionData.
	/// </summary>
	public new FunctionData Clone
	{
		get
		{
			return (FunctionData)base.Clone;
		}
	}

	public override bool HasReturnTypeInfo
	{
		get
		{
			return (Type != null);
		}
	}

	public override bool _g2647(string text, bool strict, out string type, out string className, out string functionName)
	{
		return Type._g2647(text, strict, out type, out className, out functionName);
	}

	public override bool _g2800(string text, out string type, out string className, out string functionName)
	{
		return Type._g2800(text, out type, out className, out functionName, false);
	}

	/// <summary>
	/// ConvertCall reads NewName.Length, so newName must be non-null; an empty string means calls
	/// keep their original name.
	/// </summary>
	public void SetRename(RenameReason renameReason, string newName)
	{
		this.RenameReason = renameReason;
		this.NewName = newName;
	}

	/// <summary>
	/// True only for non-constructors whose return type has an indirection or arrow operator;
	/// smart-pointer-only passes skip every other function.
	/// </summary>
	private bool UsesPointerOperators
	{
		get
		{
			return (!IsConstructor && Type != null && (Type.HasIndirectionOperator || Type.HasArrowOperator));
		}
	}

	/// <summary>
	/// Checks the single call site at position and returns true once it is converted; constructors
	/// and functions without a class name always return false.
	/// </summary>
	public bool ProcessFunctionCall(ref string line, ref int position, string scopeName, bool isDeclaration, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> noCopyParameters, bool smartPointerOnly, bool isStaticContext)
	{
		if (!IsConstructor && ClassName.Length > 0)
		{
			if (smartPointerOnly && !UsesPointerOperators)
			{
				return false;
			}

			string qualifier, templateArguments;
			int start, end;
			if (ReferenceParser.IsCallInScope(line, Name, position, VariableScope.Global, IsShared, ScopeKey, _g2799, _g2797, out qualifier, out templateArguments, scopeName, out start, out end, CallOptions, isDeclaration, CodeOrigin.UserCode, Parameters, IsVariadic, HasOptionalParameters))
			{
				if (IsShared)
				{
					// Shared members get their qualifier corrected here; the offsets are passed by
					// ref because the fix can move text.
					Qualifiers.FixSharedMemberQualifier(ref line, ref qualifier, Name, ScopeKey, ref start, ref end, ref position);
				}
				else if (StringHelper.StartsWithOrdinal(qualifier, "(New ") && TextHelper.StartsWithToken(line, 0, qualifier, true, true, true))
				{
					// A statement that begins with a parenthesised New expression gets "Call " in
					// front, and start, position and end each move right by 5 so they still point
					// at the same characters.
					line = TextHelper.GetIndentation(line) + "Call " + line.TrimStart();
					start += "Call ".Length;
					position = position + "Call ".Length;
					end += "Call ".Length;
				}

				if (ConvertCall(ref line, VariableScope.Global, scopeName, Name, smartPointerOnly, qualifier, templateArguments, isDeclaration, noCopyParameters, ref start, ref position, ref end, isStaticContext))
				{
					return true;
				}
			}
			

			// When no call was converted, the occurrence is tried as a function pointer reference
			// instead.
			if (!IsConstructor && TryConvertFunctionPointerCall(ref line, scopeName, VariableScope.Global, isDeclaration, ref position))
			{
				return true;
			}
		}

		return false;
	}


	/// <summary>
	/// Works only for functions that have an argument list; returns true whenever Name is a
	/// reference in scope, whether or not any text was removed.
	/// </summary>
	private bool TryConvertFunctionPointerCall(ref string line, string scopeName, VariableScope scope, bool isDeclaration, ref int position)
	{
		if (!IsConstructor && !HasNoArgumentList)
		{
			// Turns "= &ScopeKey.Name" into "= ScopeKey.Name" by dropping the address-of operator.
			int addressOfIndex = TextHelper.IndexOfTokenExact(line, "= &" + ScopeKey + "." + Name, 0, false, true);
			if (addressOfIndex > -1)
			{
				line = StringHelper.Splice(line, addressOfIndex, "= &".Length, "= ");
			}

			string qualifier;
			int start, end;
			if (ReferenceParser.IsReferenceInScope(line, Name, position, scope, IsShared, ScopeKey, _g2799, _g2797, out qualifier, scopeName, out start, out end, isDeclaration, CodeOrigin.UserCode, false))
			{
				// When the reference follows ")" and the last ")" before position is itself
				// preceded by ")", the whole group from its matching "(" to that ")" is removed.
				// For example, in "f = ((Fn)) Foo" the 6-character "((Fn))" goes and position
				// moves left by 6.
				if (start - 1 > 0 && CodeText.PreviousNonWhitespaceChar(line, start - 1) == ')')
				{
					int lastCloseParen = line.LastIndexOf(')', position - 1);
					if (lastCloseParen - 1 > 0 && CodeText.PreviousNonWhitespaceChar(line, lastCloseParen - 1) == ')')
					{
						int openParenPosition = Brackets.FindOpeningBracket(line, lastCloseParen);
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

	public void ProcessClassLevelCalls(ref string line, string scopeName, bool isDeclaration, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> noCopyParameters, bool smartPointerOnly, bool isStaticContext)
	{
		if (!IsConstructor && TextHelper.IndexOfTokenExact(line, Name, 0, false, true) > -1)
		{
			ConvertCalls(ref line, Name, VariableScope.ClassLevel, scopeName, isDeclaration, noCopyParameters, smartPointerOnly, isStaticContext);
		}
	}

	/// <summary>
	/// Shared functions are searched at class level with className as the scope name, private or
	/// protected instance functions at global scope with scopeName, and public instance functions
	/// are left alone.
	/// </summary>
	public void ProcessCalls(ref string line, string className, string scopeName, bool isDeclaration, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> noCopyParameters, bool smartPointerOnly, bool isStaticContext)
	{
		if (IsConstructor)
		{
			return;
		}

		if (IsShared)
		{
			if (TextHelper.IndexOfTokenExact(line, Name, 0, false, true) > -1)
			{
				ConvertCalls(ref line, Name, VariableScope.ClassLevel, className, isDeclaration, noCopyParameters, smartPointerOnly, isStaticContext);
			}
		}
		else if (IsPrivate || IsProtected)
		{
			if (TextHelper.IndexOfTokenExact(line, Name, 0, false, true) > -1)
			{
				ConvertCalls(ref line, Name, VariableScope.Global, scopeName, isDeclaration, noCopyParameters, smartPointerOnly, isStaticContext);
			}
		}
	}

	public bool ProcessConstructorCall(ref string line, int position, string scopeName, bool isDeclaration, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> noCopyParameters, bool smartPointerOnly)
	{
		string qualifier, templateArguments;
		int start, end;
		// Matches a "Me.New" call at position in class-level scope.
		if (ReferenceParser.IsCallInScope(line, "Me.New", position, VariableScope.ClassLevel, IsShared, ScopeKey, _g2799, _g2797, out qualifier, out templateArguments, scopeName, out start, out end, CallOptions, isDeclaration, CodeOrigin.UserCode, Parameters, IsVariadic, HasOptionalParameters))
		{
			if (ConvertCall(ref line, VariableScope.ClassLevel, scopeName, "Me.New", smartPointerOnly, qualifier, templateArguments, isDeclaration, noCopyParameters, ref start, ref position, ref end, false))
			{
				return true;
			}
		}

		return false;
	}

	public bool ProcessBaseConstructorCall(ref string line, int position, string scopeName, string baseClassName, bool isDeclaration, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> noCopyParameters, bool smartPointerOnly)
	{
		string qualifier, templateArguments;
		int start, end;
		// Only applies when this function's ScopeKey equals baseClassName, so only that base
		// class's constructors match "MyBase.New".
		if (ScopeKey == baseClassName && ReferenceParser.IsCallInScope(line, "MyBase.New", position, VariableScope.ClassLevel, IsShared, ScopeKey, _g2799, _g2797, out qualifier, out templateArguments, scopeName, out start, out end, CallOptions, isDeclaration, CodeOrigin.UserCode, Parameters, IsVariadic, HasOptionalParameters))
		{
			if (ConvertCall(ref line, VariableScope.ClassLevel, scopeName, "MyBase.New", smartPointerOnly, qualifier, templateArguments, isDeclaration, noCopyParameters, ref start, ref position, ref end, false))
			{
				return true;
			}
		}

		return false;
	}

	public bool ProcessNamedCall(ref string line, string searchName, int startIndex, string scopeName, bool isDeclaration, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> noCopyParameters, bool smartPointerOnly, bool isStaticContext)
	{
		if (!IsConstructor && ClassName.Length > 0)
		{
			// If searchName is absent, searchPosition is -1 and is still passed on to
			// IsCallInScope.
			int searchPosition = TextHelper.IndexOfTokenExact(line, searchName, startIndex, false, true);
			string qualifier, templateArguments;
			int start, end;
			if (ReferenceParser.IsCallInScope(line, searchName, searchPosition, VariableScope.ClassLevel, IsShared, ScopeKey, _g2799, _g2797, out qualifier, out templateArguments, scopeName, out start, out end, CallOptions, isDeclaration, CodeOrigin.UserCode, Parameters, IsVariadic, HasOptionalParameters))
			{
				if (ConvertCall(ref line, VariableScope.ClassLevel, scopeName, searchName, smartPointerOnly, qualifier, templateArguments, isDeclaration, noCopyParameters, ref start, ref searchPosition, ref end, isStaticContext))
				{
					return true;
				}
			}
		}

		return false;
	}

	private void ConvertCalls(ref string line, string searchName, VariableScope scope, string scopeName, bool isDeclaration, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> noCopyParameters, bool smartPointerOnly, bool isStaticContext)
	{
		if (smartPointerOnly && !UsesPointerOperators)
		{
			return;
		}

		// Starting at -1 makes the first search begin at index 0. ConvertCall shifts
		// searchPosition by any text it inserts, so the next search starts after the converted
		// occurrence; its return value is ignored.
		int searchPosition = -1;
		while ((searchPosition = TextHelper.IndexOfTokenExact(line, searchName, searchPosition + 1, false, true)) > -1)
		{
			if (App.CancelRequested)
			{
				return;
			}
			string qualifier, templateArguments;
			int start, end;
			if (ReferenceParser.IsCallInScope(line, searchName, searchPosition, scope, IsShared, ScopeKey, _g2799, _g2797, out qualifier, out templateArguments, scopeName, out start, out end, CallOptions, isDeclaration, CodeOrigin.UserCode, Parameters, IsVariadic, HasOptionalParameters))
			{
				ConvertCall(ref line, scope, scopeName, searchName, smartPointerOnly, qualifier, templateArguments, isDeclaration, noCopyParameters, ref start, ref searchPosition, ref end, isStaticContext);
			}
		}
		// Runs after every call has been converted, so the AddressOf pass only sees the rewritten
		// line.
		if (!IsConstructor)
		{
			AddMissingAddressOf(ref line, scopeName, scope, isDeclaration);
		}
	}

	/// <summary>
	/// For each reference of Name accepted by IsReferenceInScope that is not already preceded by
	/// AddressOf, inserts "AddressOf " at start. This needs the function to have an argument list.
	/// </summary>
	private void AddMissingAddressOf(ref string line, string scopeName, VariableScope scope, bool isDeclaration)
	{
		if (!IsConstructor && !HasNoArgumentList)
		{
			int searchPosition = -1;
			while ((searchPosition = TextHelper.IndexOfTokenExact(line, Name, searchPosition + 1, false, true)) > -1)
			{
				if (App.CancelRequested)
				{
					return;
				}
				string qualifier;
				int start, end;
				if (ReferenceParser.IsReferenceInScope(line, Name, searchPosition, scope, IsShared, ScopeKey, _g2799, _g2797, out qualifier, scopeName, out start, out end, isDeclaration, CodeOrigin.UserCode, false))
				{
					if (!CodeText.EndsWithTokenAt(line, start - 1, VbKeywords.AddressOf, true, false, true))
					{
						// A group such as "((Fn))" directly before the name is removed first, and
						// searchPosition and start move left by its length so the insertion lands
						// where the name now begins.
						if (CodeText.PreviousNonWhitespaceChar(line, searchPosition - 1) == ')')
						{
							int lastCloseParen = line.LastIndexOf(')', searchPosition - 1);
							if (CodeText.PreviousNonWhitespaceChar(line, lastCloseParen - 1) == ')')
							{
								int openParenPosition = Brackets.FindOpeningBracket(line, lastCloseParen);
								if (openParenPosition > -1)
								{
									int openToClose = 1 + lastCloseParen - openParenPosition;
									line = line.Remove(openParenPosition, openToClose);
									searchPosition -= openToClose;
									start -= openToClose;
								}
							}
						}
						line = line.Insert(start, VbKeywords.AddressOf + " ");
						// Advances past the inserted keyword and its space so the same occurrence
						// is not matched again.
						searchPosition += VbKeywords.AddressOf.Length + 1;
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns false only when an expected argument list or its closing parenthesis cannot be
	/// found; otherwise returns true even if nothing changed.
	/// </summary>
	private bool ConvertCall(ref string line, VariableScope scope, string scopeName, string searchName, bool smartPointerOnly, string qualifier, string templateArguments, bool isDeclaration, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> noCopyParameters, ref int start, ref int position, ref int end, bool isStaticContext) // Updates the positions if anything was converted.
	{
		// In smart-pointer-only mode, only the return type text is converted, and the arguments
		// and name are left alone.
		if (smartPointerOnly)
		{
			if (Type != null)
			{
				// Template functions called without explicit template arguments have them inferred
				// from the call's arguments.
				if (IsTemplate && templateArguments.Length == 0 && ParameterCount > 0)
				{
					templateArguments = TemplateResolver.Infer(line, position, end, Parameters);
				}
				int originalStart = start;
				Type.ConvertVariable(ref line, qualifier, isDeclaration, ref start, ref end, templateArguments, true, true);
				// Position moves by the same amount as start. For example, if ConvertVariable
				// inserts 3 characters before start, start and position both grow by 3.
				position = position + (start - originalStart);
			}

			return true;
		}

		if (!HasNoArgumentList)
		{
			int openParenPosition = DeclarationText.FindArgumentList(line, position, searchName, out templateArguments);
			if (openParenPosition == -1)
			{
				return false;
			}
			int closeParenPosition = Brackets.FindClosingParen(line, openParenPosition);
			if (closeParenPosition == -1)
			{
				return false;
			}
			string argumentList = Brackets.GetParenthesizedText(line, openParenPosition, closeParenPosition);

			if (argumentList.Length > 0)
			{
				// Splits only at top-level commas, so commas inside nested brackets stay within
				// one argument; Parameters[i] is matched to the argument in the same position.
				string[] arguments = TextHelper.SplitTopLevel(argumentList, ',', false);
				string newArguments = "";
				int oldCloseParenPosition;
				for (int i = 0; i < arguments.Length; i++)
				{
					if (i > 0)
					{
						newArguments += ", ";
					}

					string argument = arguments[i].Trim();
					ArgumentConverter converter = Parameters[i].GetArgumentConverter(qualifier, templateArguments);
					if (converter != null)
					{
						converter.Convert(ref argument); // Convert in/out/ref args.
					}

					if (Parameters[i].IsInitializerList && StringHelper.StartsWithChar(argument, '{'))
					{
						// A braced argument for an initializer-list parameter becomes a list
						// construction. For example, "{1, 2}" with element type Integer becomes
						// VbKeywords.New followed by " List(Of Integer)() From {1, 2}".
						argument = VbKeywords.New + " List(Of " + Parameters[i].ElementType + ")() From " + argument;
					}
					else if (Parameters[i].IsByReference)
					{
						// By-reference parameters drop leading spaces and "&", so "&x" becomes
						// "x".
						argument = argument.TrimStart(' ', '&');
					}
					else
					{
						AddCopyConstructorCall(i, ref argument, noCopyParameters);
					}

					newArguments += argument;
				}

				// The argument list text is replaced and the closing parenthesis found again, and
				// end shifts by the change. For example, "(a,b)" becoming "(a, b)" moves the ")"
				// right by 1, so end grows by 1.
				line = StringHelper.Splice(line, openParenPosition + 1, closeParenPosition - openParenPosition - 1, newArguments);
				oldCloseParenPosition = closeParenPosition;
				closeParenPosition = Brackets.FindClosingParen(line, openParenPosition);

				if (closeParenPosition < oldCloseParenPosition)
				{
					end = end - (oldCloseParenPosition - closeParenPosition);
				}
				else if (closeParenPosition > oldCloseParenPosition)
				{
					end = end + (closeParenPosition - oldCloseParenPosition);
				}
			}
		}

		// Removes one pair of parentheses around a condition made only of this call: "If (Foo(x))
		// Then" becomes "If Foo(x) Then", and likewise for ElseIf with Then and for Do While
		// ending in ")".
		if (start > 0 && end < line.Length && CodeText.PreviousNonWhitespaceChar(line, start - 1) == '(' && TextHelper.NextNonWhitespaceChar(line, end) == ')')
		{
			int ifOrWhileParen = line.LastIndexOf('(', start - 1);
			if (((line.Substring(0, ifOrWhileParen).Trim() == VbKeywords.If && StringHelper.RemoveWhitespace(line.Substring(end)) == ")Then") || (line.Substring(0, ifOrWhileParen).Trim() == VbKeywords.ElseIf && StringHelper.RemoveWhitespace(line.Substring(end)) == ")Then")) || (StringHelper.RemoveWhitespace(line.Substring(0, ifOrWhileParen)) == "DoWhile" && line.Substring(end).Trim() == ")"))
			{
				int closeParenLocation = line.IndexOf(')', end);
				// The ")" after end is removed before the "(" so the earlier index ifOrWhileParen
				// stays valid. Only the "(" lies before the call, so start, position and end each
				// move left by 1.
				line = line.Remove(closeParenLocation, 1);
				line = line.Remove(ifOrWhileParen, 1);
				start = start - 1;
				position = position - 1;
				end = end - 1;
			}
		}

		// Return type text is converted only if the name still begins exactly at position after
		// the earlier edits.
		if (Type != null && position < line.Length && TextHelper.StartsWithToken(line, position, searchName, false, true, true))
		{
			if (IsTemplate && templateArguments.Length == 0 && ParameterCount > 0)
			{
				templateArguments = TemplateResolver.Infer(line, position, end, Parameters);
			}
			int originalStart = start;
			Type.ConvertVariable(ref line, qualifier, isDeclaration, ref start, ref end, templateArguments, true, false);
			position = position + (start - originalStart);
		}

		if (!IsConstructor && position < line.Length && TextHelper.StartsWithToken(line, position, searchName, false, true, true))
		{
			string prefix = "";
			if (NewName.Length > 0)
			{
				if (qualifier.Length == 0)
				{
					// An unqualified renamed call gets a prefix only when the registry says the
					// new name, or this rename, needs one.
					if (MemberRegistry.Instance.NewNameNeedsQualifier(NewName) || MemberRegistry.Instance.RenamedMemberNeedsQualifier(Name, NewName))
					{
						if (IsShared)
						{
							prefix = ClassName;
						}
						else
						{
							prefix = VbKeywords.Me;
						}
					}
				}

				// Replaces searchName with NewName. The prefix is inserted afterwards at the same
				// position, so it lands before the new name.
				line = StringHelper.Splice(line, position, searchName.Length, NewName);

			}
			else if (qualifier.Length == 0 && MemberRegistry.Instance.NeedsQualifier(Name))
			{
				if (IsShared)
				{
					prefix = ClassName;
				}
				else
				{
					prefix = VbKeywords.Me;
				}
			}

			if (prefix.Length > 0)
			{
				// Inserts ClassName for shared functions or VbKeywords.Me otherwise, plus ".", and
				// position grows by the prefix length plus 1; start and end are not adjusted.
				line = line.Insert(position, prefix + ".");
				position = position + (prefix + ".").Length;
			}
		}

		return true;
	}

	private void AddCopyConstructorCall(int argumentIndex, ref string argument, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> noCopyParameters)
	{
		VariableData variable;
		if (Options.CPlusPlusOptions.DetectCopyAssignmentOrConstruction && !IsConstructor && !Parameters[argumentIndex].IsNoCopy && MemberRegistry.Instance.TryGetVariable(argument, out variable) && variable.Type.TypeName != Name && Name != Copyright_LorriVik_g611._g707 && !StringHelper.EndsWithOrdinal(Name, "TangibleNameManglePostfix"))
		{
			// noCopyParameters maps a function name to the argument indices that must not be
			// copied; a null map excludes nothing.
			if (noCopyParameters == null || !noCopyParameters.ContainsKey(Name) || !noCopyParameters[Name].Contains(argumentIndex))
			{
				if (TangibleSettings.IsCopyConstructionExcluded(variable.Type.TypeName))
				{
					return;
				}
				argument = _g2379.Copyright_LorriVik_g2416 + " " + variable.Type.TypeName + variable.Type.GenericArguments + "(" + argument + ")";
				ClassData classInfo = MemberRegistry.Instance.FindTypeForName(variable.Type.TypeName);
				if (classInfo != null && !classInfo.HasCopyConstructor)
				{ // Don't add if already compiler added.
					ConversionNotes.Add(NoteKind.CopyConstructor);
				}
			}
		}
	}

	/// <summary>
	/// The first fromTypes entry equal to the current type name wins. Its toTypes counterpart is
	/// split into name, template arguments and array suffix and rebuilt without pointer or
	/// reference flags and with a fresh TemplateContext. Null lists or lists of different lengths
	/// leave Type unchanged.
	/// </summary>
	public void ReplaceType(System.Collections.Generic.List<string> fromTypes, System.Collections.Generic.List<string> toTypes)
	{
		if (fromTypes != null && toTypes != null && fromTypes.Count == toTypes.Count)
		{
			for (int i = 0; i < fromTypes.Count; i++)
			{
				if (Type.TypeName == fromTypes[i])
				{
					string typeName, templateArguments, arraySuffix;
					DeclarationText.SplitType(toTypes[i], out typeName, out templateArguments, out arraySuffix);
					DeclarationText.NormalizeTypeParts(ref templateArguments, ref arraySuffix);
					Type = new VariableTypeInfo(typeName, templateArguments, arraySuffix, false, false, MemberRegistry.Instance.GetTypeCategory(typeName), false, new TemplateContext(), false);
					return;
				}
			}
		}
	}
}
