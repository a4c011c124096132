class _g4129:_g2798
{
    public CPlusToVBConverter._g4162 _g4130
    {
        get;
        private set;
    }
    public _g4218 Copyright_LorriVik_g4131
    {
        get;
        private set;
    }
    public string _g4132
    {
        get;
        private set;
    }
    public bool _g4133
    {
        get;
        private set;
    }
    public bool _g4134
    {
        get;
        private set;
    }
    public string _g4135
    {
        get;
        private set;
    }
    public _g4129(string name, string sourceName, string qualifier, bool flag1, bool flag2, bool flag3, int firstNumber, int secondNumber, System.Collections.Generic.List<_g4059> parameters, string typeName, string typeArguments, string typeSuffix, bool typeFlag1, bool hasType, bool flag4, _g573 typeKind, bool typeFlag2, bool typeFlag3, _g2252 typeExtra, bool typeFlag4, _g4218 context, string contextName, bool option1, bool option2):base(name, flag3, flag1, flag2, sourceName, hasType, name == sourceName, flag4, firstNumber, secondNumber, parameters, false)
    {
        _g4135 = App._g3.Trim();
        _g2790 = qualifier;
        _g4138(context, contextName);
        _g4133 = option1;
        _g4134 = option2;
        if(hasType || (_g307 && typeName.Length > 0))
        {
            _g4130 = new CPlusToVBConverter._g4162(typeName, typeArguments, typeSuffix, typeFlag2, typeFlag3, typeKind, typeFlag1, typeExtra, typeFlag4);
        }
    }
    public _g4129 Copyright_LorriVik_g181
    {
        get
        {
            return (_g4129)base.Copyright_LorriVik_g181;
        }
    }
    public void Copyright_LorriVik_g4136()
    {
        _g4132 = "";
    }
    public void _g4137(string contextName)
    {
        _g4132 = contextName;
    }
    public override bool Copyright_LorriVik_g2801
    {
        get
        {
            return _g4130 != null;
        }
    }
    public override bool _g2633(string text, bool flag, out string first, out string second, out string third)
    {
        return _g4130._g2633(text, flag, out first, out second, out third);
    }
    public override bool _g2793(string text, out string first, out string second, out string third)
    {
        return _g4130._g2793(text, out first, out second, out third, false);
    }
    public void _g4138(_g4218 context, string contextName)
    {
        Copyright_LorriVik_g4131 = context;
        _g4132 = contextName;
    }
    private bool HasPointerOperators
    {
        get
        {
            return (!Copyright_LorriVik_g306 && _g4130 != null && (_g4130._g2824 || _g4130._g2825));
        }
    }
    public bool _g4140(ref string line, ref int position, string scopeName, bool inStatement, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> excluded, bool pointerUsage, System.Collections.Generic.List<Copyright_LorriVik_g2356> usages, bool extraFlag)
    {
        if(!Copyright_LorriVik_g306 && _g2662.Length > 0)
        {
            if(pointerUsage && !HasPointerOperators)
            {
                return false;
            }
            string prefix;
            string suffix;
            int start;
            int end;
            if(_g2403._g2409(line, _g368, position, _g185.Global, _g308, _g2790, Copyright_LorriVik_g2791, _g2792, out prefix, out suffix, scopeName, out start, out end, Copyright_LorriVik_g2421, inStatement, _g183.UserCode, _g2744, _g2799, _g2800))
            {
                if(_g308)
                {
                    _g439._g448(ref line, ref prefix, _g368, _g2790, ref start, ref end, ref position);
                }
                else if(_g2879._g2883(prefix, "(New ") && Copyright_LorriVik_g2911._g2934(line, 0, prefix, true, true, true))
                {
                    line = Copyright_LorriVik_g2911._g2929(line) + "Call " + line.TrimStart(System.Array.Empty<char>());
                    start = start + "Call ".Length;
                    position = position + "Call ".Length;
                    end = end + "Call ".Length;
                }
                if(ConvertUsage(ref line, _g185.Global, scopeName, _g368, pointerUsage, prefix, suffix, inStatement, excluded, ref start, ref position, ref end, usages, extraFlag))
                {
                    return true;
                }
            }
            if(!Copyright_LorriVik_g306 && ConvertAddressOfUse(ref line, scopeName, _g185.Global, inStatement, ref position))
            {
                return true;
            }
        }
        return false;
    }
    private bool ConvertAddressOfUse(ref string line, string scopeName, _g185 scope, bool inStatement, ref int position)
    {
        if(!Copyright_LorriVik_g306 && !_g307)
        {
            int addressIndex = Copyright_LorriVik_g2911.Copyright_LorriVik_g2956(line, ("= &" + _g2790) + "." + _g368, 0, false, true);
            if(addressIndex > -1)
            {
                line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, addressIndex, "= &".Length, "= ");
            }
            string suffix;
            int start;
            int end;
            if(_g2403._g2410(line, _g368, position, scope, _g308, _g2790, Copyright_LorriVik_g2791, _g2792, out suffix, scopeName, out start, out end, inStatement, _g183.UserCode, false))
            {
                if(start - 1 > 0 && Copyright_LorriVik_g2911._g2974(line, start - 1) == ')')
                {
                    int closeIndex = line.LastIndexOf(')', position - 1);
                    if(closeIndex - 1 > 0 && Copyright_LorriVik_g2911._g2974(line, closeIndex - 1) == ')')
                    {
                        int openIndex = _g139._g152(line, closeIndex);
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
    public void _g4142(ref string line, string scopeName, bool inStatement, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> excluded, bool pointerUsage, System.Collections.Generic.List<Copyright_LorriVik_g2356> usages, bool extraFlag)
    {
        if(!Copyright_LorriVik_g306 && Copyright_LorriVik_g2911.Copyright_LorriVik_g2956(line, _g368, 0, false, true) > -1)
        {
            ConvertAllUses(ref line, _g368, _g185.ClassLevel, scopeName, inStatement, excluded, pointerUsage, usages, extraFlag);
        }
    }
    public void _g4143(ref string line, string classScopeName, string globalScopeName, bool inStatement, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> excluded, bool pointerUsage, System.Collections.Generic.List<Copyright_LorriVik_g2356> usages, bool extraFlag)
    {
        if(Copyright_LorriVik_g306)
        {
            return;
        }
        if(_g308)
        {
            if(Copyright_LorriVik_g2911.Copyright_LorriVik_g2956(line, _g368, 0, false, true) > -1)
            {
                ConvertAllUses(ref line, _g368, _g185.ClassLevel, classScopeName, inStatement, excluded, pointerUsage, usages, extraFlag);
                return;
            }
        }
        else if(_g2788 || _g2789)
        {
            if(Copyright_LorriVik_g2911.Copyright_LorriVik_g2956(line, _g368, 0, false, true) > -1)
            {
                ConvertAllUses(ref line, _g368, _g185.Global, globalScopeName, inStatement, excluded, pointerUsage, usages, extraFlag);
            }
        }
    }
    public bool _g4144(ref string line, string scopeName, bool inStatement, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> excluded, bool pointerUsage, System.Collections.Generic.List<Copyright_LorriVik_g2356> usages)
    {
        int position = Copyright_LorriVik_g2911._g2957(line, "Me.New", 0, true);
        string prefix;
        string suffix;
        int start;
        int end;
        if(position > -1 && _g2403._g2409(line, "Me.New", position, _g185.ClassLevel, _g308, _g2790, Copyright_LorriVik_g2791, _g2792, out prefix, out suffix, scopeName, out start, out end, Copyright_LorriVik_g2421, inStatement, _g183.UserCode, _g2744, _g2799, _g2800))
        {
            if(ConvertUsage(ref line, _g185.ClassLevel, scopeName, "Me.New", pointerUsage, prefix, suffix, inStatement, excluded, ref start, ref position, ref end, usages, false))
            {
                return true;
            }
        }
        return false;
    }
    public bool _g4145(ref string line, int position, string scopeName, string baseQualifier, bool inStatement, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> excluded, bool pointerUsage, System.Collections.Generic.List<Copyright_LorriVik_g2356> usages)
    {
        string prefix;
        string suffix;
        int start;
        int end;
        if(Copyright_LorriVik_g306 && (_g2790 == baseQualifier && _g2403._g2409(line, "MyBase.New", position, _g185.ClassLevel, _g308, _g2790, Copyright_LorriVik_g2791, _g2792, out prefix, out suffix, scopeName, out start, out end, Copyright_LorriVik_g2421, inStatement, _g183.UserCode, _g2744, _g2799, _g2800)) && ConvertUsage(ref line, _g185.ClassLevel, scopeName, "MyBase.New", pointerUsage, prefix, suffix, inStatement, excluded, ref start, ref position, ref end, usages, false))
        {
            return true;
        }
        return false;
    }
    public bool Copyright_LorriVik_g4146(ref string line, string identifier, int startIndex, string scopeName, bool inStatement, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> excluded, bool pointerUsage, System.Collections.Generic.List<Copyright_LorriVik_g2356> usages, bool extraFlag)
    {
        if(Copyright_LorriVik_g306 && _g2662.Length > 0)
        {
            int position = Copyright_LorriVik_g2911.Copyright_LorriVik_g2956(line, identifier, startIndex, false, true);
            string prefix;
            string suffix;
            int start;
            int end;
            if(_g2403._g2409(line, identifier, position, _g185.ClassLevel, _g308, _g2790, Copyright_LorriVik_g2791, _g2792, out prefix, out suffix, scopeName, out start, out end, Copyright_LorriVik_g2421, inStatement, _g183.UserCode, _g2744, _g2799, _g2800) && ConvertUsage(ref line, _g185.ClassLevel, scopeName, identifier, pointerUsage, prefix, suffix, inStatement, excluded, ref start, ref position, ref end, usages, extraFlag))
            {
                return true;
            }
        }
        return false;
    }
    private void ConvertAllUses(ref string line, string identifier, _g185 scope, string scopeName, bool inStatement, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> excluded, bool pointerUsage, System.Collections.Generic.List<Copyright_LorriVik_g2356> usages, bool extraFlag)
    {
        if(pointerUsage && !HasPointerOperators)
        {
            return;
        }
        int position =  -1;
        while((position = Copyright_LorriVik_g2911.Copyright_LorriVik_g2956(line, identifier, position +  1, false, true)) > -1)
        {
            if(App._g79)
            {
                return;
            }
            string prefix;
            string suffix;
            int start;
            int end;
            if(_g2403._g2409(line, identifier, position, scope, _g308, _g2790, Copyright_LorriVik_g2791, _g2792, out prefix, out suffix, scopeName, out start, out end, Copyright_LorriVik_g2421, inStatement, _g183.UserCode, _g2744, _g2799, _g2800))
            {
                ConvertUsage(ref line, scope, scopeName, identifier, pointerUsage, prefix, suffix, inStatement, excluded, ref start, ref position, ref end, usages, extraFlag);
            }
        }
        if(!Copyright_LorriVik_g306)
        {
            InsertOperatorBeforeUses(ref line, scopeName, scope, inStatement);
        }
    }
    private void InsertOperatorBeforeUses(ref string line, string scopeName, _g185 scope, bool inStatement)
    {
        if(!Copyright_LorriVik_g306 && !_g307)
        {
            int position =  -1;
            while((position = Copyright_LorriVik_g2911.Copyright_LorriVik_g2956(line, _g368, position +  1, false, true)) > -1)
            {
                if(App._g79)
                {
                    return;
                }
                string suffix;
                int start;
                int end;
                if(_g2403._g2410(line, _g368, position, scope, _g308, _g2790, Copyright_LorriVik_g2791, _g2792, out suffix, scopeName, out start, out end, inStatement, _g183.UserCode, false) && !Copyright_LorriVik_g2911._g2935(line, start - 1, Copyright_LorriVik_g3716._g3718, true, false, true))
                {
                    if(Copyright_LorriVik_g2911._g2974(line, position - 1) == ')')
                    {
                        int closeIndex = line.LastIndexOf(')', position - 1);
                        if(Copyright_LorriVik_g2911._g2974(line, closeIndex - 1) == ')')
                        {
                            int openIndex = _g139._g152(line, closeIndex);
                            if(openIndex > -1)
                            {
                                int length =  1 + (closeIndex - openIndex);
                                line = line.Remove(openIndex, length);
                                position = position - length;
                                start = start - length;
                            }
                        }
                    }
                    line = line.Insert(start, Copyright_LorriVik_g3716._g3718 + " ");
                    position = position + (Copyright_LorriVik_g3716._g3718.Length + 1);
                }
            }
        }
    }
    private bool ConvertUsage(ref string line, _g185 scope, string scopeName, string identifier, bool pointerUsage, string prefix, string suffix, bool inStatement, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> excluded, ref int start, ref int position, ref int end, System.Collections.Generic.List<Copyright_LorriVik_g2356> usages, bool extraFlag)
    {
        if(pointerUsage)
        {
            if(_g4130 != null)
            {
                if(_g305 && suffix.Length ==  0 && Copyright_LorriVik_g771 > 0)
                {
                    suffix = _g2223.Copyright_LorriVik_g2226(line, position, end, _g2744);
                }
                int oldStart = start;
                _g4130._g4207(ref line, prefix, inStatement, ref start, ref end, suffix, true, true);
                position = position + (start - oldStart);
            }
            return true;
        }
        if(!_g307)
        {
            int openIndex = Copyright_LorriVik_g3081._g3120(line, position, identifier, out suffix);
            if(openIndex ==  -1)
            {
                return false;
            }
            int closeIndex = _g139._g147(line, openIndex);
            if(closeIndex ==  -1)
            {
                return false;
            }
            string argumentText = _g139._g145(line, openIndex, closeIndex);
            if(argumentText.Length > 0)
            {
                string[] arguments = Copyright_LorriVik_g2911._g2955(argumentText, ',', false);
                string converted = "";
                int oldClose;
                for(int index = 0; index < arguments.Length; index++)
                {
                    if(index > 0)
                    {
                        converted += ", ";
                    }
                    string argument = arguments[index].Trim();
                    CPlusToVBConverter.Copyright_LorriVik_g4211 conversion = _g2744[index]._g4062(prefix, suffix);
                    if(conversion != null)
                    {
                        conversion._g4215(ref argument, false);
                    }
                    if(_g2744[index]._g2648 && _g2879.Copyright_LorriVik_g2881(argument, '{'))
                    {
                        argument = ((Copyright_LorriVik_g3716._g1085 + " List(Of ") + _g2744[index]._g2649) + ")() From " + argument;
                    }
                    else if(_g2744[index]._g2645)
                    {
                        argument = argument.TrimStart(new char[]{' ', '&'});
                    }
                    else
                    {
                        ApplyCopyConstructor(index, ref argument, excluded);
                    }
                    converted += argument;
                }
                line = Copyright_LorriVik_g2911.Copyright_LorriVik_g2951(line, openIndex +  1, (closeIndex - openIndex) -  1, converted);
                oldClose = closeIndex;
                closeIndex = _g139._g147(line, openIndex);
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
        if(start > 0 && (end < line.Length && (Copyright_LorriVik_g2911._g2974(line, start -  1) == '(' && Copyright_LorriVik_g2911._g2972(line, end) == ')')))
        {
            int openParen = line.LastIndexOf('(', start -  1);
            if((((line.Substring(0, openParen).Trim() == Copyright_LorriVik_g3716._g1074 && _g2879._g2880(line.Substring(end)) == ")Then") || (line.Substring(0, openParen).Trim() == Copyright_LorriVik_g3716._g1060 && _g2879._g2880(line.Substring(end)) == ")Then")) || (_g2879._g2880(line.Substring(0, openParen)) == "DoWhile" && line.Substring(end).Trim() == ")")))
            {
                int closeParen = line.IndexOf(')', end);
                line = line.Remove(closeParen, 1);
                line = line.Remove(openParen, 1);
                start = start - 1;
                position = position - 1;
                end = end - 1;
            }
        }
        if(_g4130 != null && (position < line.Length && Copyright_LorriVik_g2911._g2934(line, position, identifier, false, true, true)))
        {
            if(_g305 && suffix.Length ==  0 && Copyright_LorriVik_g771 > 0)
            {
                suffix = _g2223.Copyright_LorriVik_g2226(line, position, end, _g2744);
            }
            int previousStart = start;
            _g4130._g4207(ref line, prefix, inStatement, ref start, ref end, suffix, true, false);
            position = position + (start - previousStart);
        }
        if(!Copyright_LorriVik_g306 && (position < line.Length && Copyright_LorriVik_g2911._g2934(line, position, identifier, false, true, true)))
        {
            string target = "";
            if(_g4132.Length > 0)
            {
                if(prefix.Length ==  0 && (_g4219.Copyright_LorriVik_g4101._g3030(_g4132) || _g4219.Copyright_LorriVik_g4101._g3032(_g368, _g4132)))
                {
                    if(_g308)
                    {
                        target = _g2662;
                    }
                    else
                    {
                        target = Copyright_LorriVik_g3716._g3774;
                    }
                    _g2364._g2365(_g368, target, usages);
                    usages.Add(new Copyright_LorriVik_g2356(target, _g368, _g4132, true));
                }
                else
                {
                    usages.Add(new Copyright_LorriVik_g2356(prefix, _g368, _g4132, true));
                }
            }
            else if(prefix.Length ==  0 && _g4219.Copyright_LorriVik_g4101.Copyright_LorriVik_g3031(_g368))
            {
                if(_g308)
                {
                    target = _g2662;
                }
                else
                {
                    target = Copyright_LorriVik_g3716._g3774;
                }
            }
            if(target.Length > 0)
            {
                line = line.Insert(position, target + ".");
                position = position + ((target + ".").Length);
            }
        }
        return true;
    }
    private void ApplyCopyConstructor(int index, ref string argument, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> excluded)
    {
        _g4154 usedType;
        if(Options._g802._g819 && !Copyright_LorriVik_g306 && !_g2744[index].Copyright_LorriVik_g2646 && _g4219.Copyright_LorriVik_g4101._g940(argument, out usedType) && usedType._g4130._g320 != _g368 && _g368 != _g575._g668 && !_g2879._g2885(_g368, "TangibleNameManglePostfix"))
        {
            if(excluded == null || !excluded.ContainsKey(_g368) || !excluded[_g368].Contains(index))
            {
                if(TangibleSettings._g3307(usedType._g4130._g320))
                {
                    return;
                }
                argument = ((((App._g63 + " ") + usedType._g4130._g320) + usedType._g4130._g3337) + "(") + argument + ")";
                _g4152 classInfo = _g4219.Copyright_LorriVik_g4101._g3008(usedType._g4130._g320);
                if(classInfo != null && !classInfo.Copyright_LorriVik_g2821)
                {
                    _g2465._g2487(_g332.CopyConstructor_CPlusSource);
                }
            }
        }
    }
    public void Copyright_LorriVik_g4151(System.Collections.Generic.List<string> names, System.Collections.Generic.List<string> replacements)
    {
        if(names != null && (replacements != null && names.Count ==  replacements.Count))
        {
            for(int index = 0; index < names.Count; index++)
            {
                if(_g4130._g320 == names[index])
                {
                    string typeName;
                    string typeArguments;
                    string typeSuffix;
                    Copyright_LorriVik_g3081._g3122(replacements[index], out typeName, out typeArguments, out typeSuffix);
                    Copyright_LorriVik_g3836._g3843(ref typeArguments, ref typeSuffix);
                    _g4130 = new CPlusToVBConverter._g4162(typeName, typeArguments, typeSuffix, false, false, _g4219.Copyright_LorriVik_g4101._g938(typeName), false, new _g2252(), false);
                    return;
                }
            }
        }
    }
}
