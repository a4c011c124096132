/*
 * Rewrites calls to one member function or constructor inside a single line of converted Visual
 * Basic text, and holds that function's return type, parameters and renaming. Each public Process
 * method locates a candidate call with ReferenceParser.FindCall, confirms it is in scope with
 * IsCallInScope, and hands it to ConvertCall. ConvertCall converts each argument per parameter,
 * drops redundant condition parentheses, applies return-type adjustments, qualifies the call with
 * Me or the class name and substitutes a new name. Uses of the name that are not calls become
 * AddressOf references. The line and the start, callStart and end offsets travel by ref, and every
 * edit shifts them so that later steps still point at the call name.
 */
using System;
using System.Collections.Generic;

    internal sealed class FunctionData : FunctionDefinition
    {
        /// <summary>
        /// Calls to a function with this name are never wrapped in a copy construction by
        /// CopyConstructorCheck.
        /// </summary>
        private const string CopyFromMethodName = "CopyFrom";

        public readonly bool IsVirtual;

        /// <summary>
        /// Null when no return type was recorded; ConvertCall and CouldApplyToMemberFunctionObject
        /// then skip all return-type work.
        /// </summary>
        public DefinitionType ReturnType {get; private set;}
        public RenameReason RenameReason {get; private set;}

        /// <summary>
        /// An empty NewName means calls keep their name; a non-empty one replaces the call name in
        /// ConvertCall.
        /// </summary>
        public string NewName {get; private set;}

        public readonly bool IsPureVirtual;
        /// <summary>
        /// Trimmed text of App.CurrentLine at the time this function was constructed.
        /// </summary>
        public readonly string ContextName;

        public FunctionData(string name, string className, string scopeKey, bool isPrivate, bool isProtected, bool isShared, int parameterCount, int requiredParameterCount, List<ParameterData> parameters, string returnTypeName, string returnTemplateArguments, string returnArraySuffix, bool returnIsConst, bool hasReturnType, bool isVariadic, TypeCategory returnCategory, bool returnIsPointer, bool returnIsReference, TemplateContext context, bool resolveGenericArguments, RenameReason renameReason, string newName, bool isVirtual, bool isPureVirtual)
            : base(name, isShared, isPrivate, isProtected, className, scopeKey, hasReturnType, name == className, isVariadic, parameterCount, requiredParameterCount, parameters, false, context.TemplateParameters)
        {
            ContextName = App.CurrentLine.Trim();
            SetRename(renameReason, newName);
            IsVirtual = isVirtual;
            IsPureVirtual = isPureVirtual;

            // A return type is kept either when one was declared or when a declaration without an
            // argument list still carries a type name.
            if (hasReturnType || (HasNoArgumentList && returnTypeName.Length > 0))
            {
                ReturnType = new DefinitionType(returnTypeName, returnTemplateArguments, returnArraySuffix, returnIsPointer, returnIsReference, returnCategory, returnIsConst, context, resolveGenericArguments);
            }
        }

        /// <summary>
        /// Hides the base Clone so callers get a FunctionData without casting; the cast throws if
        /// the base returns another type.
        /// </summary>
        public new FunctionData Clone
        {
            get
            {
                return (FunctionData) base.Clone;
            }
        }

        public override bool HasReturnTypeInfo
        {
            get
            {
                return ReturnType != null;
            }
        }

        public void SetRename(RenameReason renameReason, string newName)
        {
            RenameReason = renameReason;
            NewName = newName;
        }

        /// <summary>
        /// True only for non-constructors whose return type supports * or -&gt;, which are the only
        /// calls a smart-pointer-only pass rewrites.
        /// </summary>
        private bool CouldApplyToMemberFunctionObject
        {
            get
            {
                return !IsConstructor && ReturnType != null && (ReturnType.HasIndirectionOperator || ReturnType.HasArrowOperator);
            }
        }

        /// <summary>
        /// Tries the single call found at callStart. When that call is absent, out of scope or not
        /// converted, it falls back to treating the name as a function reference; true means one of
        /// the two applied. Constructors and members without a class name are never handled.
        /// </summary>
        public bool ProcessFunctionCall(ref string line, ref int callStart, string scopeName, bool isDeclaration, Dictionary<string, List<int>> noCopyParameters, bool smartPointerOnly, bool isStaticContext)
        {
            if (!IsConstructor && ClassName.Length > 0)
            {
                if (smartPointerOnly && !CouldApplyToMemberFunctionObject)
                {
                    return false;
                }

                int start, end;

                string qualifier;

                string templateArguments;

                if (ReferenceParser.FindCall(line, Name, callStart, CallOptions, out qualifier, out start, out end, out templateArguments) && ReferenceParser.IsCallInScope(line, Name, callStart, VariableScope.Global, IsShared, ScopeKey, OwnerTypeName, ClassName, qualifier, scopeName, CallOptions, isDeclaration, CodeOrigin.UserCode, Parameters, IsVariadic, HasOptionalParameters, false, false))
                {
                    // Shared calls get their qualifier adjusted first, which may move end and
                    // callStart.
                    if (IsShared)
                    {
                        Qualifiers.FixSharedMemberQualifier(ref line, ref qualifier, Name, ScopeKey, ref end, ref callStart);
                    }
                    else if (StringHelper.StartsWithOrdinal(qualifier, "(New ") && TextHelper.StartsWithToken(line, 0, qualifier, true, true, true))
                    {
                        line = TextHelper.GetIndentation(line) + "Call " + line.TrimStart();
                        start += "Call ".Length;
                        callStart += "Call ".Length;
                        end += "Call ".Length;
                    }

                    if (ConvertCall(ref line, VariableScope.Global, scopeName, Name, smartPointerOnly, qualifier, templateArguments, isDeclaration, noCopyParameters, ref start, ref callStart, ref end, isStaticContext))
                    {
                        return true;
                    }
                }

                // Runs even after a found call failed conversion, so the name may still be handled
                // as a reference.
                if (!IsConstructor && ProcessFunctionReference(ref line, scopeName, VariableScope.Global, isDeclaration, ref callStart))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Handles one address-of use: the &amp; in "= &amp;ScopeKey.Name" is dropped, which shifts
        /// callStart back by one when the &amp; lay before it. Returns true whenever an in-scope
        /// reference is found, whether or not parentheses were removed.
        /// </summary>
        private bool ProcessFunctionReference(ref string line, string scopeName, VariableScope scope, bool isDeclaration, ref int callStart)
        {
            if (!IsConstructor && !HasNoArgumentList)
            {
                int addressOfIndex = TextHelper.IndexOfTokenExact(line, "= &" + ScopeKey + "." + Name, 0, false, true);
                if (addressOfIndex > -1)
                {
                    line = StringHelper.Splice(line, addressOfIndex, "= &".Length, "= ");
                    if (addressOfIndex < callStart)
                    {
                        --callStart;
                    }
                }

                int start, end;

                string qualifier;

                if (ReferenceParser.FindReference(line, Name, callStart, out qualifier, out start, out end) && ReferenceParser.IsReferenceInScope(line, Name, callStart, scope, IsShared, ScopeKey, OwnerTypeName, ClassName, qualifier, scopeName, isDeclaration, CodeOrigin.UserCode, false))
                {
                    // When the reference follows two closing parentheses, the parenthesized group
                    // ending at the last ')' before callStart is deleted and callStart moves back
                    // by its length. For example, a group from index 4 to 9 is 6 characters and
                    // leaves callStart 6 lower.
                    if (start - 1 > 0 && CodeText.PreviousNonWhitespaceChar(line, start - 1) == ')')
                    {
                        int i = line.LastIndexOf(')', callStart - 1);
                        if (i - 1 > 0 && CodeText.PreviousNonWhitespaceChar(line, i - 1) == ')')
                        {
                            int openParenthesis = Brackets.FindOpeningBracket(line, i);
                            {
                                if (openParenthesis > -1)
                                {
                                    int removeLength = 1 + i - openParenthesis;
                                    line = line.Remove(openParenthesis, removeLength);
                                    callStart -= removeLength;
                                }
                            }
                        }
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The token check is a cheap filter; the full scan runs only when Name appears at all.
        /// </summary>
        public void ProcessClassLevelCalls(ref string line, string className, bool isDeclaration, Dictionary<string, List<int>> noCopyParameters, bool smartPointerOnly, bool isStaticContext)
        {
            if (!IsConstructor && TextHelper.IndexOfTokenExact(line, Name, 0, false, true) > -1)
            {
                ProcessAllCalls(ref line, Name, VariableScope.ClassLevel, className, isDeclaration, noCopyParameters, smartPointerOnly, isStaticContext);
            }
        }

        /// <summary>
        /// Shared members are matched in class-level scope against className, and private and
        /// protected instance members in global scope against scopeName. Public instance members
        /// and constructors are not handled here.
        /// </summary>
        public void ProcessCalls(ref string line, string className, string scopeName, bool isDeclaration, Dictionary<string, List<int>> noCopyParameters, bool smartPointerOnly, bool isStaticContext)
        {
            if (IsConstructor)
            {
                return;
            }

            if (IsShared)
            {
                if (TextHelper.IndexOfTokenExact(line, Name, 0, false, true) > -1)
                {
                    ProcessAllCalls(ref line, Name, VariableScope.ClassLevel, className, isDeclaration, noCopyParameters, smartPointerOnly, isStaticContext);
                }
            }
            else if (IsPrivate || IsProtected)
            {
                if (TextHelper.IndexOfTokenExact(line, Name, 0, false, true) > -1)
                {
                    ProcessAllCalls(ref line, Name, VariableScope.Global, scopeName, isDeclaration, noCopyParameters, smartPointerOnly, isStaticContext);
                }
            }
        }

        /// <summary>
        /// Converts a Me.New call at callStart; the &amp;&amp; chain means ConvertCall runs only
        /// after the call is found and judged in scope.
        /// </summary>
        public bool ProcessConstructorCall(ref string line, int callStart, string scopeName, bool isDeclaration, Dictionary<string, List<int>> noCopyParameters, bool smartPointerOnly)
        {
            int start, end;

            string qualifier;
            string templateArguments;

            if (ReferenceParser.FindCall(line, "Me.New", callStart, CallOptions, out qualifier, out start, out end, out templateArguments) && ReferenceParser.IsCallInScope(line, "Me.New", callStart, VariableScope.ClassLevel, IsShared, ScopeKey, OwnerTypeName, ClassName, qualifier, scopeName, CallOptions, isDeclaration, CodeOrigin.UserCode, Parameters, IsVariadic, HasOptionalParameters, false, false) && ConvertCall(ref line, VariableScope.ClassLevel, scopeName, "Me.New", smartPointerOnly, qualifier, templateArguments, isDeclaration, noCopyParameters, ref start, ref callStart, ref end, false))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the constructor whose ScopeKey equals baseClassName can match a MyBase.New call.
        /// </summary>
        public bool ProcessBaseConstructorCall(ref string line, int callStart, string scopeName, string baseClassName, bool isDeclaration, Dictionary<string, List<int>> noCopyParameters, bool smartPointerOnly)
        {
            int start, end;

            string qualifier;
            string templateArguments;

            if (ScopeKey == baseClassName && ReferenceParser.FindCall(line, "MyBase.New", callStart, CallOptions, out qualifier, out start, out end, out templateArguments) && ReferenceParser.IsCallInScope(line, "MyBase.New", callStart, VariableScope.ClassLevel, IsShared, ScopeKey, OwnerTypeName, ClassName, qualifier, scopeName, CallOptions, isDeclaration, CodeOrigin.UserCode, Parameters, IsVariadic, HasOptionalParameters, false, false) && ConvertCall(ref line, VariableScope.ClassLevel, scopeName, "MyBase.New", smartPointerOnly, qualifier, templateArguments, isDeclaration, noCopyParameters, ref start, ref callStart, ref end, false))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only constructors take this path, and only the first exact occurrence of callName at or
        /// after startIndex is tried; ConvertCall moves j as it inserts text.
        /// </summary>
        public bool ProcessNamedCall(ref string line, string callName, int startIndex, string scopeName, bool isDeclaration, Dictionary<string, List<int>> noCopyParameters, bool smartPointerOnly, bool isStaticContext)
        {
            if (IsConstructor && ClassName.Length > 0)
            {
                int j = TextHelper.IndexOfTokenExact(line, callName, startIndex, false, true);
                int start, end;

                string qualifier;
                string templateArguments;

                if (ReferenceParser.FindCall(line, callName, j, CallOptions, out qualifier, out start, out end, out templateArguments) && ReferenceParser.IsCallInScope(line, callName, j, VariableScope.ClassLevel, IsShared, ScopeKey, OwnerTypeName, ClassName, qualifier, scopeName, CallOptions, isDeclaration, CodeOrigin.UserCode, Parameters, IsVariadic, HasOptionalParameters, false, false) && ConvertCall(ref line, VariableScope.ClassLevel, scopeName, callName, smartPointerOnly, qualifier, templateArguments, isDeclaration, noCopyParameters, ref start, ref j, ref end, isStaticContext))
                {
                    return true;
                }
            }

            return false;
        }

        private void ProcessAllCalls(ref string line, string callName, VariableScope scope, string scopeName, bool isDeclaration, Dictionary<string, List<int>> noCopyParameters, bool smartPointerOnly, bool isStaticContext)
        {
            // A smart-pointer-only pass has nothing to do when the return type lacks * and ->.
            if (smartPointerOnly && !CouldApplyToMemberFunctionObject)
            {
                return;
            }

            // Each search resumes one past callStart, which ConvertCall has already moved to the
            // call name's new position, so a converted call is not matched again.
            int callStart = -1;
            while ((callStart = TextHelper.IndexOfTokenExact(line, callName, callStart + 1, false, true)) > -1)
            {
                // Cancellation is checked once per occurrence and can leave the line partly
                // converted.
                if (App.CancelRequested)
                {
                    return;
                }

                int start, end;

                string qualifier;
                string templateArguments;

                if (ReferenceParser.FindCall(line, callName, callStart, CallOptions, out qualifier, out start, out end, out templateArguments) && ReferenceParser.IsCallInScope(line, callName, callStart, scope, IsShared, ScopeKey, OwnerTypeName, ClassName, qualifier, scopeName, CallOptions, isDeclaration, CodeOrigin.UserCode, Parameters, IsVariadic, HasOptionalParameters, false, false))
                {
                    ConvertCall(ref line, scope, scopeName, callName, smartPointerOnly, qualifier, templateArguments, isDeclaration, noCopyParameters, ref start, ref callStart, ref end, isStaticContext);
                }
            }

            if (!IsConstructor)
            {
                ProcessReferences(ref line, scopeName, scope, isDeclaration);
            }
        }

        /// <summary>
        /// Prefixes each in-scope use of Name not already preceded by AddressOf with "AddressOf ".
        /// The position then advances by ten, the inserted length, so the same occurrence is not
        /// found again on the next search.
        /// </summary>
        private void ProcessReferences(ref string line, string scopeName, VariableScope scope, bool isDeclaration)
        {
            if (!IsConstructor && !HasNoArgumentList)
            {
                int position = -1;
                while ((position = TextHelper.IndexOfTokenExact(line, Name, position + 1, false, true)) > -1)
                {
                    if (App.CancelRequested)
                    {
                        return;
                    }

                    int start, end;

                    string qualifier;

                    if (ReferenceParser.FindReference(line, Name, position, out qualifier, out start, out end) && ReferenceParser.IsReferenceInScope(line, Name, position, scope, IsShared, ScopeKey, OwnerTypeName, ClassName, qualifier, scopeName, isDeclaration, CodeOrigin.UserCode, false) && !CodeText.EndsWithTokenAt(line, start - 1, "AddressOf", true, false, true))
                    {
                        // As in ProcessFunctionReference, a parenthesized group ending just before
                        // a second ')' is deleted first. Both position and start shift back by its
                        // length, so AddressOf is inserted in front of the reference.
                        if (CodeText.PreviousNonWhitespaceChar(line, position - 1) == ')')
                        {
                            int i = line.LastIndexOf(')', position - 1);
                            if (CodeText.PreviousNonWhitespaceChar(line, i - 1) == ')')
                            {
                                int openParenthesis = Brackets.FindOpeningBracket(line, i);
                                {
                                    if (openParenthesis > -1)
                                    {
                                        int removeLength = 1 + i - openParenthesis;
                                        line = line.Remove(openParenthesis, removeLength);
                                        position -= removeLength;
                                        start -= removeLength;
                                    }
                                }
                            }
                        }

                        line = line.Insert(start, "AddressOf" + ' ');
                        position += "AddressOf".Length + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false only when the argument list or its closing parenthesis cannot be found;
        /// every other path reports the call as converted, even when no text changed.
        /// </summary>
        private bool ConvertCall(ref string line, VariableScope scope, string scopeName, string callName, bool smartPointerOnly, string qualifier, string templateArguments, bool isDeclaration, Dictionary<string, List<int>> noCopyParameters, ref int start, ref int callStart, ref int end, bool isStaticContext)
        {
            DefinitionType resolvedReturnType = null;

            if (ReturnType != null)
            {
                // A template function called without explicit template arguments gets them
                // inferred from the call's arguments, which needs at least one parameter.
                if (IsTemplate && templateArguments.Length == 0 && ParameterCount > 0)
                {
                    templateArguments = TemplateResolver.Infer(line, callStart, end, Parameters);
                }

                string typeName = ReturnType.TypeName;
                string typeArguments = ReturnType.TemplateArguments;
                string arraySuffix = ReturnType.ArraySuffix;

                // The return type is resolved in this order. First, the template arguments are
                // substituted into the declared return type, giving a plain type with pointer,
                // reference and const cleared. Failing that, the type arguments are taken from the
                // qualifier expression's type. Otherwise the declared return type is used
                // unchanged.
                if (TemplateResolver.Resolve(templateArguments, ReturnType.TemplateParameters, qualifier, ref typeName, ref typeArguments, ref arraySuffix, false))
                {
                    DeclarationText.NormalizeTypeParts(ref typeArguments, ref arraySuffix);
                    resolvedReturnType = new DefinitionType(typeName, typeArguments, arraySuffix, false, false, MemberRegistry.Instance.GetTypeCategory(typeName), false, new TemplateContext(), false);
                }
                else if (ReturnType.ResolveGenericArguments)
                {
                    string VariableType = MemberRegistry.Instance.GetExpressionType(qualifier);
                    resolvedReturnType = new DefinitionType(ReturnType.TypeName, VariableType, ReturnType.ArraySuffix, ReturnType.IsPointer, ReturnType.IsReference, ReturnType.Category, ReturnType.IsConst, new TemplateContext(), false);
                }
                else
                {
                    resolvedReturnType = ReturnType;
                }
            }

            // A smart-pointer-only pass applies the return-type adjustments and stops, leaving
            // arguments untouched; callStart moves by the same amount as start.
            if (smartPointerOnly)
            {
                if (resolvedReturnType != null)
                {
                    int originalStart = start;
                    DefinitionType.ApplyFixes(resolvedReturnType, ref line, isDeclaration, ref start, ref end, true, true);
                    callStart = callStart + (start - originalStart);
                }
                return true;
            }

            if (!HasNoArgumentList)
            {
                // The out value replaces templateArguments, so argument types below resolve
                // against the template arguments written at this call, not inferred ones.
                int j = DeclarationText.FindArgumentList(line, callStart, callName, out templateArguments);
                if (j == -1)
                {
                    return false;
                }

                int close = Brackets.FindClosingParen(line, j);
                if (close == -1)
                {
                    return false;
                }

                string argumentList = Brackets.GetParenthesizedText(line, j);

                if (argumentList.Length > 0)
                {
                    // Only top-level commas split, so a nested call such as f(a, b) stays one
                    // argument. Arguments beyond Parameters, as in a variadic call, are copied
                    // unchanged.
                    string[] arguments = TextHelper.SplitTopLevel(argumentList, ',', false);
                    string newArguments = "";
                    for (int i = 0; i < arguments.Length; i++)
                    {
                        if (i > 0)
                        {
                            newArguments += ", ";
                        }

                        string arg = arguments[i].Trim();
                        if (i >= Parameters.Count)
                        {
                            newArguments += arg;
                            continue;
                        }
                        string typeName = Parameters[i].TypeName;
                        string typeArguments = Parameters[i].TemplateArguments;
                        string arraySuffix = Parameters[i].ArraySuffix;
                        ArgumentConverter converter;

                        if (TemplateResolver.Resolve(templateArguments, Parameters[i].TemplateParameters, qualifier, ref typeName, ref typeArguments, ref arraySuffix, false))
                        {
                            converter = new ArgumentConverter(typeName, typeArguments, arraySuffix, false);
                        }
                        else
                        {
                            converter = Parameters[i].ArgumentConverter;
                        }
                        if (converter != null)
                        {
                            converter.Convert(ref arg, false);
                        }

                        // A brace initializer for an initializer-list parameter becomes a
                        // collection initializer, e.g. {1, 2} with element type Integer becomes
                        // New List(Of Integer)() From {1, 2}. By-reference arguments lose leading
                        // spaces and &, so &x becomes x.
                        if (Parameters[i].IsInitializerList && StringHelper.StartsWithChar(arg, '{'))
                        {
                            arg = "New" + " List(Of " + Parameters[i].ElementType + ")() From " + arg;
                        }
                        else if (Parameters[i].IsByReference)
                        {
                            arg = arg.TrimStart(new char[] { ' ', '&' });
                        }
                        else
                        {
                            CopyConstructorCheck(i, ref arg, noCopyParameters);
                        }

                        newArguments += arg;
                    }
                    // Rejoining with ", " can change the list's length, so end follows the closing
                    // parenthesis. For example, (a,b) with its close at 4 becomes (a, b) with its
                    // close at 5, and end grows by one.
                    line = StringHelper.Splice(line, j + 1, close - j - 1, newArguments);
                    int oldClose = close;
                    close = Brackets.FindClosingParen(line, j);
                    if (close < oldClose)
                    {
                        end = end - (oldClose - close);
                    }
                    else if (close > oldClose)
                    {
                        end = end + (close - oldClose);
                    }
                }
            }

            // A call that alone forms an If, ElseIf or Do While condition loses its parentheses,
            // e.g. If (Foo(x)) Then becomes If Foo(x) Then. The closing one is removed first so
            // iOpen stays valid, and each offset drops by one for the removed opening one.
            if (start > 0 && end < line.Length && CodeText.PreviousNonWhitespaceChar(line, start - 1) == '(' && TextHelper.NextNonWhitespaceChar(line, end) == ')')
            {
                int iOpen = line.LastIndexOf('(', start - 1);
                if ((line.Substring(0, iOpen).Trim() == VbKeywords.If && StringHelper.RemoveWhitespace(line.Substring(end)) == ")Then") || (line.Substring(0, iOpen).Trim() == VbKeywords.ElseIf && StringHelper.RemoveWhitespace(line.Substring(end)) == ")Then") || (StringHelper.RemoveWhitespace(line.Substring(0, iOpen)) == "DoWhile" && line.Substring(end).Trim() == ")"))
                {
                    int iClose = line.IndexOf(')', end);
                    line = line.Remove(iClose, 1);
                    line = line.Remove(iOpen, 1);
                    --start;
                    --callStart;
                    --end;
                }
            }

            // Each later step first checks that callName still starts at callStart, since earlier
            // edits may have moved or replaced it.
            if (resolvedReturnType != null && callStart < line.Length && TextHelper.StartsWithToken(line, callStart, callName, false, true, true))
            {
                int originalStart = start;
                DefinitionType.ApplyFixes(resolvedReturnType, ref line, isDeclaration, ref start, ref end, true, false);
                callStart = callStart + (start - originalStart);
            }

            // Only unqualified calls in class-level scope are offered a qualifier; a new qualifier
            // prevents the Me or class-name prefix below.
            if (!IsConstructor && qualifier.Length == 0 && scope == VariableScope.ClassLevel && callStart < line.Length && TextHelper.StartsWithToken(line, callStart, callName, false, true, true))
            {
                string newQualifier;
                if (Qualifiers.QualifyClassLevelReference(ref line, Name, qualifier, ref callStart, IsShared, isStaticContext, scopeName, out newQualifier))
                {
                    qualifier = newQualifier;
                }
            }

            if (!IsConstructor && callStart < line.Length && TextHelper.StartsWithToken(line, callStart, callName, false, true, true))
            {
                string prepend = "";

                // Renaming splices NewName over callName, then adds Me, or the class name for
                // shared members, when the registry says the name needs a qualifier. For example,
                // Foo(1) renamed Bar becomes Me.Bar(1), and callStart advances by three.
                if (NewName.Length > 0)
                {
                    if (qualifier.Length == 0)
                    {
                        if (MemberRegistry.Instance.NewNameNeedsQualifier(NewName) || MemberRegistry.Instance.RenamedMemberNeedsQualifier(Name, NewName))
                        {
                            prepend = IsShared ? ClassName : "Me";
                        }
                    }

                    line = StringHelper.Splice(line, callStart, callName.Length, NewName);
                }
                else if (qualifier.Length == 0 && MemberRegistry.Instance.NeedsQualifier(Name))
                {
                    prepend = IsShared ? ClassName : "Me";
                }

                if (prepend.Length > 0)
                {
                    line = line.Insert(callStart, prepend + '.');
                    callStart += (prepend + '.').Length;
                }
            }

            return true;
        }

        /// <summary>
        /// Wraps an argument that names a known variable in a copy construction, e.g. v of type Foo
        /// without template arguments becomes New Foo(v). It does nothing when the option is off,
        /// this is a constructor, the parameter is marked no-copy, the type name equals Name, or
        /// Name is CopyFrom or ends in DorbevoNameManglePostfix.
        /// </summary>
        private void CopyConstructorCheck(int parameterIndex, ref string argument, Dictionary<string, List<int>> noCopyParameters)
        {
            VariableData Variable;
            if (Options.CPlusPlusOptions.DetectCopyAssignmentOrConstruction && !IsConstructor && !Parameters[parameterIndex].IsNoCopy && MemberRegistry.Instance.TryGetVariable(argument, out Variable) && Variable.Type.TypeName != Name && Name != CopyFromMethodName && !StringHelper.EndsWithOrdinal(Name, "DorbevoNameManglePostfix"))
            {
                // noCopyParameters maps a function name to the parameter indexes that must not be
                // copied; a null map excludes nothing.
                if (noCopyParameters == null || !noCopyParameters.ContainsKey(Name) || !noCopyParameters[Name].Contains(parameterIndex))
                {
                    if (MemberRegistry.Instance.IsCopyConstructionExcluded(Variable.Type.TypeName))
                    {
                        return;
                    }

                    argument = "New" + ' ' + Variable.Type.TypeName + Variable.Type.TemplateArguments + "(" + argument + ")";
                    TypeInfo TypeClass = MemberRegistry.Instance.FindTypeForName(Variable.Type.TypeName);
                    // A note is recorded when the variable's type is found but declares no copy
                    // constructor; the argument is still wrapped.
                    if (TypeClass != null && !TypeClass.HasCopyConstructor)
                    {
                        ConversionNotes.Add(NoteKind.CopyConstructor);
                    }
                }
            }
        }

        /// <summary>
        /// Each parameter is cloned before its template types are replaced, and the list is swapped
        /// as a whole, so the earlier list and its ParameterData objects stay unchanged. Lists of
        /// unequal length change nothing.
        /// </summary>
        public void ReplaceParameterTypes(List<string> fromTypes, List<string> toTypes)
        {
            if (Parameters == null || Parameters.Count == 0)
            {
                return;
            }

            if (fromTypes != null && toTypes != null && fromTypes.Count == toTypes.Count)
            {
                List<ParameterData> NewParams = new List<ParameterData>();
                for (int i = 0; i < Parameters.Count; i++)
                {
                    ParameterData Param = Parameters[i].Clone;
                    NewParams.Add(Param);
                    Param.ReplaceTemplateTypes(fromTypes, toTypes);
                }
                Parameters = NewParams;
            }
        }

        /// <summary>
        /// Only the first entry in fromTypes equal to the return type name is used; the replacement
        /// type is parsed anew with pointer, reference and const cleared.
        /// </summary>
        public void ReplaceReturnType(List<string> fromTypes, List<string> toTypes)
        {
            if (ReturnType != null && fromTypes != null && toTypes != null && fromTypes.Count == toTypes.Count)
            {
                for (int i = 0; i < fromTypes.Count; i++)
                {
                    if (ReturnType.TypeName == fromTypes[i])
                    {
                        string typeName, templateArguments, arraySuffix;
                        DeclarationText.SplitType(toTypes[i], out typeName, out templateArguments, out arraySuffix);
                        DeclarationText.NormalizeTypeParts(ref templateArguments, ref arraySuffix);
                        ReturnType = new DefinitionType(typeName, templateArguments, arraySuffix, false, false, MemberRegistry.Instance.GetTypeCategory(typeName), false, new TemplateContext(), false);
                        return;
                    }
                }
            }
        }
    }
