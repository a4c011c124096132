using System.Collections.Generic;

/// <summary>
/// The template parameters of the method a declaration was made in, so that a call's template arguments
/// ("f(Of Integer)(x)") can stand in for them in the declared types.
/// </summary>
internal sealed class TemplateContext
{
	public List<string> TemplateParameters { get; private set; }

	public TemplateContext()
	{
		TemplateParameters = new List<string>();
	}

	/// <summary>
	/// The context of a declaration of the given type made where the conversion (or the symbol pass) stands now:
	/// the current method's template parameters, when the type uses one of them.
	/// </summary>
	public TemplateContext(string typeName, string templateArguments)
	{
		TemplateParameters = new List<string>();
		List<string> methodParameters = TypeScope.Current.MethodTemplateParameters;
		if (methodParameters != null)
		{
			foreach (string parameter in methodParameters)
			{
				if (TextHelper.IndexOfToken(typeName, parameter, 0, true) > -1 || TextHelper.IndexOfToken(templateArguments, parameter, 0, true) > -1)
				{
					TemplateParameters.AddRange(methodParameters);
					break;
				}
			}
		}
	}
}
