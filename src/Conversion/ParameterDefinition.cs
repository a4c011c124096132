using System.Collections.Generic;

/// <summary>
/// A parameter of a method found by the symbol passes (the base of ParameterData): how the arguments passed to it are converted.
/// </summary>
internal abstract class ParameterDefinition
{
	public string Name { get; private set; }

	public string TypeName { get; private set; }

	/// <summary>
	/// The template arguments of the type, in VB form ("(Of Integer)").
	/// </summary>
	public string TemplateArguments { get; private set; }

	public string ArraySuffix { get; private set; }

	/// <summary>
	/// A non-const reference parameter: VB passes it ByRef, so the caller's '&amp;' goes.
	/// </summary>
	public bool IsByReference { get; private set; }

	/// <summary>
	/// A const reference or pointer parameter: the argument needs no copy.
	/// </summary>
	public bool IsNoCopy { get; private set; }

	public bool IsPointer { get; private set; }

	/// <summary>
	/// A std::initializer_list parameter: a braced argument becomes a List.
	/// </summary>
	public bool IsInitializerList { get; private set; }

	/// <summary>
	/// The element type of an initializer_list parameter.
	/// </summary>
	public string ElementType { get; private set; }

	public TemplateContext Context { get; private set; }

	/// <summary>
	/// The template parameters the parameter's type depends on.
	/// </summary>
	public List<string> TemplateParameters
	{
		get { return Context.TemplateParameters; }
	}

	protected ParameterDefinition(bool isByReference, bool isNoCopy, bool isPointer, bool isInitializerList, string elementType, string name, string typeName, string templateArguments, string arraySuffix, TemplateContext context)
	{
		IsByReference = isByReference;
		IsNoCopy = isNoCopy;
		IsPointer = isPointer;
		IsInitializerList = isInitializerList;
		ElementType = elementType;
		Name = name;
		TypeName = typeName;
		TemplateArguments = templateArguments;
		ArraySuffix = arraySuffix;
		// A null context becomes an empty one, so TemplateParameters never reads through null.
		Context = context ?? new TemplateContext();
	}

	/// <summary>
	/// Called when the type changed, so that what depends on it is rebuilt.
	/// </summary>
	protected abstract void OnTypeChanged();

	/// <summary>
	/// Replaces a template parameter type by its argument (fromTypes[i] by toTypes[i]).
	/// </summary>
	public void ReplaceTemplateTypes(List<string> fromTypes, List<string> toTypes)
	{
		// Only a type that is exactly one of fromTypes is replaced. An index beyond toTypes (fewer
		// arguments than parameters) leaves the parameter unchanged.
		int index = fromTypes.IndexOf(TypeName);
		if (index > -1 && index < toTypes.Count)
		{
			string typeName, templateArguments, arraySuffix;
			DeclarationText.SplitType(toTypes[index], out typeName, out templateArguments, out arraySuffix);
			TypeName = typeName;
			TemplateArguments = templateArguments;
			// The argument's own array suffix goes first and the parameter's follows, so an array
			// argument for an array parameter keeps both dimensions.
			ArraySuffix = arraySuffix + ArraySuffix;
			// The converter was built from the old type, so it must be rebuilt after the three
			// parts are set.
			OnTypeChanged();
		}
	}

	public ParameterDefinition Clone
	{
		// This is a shallow copy: the clone shares Context and its TemplateParameters list.
		// Replacing types on the clone only swaps its own strings.
		get { return (ParameterDefinition)MemberwiseClone(); }
	}
}
