using System.Collections.Generic;

/// <summary>
/// One #define of the C++ code, as the preprocessor read it: an object-like or function-like macro,
/// or a value constant that the DefineConstants module declares.
/// </summary>
internal sealed class MacroDefinition
{
	public string Name = "";

	/// <summary>
	/// The parameter names of a function-like macro (null for an object-like one); a variadic macro's last one is its
	/// variadic name ("__VA_ARGS__" for "...").
	/// </summary>
	public List<string> Parameters;

	public bool IsVariadic;

	/// <summary>
	/// The replacement text, without the trailing comment.
	/// </summary>
	public string Body = "";

	/// <summary>
	/// The directive as written in the source (continuation lines joined, comment removed).
	/// </summary>
	public string OriginalText = "";

	/// <summary>
	/// Whether the name is #defined in more than one branch of the preprocessor conditionals: such a macro is replaced
	/// only inside the branch that defines it.
	/// </summary>
	public bool InMultipleConditionals;

	/// <summary>
	/// Whether the name is a value constant of the DefineConstants module (its uses become DefineConstants.Name).
	/// </summary>
	public bool IsConstant;

	public bool IsFunctionLike
	{
		get
		{
			return Parameters != null;
		}
	}

	/// <summary>
	/// Reads a #define directive (a trailing // comment is left out); null when it names no macro.
	/// </summary>
	public static MacroDefinition Parse(string directive)
	{
		string text = directive.Trim();
		for (int i = 0; i < text.Length; i++)
		{
			int end = TextHelper.SkipNonCode(text, i);
			if (end != i && text[i] == '/')
			{
				text = text.Substring(0, i).TrimEnd();
				break;
			}
			i = System.Math.Max(i, end - 1);
		}
		int index = text.IndexOf("define");
		if (!text.StartsWith("#") || index == -1 || text.Substring(1, index - 1).Trim().Length > 0)
		{
			return null;
		}
		index += "define".Length;
		string name = Identifiers.ReadIdentifier(text, index);
		if (name.Length == 0)
		{
			return null;
		}
		MacroDefinition definition = new MacroDefinition();
		definition.Name = name;
		definition.OriginalText = text;
		index = text.IndexOf(name, index) + name.Length;
		if (index < text.Length && text[index] == '(')
		{
			int close = text.IndexOf(')', index);
			if (close == -1)
			{
				return null;
			}
			definition.Parameters = new List<string>();
			foreach (string parameter in text.Substring(index + 1, close - index - 1).Split(','))
			{
				string parameterName = parameter.Trim();
				if (parameterName.EndsWith("..."))
				{
					definition.IsVariadic = true;
					parameterName = parameterName == "..." ? "__VA_ARGS__" : parameterName.Substring(0, parameterName.Length - 3).Trim();
				}
				if (parameterName.Length > 0)
				{
					definition.Parameters.Add(parameterName);
				}
			}
			index = close + 1;
		}
		definition.Body = text.Substring(index).Trim();
		return definition;
	}
}
