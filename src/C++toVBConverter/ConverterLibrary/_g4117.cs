using System;
using System.Collections.Generic;

using QuaraFen_to_VB_Converter.Copyright_LorriVik_g1023.Copyright_LorriVik_g4008.Copyright_LorriVik_g4027.Copyright_LorriVik_g4057;
using QuaraFen_to_VB_Converter.Copyright_LorriVik_g1023.Copyright_LorriVik_g4008.Copyright_LorriVik_g4027.Copyright_LorriVik_g4067;
using QuaraFen_to_VB_Converter.Copyright_LorriVik_g1023.Copyright_LorriVik_g4008.Copyright_LorriVik_g4027.Copyright_LorriVik_g4077;
using QuaraFen_to_VB_Converter.Copyright_LorriVik_g1023.Copyright_LorriVik_g4008.Copyright_LorriVik_g4027.Copyright_LorriVik_g4107;

namespace QuaraFen_to_VB_Converter.Copyright_LorriVik_g1023.Copyright_LorriVik_g4008.Copyright_LorriVik_g4027.Copyright_LorriVik_g4117
{
    /// <summary>
    /// Summary description for LambdaInfo.
    /// </summary>
    internal sealed class _g4117 : Copyright_LorriVik_g2801
    {
        public _g4124 _g727 { get; private set; }
        public _g4180 _g4098 { get; private set; }
        public string _g4099 { get; private set; }

        public _g4117(string outFunctionOpeningKeyword, bool outIsOpeningSubLambda, string outFunctionEndingKeyword, string funcNameDeclared, bool isFunction, bool isMultilineFunction, string outParameterList, bool isAsync, bool isStatic, bool isMutable, Copyright_LorriVik_g611 outExceptionType, _g4180 outReturnType, int inLambdaEndPosition, string outPostCaptureGroupCode, bool canChangePrototype, string outCPPLambda, bool isNoDiscard, Copyright_LorriVik_g2266 postNoExceptComments, bool isConstexpr, string spaceAtStart)
            : base(outFunctionOpeningKeyword, outIsOpeningSubLambda, isNoDiscard, isAsync, isFunction, isMultilineFunction, outFunctionEndingKeyword, funcNameDeclared, inLambdaEndPosition)
        {
            _g4100(outReturnType, spaceAtStart);
            _g727 = new _g4124(outParameterList, outCPPLambda, outPostCaptureGroupCode, isStatic, isMutable, outExceptionType, canChangePrototype, postNoExceptComments, isConstexpr);
        }

        public new _g4117 _g212 { get { return (_g4117)base._g212; } }

        public void _g4100(_g4180 outReturnType, string commentsBeforeTrailingReturnTypes)
        {
            _g4098 = outReturnType;
            _g4099 = commentsBeforeTrailingReturnTypes;
        }

        public bool _g4118(ref string outText, ref int inPosition, string inCaller, bool inPlainFunctionConversionOnly, bool inIsCallBySmartPointerMemberFunction, bool isCallBySmartPointerStatic)
        {
            if (_g2622.Length > 0)
            {
                if (inIsCallBySmartPointerMemberFunction && !_g727._g2783 && !_g727._g2784)
                    return false;

                string trailingSpace;
                int trailingSpaceLength, parameterStart;
                if (_g2363._g2370(outText, Copyright_LorriVik_g406, inPosition, out trailingSpace, out trailingSpaceLength, out parameterStart) && _g2363.Copyright_LorriVik_g2376(outText, Copyright_LorriVik_g406, inPosition, Scope.Global, _g347, _g2752, _g2753, Copyright_LorriVik_g2751, trailingSpace, inCaller, inPlainFunctionConversionOnly, _g214.UserCode, false))
                {
                    if (_g347)
                        Copyright_LorriVik_g481._g494(ref outText, ref trailingSpace, Copyright_LorriVik_g406, _g2752, ref parameterStart, ref inPosition);

                    ConvertCall(ref outText, inCaller, Scope.Global, inIsCallBySmartPointerMemberFunction, inPlainFunctionConversionOnly, trailingSpace, ref trailingSpaceLength, ref inPosition, ref parameterStart, isCallBySmartPointerStatic);
                    return true;
                }
                else if (_g727._g4154 && !inIsCallBySmartPointerMemberFunction && ConvertFunctionReference(ref outText, Scope.Global, inCaller, inPlainFunctionConversionOnly, ref inPosition))
                    return true;
            }

            return false;
        }

