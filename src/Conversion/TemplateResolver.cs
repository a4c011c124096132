using System.Collections.Generic;

/// <summary>
/// Puts the template arguments of a call in place of the template parameters in a declared type: those written in the call
/// ("f(Of Integer)(x)"), those the arguments imply, and those of the object the member is used through ("box." of a Box(Of Integer)).
/// </summary>
internal static class TemplateResolver
{
	/// <summary>
	/// The template arguments ("(Of A, B)") that the arguments of the call between callStart and callEnd give the template
	/// parameters its parameters are declared with, or "" when they do not all follow.
	/// </summary>
	public static string Infer(string line, int callStart, int callEnd, List<ParameterData> parameters)
	{
		// Only the first '(' after callStart counts; one at or past callEnd belongs to some other
		// call, so nothing is inferred.
		int open = line.IndexOf('(', callStart);
		if (open < 0 || open >= callEnd)
		{
			return "";
		}
		string[] arguments = TextHelper.SplitTopLevel(Brackets.GetParenthesizedText(line, open), ',', true);
		List<string> templateParameters = null;
		string[] found = null;
		// Only a parameter declared as a bare template parameter gives an argument: for f(T a, int
		// n) called as f(x, 3), T takes the type of x.
		for (int i = 0; i < parameters.Count && i < arguments.Length; i++)
		{
			List<string> parameterTemplates = parameters[i].TemplateParameters;
			int index = parameterTemplates.IndexOf(parameters[i].TypeName);
			if (index > -1)
			{
				templateParameters = parameterTemplates;
				if (found == null)
				{
					found = new string[parameterTemplates.Count];
				}
				found[index] = MemberRegistry.Instance.GetExpressionType(arguments[i]);
			}
		}
		if (templateParameters == null)
		{
			return "";
		}
		// A template parameter that no argument gave stays null and the whole inference fails,
		// e.g. U for f(T a) declared with T and U.
		foreach (string argument in found)
		{
			if (string.IsNullOrEmpty(argument))
			{
				return "";
			}
		}
		return "(Of " + string.Join(", ", found) + ")";
	}

	/// <summary>
	/// Replaces the template parameters in the type (its name, and its own template arguments unless typeNameOnly) by the
	/// arguments that stand for them; false when nothing changed.
	/// </summary>
	public static bool Resolve(string templateArguments, List<string> templateParameters, string qualifier, ref string typeName, ref string typeArguments, ref string arraySuffix, bool typeNameOnly)
	{
		// The qualifier's arguments are added after the call's own and win when both name the same
		// parameter.
		Dictionary<string, string> map = new Dictionary<string, string>();
		AddArguments(map, templateParameters, templateArguments);
		if (qualifier.Length > 0)
		{
			string qualifierType = MemberRegistry.Instance.GetExpressionType(qualifier.TrimEnd('.'));
			string qualifierName, qualifierArguments, qualifierSuffix;
			DeclarationText.SplitType(qualifierType, out qualifierName, out qualifierArguments, out qualifierSuffix);
			TypeInfo qualifierTypeInfo = MemberRegistry.Instance.FindTypeForName(qualifierName);
			if (qualifierTypeInfo != null)
			{
				AddArguments(map, qualifierTypeInfo.TemplateParameters, qualifierArguments);
			}
		}
		if (map.Count == 0)
		{
			return false;
		}
		bool changed = false;
		string replacement;
		if (map.TryGetValue(typeName, out replacement))
		{
			string replacementName, replacementArguments, replacementSuffix;
			DeclarationText.SplitType(replacement, out replacementName, out replacementArguments, out replacementSuffix);
			typeName = replacementName;
			// Arguments written on the declared type are kept; the replacement's arguments only
			// fill an empty list.
			if (typeArguments.Length == 0)
			{
				typeArguments = replacementArguments;
			}
			// The replacement's own array suffix comes before the declared one.
			arraySuffix = replacementSuffix + arraySuffix;
			changed = true;
		}
		if (!typeNameOnly)
		{
			foreach (KeyValuePair<string, string> entry in map)
			{
				string replaced = TextHelper.ReplaceWord(typeArguments, entry.Key, entry.Value, true, true);
				if (replaced != typeArguments)
				{
					typeArguments = replaced;
					changed = true;
				}
			}
		}
		return changed;
	}

	private static void AddArguments(Dictionary<string, string> map, List<string> templateParameters, string templateArguments)
	{
		if (templateParameters == null || templateArguments.Length < 2)
		{
			return;
		}
		// "(Of A, B)" loses 4 leading characters and 1 trailing one; other forms such as "<A, B>"
		// lose one at each end.
		string inner = templateArguments.StartsWith("(Of ", System.StringComparison.Ordinal) ? templateArguments.Substring(4, templateArguments.Length - 5) : templateArguments.Substring(1, templateArguments.Length - 2);
		string[] arguments = TextHelper.SplitTopLevel(inner, ',', true);
		for (int i = 0; i < templateParameters.Count && i < arguments.Length; i++)
		{
			// An empty argument leaves its parameter unmapped; surplus arguments or parameters are
			// ignored.
			if (arguments[i].Length > 0)
			{
				map[templateParameters[i]] = arguments[i];
			}
		}
	}
}
