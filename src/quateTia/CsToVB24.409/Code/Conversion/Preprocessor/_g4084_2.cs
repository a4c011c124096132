using System;
using System.Collections.Generic;

class _g4084 : _g2849
{
    public Copyright_LorriVik_g4091 _g4065 { get; private set; }

    public _g4147 Copyright_LorriVik_g4066 { get; private set; }

    public string _g4067 { get; private set; }

    public _g4084(string name, bool baseFlag, string baseText, string baseSuffix, bool baseOptionA,
              bool baseOptionB, string targetName, bool baseOptionC, bool targetOptionA, bool targetOptionB,
              _g609 targetKind, _g4147 context, int position, string targetSuffix, bool targetOptionC,
              string targetPrefix, bool baseOptionD,
              Copyright_LorriVik_g2266 targetSettings, bool targetOptionD, string replacementName)
              : base(name, baseFlag, baseOptionD,
                     baseOptionC, baseOptionA, baseOptionB, baseText, baseSuffix, position)
    {
        _g4068(context, replacementName);

        _g4065 = new Copyright_LorriVik_g4091(targetName,
                            targetPrefix, targetSuffix, targetOptionA, targetOptionB, targetKind, targetOptionC, targetSettings, targetOptionD);
    }

    public new _g4084 Copyright_LorriVik_g216
    {
        get
        {
            return (_g4084)base.Copyright_LorriVik_g216;
        }
    }

    public override bool _g2647(string text, bool flag, out string first, out string second, out string third)
    {
        return _g4065._g2647(text, flag, out first, out second, out third);
    }

    public override bool _g2800(string text, out string first, out string second, out string third)
    {
        return _g4065._g2800(text, out first, out second, out third, false);
    }

    public void _g4068(_g4147 context, string replacementName)
    {
        Copyright_LorriVik_g4066 = context;
        _g4067 = replacementName;
    }

    public bool _g4085(ref string line, ref int position, string containerName, bool caseSensitive, bool typeOnly, bool extra)
    {
        if (_g2674.Length > 0)
        {
            if (typeOnly && !_g4065.Copyright_LorriVik_g2831
                   && !_g4065._g2832)
            {
                return false;
            }

            string qualifier;
            int start, end;
            if (_g2423.Copyright_LorriVik_g2431(line,
                    _g402, position, _g220.Global,
                    _g343, _g2798, _g2799, _g2797, out qualifier, containerName, out start, out end,
                    caseSensitive, _g218.UserCode, false))
            {
                if (_g343)
                {
                    _g477._g485(ref line, ref qualifier, _g402, _g2798, ref start, ref end,
                          ref position);
                }

                ApplyReplacement(ref line, containerName, _g220.Global, typeOnly, caseSensitive, qualifier, ref start,
                                  ref position, ref end, extra);
                return true;
            }
            else if (_g4065._g4123 && !typeOnly && ReplaceAlternate(ref line,
                                                _g220.Global, containerName, caseSensitive, ref position))
            {
                return true;
            }
        }

        return false;
    }

    bool ReplaceAlternate(ref string line, _g220 scope,
         string containerName, bool caseSensitive, ref int position)
    {
        string qualifier, suffix;
        int start, end;
        if (_g2423._g2430(line, _g402,
                    position, scope, false, _g2798, _g2799, _g2797,
                    out qualifier, out suffix, containerName, out start, out end,
                    new _g339(true, false, false, true, -1, -1, false, false), caseSensitive,
                    _g218.UserCode, null, false, false))
        {
            int originalStart = start;
            _g4065.Copyright_LorriVik_g4136(ref line, qualifier, caseSensitive, ref start, ref end, suffix,
                true, false);

            position += start - originalStart;
            return true;
        }

        return false;
    }

    public void _g4087(ref string line, string containerName, bool caseSensitive, bool typeOnly, bool extra)
    {
        if (_g2918._g2964(line, _g402, 0, false, true) > -1)
        {
            ReplaceOccurrences(ref line, _g220.ClassLevel, containerName, caseSensitive, typeOnly, extra);
        }
    }

    public void _g4088(ref string line, string classContainerName,
         string globalContainerName, bool caseSensitive, bool typeOnly, bool extra)
    {
        if (_g343)
        {
            if (_g2918._g2964(line, _g402, 0, false, true) > -1)
            {
                ReplaceOccurrences(ref line, _g220.ClassLevel, classContainerName, caseSensitive, typeOnly, extra);
            }
        }
        else if (_g2795 || Copyright_LorriVik_g2796)
        {
            if (_g2918._g2964(line, _g402, 0, false, true) > -1)
            {
                ReplaceOccurrences(ref line, _g220.Global, globalContainerName, caseSensitive, typeOnly, extra);
            }
        }
    }

