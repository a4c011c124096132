using System;
using System.Collections.Generic;

    internal sealed class FunctionData : FunctionDefinition
    {
        private const string CopyFromMethodName = "CopyFrom";

        public readonly bool IsVirtual;

        public DefinitionType ReturnType {get; private set;}
        public RenameReason RenameReason {get; private set;}

        public string NewName {get; private set;}

        public readonly bool IsPureVirtual;
        public readonly string ContextName;

        public FunctionData(string name, string className, string scopeKey, bool isPrivate, bool isProtected, bool isShared, int parameterCount, int requiredParameterCount, List<ParameterData> parameters, string returnTypeBase, string returnTypeModifiers, string returnTypeSuffix, bool returnIsConst, bool hasReturnType, bool isVariadic, TypeCategory returnCategory, bool returnIsPointer, bool returnIsReference, TemplateContext typeInfo, bool returnIsTemplate, RenameReason renameReason, string newName, bool isVirtual, bool isPureVirtual)
            : base(name, isShared, isPrivate, isProtected, className, scopeKey, hasReturnType, name == className, isVariadic, parameterCount, requiredParameterCount, parameters, false, typeInfo.TemplateParameters)
        {
            ContextName = App.CurrentLine.Trim();
            SetRename(renameReason, newName);
            IsVirtual = isVirtual;
            IsPureVirtual = isPureVirtual;

            if (hasReturnType || (HasNoArgumentList && returnTypeBase.Length > 0))
            {
                ReturnType = new DefinitionType(returnTypeBase, returnTypeModifiers, returnTypeSuffix, returnIsPointer, returnIsReference, returnCategory, returnIsConst, typeInfo, returnIsTemplate);
            }
        }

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

        private bool CouldApplyToMemberFunctionObject
        {
            get
            {
                return !IsConstructor && ReturnType != null && (ReturnType.HasIndirectionOperator || ReturnType.HasArrowOperator);
            }
        }

        public bool ProcessFunctionCall(ref string line, ref int callStart, string scopeName, bool isConst, Dictionary<string, List<int>> noCopyParameters, bool objectCallOnly, bool qualifyFlag)
        {
            if (!IsConstructor && ClassName.Length > 0)
            {
                if (objectCallOnly && !CouldApplyToMemberFunctionObject)
                {
                    return false;
                }

                int TypeEnd, ArgStart;

                string Arguments;

                string TypeModifiers;

                if (ReferenceParser.FindCall(line, Name, callStart, CallOptions, out Arguments, out TypeEnd, out ArgStart, out TypeModifiers) && ReferenceParser.IsCallInScope(line, Name, callStart, VariableScope.Global, IsShared, ScopeKey, OwnerTypeName, ClassName, Arguments, scopeName, CallOptions, isConst, CodeOrigin.UserCode, Parameters, IsVariadic, HasOptionalParameters, false, false))
                {
                    if (IsShared)
                    {
                        Qualifiers.FixSharedMemberQualifier(ref line, ref Arguments, Name, ScopeKey, ref ArgStart, ref callStart);
                    }
                    else if (StringHelper.StartsWithOrdinal(Arguments, "(New ") && TextHelper.StartsWithToken(line, 0, Arguments, true, true, true))
                    {
                        line = TextHelper.GetIndentation(line) + "Call " + line.TrimStart();
                        TypeEnd += "Call ".Length;
                        callStart += "Call ".Length;
                        ArgStart += "Call ".Length;
                    }

                    if (ConvertCall(ref line, VariableScope.Global, scopeName, Name, objectCallOnly, Arguments, TypeModifiers, isConst, noCopyParameters, ref TypeEnd, ref callStart, ref ArgStart, qualifyFlag))
                    {
                        return true;
                    }
                }

                if (!IsConstructor && ProcessFunctionReference(ref line, scopeName, VariableScope.Global, isConst, ref callStart))
                {
                    return true;
                }
            }

            return false;
        }

        private bool ProcessFunctionReference(ref string line, string scopeName, VariableScope scope, bool isConst, ref int callStart)
        {
            if (!IsConstructor && !HasNoArgumentList)
            {
                int VariableDereferenceIndex = TextHelper.IndexOfTokenExact(line, "= &" + ScopeKey + "." + Name, 0, false, true);
                if (VariableDereferenceIndex > -1)
                {
                    line = StringHelper.Splice(line, VariableDereferenceIndex, "= &".Length, "= ");
                    if (VariableDereferenceIndex < callStart)
                    {
                        --callStart;
                    }
                }

                int TypeEnd, ArgStart;

                string Arguments;

                if (ReferenceParser.FindReference(line, Name, callStart, out Arguments, out TypeEnd, out ArgStart) && ReferenceParser.IsReferenceInScope(line, Name, callStart, scope, IsShared, ScopeKey, OwnerTypeName, ClassName, Arguments, scopeName, isConst, CodeOrigin.UserCode, false))
                {
                    if (TypeEnd - 1 > 0 && CodeText.PreviousNonWhitespaceChar(line, TypeEnd - 1) == ')')
                    {
                        int i = line.LastIndexOf(')', callStart - 1);
                        if (i - 1 > 0 && CodeText.PreviousNonWhitespaceChar(line, i - 1) == ')')
                        {
                            int MatchingOpenParenthesisIndex2 = Brackets.FindOpeningBracket(line, i);
                            {
                                if (MatchingOpenParenthesisIndex2 > -1)
                                {
                                    int RemoveLength = 1 + i - MatchingOpenParenthesisIndex2;
                                    line = line.Remove(MatchingOpenParenthesisIndex2, RemoveLength);
                                    callStart -= RemoveLength;
                                }
                            }
                        }
                    }
                    return true;
                }
            }

            return false;
        }

        public void ProcessClassLevelCalls(ref string line, string className, bool isConst, Dictionary<string, List<int>> noCopyParameters, bool objectCallOnly, bool qualifyFlag)
        {
            if (!IsConstructor && TextHelper.IndexOfTokenExact(line, Name, 0, false, true) > -1)
            {
                ProcessAllCalls(ref line, Name, VariableScope.ClassLevel, className, isConst, noCopyParameters, objectCallOnly, qualifyFlag);
            }
        }

        public void ProcessCalls(ref string line, string className, string scopeName, bool isConst, Dictionary<string, List<int>> noCopyParameters, bool objectCallOnly, bool qualifyFlag)
        {
            if (IsConstructor)
            {
                return;
            }

            if (IsShared)
            {
                if (TextHelper.IndexOfTokenExact(line, Name, 0, false, true) > -1)
                {
                    ProcessAllCalls(ref line, Name, VariableScope.ClassLevel, className, isConst, noCopyParameters, objectCallOnly, qualifyFlag);
                }
            }
            else if (IsPrivate || IsProtected)
            {
                if (TextHelper.IndexOfTokenExact(line, Name, 0, false, true) > -1)
                {
                    ProcessAllCalls(ref line, Name, VariableScope.Global, scopeName, isConst, noCopyParameters, objectCallOnly, qualifyFlag);
                }
            }
        }

        public bool ProcessConstructorCall(ref string line, int callStart, string scopeName, bool isConst, Dictionary<string, List<int>> noCopyParameters, bool objectCallOnly)
        {
            int TypeEnd, ArgStart;

            string Arguments;
            string TypeModifiers;

            if (ReferenceParser.FindCall(line, "Me.New", callStart, CallOptions, out Arguments, out TypeEnd, out ArgStart, out TypeModifiers) && ReferenceParser.IsCallInScope(line, "Me.New", callStart, VariableScope.ClassLevel, IsShared, ScopeKey, OwnerTypeName, ClassName, Arguments, scopeName, CallOptions, isConst, CodeOrigin.UserCode, Parameters, IsVariadic, HasOptionalParameters, false, false) && ConvertCall(ref line, VariableScope.ClassLevel, scopeName, "Me.New", objectCallOnly, Arguments, TypeModifiers, isConst, noCopyParameters, ref TypeEnd, ref callStart, ref ArgStart, false))
            {
                return true;
            }

            return false;
        }

        public bool ProcessBaseConstructorCall(ref string line, int callStart, string scopeName, string baseClassName, bool isConst, Dictionary<string, List<int>> noCopyParameters, bool objectCallOnly)
        {
            int TypeEnd, ArgStart;

            string Arguments;
            string TypeModifiers;

            if (ScopeKey == baseClassName && ReferenceParser.FindCall(line, "MyBase.New", callStart, CallOptions, out Arguments, out TypeEnd, out ArgStart, out TypeModifiers) && ReferenceParser.IsCallInScope(line, "MyBase.New", callStart, VariableScope.ClassLevel, IsShared, ScopeKey, OwnerTypeName, ClassName, Arguments, scopeName, CallOptions, isConst, CodeOrigin.UserCode, Parameters, IsVariadic, HasOptionalParameters, false, false) && ConvertCall(ref line, VariableScope.ClassLevel, scopeName, "MyBase.New", objectCallOnly, Arguments, TypeModifiers, isConst, noCopyParameters, ref TypeEnd, ref callStart, ref ArgStart, false))
            {
                return true;
            }

            return false;
        }

        public bool ProcessNamedCall(ref string line, string callName, int startIndex, string scopeName, bool isConst, Dictionary<string, List<int>> noCopyParameters, bool objectCallOnly, bool qualifyFlag)
        {
            if (IsConstructor && ClassName.Length > 0)
            {
                int j = TextHelper.IndexOfTokenExact(line, callName, startIndex, false, true);
                int TypeEnd, ArgStart;

                string Arguments;
                string TypeModifiers;

                if (ReferenceParser.FindCall(line, callName, j, CallOptions, out Arguments, out TypeEnd, out ArgStart, out TypeModifiers) && ReferenceParser.IsCallInScope(line, callName, j, VariableScope.ClassLevel, IsShared, ScopeKey, OwnerTypeName, ClassName, Arguments, scopeName, CallOptions, isConst, CodeOrigin.UserCode, Parameters, IsVariadic, HasOptionalParameters, false, false) && ConvertCall(ref line, VariableScope.ClassLevel, scopeName, callName, objectCallOnly, Arguments, TypeModifiers, isConst, noCopyParameters, ref TypeEnd, ref j, ref ArgStart, qualifyFlag))
                {
                    return true;
                }
            }

            return false;
        }

        private void ProcessAllCalls(ref string line, string callName, VariableScope scope, string scopeName, bool isConst, Dictionary<string, List<int>> noCopyParameters, bool objectCallOnly, bool qualifyFlag)
        {
            if (objectCallOnly && !CouldApplyToMemberFunctionObject)
            {
                return;
            }

            int FunctionCallStart = -1;
            while ((FunctionCallStart = TextHelper.IndexOfTokenExact(line, callName, FunctionCallStart + 1, false, true)) > -1)
            {
                if (App.CancelRequested)
                {
                    return;
                }

                int TypeEnd, ArgStart;

                string Arguments;
                string TypeModifiers;

                if (ReferenceParser.FindCall(line, callName, FunctionCallStart, CallOptions, out Arguments, out TypeEnd, out ArgStart, out TypeModifiers) && ReferenceParser.IsCallInScope(line, callName, FunctionCallStart, scope, IsShared, ScopeKey, OwnerTypeName, ClassName, Arguments, scopeName, CallOptions, isConst, CodeOrigin.UserCode, Parameters, IsVariadic, HasOptionalParameters, false, false))
                {
                    ConvertCall(ref line, scope, scopeName, callName, objectCallOnly, Arguments, TypeModifiers, isConst, noCopyParameters, ref TypeEnd, ref FunctionCallStart, ref ArgStart, qualifyFlag);
                }
            }

            if (!IsConstructor)
            {
                ProcessReferences(ref line, scopeName, scope, isConst);
            }
        }

        private void ProcessReferences(ref string line, string scopeName, VariableScope scope, bool isConst)
        {
            if (!IsConstructor && !HasNoArgumentList)
            {
                int VariableUse = -1;
                while ((VariableUse = TextHelper.IndexOfTokenExact(line, Name, VariableUse + 1, false, true)) > -1)
                {
                    if (App.CancelRequested)
                    {
                        return;
                    }

                    int TypeEnd, ArgStart;

                    string Arguments;

                    if (ReferenceParser.FindReference(line, Name, VariableUse, out Arguments, out TypeEnd, out ArgStart) && ReferenceParser.IsReferenceInScope(line, Name, VariableUse, scope, IsShared, ScopeKey, OwnerTypeName, ClassName, Arguments, scopeName, isConst, CodeOrigin.UserCode, false) && !CodeText.EndsWithTokenAt(line, TypeEnd - 1, "AddressOf", true, false, true))
                    {
                        if (CodeText.PreviousNonWhitespaceChar(line, VariableUse - 1) == ')')
                        {
                            int i = line.LastIndexOf(')', VariableUse - 1);
                            if (CodeText.PreviousNonWhitespaceChar(line, i - 1) == ')')
                            {
                                int MatchingOpenParenthesisIndex2 = Brackets.FindOpeningBracket(line, i);
                                {
                                    if (MatchingOpenParenthesisIndex2 > -1)
                                    {
                                        int RemoveLength = 1 + i - MatchingOpenParenthesisIndex2;
                                        line = line.Remove(MatchingOpenParenthesisIndex2, RemoveLength);
                                        VariableUse -= RemoveLength;
                                        TypeEnd -= RemoveLength;
                                    }
                                }
                            }
                        }

                        line = line.Insert(TypeEnd, "AddressOf" + ' ');
                        VariableUse += "AddressOf".Length + 1;
                    }
                }
            }
        }

        private bool ConvertCall(ref string line, VariableScope scope, string scopeName, string callName, bool objectCallOnly, string qualifier, string templateArguments, bool isConst, Dictionary<string, List<int>> noCopyParameters, ref int typeStart, ref int callStart, ref int callEnd, bool qualifyFlag)
        {
            DefinitionType VariableDataType_override = null;

            if (ReturnType != null)
            {
                if (IsTemplate && templateArguments.Length == 0 && ParameterCount > 0)
                {
                    templateArguments = TemplateResolver.Infer(line, callStart, callEnd, Parameters);
                }

                string TypeBase = ReturnType.TypeName;
                string TypeModifiers = ReturnType.TemplateArguments;
                string TypeSuffix = ReturnType.ArraySuffix;

                if (TemplateResolver.Resolve(templateArguments, ReturnType.TemplateParameters, qualifier, ref TypeBase, ref TypeModifiers, ref TypeSuffix, false))
                {
                    DeclarationText.NormalizeTypeParts(ref TypeModifiers, ref TypeSuffix);
                    VariableDataType_override = new DefinitionType(TypeBase, TypeModifiers, TypeSuffix, false, false, MemberRegistry.Instance.GetTypeCategory(TypeBase), false, new TemplateContext(), false);
                }
                else if (ReturnType.ResolveGenericArguments)
                {
                    string VariableType = MemberRegistry.Instance.GetExpressionType(qualifier);
                    VariableDataType_override = new DefinitionType(ReturnType.TypeName, VariableType, ReturnType.ArraySuffix, ReturnType.IsPointer, ReturnType.IsReference, ReturnType.Category, ReturnType.IsConst, new TemplateContext(), false);
                }
                else
                {
                    VariableDataType_override = ReturnType;
                }
            }

            if (objectCallOnly)
            {
                if (VariableDataType_override != null)
                {
                    int OldTypeStart = typeStart;
                    DefinitionType.ApplyFixes(VariableDataType_override, ref line, isConst, ref typeStart, ref callEnd, true, true);
                    callStart = callStart + (typeStart - OldTypeStart);
                }
                return true;
            }

            if (!HasNoArgumentList)
            {
                int j = DeclarationText.FindArgumentList(line, callStart, callName, out templateArguments);
                if (j == -1)
                {
                    return false;
                }

                int MatchingCloseParenthesisIndex = Brackets.FindClosingParen(line, j);
                if (MatchingCloseParenthesisIndex == -1)
                {
                    return false;
                }

                string ParamList = Brackets.GetParenthesizedText(line, j);

                if (ParamList.Length > 0)
                {
                    string[] Params = TextHelper.SplitTopLevel(ParamList, ',', false);
                    string NewParams = "";
                    for (int i = 0; i < Params.Length; i++)
                    {
                        if (i > 0)
                        {
                            NewParams += ", ";
                        }

                        string arg = Params[i].Trim();
                        if (i >= Parameters.Count)
                        {
                            NewParams += arg;
                            continue;
                        }
                        string TypeBase = Parameters[i].TypeName;
                        string TypeModifiers = Parameters[i].TemplateArguments;
                        string TypeSuffix = Parameters[i].ArraySuffix;
                        ArgumentConverter DataTypeKnown;

                        if (TemplateResolver.Resolve(templateArguments, Parameters[i].TemplateParameters, qualifier, ref TypeBase, ref TypeModifiers, ref TypeSuffix, false))
                        {
                            DataTypeKnown = new ArgumentConverter(TypeBase, TypeModifiers, TypeSuffix, false);
                        }
                        else
                        {
                            DataTypeKnown = Parameters[i].ArgumentConverter;
                        }
                        if (DataTypeKnown != null)
                        {
                            DataTypeKnown.Convert(ref arg, false);
                        }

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

                        NewParams += arg;
                    }
                    line = StringHelper.Splice(line, j + 1, MatchingCloseParenthesisIndex - j - 1, NewParams);
                    int TNEnd2 = MatchingCloseParenthesisIndex;
                    MatchingCloseParenthesisIndex = Brackets.FindClosingParen(line, j);
                    if (MatchingCloseParenthesisIndex < TNEnd2)
                    {
                        callEnd = callEnd - (TNEnd2 - MatchingCloseParenthesisIndex);
                    }
                    else if (MatchingCloseParenthesisIndex > TNEnd2)
                    {
                        callEnd = callEnd + (MatchingCloseParenthesisIndex - TNEnd2);
                    }
                }
            }

            if (typeStart > 0 && callEnd < line.Length && CodeText.PreviousNonWhitespaceChar(line, typeStart - 1) == '(' && TextHelper.NextNonWhitespaceChar(line, callEnd) == ')')
            {
                int iOpen = line.LastIndexOf('(', typeStart - 1);
                if ((line.Substring(0, iOpen).Trim() == VbKeywords.If && StringHelper.RemoveWhitespace(line.Substring(callEnd)) == ")Then") || (line.Substring(0, iOpen).Trim() == VbKeywords.ElseIf && StringHelper.RemoveWhitespace(line.Substring(callEnd)) == ")Then") || (StringHelper.RemoveWhitespace(line.Substring(0, iOpen)) == "DoWhile" && line.Substring(callEnd).Trim() == ")"))
                {
                    int iClose = line.IndexOf(')', callEnd);
                    line = line.Remove(iClose, 1);
                    line = line.Remove(iOpen, 1);
                    --typeStart;
                    --callStart;
                    --callEnd;
                }
            }

            if (VariableDataType_override != null && callStart < line.Length && TextHelper.StartsWithToken(line, callStart, callName, false, true, true))
            {
                int OldTypeStart = typeStart;
                DefinitionType.ApplyFixes(VariableDataType_override, ref line, isConst, ref typeStart, ref callEnd, true, false);
                callStart = callStart + (typeStart - OldTypeStart);
            }

            if (!IsConstructor && qualifier.Length == 0 && scope == VariableScope.ClassLevel && callStart < line.Length && TextHelper.StartsWithToken(line, callStart, callName, false, true, true))
            {
                string NewQualifier;
                if (Qualifiers.QualifyClassLevelReference(ref line, Name, qualifier, ref callStart, IsShared, qualifyFlag, scopeName, out NewQualifier))
                {
                    qualifier = NewQualifier;
                }
            }

            if (!IsConstructor && callStart < line.Length && TextHelper.StartsWithToken(line, callStart, callName, false, true, true))
            {
                string NewParentName = "";

                if (NewName.Length > 0)
                {
                    if (qualifier.Length == 0)
                    {
                        if (MemberRegistry.Instance.NewNameNeedsQualifier(NewName) || MemberRegistry.Instance.RenamedMemberNeedsQualifier(Name, NewName))
                        {
                            NewParentName = IsShared ? ClassName : "Me";
                        }
                    }

                    line = StringHelper.Splice(line, callStart, callName.Length, NewName);
                }
                else if (qualifier.Length == 0 && MemberRegistry.Instance.NeedsQualifier(Name))
                {
                    NewParentName = IsShared ? ClassName : "Me";
                }

                if (NewParentName.Length > 0)
                {
                    line = line.Insert(callStart, NewParentName + '.');
                    callStart += (NewParentName + '.').Length;
                }
            }

            return true;
        }

        private void CopyConstructorCheck(int parameterIndex, ref string argument, Dictionary<string, List<int>> noCopyParameters)
        {
            VariableData Variable;
            if (Options.CPlusPlusOptions.DetectCopyAssignmentOrConstruction && !IsConstructor && !Parameters[parameterIndex].IsNoCopy && MemberRegistry.Instance.TryGetVariable(argument, out Variable) && Variable.Type.TypeName != Name && Name != CopyFromMethodName && !StringHelper.EndsWithOrdinal(Name, "DorbevoNameManglePostfix"))
            {
                if (noCopyParameters == null || !noCopyParameters.ContainsKey(Name) || !noCopyParameters[Name].Contains(parameterIndex))
                {
                    if (MemberRegistry.Instance.IsCopyConstructionExcluded(Variable.Type.TypeName))
                    {
                        return;
                    }

                    argument = "New" + ' ' + Variable.Type.TypeName + Variable.Type.TemplateArguments + "(" + argument + ")";
                    TypeInfo TypeClass = MemberRegistry.Instance.FindTypeForName(Variable.Type.TypeName);
                    if (TypeClass != null && !TypeClass.HasCopyConstructor)
                    {
                        ConversionNotes.Add(NoteKind.CopyConstructor);
                    }
                }
            }
        }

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

        public void ReplaceReturnType(List<string> fromTypes, List<string> toTypes)
        {
            if (ReturnType != null && fromTypes != null && toTypes != null && fromTypes.Count == toTypes.Count)
            {
                for (int i = 0; i < fromTypes.Count; i++)
                {
                    if (ReturnType.TypeName == fromTypes[i])
                    {
                        string TypeBase, TypeModifiers, TypeSuffix;
                        DeclarationText.SplitType(toTypes[i], out TypeBase, out TypeModifiers, out TypeSuffix);
                        DeclarationText.NormalizeTypeParts(ref TypeModifiers, ref TypeSuffix);
                        ReturnType = new DefinitionType(TypeBase, TypeModifiers, TypeSuffix, false, false, MemberRegistry.Instance.GetTypeCategory(TypeBase), false, new TemplateContext(), false);
                        return;
                    }
                }
            }
        }
    }