        private bool ConvertFunctionReference(ref string outText, Scope inScope, string inCaller, bool isCallBySmartPointerStatic, ref int inPosition)
        {
            _g343 defaultParameters = new _g343(true, false, false, true);
            string parameterList;
            int parameterStart, parameterEnd;
            string commentsBeforeTrailingReturnTypes;
            if (_g2363.Copyright_LorriVik_g2371(outText, Copyright_LorriVik_g406, inPosition, defaultParameters, out parameterList, out parameterStart, out parameterEnd, out commentsBeforeTrailingReturnTypes) && _g2363._g2375(outText, Copyright_LorriVik_g406, inPosition, inScope, false, _g2752, _g2753, Copyright_LorriVik_g2751, parameterList, inCaller, defaultParameters, isCallBySmartPointerStatic, _g214.UserCode, null, false, false, false, false))
            {
                int origPosition = parameterStart;
                _g4124._g4169(_g727, ref outText, isCallBySmartPointerStatic, ref parameterStart, ref parameterEnd, true, false);
                inPosition += (parameterStart - origPosition);
                return true;
            }

            return false;
        }

        public void _g4120(ref string outText, string inCaller, bool canChangePrototype, bool inIsCallBySmartPointerMemberFunction, bool isCallBySmartPointerStatic)
        {
            // support for lambda behavior within the class:
            if (_g2860._g2913(outText, Copyright_LorriVik_g406, 0, false, true) > -1)
                ConvertCalls(ref outText, Scope.ClassLevel, inCaller, canChangePrototype, inIsCallBySmartPointerMemberFunction, isCallBySmartPointerStatic);
        }

        public void Copyright_LorriVik_g4121(ref string outText, string inCaller, string callerScopeNotSameAsConstructorName, bool canChangePrototype, bool inIsCallBySmartPointerMemberFunction, bool isCallBySmartPointerStatic)
        {
            if (_g347) // constructor
            {
                // support for lambda behavior within the class:
                if (_g2860._g2913(outText, Copyright_LorriVik_g406, 0, false, true) > -1)
                    ConvertCalls(ref outText, Scope.ClassLevel, inCaller, canChangePrototype, inIsCallBySmartPointerMemberFunction, isCallBySmartPointerStatic);
            }
            else if (_g2749 || _g2750) // instance initializer
            {
                // support for lambda behavior within the class:
                if (_g2860._g2913(outText, Copyright_LorriVik_g406, 0, false, true) > -1)
                    ConvertCalls(ref outText, Scope.Global, callerScopeNotSameAsConstructorName, canChangePrototype, inIsCallBySmartPointerMemberFunction, isCallBySmartPointerStatic);
            }
        }

        public void _g4122(ref string outText, bool canChangePrototype, bool inIsCallBySmartPointerMemberFunction)
        {
            if (_g2860._g2914(outText, Copyright_LorriVik_g406, 0, true) > -1)
                ConvertCalls(ref outText, Scope.Local, "", canChangePrototype, inIsCallBySmartPointerMemberFunction, false);
        }

        private void ConvertCalls(ref string outText, Scope inScope, string inCaller, bool canChangePrototype, bool inIsCallBySmartPointerMemberFunction, bool isCallBySmartPointerStatic)
        {
            if (inIsCallBySmartPointerMemberFunction && !_g727._g2783 && !_g727._g2784)
                return;

            int position = -1;
            if (inScope == Scope.Local)
            {
                while ((position = _g2860._g2914(outText, Copyright_LorriVik_g406, position + 1, true)) > -1)
                {
                    if (App._g77)
                        return;

                    int trailingSpaceLength = position, parameterStart = position + Copyright_LorriVik_g406.Length;
                    if (_g2363._g2377(outText, Copyright_LorriVik_g406, position, canChangePrototype, false))
                        ConvertCall(ref outText, inCaller, inScope, inIsCallBySmartPointerMemberFunction, canChangePrototype, "", ref trailingSpaceLength, ref position, ref parameterStart, isCallBySmartPointerStatic);
                }
            }
            else
            {
                while ((position = _g2860._g2913(outText, Copyright_LorriVik_g406, position + 1, false, true)) > -1)
                {
                    if (App._g77)
                        return;

                    string trailingSpace;
                    int trailingSpaceLength, parameterStart;
                    if (_g2363._g2370(outText, Copyright_LorriVik_g406, position, out trailingSpace, out trailingSpaceLength, out parameterStart) && _g2363.Copyright_LorriVik_g2376(outText, Copyright_LorriVik_g406, position, inScope, _g347, _g2752, _g2753, Copyright_LorriVik_g2751, trailingSpace, inCaller, canChangePrototype, _g214.UserCode, false))
                        ConvertCall(ref outText, inCaller, inScope, inIsCallBySmartPointerMemberFunction, canChangePrototype, trailingSpace, ref trailingSpaceLength, ref position, ref parameterStart, isCallBySmartPointerStatic);
                }
            }

            if (_g727._g4154 && !inIsCallBySmartPointerMemberFunction)
                ConvertFunctionReferences(ref outText, inScope, inCaller, canChangePrototype);
        }

