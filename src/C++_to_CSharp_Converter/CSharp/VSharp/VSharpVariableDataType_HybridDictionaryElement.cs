using System;
using System.Collections.Generic;
using System.Linq;

namespace CppToCSharp
{
    internal sealed class FunctionData : _g2758
    {
        public readonly bool RefReturn;

        public _g4124 ReturnType {get; private set;}
        public _g4180 OwnerFunction {get; private set;}

        public string OwnerName {get; private set;}

        public readonly bool ReturnValueUnused;
        public readonly string ContextName;

        public FunctionData(string name, string className, string declaration, bool isStatic, bool isVirtual, bool isDefinition, int startLine, int endLine, List<_g4033> parameters, string returnTypeBase, string returnTypeModifiers, string returnTypeSuffix, bool returnIsConst, bool hasReturnType, bool isInline, ElvaLin_g611 returnCategory, bool returnIsPointer, bool returnIsReference, ElvaLin_g2266 typeInfo, bool returnIsTemplate, _g4180 ownerFunction, string ownerName, bool refReturn, bool returnValueUnused)
            : base(name, isDefinition, isStatic, isVirtual, className, declaration, hasReturnType, name == className, isInline, startLine, endLine, parameters, false, typeInfo._g2272)
        {
            ContextName = App._g17.Trim();
            SetOwner(ownerFunction, ownerName);
            RefReturn = refReturn;
            ReturnValueUnused = returnValueUnused;

            if (hasReturnType || (ElvaLin_g346 && returnTypeBase.Length > 0))
            {
                ReturnType = new _g4124(returnTypeBase, returnTypeModifiers, returnTypeSuffix, returnIsPointer, returnIsReference, returnCategory, returnIsConst, typeInfo, returnIsTemplate);
            }
        }

        public new FunctionData _g212
        {
            get
            {
                return (FunctionData) base._g212;
            }
        }

        public override bool ElvaLin_g2761
        {
            get
            {
                return ReturnType != null;
            }
        }

        public void SetOwner(_g4180 ownerFunction, string ownerName)
        {
            OwnerFunction = ownerFunction;
            OwnerName = ownerName;
        }

        private bool CouldApplyToMemberFunctionObject
        {
            get
            {
                return !_g345 && ReturnType != null && (ReturnType._g2783 || ReturnType._g2784);
            }
        }

        public bool ProcessFunctionCall(ref string line, ref int callStart, string scopeName, bool isConst, Dictionary<string, List<int>> noCopyParameters, bool objectCallOnly, bool qualifyFlag)
        {
            if (!_g345 && _g2622.Length > 0)
            {
                if (objectCallOnly && !CouldApplyToMemberFunctionObject)
                {
                    return false;
                }

                int TypeEnd, ArgStart;

                string Arguments;

                string TypeModifiers;

                if (_g2363.ElvaLin_g2371(line, ElvaLin_g406, callStart, ElvaLin_g726, out Arguments, out TypeEnd, out ArgStart, out TypeModifiers) && _g2363._g2375(line, ElvaLin_g406, callStart, Scope.Global, _g347, _g2752, _g2753, ElvaLin_g2751, Arguments, scopeName, ElvaLin_g726, isConst, _g214.UserCode, _g2710, _g2759, _g2760, false, false))
                {
                    if (_g347)
                    {
                        ElvaLin_g481._g494(ref line, ref Arguments, ElvaLin_g406, _g2752, ref ArgStart, ref callStart);
                    }
                    else if (_g2838._g2844(Arguments, "(New ") && _g2860._g2890(line, 0, Arguments, true, true, true))
                    {
                        line = _g2860._g2882(line) + "Call " + line.TrimStart();
                        TypeEnd += "Call ".Length;
                        callStart += "Call ".Length;
                        ArgStart += "Call ".Length;
                    }

                    if (ConvertCall(ref line, Scope.Global, scopeName, ElvaLin_g406, objectCallOnly, Arguments, TypeModifiers, isConst, noCopyParameters, ref TypeEnd, ref callStart, ref ArgStart, qualifyFlag))
                    {
                        return true;
                    }
                }

                if (!_g345 && ProcessFunctionReference(ref line, scopeName, Scope.Global, isConst, ref callStart))
                {
                    return true;
                }
            }

            return false;
        }

