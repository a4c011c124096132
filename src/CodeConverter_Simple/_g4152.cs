class _g4152:Copyright_LorriVik_g2811
{
    public _g4152(string name, string sourceName, _g187 category, _g573 typeKind, System.Collections.Generic.List<_g323> members, System.Collections.Generic.List<string> names):base(name, sourceName, category, names, typeKind, members)
    {
    }
    public void _g4153(string declaration)
    {
        string operatorName = _g575._g633(declaration);
        if(operatorName == "operator ()")
        {
            Copyright_LorriVik_g2826 = true;
            return;
        }
        if(operatorName == "operator =")
        {
            _g2827 = true;
            return;
        }
        if(operatorName == "operator !")
        {
            _g2823 = true;
            return;
        }
        if(operatorName == "operator ->")
        {
            _g2825 = true;
            _g4219.Copyright_LorriVik_g4101._g927();
            return;
        }
        if(operatorName == "operator *")
        {
            int operatorIndex = _g2879._g2888(declaration, "operator *");
            int openParen = declaration.IndexOf('(', operatorIndex);
            if(openParen > -1 && _g139._g145(declaration, openParen).Length ==  0)
            {
                _g2824 = true;
                _g4219.Copyright_LorriVik_g4101._g927();
            }
        }
    }
}
