/// <summary>
/// FunctionData holds a function's return type, rename target and virtual flags, and rewrites lines
/// of Visual Basic text where that function is called or referenced. The public Process* methods
/// find a call with ReferenceParser.FindCall and pass the matched span to ConvertUsage.
/// ConvertUsage converts each argument to suit its parameter, drops a redundant parenthesis pair
/// around an If, ElseIf or Do While condition, converts the return type, and adds a Me or
/// class-name qualifier when a rename or the registry needs one. The start, position and end
/// indexes travel by ref and are shifted after every edit, so later searches on the same line still
/// point at the same text. ConvertAllUses repeats this for every occurrence of the name, then
/// InsertOperatorBeforeUses puts AddressOf before the references it finds.
/// </summary>
class FunctionData:FunctionDefinition
{
    public CPlusToVBConverter.VariableTypeInfo Type
    {
        get;
        private set;
    }
    public RenameReason RenameReason
    {
        get;
        private set;
    }
    public string NewName
    {
        get;
        private set;
    }
    public bool IsVirtual
    {
        get;
        private set;
    }
    public bool IsPureVirtual
    {
        get;
        private set;
    }
    public string ContextName
    {
        get;
        private set;
    }
    public FunctionData(string name, string className, string scopeKey, bool isPrivate, bool isProtected, bool isShared, int parameterCount, int requiredParameterCount, System.Collections.Generic.List<ParameterData> parameters, string returnTypeName, string returnTemplateArguments, string returnArraySuffix, bool returnIsConst, bool hasReturnType, bool isVariadic, TypeCategory returnCategory, bool returnIsPointer, bool returnIsReference, TemplateContext context, bool resolveGenericArguments, RenameReason renameReason, string newName, bool isVirtual, bool isPureVirtual):base(name, isShared, isPrivate, isProtected, className, hasReturnType, name == className, isVariadic, parameterCount, requiredParameterCount, parameters, false)
    {
        // The context is taken from App.CurrentLine when the object is built, so it records
        // whatever line the converter is reading at that moment.
        ContextName = App.CurrentLine.Trim();
        ScopeKey = scopeKey;
        SetRename(renameReason, newName);
        IsVirtual = isVirtual;
        IsPureVirtual = isPureVirtual;
        // A return type is built when hasReturnType is set, or when the function has no argument
        // list but a return type name was supplied. Otherwise Type stays null, and
        // HasReturnTypeInfo, HasPointerOperators and ConvertUsage all treat that as "no return
        // type to convert".
        if(hasReturnType || (HasNoArgumentList && returnTypeName.Length > 0))
        {
            Type = new CPlusToVBConverter.VariableTypeInfo(returnTypeName, returnTemplateArguments, returnArraySuffix, returnIsPointer, returnIsReference, returnCategory, returnIsConst, context, resolveGenericArguments);
        }
    }
    /// <summary>
    /// The cast throws InvalidCastException if the base clone is not a FunctionData.
    /// </summary>
    public FunctionData Clone
    {
        get
        {
            return (FunctionData)base.Clone;
        }
    }
    public void ClearNewName()
    {
        // This sets an empty string rather than null, so ConvertUsage's NewName.Length check still
        // works and treats the function as not renamed.
        NewName = "";
    }
    public void SetNewName(string newName)
    {
        NewName = newName;
    }
    public override bool HasReturnTypeInfo
    {
        get
        {
            return Type != null;
        }
    }
    /// <summary>
    /// Both overrides forward to Type without a null check, so they need HasReturnTypeInfo to be
    /// true first.
    /// </summary>
    public override bool _g2633(string text, bool flag, out string first, out string second, out string third)
    {
        return Type._g2633(text, flag, out first, out second, out third);
    }
    public override bool _g2793(string text, out string first, out string second, out string third)
    {
        return Type._g2793(text, out first, out second, out third, false);
    }
    public void SetRename(RenameReason renameReason, string newName)
    {
        RenameReason = renameReason;
        NewName = newName;
    }
    /// <summary>
    /// This is true only for a non-constructor whose return type has an indirection or arrow
    /// operator. Smart-pointer-only passes use it to skip every other function.
    /// </summary>
    private bool HasPointerOperators
    {
        get
        {
            return (!IsConstructor && Type != null && (Type.HasIndirectionOperator || Type.HasArrowOperator));
        }
    }
    /// <summary>
    /// This converts one call of a non-constructor class member at or after position. It returns
    /// true when the call or an address-of use was rewritten. It returns false for constructors and
    /// for functions with an empty ClassName, and also when smartPointerOnly is set and the return
    /// type has no pointer operators.
    /// </summary>
    public bool ProcessFunctionCall(ref string line, ref int position, string scopeName, bool isDeclaration, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> noCopyParameters, bool smartPointerOnly, System.Collections.Generic.List<Copyright_LorriVik_g2356> renamedReferences, bool isStaticContext)
    {
        if(!IsConstructor && ClassName.Length > 0)
        {
            if(smartPointerOnly && !HasPointerOperators)
            {
                return false;
            }
            string qualifier;
            string templateArguments;
            int start;
            int end;
            if(ReferenceParser.FindCall(line, Name, position, VariableScope.Global, IsShared, ScopeKey, Copyright_LorriVik_g2791, _g2792, out qualifier, out templateArguments, scopeName, out start, out end, CallOptions, isDeclaration, CodeOrigin.UserCode, Parameters, IsVariadic, HasOptionalParameters))
            {
                if(IsShared)
                {
                    // Shared members have their qualifier adjusted here; this may edit the line
                    // and move start, end and position.
                    Qualifiers.FixSharedMemberQualifier(ref line, ref qualifier, Name, ScopeKey, ref start, ref end, ref position);
                }
                else if(StringHelper.StartsWithOrdinal(qualifier, "(New ") && TextHelper.StartsWithToken(line, 0, qualifier, true, true, true))
                {
                    line = TextHelper.GetIndentation(line) + "Call " + line.TrimStart(System.Array.Empty<char>());
                    start = start + "Call ".Length;
                    position = position + "Call ".Length;
                    end = end + "Call ".Length;
                }
                if(ConvertUsage(ref line, VariableScope.Global, scopeName, Name, smartPointerOnly, qualifier, templateArguments, isDeclaration, noCopyParameters, ref start, ref position, ref end, renamedReferences, isStaticContext))
                {
                    return true;
                }
            }
            // When no convertible call was found, the name is handled as a function address
            // instead.
            if(!IsConstructor && ConvertAddressOfUse(ref line, scopeName, VariableScope.Global, isDeclaration, ref position))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// This first drops the ampersand from "= &amp;ScopeKey.Name", so "= &amp;Cls.fn" becomes "=
    /// Cls.fn". If a reference is then found right after a ')', it checks whether the last ')'
    /// before position is itself preceded by ')'. If so, the whole bracket group ending there is
    /// removed: for "((F))fn" the group at indexes 0 to 4 goes, leaving "fn", and position drops by
    /// 5. A found reference returns true whether or not anything was removed.
    /// </summary>
    private bool ConvertAddressOfUse(ref string line, string scopeName, VariableScope scope, bool isDeclaration, ref int position)
    {
        if(!IsConstructor && !HasNoArgumentList)
        {
            int addressIndex = TextHelper.IndexOfTokenExact(line, ("= &" + ScopeKey) + "." + Name, 0, false, true);
            if(addressIndex > -1)
            {
                line = TextHelper.Splice(line, addressIndex, "= &".Length, "= ");
            }
            string qualifier;
            int start;
            int end;
            if(ReferenceParser.FindReference(line, Name, position, scope, IsShared, ScopeKey, Copyright_LorriVik_g2791, _g2792, out qualifier, scopeName, out start, out end, isDeclaration, CodeOrigin.UserCode, false))
            {
                if(start - 1 > 0 && TextHelper.PreviousNonWhitespaceChar(line, start - 1) == ')')
                {
                    int closeIndex = line.LastIndexOf(')', position - 1);
                    if(closeIndex - 1 > 0 && TextHelper.PreviousNonWhitespaceChar(line, closeIndex - 1) == ')')
                    {
                        int openIndex = Brackets.FindOpeningBracket(line, closeIndex);
                        if(openIndex > -1)
                        {
                            int length =  1 + (closeIndex - openIndex);
                            line = line.Remove(openIndex, length);
                            position = position - length;
                        }
                    }
                }
                return true;
            }
        }
        return false;
    }
    public void ProcessClassLevelCalls(ref string line, string scopeName, bool isDeclaration, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> noCopyParameters, bool smartPointerOnly, System.Collections.Generic.List<Copyright_LorriVik_g2356> renamedReferences, bool isStaticContext)
    {
        // The exact-token search is a quick test, so the per-occurrence loop runs only when the
        // name appears on the line.
        if(!IsConstructor && TextHelper.IndexOfTokenExact(line, Name, 0, false, true) > -1)
        {
            ConvertAllUses(ref line, Name, VariableScope.ClassLevel, scopeName, isDeclaration, noCopyParameters, smartPointerOnly, renamedReferences, isStaticContext);
        }
    }
    /// <summary>
    /// The scope depends on membership. Shared members are converted at class level under
    /// classScopeName. Private or protected instance members are converted at global scope under
    /// globalScopeName. Public instance members and constructors are left unchanged.
    /// </summary>
    public void ProcessCalls(ref string line, string classScopeName, string globalScopeName, bool isDeclaration, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> noCopyParameters, bool smartPointerOnly, System.Collections.Generic.List<Copyright_LorriVik_g2356> renamedReferences, bool isStaticContext)
    {
        if(IsConstructor)
        {
            return;
        }
        if(IsShared)
        {
            if(TextHelper.IndexOfTokenExact(line, Name, 0, false, true) > -1)
            {
                ConvertAllUses(ref line, Name, VariableScope.ClassLevel, classScopeName, isDeclaration, noCopyParameters, smartPointerOnly, renamedReferences, isStaticContext);
                return;
            }
        }
        else if(IsPrivate || IsProtected)
        {
            if(TextHelper.IndexOfTokenExact(line, Name, 0, false, true) > -1)
            {
                ConvertAllUses(ref line, Name, VariableScope.Global, globalScopeName, isDeclaration, noCopyParameters, smartPointerOnly, renamedReferences, isStaticContext);
            }
        }
    }
    /// <summary>
    /// This converts only the first "Me.New" token on the line, matching it against this
    /// constructor's parameters. It returns false when the token is absent or FindCall rejects it.
    /// </summary>
    public bool ProcessConstructorCall(ref string line, string scopeName, bool isDeclaration, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> noCopyParameters, bool smartPointerOnly, System.Collections.Generic.List<Copyright_LorriVik_g2356> renamedReferences)
    {
        int position = TextHelper.IndexOfToken(line, "Me.New", 0, true);
        string qualifier;
        string templateArguments;
        int start;
        int end;
        if(position > -1 && ReferenceParser.FindCall(line, "Me.New", position, VariableScope.ClassLevel, IsShared, ScopeKey, Copyright_LorriVik_g2791, _g2792, out qualifier, out templateArguments, scopeName, out start, out end, CallOptions, isDeclaration, CodeOrigin.UserCode, Parameters, IsVariadic, HasOptionalParameters))
        {
            if(ConvertUsage(ref line, VariableScope.ClassLevel, scopeName, "Me.New", smartPointerOnly, qualifier, templateArguments, isDeclaration, noCopyParameters, ref start, ref position, ref end, renamedReferences, false))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Only a constructor whose ScopeKey equals baseQualifier goes on, so only the base class's
    /// constructors try the MyBase.New call. Short-circuiting runs ConvertUsage only after FindCall
    /// matches.
    /// </summary>
    public bool ProcessBaseConstructorCall(ref string line, int position, string scopeName, string baseQualifier, bool isDeclaration, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> noCopyParameters, bool smartPointerOnly, System.Collections.Generic.List<Copyright_LorriVik_g2356> renamedReferences)
    {
        string qualifier;
        string templateArguments;
        int start;
        int end;
        if(IsConstructor && (ScopeKey == baseQualifier && ReferenceParser.FindCall(line, "MyBase.New", position, VariableScope.ClassLevel, IsShared, ScopeKey, Copyright_LorriVik_g2791, _g2792, out qualifier, out templateArguments, scopeName, out start, out end, CallOptions, isDeclaration, CodeOrigin.UserCode, Parameters, IsVariadic, HasOptionalParameters)) && ConvertUsage(ref line, VariableScope.ClassLevel, scopeName, "MyBase.New", smartPointerOnly, qualifier, templateArguments, isDeclaration, noCopyParameters, ref start, ref position, ref end, renamedReferences, false))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// This handles constructor calls written with an explicit identifier, searching from
    /// startIndex. Non-constructors and classless functions return false at once.
    /// </summary>
    public bool ProcessNamedCall(ref string line, string identifier, int startIndex, string scopeName, bool isDeclaration, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> noCopyParameters, bool smartPointerOnly, System.Collections.Generic.List<Copyright_LorriVik_g2356> renamedReferences, bool isStaticContext)
    {
        if(IsConstructor && ClassName.Length > 0)
        {
            int position = TextHelper.IndexOfTokenExact(line, identifier, startIndex, false, true);
            string qualifier;
            string templateArguments;
            int start;
            int end;
            if(ReferenceParser.FindCall(line, identifier, position, VariableScope.ClassLevel, IsShared, ScopeKey, Copyright_LorriVik_g2791, _g2792, out qualifier, out templateArguments, scopeName, out start, out end, CallOptions, isDeclaration, CodeOrigin.UserCode, Parameters, IsVariadic, HasOptionalParameters) && ConvertUsage(ref line, VariableScope.ClassLevel, scopeName, identifier, smartPointerOnly, qualifier, templateArguments, isDeclaration, noCopyParameters, ref start, ref position, ref end, renamedReferences, isStaticContext))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Each exact-token occurrence is tried in turn. Because ConvertUsage moves position past any
    /// text it inserts, the next search starts after the converted occurrence rather than finding
    /// it again. A cancellation request stops the loop and leaves the line partly converted.
    /// Non-constructors then get the AddressOf pass.
    /// </summary>
    private void ConvertAllUses(ref string line, string identifier, VariableScope scope, string scopeName, bool isDeclaration, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> noCopyParameters, bool smartPointerOnly, System.Collections.Generic.List<Copyright_LorriVik_g2356> renamedReferences, bool isStaticContext)
    {
        if(smartPointerOnly && !HasPointerOperators)
        {
            return;
        }
        int position =  -1;
        // Starting at -1 makes the first search begin at index 0.
        while((position = TextHelper.IndexOfTokenExact(line, identifier, position +  1, false, true)) > -1)
        {
            if(App.CancelRequested)
            {
                return;
            }
            string qualifier;
            string templateArguments;
            int start;
            int end;
            if(ReferenceParser.FindCall(line, identifier, position, scope, IsShared, ScopeKey, Copyright_LorriVik_g2791, _g2792, out qualifier, out templateArguments, scopeName, out start, out end, CallOptions, isDeclaration, CodeOrigin.UserCode, Parameters, IsVariadic, HasOptionalParameters))
            {
                ConvertUsage(ref line, scope, scopeName, identifier, smartPointerOnly, qualifier, templateArguments, isDeclaration, noCopyParameters, ref start, ref position, ref end, renamedReferences, isStaticContext);
            }
        }
        if(!IsConstructor)
        {
            InsertOperatorBeforeUses(ref line, scopeName, scope, isDeclaration);
        }
    }
    /// <summary>
    /// For functions with an argument list, each reference that FindReference reports and that is
    /// not already preceded by AddressOf gets "AddressOf " inserted at its start, so "cb = fn"
    /// becomes "cb = AddressOf fn". First, a doubled closing-bracket group right before the name is
    /// removed, as in ConvertAddressOfUse.
    /// </summary>
    private void InsertOperatorBeforeUses(ref string line, string scopeName, VariableScope scope, bool isDeclaration)
    {
        if(!IsConstructor && !HasNoArgumentList)
        {
            int position =  -1;
            while((position = TextHelper.IndexOfTokenExact(line, Name, position +  1, false, true)) > -1)
            {
                if(App.CancelRequested)
                {
                    return;
                }
                string qualifier;
                int start;
                int end;
                if(ReferenceParser.FindReference(line, Name, position, scope, IsShared, ScopeKey, Copyright_LorriVik_g2791, _g2792, out qualifier, scopeName, out start, out end, isDeclaration, CodeOrigin.UserCode, false) && !TextHelper.EndsWithTokenAt(line, start - 1, VbKeywords.AddressOf, true, false, true))
                {
                    if(TextHelper.PreviousNonWhitespaceChar(line, position - 1) == ')')
                    {
                        int closeIndex = line.LastIndexOf(')', position - 1);
                        if(TextHelper.PreviousNonWhitespaceChar(line, closeIndex - 1) == ')')
                        {
                            int openIndex = Brackets.FindOpeningBracket(line, closeIndex);
                            if(openIndex > -1)
                            {
                                int length =  1 + (closeIndex - openIndex);
                                line = line.Remove(openIndex, length);
                                position = position - length;
                                // Start is shifted as well, because the removed group lay before
                                // the reference and the insertion below uses start.
                                start = start - length;
                            }
                        }
                    }
                    line = line.Insert(start, VbKeywords.AddressOf + " ");
                    // Position moves past the inserted keyword and space, so the next search does
                    // not find this occurrence again.
                    position = position + (VbKeywords.AddressOf.Length + 1);
                }
            }
        }
    }
    /// <summary>
    /// This rewrites one located call in place and keeps start, position and end in step with each
    /// edit. In smart-pointer-only mode it converts only the return type and returns true.
    /// Otherwise it returns false only when the argument list's parentheses cannot be found, and
    /// true after the remaining steps.
    /// </summary>
    private bool ConvertUsage(ref string line, VariableScope scope, string scopeName, string identifier, bool smartPointerOnly, string qualifier, string templateArguments, bool isDeclaration, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> noCopyParameters, ref int start, ref int position, ref int end, System.Collections.Generic.List<Copyright_LorriVik_g2356> renamedReferences, bool isStaticContext)
    {
        if(smartPointerOnly)
        {
            if(Type != null)
            {
                // When a template function is called without explicit template arguments, they are
                // inferred from the call's arguments.
                if(IsTemplate && templateArguments.Length ==  0 && ParameterCount > 0)
                {
                    templateArguments = TemplateResolver.Infer(line, position, end, Parameters);
                }
                int oldStart = start;
                Type.ConvertVariable(ref line, qualifier, isDeclaration, ref start, ref end, templateArguments, true, true);
                // Position moves by however far ConvertVariable moved start, so it stays on the
                // name.
                position = position + (start - oldStart);
            }
            return true;
        }
        if(!HasNoArgumentList)
        {
            // FindArgumentList also writes templateArguments, replacing the value the caller
            // passed in.
            int openIndex = Copyright_LorriVik_g3081.FindArgumentList(line, position, identifier, out templateArguments);
            if(openIndex ==  -1)
            {
                return false;
            }
            int closeIndex = Brackets.FindClosingParen(line, openIndex);
            if(closeIndex ==  -1)
            {
                return false;
            }
            string argumentText = Brackets.GetParenthesizedText(line, openIndex, closeIndex);
            if(argumentText.Length > 0)
            {
                // The split is at top-level commas only, so commas inside nested calls stay within
                // one argument. The argument at each index is paired with Parameters at the same
                // index.
                string[] arguments = TextHelper.SplitTopLevel(argumentText, ',', false);
                string converted = "";
                int oldClose;
                for(int index = 0; index < arguments.Length; index++)
                {
                    if(index > 0)
                    {
                        converted += ", ";
                    }
                    string argument = arguments[index].Trim();
                    CPlusToVBConverter.ArgumentConverter conversion = Parameters[index]._g4062(qualifier, templateArguments);
                    if(conversion != null)
                    {
                        conversion.Convert(ref argument, false);
                    }
                    // An initializer-list argument such as {1, 2}, for an element type of Integer,
                    // becomes VbKeywords.New followed by " List(Of Integer)() From {1, 2}".
                    if(Parameters[index].IsInitializerList && StringHelper.StartsWithChar(argument, '{'))
                    {
                        argument = ((VbKeywords.New + " List(Of ") + Parameters[index].ElementType) + ")() From " + argument;
                    }
                    else if(Parameters[index].IsByReference)
                    {
                        // For a by-reference parameter, leading spaces and ampersands are
                        // stripped, so "&x" is passed as "x".
                        argument = argument.TrimStart(new char[]{' ', '&'});
                    }
                    else
                    {
                        // Any other by-value argument may be wrapped in a copy construction.
                        ApplyCopyConstructor(index, ref argument, noCopyParameters);
                    }
                    converted += argument;
                }
                // Only the text between the parentheses is replaced. The closing paren is found
                // again, and end moves by the change: if "&a, b" (5 characters) becomes "a, b"
                // (4), the closing paren moves back by 1 and so does end.
                line = TextHelper.Splice(line, openIndex +  1, (closeIndex - openIndex) -  1, converted);
                oldClose = closeIndex;
                closeIndex = Brackets.FindClosingParen(line, openIndex);
                if(closeIndex < oldClose)
                {
                    end = end - (oldClose - closeIndex);
                }
                else if(closeIndex > oldClose)
                {
                    end = end + (closeIndex - oldClose);
                }
            }
        }
        // When the call is the whole parenthesized condition of If or ElseIf ... Then, or of Do
        // While, the outer parentheses are removed, so "If (f(x)) Then" becomes "If f(x) Then".
        // The closing paren is removed first so openParen stays valid. Start, position and end
        // each drop by 1 for the "(" removed before them.
        if(start > 0 && (end < line.Length && (TextHelper.PreviousNonWhitespaceChar(line, start -  1) == '(' && TextHelper.NextNonWhitespaceChar(line, end) == ')')))
        {
            int openParen = line.LastIndexOf('(', start -  1);
            if((((line.Substring(0, openParen).Trim() == VbKeywords.If && StringHelper.RemoveWhitespace(line.Substring(end)) == ")Then") || (line.Substring(0, openParen).Trim() == VbKeywords.ElseIf && StringHelper.RemoveWhitespace(line.Substring(end)) == ")Then")) || (StringHelper.RemoveWhitespace(line.Substring(0, openParen)) == "DoWhile" && line.Substring(end).Trim() == ")")))
            {
                int closeParen = line.IndexOf(')', end);
                line = line.Remove(closeParen, 1);
                line = line.Remove(openParen, 1);
                start = start - 1;
                position = position - 1;
                end = end - 1;
            }
        }
        // The return type is converted only if the identifier still sits at position after the
        // earlier edits.
        if(Type != null && (position < line.Length && TextHelper.StartsWithToken(line, position, identifier, false, true, true)))
        {
            if(IsTemplate && templateArguments.Length ==  0 && ParameterCount > 0)
            {
                templateArguments = TemplateResolver.Infer(line, position, end, Parameters);
            }
            int previousStart = start;
            Type.ConvertVariable(ref line, qualifier, isDeclaration, ref start, ref end, templateArguments, true, false);
            position = position + (start - previousStart);
        }
        if(!IsConstructor && (position < line.Length && TextHelper.StartsWithToken(line, position, identifier, false, true, true)))
        {
            // Target is the qualifier to insert. It is the class name for shared members and
            // VbKeywords.Me otherwise, and it stays empty when nothing is needed.
            string target = "";
            if(NewName.Length > 0)
            {
                // For a renamed function with no qualifier, when the registry says the new name or
                // the rename needs one, the rename is recorded against the chosen target.
                // Otherwise it is recorded against the existing qualifier, which may be empty.
                if(qualifier.Length ==  0 && (MemberRegistry.Current.NewNameNeedsQualifier(NewName) || MemberRegistry.Current.RenamedMemberNeedsQualifier(Name, NewName)))
                {
                    if(IsShared)
                    {
                        target = ClassName;
                    }
                    else
                    {
                        target = VbKeywords.Me;
                    }
                    _g2364._g2365(Name, target, renamedReferences);
                    renamedReferences.Add(new Copyright_LorriVik_g2356(target, Name, NewName, true));
                }
                else
                {
                    renamedReferences.Add(new Copyright_LorriVik_g2356(qualifier, Name, NewName, true));
                }
            }
            else if(qualifier.Length ==  0 && MemberRegistry.Current.NeedsQualifier(Name))
            {
                if(IsShared)
                {
                    target = ClassName;
                }
                else
                {
                    target = VbKeywords.Me;
                }
            }
            if(target.Length > 0)
            {
                // The qualifier and a dot go directly before the name, and position moves past
                // them to stay on the name.
                line = line.Insert(position, target + ".");
                position = position + ((target + ".").Length);
            }
        }
        return true;
    }
    /// <summary>
    /// This wraps an argument that names a known variable in a new construction of that variable's
    /// type, so the callee gets a copy. For example, v of type Foo with no template arguments
    /// becomes App.NewKeyword + " Foo(v)". It is skipped when the option is off, for constructors,
    /// and for no-copy parameters. It is also skipped when the variable's type name equals the
    /// function name, for the copy-from method, and for names ending in
    /// "TangibleNameManglePostfix".
    /// </summary>
    private void ApplyCopyConstructor(int index, ref string argument, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> noCopyParameters)
    {
        VariableData variable;
        if(Options.CPlusPlusOptions.DetectCopyAssignmentOrConstruction && !IsConstructor && !Parameters[index].IsNoCopy && MemberRegistry.Current.TryGetVariable(argument, out variable) && variable.Type.TypeName != Name && Name != DeclarationText.CopyFromMethodName && !StringHelper.EndsWithOrdinal(Name, "TangibleNameManglePostfix"))
        {
            // noCopyParameters maps a function name to the parameter indexes that must not be
            // copied. A null map excludes nothing.
            if(noCopyParameters == null || !noCopyParameters.ContainsKey(Name) || !noCopyParameters[Name].Contains(index))
            {
                if(TangibleSettings.IsCopyConstructionExcluded(variable.Type.TypeName))
                {
                    return;
                }
                argument = ((((App.NewKeyword + " ") + variable.Type.TypeName) + variable.Type.TemplateArguments) + "(") + argument + ")";
                ClassData classInfo = MemberRegistry.Current.FindTypeForName(variable.Type.TypeName);
                if(classInfo != null && !classInfo.HasCopyConstructor)
                {
                    // The argument is still wrapped even when the class has no copy constructor; a
                    // conversion note is added for that case.
                    ConversionNotes.Add(NoteKind.CopyConstructor_CPlusSource);
                }
            }
        }
    }
    /// <summary>
    /// Only the first pair whose from-type equals the current return type name is applied, and the
    /// lists must be non-null and of equal length. The new type is built from the split to-type as
    /// non-pointer, non-reference and non-const, with a fresh TemplateContext.
    /// </summary>
    public void ReplaceReturnType(System.Collections.Generic.List<string> fromTypes, System.Collections.Generic.List<string> toTypes)
    {
        if(fromTypes != null && (toTypes != null && fromTypes.Count ==  toTypes.Count))
        {
            for(int index = 0; index < fromTypes.Count; index++)
            {
                if(Type.TypeName == fromTypes[index])
                {
                    string typeName;
                    string typeArguments;
                    string typeSuffix;
                    Copyright_LorriVik_g3081.SplitType(toTypes[index], out typeName, out typeArguments, out typeSuffix);
                    Copyright_LorriVik_g3836.NormalizeTypeParts(ref typeArguments, ref typeSuffix);
                    Type = new CPlusToVBConverter.VariableTypeInfo(typeName, typeArguments, typeSuffix, false, false, MemberRegistry.Current.GetTypeCategory(typeName), false, new TemplateContext(), false);
                    return;
                }
            }
        }
    }
}