    public void _g4089(ref string line, bool caseSensitive, bool typeOnly)
    {
        if (_g2918._g2965(line, _g402, 0, true) > -1)
        {
            ReplaceOccurrences(ref line, _g220.Local, "", caseSensitive, typeOnly, false);
        }
    }

    void ReplaceOccurrences(ref string line, _g220 scope, string containerName,
         bool caseSensitive, bool typeOnly, bool extra)
    {
        if (typeOnly && !_g4065.Copyright_LorriVik_g2831
               && !_g4065._g2832)
        {
            return;
        }

        int position = -1;
        while ((position = _g2918._g2964(line, _g402, position + 1, false, true)) > -1)
        {
            if (App._g83) return;

            string qualifier;
            int start, end;
            if (_g2423.Copyright_LorriVik_g2431(line,
                        _g402, position, scope, _g343,
                        _g2798, _g2799, _g2797, out qualifier, containerName, out start, out end,
                        caseSensitive, _g218.UserCode, false))
            {
                ApplyReplacement(ref line, containerName, scope, typeOnly, caseSensitive,
                                          qualifier, ref start, ref position, ref end, extra);
            }
        }

        if (_g4065._g4123 && !typeOnly)
        {
            ReplaceAlternateOccurrences(ref line, scope, containerName, caseSensitive);
        }
    }

    void ReplaceAlternateOccurrences(ref string line, _g220 scope, string containerName, bool caseSensitive)
    {
        int position = -1;
        while ((position = _g2918._g2964(line, _g402, position + 1, false, true)) > -1)
        {
            if (App._g83) return;

            string qualifier, suffix;
            int start, end;
            if (_g2423._g2430(line, _g402, position,
                        scope, false, _g2798, _g2799, _g2797,
                        out qualifier, out suffix, containerName, out start, out end,
                        new _g339(true, false, false, true, -1, -1, false, false), caseSensitive,
                        _g218.UserCode, null, false, false))
            {
                int originalStart = start;
                _g4065.Copyright_LorriVik_g4136(ref line, qualifier, caseSensitive, ref start, ref end,
                    suffix, true, false);

                position += start - originalStart;
            }
        }
    }

    void ApplyReplacement(ref string line, string containerName,
         _g220 scope, bool typeOnly, bool caseSensitive, string qualifier, ref int start,
         ref int position, ref int end, bool extra)
    {
        int originalStart = start;
        _g4065.Copyright_LorriVik_g4136(ref line, qualifier, caseSensitive, ref start,
            ref end, "", false, typeOnly);

        position += start - originalStart;

        if (typeOnly)
        {
            return;
        }
        else if (position < line.Length)
        {
            if (_g2918._g2942(line, position, _g402, false, true, true))
            {
                string prefix = "";
                if (_g4067.Length > 0)
                {
                    if (Copyright_LorriVik_g2851 && qualifier.Length == 0)
                    {
                        if (_g4148._g4039._g3035(_g4067) || _g4148._g4039._g3037(_g402, _g4067))
                        {
                            if (_g343)
                            {
                                prefix = _g2674;
                            }
                            else
                            {
                                prefix = _g3638.Copyright_LorriVik_g3701;
                            }
                        }
                    }

                    line = _g2918._g2959(line, position, _g402.Length, _g4067);
                }
                else if (Copyright_LorriVik_g2851 && qualifier.Length == 0 && _g4148._g4039.Copyright_LorriVik_g3036(_g402))
                {
                    if (_g343)
                    {
                        prefix = _g2674;
                    }
                    else
                    {
                        prefix = _g3638.Copyright_LorriVik_g3701;
                    }
                }

                if (prefix.Length > 0)
                {
                    line = line.Insert(position, prefix + ".");
                    position += (prefix + ".").Length;
                }
            }
        }
    }

    public void Copyright_LorriVik_g4081(List<string> names, List<string> mappings)
    {
        if (names != null && mappings != null && names.Count == mappings.Count)
        {
            for (int index = 0; index < names.Count; index++)
            {
                if (_g4065._g155 == names[index])
                {
                    string mappedName, mappedPrefix, mappedSuffix;
                    _g3087._g3128(mappings[index], out mappedName, out mappedPrefix, out mappedSuffix);

                    Copyright_LorriVik_g3766._g3773(ref mappedPrefix, ref mappedSuffix);

                    _g4065 = new Copyright_LorriVik_g4091(mappedName, mappedPrefix, mappedSuffix,
                                    false, false, _g4148._g4039._g973(mappedName), false, new Copyright_LorriVik_g2266(), false);

                    return;
                }
            }
        }
    }
}
