/// <summary>
/// A parameter of a method found by the symbol passes, with the converter of the arguments passed to it.
/// </summary>
sealed class _g4033 : ParameterDefinition
{
    public ArgumentConverter ArgumentConverter
    {
        get;
        private set;
    }

    public _g4033(string typeName, string arraySuffix, string templateArguments, bool isByReference, bool isNoCopy, bool isPointer, bool isInitializerList, string elementType, TemplateContext context, string name)
        : base(isByReference, isNoCopy, isPointer, isInitializerList, elementType, name, typeName, templateArguments, arraySuffix, context)
    {
        OnTypeChanged();
    }

    new public _g4033 Clone
    {
        get
        {
            return (_g4033)base.Clone;
        }
    }

    protected override void OnTypeChanged()
    {
        ArgumentConverter = new ArgumentConverter(TypeName, TemplateArguments, ArraySuffix, IsPointer);
    }
}
