using System;
using System.Collections.Generic;

    /// <summary>
    /// A field, local or parameter, which converts the uses of its name: its new name, a qualifier where VB needs one, and the fixes its type needs.
    /// </summary>
    internal sealed class VariableData : VariableDefinition
    {
        public DefinitionType Type { get; private set; }
        public RenameReason RenameReason { get; private set; }
        public string NewName { get; private set; }

        public VariableData(string name, bool isMember, string className, string scopeKey, bool isPrivate, bool isProtected, string typeName, bool isShared, bool isPointer, bool isReference, TypeCategory category, RenameReason renameReason, int level, string arraySuffix, bool isConstType, string templateArguments, bool isConst, TemplateContext context, bool resolveGenericArguments, string newName)
            : base(name, isMember, isConst, isShared, isPrivate, isProtected, className, scopeKey, level)
        {
            SetRename(renameReason, newName);
            Type = new DefinitionType(typeName, templateArguments, arraySuffix, isPointer, isReference, category, isConstType, context, resolveGenericArguments);
        }

        public new VariableData Clone { get { return (VariableData)base.Clone; } }

        public void SetRename(RenameReason renameReason, string newName)
        {
            RenameReason = renameReason;
            NewName = newName;
        }

        public bool ProcessQualifiedReference(ref string outText, ref int inPosition, string inCaller, bool inPlainFunctionConversionOnly, bool inIsCallBySmartPointerMemberFunction, bool isCallBySmartPointerStatic)
        {
            if (ClassName.Length > 0)
            {
                if (inIsCallBySmartPointerMemberFunction && !Type.HasIndirectionOperator && !Type.HasArrowOperator)
                    return false;

                string trailingSpace;
                int trailingSpaceLength, parameterStart;
                if (ReferenceParser.FindReference(outText, Name, inPosition, out trailingSpace, out trailingSpaceLength, out parameterStart) && ReferenceParser.IsReferenceInScope(outText, Name, inPosition, VariableScope.Global, IsShared, ScopeKey, OwnerTypeName, ClassName, trailingSpace, inCaller, inPlainFunctionConversionOnly, CodeOrigin.UserCode, false))
                {
                    if (IsShared)
                        Qualifiers.FixSharedMemberQualifier(ref outText, ref trailingSpace, Name, ScopeKey, ref parameterStart, ref inPosition);

                    ConvertCall(ref outText, inCaller, VariableScope.Global, inIsCallBySmartPointerMemberFunction, inPlainFunctionConversionOnly, trailingSpace, ref trailingSpaceLength, ref inPosition, ref parameterStart, isCallBySmartPointerStatic);
                    return true;
                }
                else if (Type.AllowsCallForm && !inIsCallBySmartPointerMemberFunction && ConvertFunctionReference(ref outText, VariableScope.Global, inCaller, inPlainFunctionConversionOnly, ref inPosition))
                    return true;
            }

            return false;
        }

        private bool ConvertFunctionReference(ref string outText, VariableScope inScope, string inCaller, bool isCallBySmartPointerStatic, ref int inPosition)
        {
            CallParseOptions defaultParameters = new CallParseOptions(true, false, false, true);
            string parameterList;
            int parameterStart, parameterEnd;
            string commentsBeforeTrailingReturnTypes;
            if (ReferenceParser.FindCall(outText, Name, inPosition, defaultParameters, out parameterList, out parameterStart, out parameterEnd, out commentsBeforeTrailingReturnTypes) && ReferenceParser.IsCallInScope(outText, Name, inPosition, inScope, false, ScopeKey, OwnerTypeName, ClassName, parameterList, inCaller, defaultParameters, isCallBySmartPointerStatic, CodeOrigin.UserCode, null, false, false, false, false))
            {
                int origPosition = parameterStart;
                DefinitionType.ApplyFixes(Type, ref outText, isCallBySmartPointerStatic, ref parameterStart, ref parameterEnd, true, false);
                inPosition += (parameterStart - origPosition);
                return true;
            }

            return false;
        }

        public void ProcessClassLevelReferences(ref string outText, string inCaller, bool canChangePrototype, bool inIsCallBySmartPointerMemberFunction, bool isCallBySmartPointerStatic)
        {
            // support for lambda behavior within the class:
            if (TextHelper.IndexOfTokenExact(outText, Name, 0, false, true) > -1)
                ConvertCalls(ref outText, VariableScope.ClassLevel, inCaller, canChangePrototype, inIsCallBySmartPointerMemberFunction, isCallBySmartPointerStatic);
        }

        public void ProcessOuterReferences(ref string outText, string inCaller, string callerScopeNotSameAsConstructorName, bool canChangePrototype, bool inIsCallBySmartPointerMemberFunction, bool isCallBySmartPointerStatic)
        {
            if (IsShared) // constructor
            {
                // support for lambda behavior within the class:
                if (TextHelper.IndexOfTokenExact(outText, Name, 0, false, true) > -1)
                    ConvertCalls(ref outText, VariableScope.ClassLevel, inCaller, canChangePrototype, inIsCallBySmartPointerMemberFunction, isCallBySmartPointerStatic);
            }
            else if (IsPrivate || IsProtected) // instance initializer
            {
                // support for lambda behavior within the class:
                if (TextHelper.IndexOfTokenExact(outText, Name, 0, false, true) > -1)
                    ConvertCalls(ref outText, VariableScope.Global, callerScopeNotSameAsConstructorName, canChangePrototype, inIsCallBySmartPointerMemberFunction, isCallBySmartPointerStatic);
            }
        }

        public void ProcessLocalReferences(ref string outText, bool canChangePrototype, bool inIsCallBySmartPointerMemberFunction)
        {
            if (TextHelper.IndexOfToken(outText, Name, 0, true) > -1)
                ConvertCalls(ref outText, VariableScope.Local, "", canChangePrototype, inIsCallBySmartPointerMemberFunction, false);
        }

        private void ConvertCalls(ref string outText, VariableScope inScope, string inCaller, bool canChangePrototype, bool inIsCallBySmartPointerMemberFunction, bool isCallBySmartPointerStatic)
        {
            if (inIsCallBySmartPointerMemberFunction && !Type.HasIndirectionOperator && !Type.HasArrowOperator)
                return;

            int position = -1;
            if (inScope == VariableScope.Local)
            {
                while ((position = TextHelper.IndexOfToken(outText, Name, position + 1, true)) > -1)
                {
                    if (App.CancelRequested)
                        return;

                    int trailingSpaceLength = position, parameterStart = position + Name.Length;
                    if (ReferenceParser.IsLocalReference(outText, Name, position, canChangePrototype, false))
                        ConvertCall(ref outText, inCaller, inScope, inIsCallBySmartPointerMemberFunction, canChangePrototype, "", ref trailingSpaceLength, ref position, ref parameterStart, isCallBySmartPointerStatic);
                }
            }
            else
            {
                while ((position = TextHelper.IndexOfTokenExact(outText, Name, position + 1, false, true)) > -1)
                {
                    if (App.CancelRequested)
                        return;

                    string trailingSpace;
                    int trailingSpaceLength, parameterStart;
                    if (ReferenceParser.FindReference(outText, Name, position, out trailingSpace, out trailingSpaceLength, out parameterStart, !Type.AllowsCallForm) && ReferenceParser.IsReferenceInScope(outText, Name, position, inScope, IsShared, ScopeKey, OwnerTypeName, ClassName, trailingSpace, inCaller, canChangePrototype, CodeOrigin.UserCode, false))
                        ConvertCall(ref outText, inCaller, inScope, inIsCallBySmartPointerMemberFunction, canChangePrototype, trailingSpace, ref trailingSpaceLength, ref position, ref parameterStart, isCallBySmartPointerStatic);
                }
            }

            if (Type.AllowsCallForm && !inIsCallBySmartPointerMemberFunction)
                ConvertFunctionReferences(ref outText, inScope, inCaller, canChangePrototype);
        }

        private void ConvertFunctionReferences(ref string outText, VariableScope inScope, string inCaller, bool canChangePrototype)
        {
            int position = -1;
            while ((position = TextHelper.IndexOfTokenExact(outText, Name, position + 1, false, true)) > -1)
            {
                if (App.CancelRequested)
                    return;

                CallParseOptions defaultParameters = new CallParseOptions(true, false, false, true);
                string parameterList;
                int parameterStart, parameterEnd;
                string commentsBeforeTrailingReturnTypes;
                if (ReferenceParser.FindCall(outText, Name, position, defaultParameters, out parameterList, out parameterStart, out parameterEnd, out commentsBeforeTrailingReturnTypes) && ReferenceParser.IsCallInScope(outText, Name, position, inScope, false, ScopeKey, OwnerTypeName, ClassName, parameterList, inCaller, defaultParameters, canChangePrototype, CodeOrigin.UserCode, null, false, false, false, false))
                {
                    int origPosition = parameterStart;
                    DefinitionType.ApplyFixes(Type, ref outText, canChangePrototype, ref parameterStart, ref parameterEnd, true, false);
                    position += (parameterStart - origPosition);
                    QualifyReference(ref outText, inCaller, inScope, parameterList, ref position, false);
                }
            }
        }

        private void ConvertCall(ref string outText, string inCaller, VariableScope inScope, bool inIsCallBySmartPointerMemberFunction, bool canChangePrototype, string trailingSpace, ref int trailingSpaceLength, ref int inPosition, ref int inParameterStart, bool isCallBySmartPointerStatic)
        {
            DefinitionType localLFI_Data = Type; // will be different from what's in the map when a const member function overrides an non-const one, etc.
            string nonStorageQualifier = Type.TypeName;
            string exceptionSpecification = Type.TemplateArguments, postNoExceptComments = Type.ArraySuffix;
            if (TemplateResolver.Resolve("", Type.TemplateParameters, trailingSpace, ref nonStorageQualifier, ref exceptionSpecification, ref postNoExceptComments, false))
            {
                DeclarationText.NormalizeTypeParts(ref exceptionSpecification, ref postNoExceptComments);
                TypeCategory newExceptHandlingType = MemberRegistry.Instance.GetTypeCategory(nonStorageQualifier);
                localLFI_Data = new DefinitionType(nonStorageQualifier, exceptionSpecification, postNoExceptComments, false, false, newExceptHandlingType, false, new TemplateContext(), false);
            }

            int origVal = trailingSpaceLength;
            DefinitionType.ApplyFixes(localLFI_Data, ref outText, canChangePrototype, ref trailingSpaceLength, ref inParameterStart, false, inIsCallBySmartPointerMemberFunction);
            inPosition += (trailingSpaceLength - origVal);

            if (!inIsCallBySmartPointerMemberFunction)
                QualifyReference(ref outText, inCaller, inScope, trailingSpace, ref inPosition, isCallBySmartPointerStatic);
        }

        /// <summary>
        /// Gives the use of the name at the position its new name, and the qualifier that VB needs where the use has none.
        /// </summary>
        private void QualifyReference(ref string outText, string inCaller, VariableScope inScope, string trailingSpace, ref int inPosition, bool isCallBySmartPointerStatic)
        {
            string typeParameters;
            if (trailingSpace.Length == 0 && inScope == VariableScope.ClassLevel && inPosition < outText.Length && TextHelper.StartsWithToken(outText, inPosition, Name, false, true, true) && Qualifiers.QualifyClassLevelReference(ref outText, Name, trailingSpace, ref inPosition, IsShared, isCallBySmartPointerStatic, inCaller, out typeParameters))
                trailingSpace = typeParameters;

            if (inPosition < outText.Length && TextHelper.StartsWithToken(outText, inPosition, Name, false, true, true)) // it was called
            {
                string prepend = "";
                if (NewName.Length > 0)
                {
                    if (IsMember && trailingSpace.Length == 0)
                    {
                        if (MemberRegistry.Instance.NewNameNeedsQualifier(NewName) || MemberRegistry.Instance.RenamedMemberNeedsQualifier(Name, NewName)) // Classname c = [](int x){return foo(x);};
                            prepend = (IsShared ? ClassName : "Me");
                    }
                    outText = StringHelper.Splice(outText, inPosition, Name.Length, NewName);
                }
                else if (IsMember && trailingSpace.Length == 0 && MemberRegistry.Instance.NeedsQualifier(Name)) // e.g. auto c = [](int x){return foo(x);}
                    prepend = (IsShared ? ClassName : "Me");

                if (prepend.Length > 0)
                {
                    outText = outText.Insert(inPosition, prepend + ".");
                    inPosition += (prepend + ".").Length;
                }
            }
        }

        public void ReplaceType(List<string> prevNames, List<string> prevValues)
        {
            if (prevNames == null || prevValues == null || prevNames.Count != prevValues.Count)
                return;

            for (int i = 0; i < prevNames.Count; i++)
            {
                if (Type.TypeName == prevNames[i])
                {
                    string storageQualifier, exception, postNoExcept;
                    DeclarationText.SplitType(prevValues[i], out storageQualifier, out exception, out postNoExcept);
                    DeclarationText.NormalizeTypeParts(ref exception, ref postNoExcept);
                    Type = new DefinitionType(storageQualifier, exception, postNoExcept, false, false, MemberRegistry.Instance.GetTypeCategory(storageQualifier), false, new TemplateContext(), false);
                    return;
                }
            }
        }
    }
