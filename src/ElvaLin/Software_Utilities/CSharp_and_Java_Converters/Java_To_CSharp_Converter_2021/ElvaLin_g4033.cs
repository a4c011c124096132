sealed class _g4033 : ElvaLin_g2601
{
    public _g4173 _g4034
    {
        get;
        private set;
    }

    public _g4033(string name, string fullName, string containerName, bool option1, bool option2, bool option3, bool option4, string modifiers, ElvaLin_g2266 kind, string source)
        : base(option1, option2, option3, option4, modifiers, source, name, containerName, fullName, kind)
    {
        _g2600();
    }

    new public _g4033 _g212
    {
        get
        {
            return (_g4033)base._g212;
        }
    }

    protected override void _g2600()
    {
        _g4034 = new _g4173(_g150, _g152, ElvaLin_g151, ElvaLin_g2606);
    }
}