        private bool ProcessFunctionReference(ref string line, string scopeName, Scope scope, bool isConst, ref int callStart)
        {
            if (!_g345 && !ElvaLin_g346)
            {
                int VariableDereferenceIndex = _g2860._g2913(line, "= &" + _g2752 + "." + ElvaLin_g406, 0, false, true);
                if (VariableDereferenceIndex > -1)
                {
                    line = _g2838._g2840(line, VariableDereferenceIndex, "= &".Length, "= ");
                }

                int TypeEnd, ArgStart;

                string Arguments;

                if (_g2363._g2370(line, ElvaLin_g406, callStart, out Arguments, out TypeEnd, out ArgStart) && _g2363.ElvaLin_g2376(line, ElvaLin_g406, callStart, scope, _g347, _g2752, _g2753, ElvaLin_g2751, Arguments, scopeName, isConst, _g214.UserCode, false))
                {
                    if (TypeEnd - 1 > 0 && _g2860.ElvaLin_g2931(line, TypeEnd - 1) == ')')
                    {
                        int i = line.LastIndexOf(')', callStart - 1);
                        if (i - 1 > 0 && _g2860.ElvaLin_g2931(line, i - 1) == ')')
                        {
                            int MatchingOpenParenthesisIndex2 = _g169._g182(line, i);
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
            if (!_g345 && _g2860._g2913(line, ElvaLin_g406, 0, false, true) > -1)
            {
                ProcessAllCalls(ref line, ElvaLin_g406, Scope.ClassLevel, className, isConst, noCopyParameters, objectCallOnly, qualifyFlag);
            }
        }

        public void ProcessCalls(ref string line, string className, string scopeName, bool isConst, Dictionary<string, List<int>> noCopyParameters, bool objectCallOnly, bool qualifyFlag)
        {
            if (_g345)
            {
                return;
            }

            if (_g347)
            {
                if (_g2860._g2913(line, ElvaLin_g406, 0, false, true) > -1)
                {
                    ProcessAllCalls(ref line, ElvaLin_g406, Scope.ClassLevel, className, isConst, noCopyParameters, objectCallOnly, qualifyFlag);
                }
            }
            else if (_g2749 || _g2750)
            {
                if (_g2860._g2913(line, ElvaLin_g406, 0, false, true) > -1)
                {
                    ProcessAllCalls(ref line, ElvaLin_g406, Scope.Global, scopeName, isConst, noCopyParameters, objectCallOnly, qualifyFlag);
                }
            }
        }

        public bool ProcessConstructorCall(ref string line, int callStart, string scopeName, bool isConst, Dictionary<string, List<int>> noCopyParameters, bool objectCallOnly)
        {
            int TypeEnd, ArgStart;

            string Arguments;
            string TypeModifiers;

            if (_g2363.ElvaLin_g2371(line, "Me.New", callStart, ElvaLin_g726, out Arguments, out TypeEnd, out ArgStart, out TypeModifiers) && _g2363._g2375(line, "Me.New", callStart, Scope.ClassLevel, _g347, _g2752, _g2753, ElvaLin_g2751, Arguments, scopeName, ElvaLin_g726, isConst, _g214.UserCode, _g2710, _g2759, _g2760, false, false) && ConvertCall(ref line, Scope.ClassLevel, scopeName, "Me.New", objectCallOnly, Arguments, TypeModifiers, isConst, noCopyParameters, ref TypeEnd, ref callStart, ref ArgStart, false))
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

            if (_g2752 == baseClassName && _g2363.ElvaLin_g2371(line, "MyBase.New", callStart, ElvaLin_g726, out Arguments, out TypeEnd, out ArgStart, out TypeModifiers) && _g2363._g2375(line, "MyBase.New", callStart, Scope.ClassLevel, _g347, _g2752, _g2753, ElvaLin_g2751, Arguments, scopeName, ElvaLin_g726, isConst, _g214.UserCode, _g2710, _g2759, _g2760, false, false) && ConvertCall(ref line, Scope.ClassLevel, scopeName, "MyBase.New", objectCallOnly, Arguments, TypeModifiers, isConst, noCopyParameters, ref TypeEnd, ref callStart, ref ArgStart, false))
            {
                return true;
            }

            return false;
        }

        public bool ProcessNamedCall(ref string line, string callName, int startIndex, string scopeName, bool isConst, Dictionary<string, List<int>> noCopyParameters, bool objectCallOnly, bool qualifyFlag)
        {
            if (_g345 && _g2622.Length > 0)
            {
                int j = _g2860._g2913(line, callName, startIndex, false, true);
                int TypeEnd, ArgStart;

                string Arguments;
                string TypeModifiers;

                if (_g2363.ElvaLin_g2371(line, callName, j, ElvaLin_g726, out Arguments, out TypeEnd, out ArgStart, out TypeModifiers) && _g2363._g2375(line, callName, j, Scope.ClassLevel, _g347, _g2752, _g2753, ElvaLin_g2751, Arguments, scopeName, ElvaLin_g726, isConst, _g214.UserCode, _g2710, _g2759, _g2760, false, false) && ConvertCall(ref line, Scope.ClassLevel, scopeName, callName, objectCallOnly, Arguments, TypeModifiers, isConst, noCopyParameters, ref TypeEnd, ref j, ref ArgStart, qualifyFlag))
                {
                    return true;
                }
            }

            return false;
        }

        private void ProcessAllCalls(ref string line, string callName, Scope scope, string scopeName, bool isConst, Dictionary<string, List<int>> noCopyParameters, bool objectCallOnly, bool qualifyFlag)
        {
            if (objectCallOnly && !CouldApplyToMemberFunctionObject)
            {
                return;
            }

            int FunctionCallStart = -1;
            while ((FunctionCallStart = _g2860._g2913(line, callName, FunctionCallStart + 1, false, true)) > -1)
            {
                if (App._g77)
                {
                    return;
                }

                int TypeEnd, ArgStart;

                string Arguments;
                string TypeModifiers;

                if (_g2363.ElvaLin_g2371(line, callName, FunctionCallStart, ElvaLin_g726, out Arguments, out TypeEnd, out ArgStart, out TypeModifiers) && _g2363._g2375(line, callName, FunctionCallStart, scope, _g347, _g2752, _g2753, ElvaLin_g2751, Arguments, scopeName, ElvaLin_g726, isConst, _g214.UserCode, _g2710, _g2759, _g2760, false, false))
                {
                    ConvertCall(ref line, scope, scopeName, callName, objectCallOnly, Arguments, TypeModifiers, isConst, noCopyParameters, ref TypeEnd, ref FunctionCallStart, ref ArgStart, qualifyFlag);
                }
            }

            if (!_g345)
            {
                ProcessReferences(ref line, scopeName, scope, isConst);
            }
        }

        private void ProcessReferences(ref string line, string scopeName, Scope scope, bool isConst)
        {
            if (!_g345 && !ElvaLin_g346)
            {
                int VariableUse = -1;
                while ((VariableUse = _g2860._g2913(line, ElvaLin_g406, VariableUse + 1, false, true)) > -1)
                {
                    if (App._g77)
                    {
                        return;
                    }

                    int TypeEnd, ArgStart;

                    string Arguments;

                    if (_g2363._g2370(line, ElvaLin_g406, VariableUse, out Arguments, out TypeEnd, out ArgStart) && _g2363.ElvaLin_g2376(line, ElvaLin_g406, VariableUse, scope, _g347, _g2752, _g2753, ElvaLin_g2751, Arguments, scopeName, isConst, _g214.UserCode, false) && !_g2860.ElvaLin_g2891(line, TypeEnd - 1, ElvaLin_g3666._g3668, true, false, true))
                    {
                        if (_g2860.ElvaLin_g2931(line, VariableUse - 1) == ')')
                        {
                            int i = line.LastIndexOf(')', VariableUse - 1);
                            if (_g2860.ElvaLin_g2931(line, i - 1) == ')')
                            {
                                int MatchingOpenParenthesisIndex2 = _g169._g182(line, i);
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

                        line = line.Insert(TypeEnd, ElvaLin_g3666._g3668 + ' ');
                        VariableUse += ElvaLin_g3666._g3668.Length + 1;
                    }
                }
            }
        }

        private bool ConvertCall(ref string line, Scope scope, string scopeName, string callName, bool objectCallOnly, string qualifier, string templateArguments, bool isConst, Dictionary<string, List<int>> noCopyParameters, ref int typeStart, ref int callStart, ref int callEnd, bool qualifyFlag)
        {
            _g4124 VariableDataType_override = null;

            if (ReturnType != null)
            {
                if (_g344 && templateArguments.Length == 0 && _g349 > 0)
                {
                    templateArguments = _g2238.ElvaLin_g2241(line, callStart, callEnd, _g2710);
                }

                string TypeBase = ReturnType._g150;
                string TypeModifiers = ReturnType.ElvaLin_g3341;
                string TypeSuffix = ReturnType.ElvaLin_g151;

                if (_g2238._g2242(templateArguments, ReturnType._g2598, qualifier, ref TypeBase, ref TypeModifiers, ref TypeSuffix, false))
                {
                    _g3798._g3805(ref TypeModifiers, ref TypeSuffix);
                    VariableDataType_override = new _g4124(TypeBase, TypeModifiers, TypeSuffix, false, false, ElvaLin_g4181._g4077._g937(TypeBase), false, new ElvaLin_g2266(), false);
                }
                else if (ReturnType._g4155)
                {
                    string VariableType = ElvaLin_g4181._g4077._g3012(qualifier);
                    VariableDataType_override = new _g4124(ReturnType._g150, VariableType, ReturnType.ElvaLin_g151, ReturnType.ElvaLin_g2606, ReturnType._g2605, ReturnType._g4157, ReturnType._g4158, new ElvaLin_g2266(), false);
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
                    _g4124._g4169(VariableDataType_override, ref line, isConst, ref typeStart, ref callEnd, true, true);
                    callStart = callStart + (typeStart - OldTypeStart);
                }
                return true;
            }

            if (!ElvaLin_g346)
            {
                int j = _g3038.ElvaLin_g3076(line, callStart, callName, out templateArguments);
                if (j == -1)
                {
                    return false;
                }

                int MatchingCloseParenthesisIndex = _g169._g177(line, j);
                if (MatchingCloseParenthesisIndex == -1)
                {
                    return false;
                }

                string ParamList = _g169._g175(line, j, MatchingCloseParenthesisIndex);

                if (ParamList.Length > 0)
                {
                    string[] Params = _g2860._g2910(ParamList, ',', false);
                    string NewParams = "";
                    for (int i = 0; i < Params.Length; i++)
                    {
                        if (i > 0)
                        {
                            NewParams += ", ";
                        }

                        string arg = Params[i].Trim();
                        string TypeBase = _g2710[i]._g150;
                        string TypeModifiers = _g2710[i]._g152;
                        string TypeSuffix = _g2710[i].ElvaLin_g151;
                        _g4173 DataTypeKnown;

                        if (_g2238._g2242(templateArguments, _g2710[i]._g2598, qualifier, ref TypeBase, ref TypeModifiers, ref TypeSuffix, false))
                        {
                            DataTypeKnown = new _g4173(TypeBase, TypeModifiers, TypeSuffix, false);
                        }
                        else
                        {
                            DataTypeKnown = _g2710[i]._g4034;
                        }
                        if (DataTypeKnown != null)
                        {
                            DataTypeKnown._g4177(ref arg, false);
                        }

                        if (_g2710[i]._g2607 && _g2838._g2842(arg, '{'))
                        {
                            arg = ElvaLin_g3666._g1102 + " List(Of " + _g2710[i]._g2608 + ")() From " + arg;
                        }
                        else if (_g2710[i]._g2604)
                        {
                            arg = arg.TrimStart(new char[] { ' ', '&' });
                        }
                        else
                        {
                            CopyConstructorCheck(i, ref arg, noCopyParameters);
                        }

                        NewParams += arg;
                    }
                    line = _g2838._g2840(line, j + 1, MatchingCloseParenthesisIndex - j - 1, NewParams);
                    int TNEnd2 = MatchingCloseParenthesisIndex;
                    MatchingCloseParenthesisIndex = _g169._g177(line, j);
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

            if (typeStart > 0 && callEnd < line.Length && _g2860.ElvaLin_g2931(line, typeStart - 1) == '(' && _g2860._g2929(line, callEnd) == ')')
            {
                int iOpen = line.LastIndexOf('(', typeStart - 1);
                if ((line.Substring(0, iOpen).Trim() == ElvaLin_g3666._g1097 && _g2838._g2839(line.Substring(callEnd)) == ")Then") || (line.Substring(0, iOpen).Trim() == ElvaLin_g3666.ElvaLin_g1086 && _g2838._g2839(line.Substring(callEnd)) == ")Then") || (line.Substring(0, iOpen).Trim() == "DoWhile" && line.Substring(callEnd).Trim() == ")"))
                {
                    int iClose = line.IndexOf(')', callEnd);
                    line = line.Remove(iClose, 1);
                    line = line.Remove(iOpen, 1);
                    --typeStart;
                    --callStart;
                    --callEnd;
                }
            }

            if (VariableDataType_override != null && callStart < line.Length && _g2860._g2890(line, callStart, callName, false, true, true))
            {
                int OldTypeStart = typeStart;
                _g4124._g4169(VariableDataType_override, ref line, isConst, ref typeStart, ref callEnd, true, false);
                callStart = callStart + (typeStart - OldTypeStart);
            }

            if (!_g345 && qualifier.Length == 0 && scope == Scope.ClassLevel && callStart < line.Length && _g2860._g2890(line, callStart, callName, false, true, true))
            {
                string NewQualifier;
                if (ElvaLin_g3831._g3889(ref line, ElvaLin_g406, qualifier, ref callStart, _g347, qualifyFlag, scopeName, out NewQualifier))
                {
                    qualifier = NewQualifier;
                }
            }

            if (!_g345 && callStart < line.Length && _g2860._g2890(line, callStart, callName, false, true, true))
            {
                string NewParentName = "";

                if (OwnerName.Length > 0)
                {
                    if (qualifier.Length == 0)
                    {
                        if (ElvaLin_g4181._g4077._g2985(OwnerName) || ElvaLin_g4181._g4077._g2987(ElvaLin_g406, OwnerName))
                        {
                            NewParentName = _g347 ? _g2622 : ElvaLin_g3666._g3729;
                        }
                    }

                    line = _g2838._g2840(line, callStart, callName.Length, OwnerName);
                }
                else if (qualifier.Length == 0 && ElvaLin_g4181._g4077.ElvaLin_g2986(ElvaLin_g406))
                {
                    NewParentName = _g347 ? _g2622 : ElvaLin_g3666._g3729;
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
            _g4117 Variable;
            if (Options._g812._g830 && !_g345 && !_g2710[parameterIndex]._g2605 && ElvaLin_g4181._g4077._g939(argument, out Variable) && Variable._g727._g150 != ElvaLin_g406 && ElvaLin_g406 != _g613._g709 && !_g2838.ElvaLin_g2846(ElvaLin_g406, "DorbevoNameManglePostfix"))
            {
                if (noCopyParameters == null || !noCopyParameters.ContainsKey(ElvaLin_g406) || !noCopyParameters[ElvaLin_g406].Contains(parameterIndex))
                {
                    if (_g999._g1003(Variable._g727._g150))
                    {
                        return;
                    }

                    argument = _g2320.ElvaLin_g2356 + ' ' + Variable._g727._g150 + Variable._g727.ElvaLin_g3341 + "(" + argument + ")";
                    ClassData TypeClass = ElvaLin_g4181._g4077._g2962(Variable._g727._g150);
                    if (TypeClass != null && !TypeClass._g2780)
                    {
                        _g2437._g2460(_g369.CopyConstructor);
                    }
                }
            }
        }

        public void ReplaceParameterTypes(List<string> fromTypes, List<string> toTypes)
        {
            if (_g2710 == null || _g2710.Count == 0)
            {
                return;
            }

            if (fromTypes != null && toTypes != null && fromTypes.Count == toTypes.Count)
            {
                List<_g4033> NewParams = new List<_g4033>();
                for (int i = 0; i < _g2710.Count; i++)
                {
                    _g4033 Param = _g2710[i]._g212;
                    NewParams.Add(Param);
                    Param._g2609(fromTypes, toTypes);
                }
                _g2710 = NewParams;
            }
        }

        public void ReplaceReturnType(List<string> fromTypes, List<string> toTypes)
        {
            if (fromTypes != null && toTypes != null && fromTypes.Count == toTypes.Count)
            {
                for (int i = 0; i < fromTypes.Count; i++)
                {
                    if (ReturnType._g150 == fromTypes[i])
                    {
                        string TypeBase, TypeModifiers, TypeSuffix;
                        _g3038._g3078(toTypes[i], out TypeBase, out TypeModifiers, out TypeSuffix);
                        _g3798._g3805(ref TypeModifiers, ref TypeSuffix);
                        ReturnType = new _g4124(TypeBase, TypeModifiers, TypeSuffix, false, false, ElvaLin_g4181._g4077._g937(TypeBase), false, new ElvaLin_g2266(), false);
                        return;
                    }
                }
            }
        }
    }
}
