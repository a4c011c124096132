using System.Collections.Generic;

/// <summary>
/// A method or function found by the symbol passes (the base of FunctionData): its parameters, for telling its calls apart
/// from calls of its overloads, and how a call of it is parsed.
/// </summary>
internal abstract class FunctionDefinition : MemberDefinition
{
	public bool IsConstructor { get; private set; }

	/// <summary>
	/// Set for a function-like member that is used without an argument list.
	/// </summary>
	public bool HasNoArgumentList { get; private set; }

	public bool IsTemplate { get; private set; }

	public List<string> TemplateParameters { get; private set; }

	public int ParameterCount { get; private set; }

	/// <summary>
	/// The number of parameters without a default value.
	/// </summary>
	public int RequiredParameterCount { get; private set; }

	/// <summary>
	/// Set for a parameter list that ends in "...".
	/// </summary>
	public bool IsVariadic { get; private set; }

	/// <summary>
	/// Some parameters have default values, so calls may pass fewer arguments.
	/// </summary>
	public bool HasOptionalParameters
	{
		// With 3 parameters of which 1 is required, calls may pass 1 to 3 arguments.
		get { return RequiredParameterCount < ParameterCount; }
	}

	public List<ParameterData> Parameters { get; protected set; }

	public bool ReturnsValue { get; private set; }

	public CallParseOptions CallOptions { get; private set; }

	protected FunctionDefinition(string name, bool isShared, bool isPrivate, bool isProtected, string className, string scopeKey, bool returnsValue, bool isConstructor, bool isVariadic, int parameterCount, int requiredParameterCount, List<ParameterData> parameters, bool hasNoArgumentList, List<string> templateParameters)
		: base(name, isShared, isPrivate, isProtected, className, scopeKey)
	{
		ReturnsValue = returnsValue;
		IsConstructor = isConstructor;
		IsVariadic = isVariadic;
		ParameterCount = parameterCount;
		RequiredParameterCount = requiredParameterCount;
		// Null lists become empty ones, so callers can count and index them without a null check.
		Parameters = parameters ?? new List<ParameterData>();
		HasNoArgumentList = hasNoArgumentList;
		TemplateParameters = templateParameters ?? new List<string>();
		IsTemplate = TemplateParameters.Count > 0;
		// IsTemplate tells the call parser to expect template arguments, and isConstructor selects
		// constructor parsing.
		CallOptions = new CallParseOptions(IsTemplate, false, isConstructor, true);
	}

	/// <summary>
	/// Whether the definition knows the type its calls return.
	/// </summary>
	public abstract bool HasReturnTypeInfo { get; }
}
