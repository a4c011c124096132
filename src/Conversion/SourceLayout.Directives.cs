using System.Collections.Generic;
using System.Text;
using ConverterInfo = Converter.ConverterInfo;

/// <summary>
/// The preprocessor conditionals: their VB text, and the converter state that each branch starts from.
/// </summary>
internal static partial class SourceLayout
{
	/// <summary>
	/// Keeps the converter state across a preprocessor conditional (C++ or already VB text): where it opens, the state is saved;
	/// each further branch (#elif, #else) starts again from the saved state, so that both branches convert alike
	/// (e.g. each opens its own method header); after #endif the conversion goes on from the last branch.
	/// </summary>
	public static void ConvertConditionalDirective(string directive, List<string> lines, int index, Stack<ConverterInfo> savedInfos, ref ConverterInfo info, Stack<TypeScope> savedScopes)
	{
		string keyword = DirectiveKeyword(directive);
		switch (keyword)
		{
			case "if":
			case "ifdef":
			case "ifndef":
			case "If":
				savedInfos.Push(info.Clone);
				savedScopes.Push(TypeScope.Current.Clone);
				break;
			case "elif":
			case "else":
			case "ElseIf":
			case "Else":
				if (savedInfos.Count > 0)
				{
					info = savedInfos.Peek().Clone;
					TypeScope.Current = savedScopes.Peek().Clone;
				}
				break;
			case "endif":
			case "End":
				if (savedInfos.Count > 0)
				{
					savedInfos.Pop();
					savedScopes.Pop();
				}
				break;
		}
	}

	/// <summary>
	/// The VB form of a C++ conditional directive (without its comment): #if/#elif c → #If/#ElseIf c Then (defined(X) → X,
	/// ! → Not, == → =, != → &lt;&gt;, &amp;&amp; → AndAlso, || → OrElse), #ifdef X → #If X Then, #ifndef X → #If Not X Then,
	/// #else → #Else, #endif → #End If. Other directives are returned as they are.
	/// </summary>
	public static string ConvertDirectiveText(string directive)
	{
		string keyword = DirectiveKeyword(directive);
		string rest = directive.Substring(directive.IndexOf(keyword) + keyword.Length).Trim();
		switch (keyword)
		{
			case "if":
				return "#If " + ConvertCondition(rest) + " Then";
			case "ifdef":
				return "#If " + rest + " Then";
			case "ifndef":
				return "#If Not " + rest + " Then";
			case "elif":
				return "#ElseIf " + ConvertCondition(rest) + " Then";
			case "else":
				return "#Else";
			case "endif":
				return "#End If";
			default:
				return directive;
		}
	}

	private static string DirectiveKeyword(string directive)
	{
		string text = directive.Trim();
		return text.StartsWith("#") ? Identifiers.ReadIdentifier(text, 1) : "";
	}

	private static string ConvertCondition(string condition)
	{
		StringBuilder result = new StringBuilder();
		for (int i = 0; i < condition.Length; i++)
		{
			int end = TextHelper.SkipNonCode(condition, i);
			if (end != i)
			{
				result.Append(condition, i, end - i);
				i = end - 1;
				continue;
			}
			string twoChars = i + 1 < condition.Length ? condition.Substring(i, 2) : "";
			if (twoChars == "&&" || twoChars == "||" || twoChars == "==" || twoChars == "!=")
			{
				result.Append(twoChars == "&&" ? " AndAlso " : twoChars == "||" ? " OrElse " : twoChars == "==" ? " = " : " <> ");
				i++;
			}
			else if (condition[i] == '!')
			{
				result.Append(" Not ");
			}
			else if (TextHelper.StartsWithToken(condition, i, "defined", false, true, true))
			{
				int nameIndex = i + "defined".Length;
				while (nameIndex < condition.Length && char.IsWhiteSpace(condition[nameIndex]))
				{
					nameIndex++;
				}
				bool inParentheses = nameIndex < condition.Length && condition[nameIndex] == '(';
				string name = Identifiers.ReadIdentifier(condition, inParentheses ? nameIndex + 1 : nameIndex);
				nameIndex = condition.IndexOf(name, nameIndex) + name.Length;
				if (inParentheses)
				{
					int close = condition.IndexOf(')', nameIndex);
					nameIndex = close == -1 ? condition.Length : close + 1;
				}
				result.Append(name);
				i = nameIndex - 1;
			}
			else if (condition[i] == '0' && i + 1 < condition.Length && (condition[i + 1] == 'x' || condition[i + 1] == 'X') && (i == 0 || !Identifiers.IsIdentifierChar(condition[i - 1])))
			{
				result.Append("&H");
				i++;
			}
			else
			{
				result.Append(condition[i]);
			}
		}
		string converted = result.ToString().Trim();
		TextHelper.CollapseSpaces(ref converted);
		converted = converted.Replace("( ", "(").Replace(" )", ")");
		return converted == "0" ? "False" : converted == "1" ? "True" : converted;
	}
}