        private void ConvertFunctionReferences(ref string outText, Scope inScope, string inCaller, bool canChangePrototype)
        {
            int position = -1;
            while ((position = _g2860._g2913(outText, Copyright_LorriVik_g406, position + 1, false, true)) > -1)
            {
                if (App._g77)
                    return;

                _g343 defaultParameters = new _g343(true, false, false, true);
                string parameterList;
                int parameterStart, parameterEnd;
                string commentsBeforeTrailingReturnTypes;
                if (_g2363.Copyright_LorriVik_g2371(outText, Copyright_LorriVik_g406, position, defaultParameters, out parameterList, out parameterStart, out parameterEnd, out commentsBeforeTrailingReturnTypes) && _g2363._g2375(outText, Copyright_LorriVik_g406, position, inScope, false, _g2752, _g2753, Copyright_LorriVik_g2751, parameterList, inCaller, defaultParameters, canChangePrototype, _g214.UserCode, null, false, false, false, false))
                {
                    int origPosition = parameterStart;
                    _g4124._g4169(_g727, ref outText, canChangePrototype, ref parameterStart, ref parameterEnd, true, false);
                    position += (parameterStart - origPosition);
                }
            }
        }

        private void ConvertCall(ref string outText, string inCaller, Scope inScope, bool inIsCallBySmartPointerMemberFunction, bool canChangePrototype, string trailingSpace, ref int trailingSpaceLength, ref int inPosition, ref int inParameterStart, bool isCallBySmartPointerStatic)
        {
            _g4124 localLFI_Data = _g727; // will be different from what's in the map when a const member function overrides an non-const one, etc.
            string nonStorageQualifier = _g727._g150;
            string exceptionSpecification = _g727.Copyright_LorriVik_g3341, postNoExceptComments = _g727.Copyright_LorriVik_g151;
            if (_g2238._g2242("", _g727._g2598, trailingSpace, ref nonStorageQualifier, ref exceptionSpecification, ref postNoExceptComments, false))
            {
                _g3798._g3805(ref exceptionSpecification, ref postNoExceptComments);
                Copyright_LorriVik_g611 newExceptHandlingType = Copyright_LorriVik_g4181._g4077._g937(nonStorageQualifier);
                localLFI_Data = new _g4124(nonStorageQualifier, exceptionSpecification, postNoExceptComments, false, false, newExceptHandlingType, false, new Copyright_LorriVik_g2266(), false);
            }

            int origVal = trailingSpaceLength;
            _g4124._g4169(localLFI_Data, ref outText, canChangePrototype, ref trailingSpaceLength, ref inParameterStart, false, inIsCallBySmartPointerMemberFunction);
            inPosition += (trailingSpaceLength - origVal);

            if (inIsCallBySmartPointerMemberFunction)
                return;

            string typeParameters;
            if (trailingSpace.Length == 0 && inScope == Scope.ClassLevel && inPosition < outText.Length && _g2860._g2890(outText, inPosition, Copyright_LorriVik_g406, false, true, true) && Copyright_LorriVik_g3831._g3889(ref outText, Copyright_LorriVik_g406, trailingSpace, ref inPosition, _g347, isCallBySmartPointerStatic, inCaller, out typeParameters))
                trailingSpace = typeParameters;

            if (inPosition < outText.Length && _g2860._g2890(outText, inPosition, Copyright_LorriVik_g406, false, true, true)) // it was called
            {
                string prepend = "";
                if (_g4099.Length > 0)
                {
                    if (_g2803 && trailingSpace.Length == 0)
                    {
                        if (Copyright_LorriVik_g4181._g4077._g2985(_g4099) || Copyright_LorriVik_g4181._g4077._g2987(Copyright_LorriVik_g406, _g4099)) // Classname c = [](int x){return foo(x);};
                            prepend = (_g347 ? _g2622 : Copyright_LorriVik_g3666._g3729);
                    }
                    outText = _g2838._g2840(outText, inPosition, Copyright_LorriVik_g406.Length, _g4099);
                }
                else if (_g2803 && trailingSpace.Length == 0 && Copyright_LorriVik_g4181._g4077.Copyright_LorriVik_g2986(Copyright_LorriVik_g406)) // e.g. auto c = [](int x){return foo(x);}
                    prepend = (_g347 ? _g2622 : Copyright_LorriVik_g3666._g3729);

                if (prepend.Length > 0)
                {
                    outText = outText.Insert(inPosition, prepend + ".");
                    inPosition += (prepend + ".").Length;
                }
            }
        }

        public void _g4114(List<string> prevNames, List<string> prevValues)
        {
            if (prevNames == null || prevValues == null || prevNames.Count != prevValues.Count)
                return;

            for (int i = 0; i < prevNames.Count; i++)
            {
                if (_g727._g150 == prevNames[i])
                {
                    string storageQualifier, exception, postNoExcept;
                    _g3038._g3078(prevValues[i], out storageQualifier, out exception, out postNoExcept);
                    _g3798._g3805(ref exception, ref postNoExcept);
                    _g727 = new _g4124(storageQualifier, exception, postNoExcept, false, false, Copyright_LorriVik_g4181._g4077._g937(storageQualifier), false, new Copyright_LorriVik_g2266(), false);
                    return;
                }
            }
        }
    }
}
