/// <summary>
/// A parameter of a method found by the symbol passes, with the converter of the arguments passed to it.
/// </summary>
sealed class ParameterData : ParameterDefinition
{
    public ArgumentConverter ArgumentConverter
    {
        get;
        private set;
    }

    public ParameterData(string typeName, string arraySuffix, string templateArguments, bool isByReference, bool isNoCopy, bool isPointer, bool isInitializerList, string elementType, TemplateContext context, string name)
        : base(isByReference, isNoCopy, isPointer, isInitializerList, elementType, name, typeName, templateArguments, arraySuffix, context)
    {
        // The base constructor never calls OnTypeChanged, so the converter is built here; without
        // this call ArgumentConverter would stay null until the type is replaced.
        OnTypeChanged();
    }

    /// <summary>
    /// The copy shares the original's converter until its own type changes, since OnTypeChanged
    /// then gives the copy a new one.
    /// </summary>
    new public ParameterData Clone
    {
        get
        {
            return (ParameterData)base.Clone;
        }
    }

    protected override void OnTypeChanged()
    {
        ArgumentConverter = new ArgumentConverter(TypeName, TemplateArguments, ArraySuffix, IsPointer);
    }
}
