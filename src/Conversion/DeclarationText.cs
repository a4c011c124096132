using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Reading C++ declarations and VB declaration lines as text: the name a declaration declares, its parameter list,
/// and the parts of a type (name, template arguments, array suffix).
/// </summary>
internal static class DeclarationText
{
	private static readonly HashSet<string> DeclarationModifiers = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
	{
		"Dim", "Private", "Public", "Protected", "Friend", "Shared", "Static", "Const", "ReadOnly", "WithEvents", "Shadows", "Overloads"
	};

	/// <summary>
	/// The name a function declaration declares: the identifier before its parameter list ("Foo::bar(int)" gives "bar"),
	/// or "operator " followed by the operator ("operator ()", "operator ==").
	/// </summary>
	public static string GetFunctionName(string declaration)
	{
		int operatorIndex = TextHelper.IndexOfToken(declaration, "operator", 0, true);
		int parenIndex = FindParameterListStart(declaration);
		if (operatorIndex > -1)
		{
			int symbolEnd = parenIndex > -1 ? parenIndex : declaration.Length;
			return "operator " + StringHelper.RemoveWhitespace(declaration.Substring(operatorIndex + "operator".Length, symbolEnd - operatorIndex - "operator".Length));
		}
		if (parenIndex < 0)
		{
			return "";
		}
		int end = parenIndex;
		while (end > 0 && char.IsWhiteSpace(declaration[end - 1]))
		{
			end--;
		}
		int start = end;
		while (start > 0 && (Identifiers.IsIdentifierChar(declaration[start - 1]) || declaration[start - 1] == '~'))
		{
			start--;
		}
		return declaration.Substring(start, end - start);
	}

	/// <summary>
	/// The index of the '(' that opens the parameter list of a function declaration, or -1.
	/// </summary>
	public static int FindParameterListStart(string declaration)
	{
		int operatorIndex = TextHelper.IndexOfToken(declaration, "operator", 0, true);
		int searchFrom = 0;
		if (operatorIndex > -1)
		{
			searchFrom = operatorIndex + "operator".Length;
			int symbolStart = searchFrom;
			while (symbolStart < declaration.Length && char.IsWhiteSpace(declaration[symbolStart]))
			{
				symbolStart++;
			}
			if (symbolStart + 1 < declaration.Length && declaration[symbolStart] == '(' && declaration[symbolStart + 1] == ')')
			{
				searchFrom = symbolStart + 2;
			}
			return TextHelper.IndexOfToken(declaration, "(", searchFrom, false);
		}
		int depth = 0;
		for (int i = 0; i < declaration.Length; i++)
		{
			int end = TextHelper.SkipNonCode(declaration, i);
			if (end != i)
			{
				i = end - 1;
				continue;
			}
			char c = declaration[i];
			if (c == '<')
			{
				depth++;
			}
			else if (c == '>' && depth > 0)
			{
				depth--;
			}
			else if (c == '(' && depth == 0)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Splits a type into its name, its template arguments ("&lt;int&gt;" or "(Of Integer)") and its array suffix ("[10]", "()");
	/// const, '*' and '&amp;' are dropped.
	/// </summary>
	public static void SplitType(string typeText, out string typeName, out string templateArguments, out string arraySuffix)
	{
		string text = typeText.Trim();
		arraySuffix = "";
		while (text.EndsWith("]", StringComparison.Ordinal) || text.EndsWith("()", StringComparison.Ordinal))
		{
			int open = text.EndsWith("]", StringComparison.Ordinal) ? text.LastIndexOf('[') : text.Length - 2;
			if (open < 0)
			{
				break;
			}
			arraySuffix = text.Substring(open) + arraySuffix;
			text = text.Substring(0, open).TrimEnd();
		}
		text = text.TrimEnd('*', '&', ' ', '^');
		foreach (string modifier in new[] { "const ", "volatile ", "struct ", "class ", "typename ", "enum " })
		{
			text = TextHelper.ReplaceWord(text, modifier, "", true, true);
		}
		if (text.EndsWith(" const", StringComparison.Ordinal))
		{
			text = text.Substring(0, text.Length - " const".Length);
		}
		text = text.TrimEnd('*', '&', ' ', '^').Trim();
		templateArguments = "";
		int templateStart = text.IndexOf('<');
		if (templateStart < 0)
		{
			templateStart = text.IndexOf("(Of ", StringComparison.Ordinal);
		}
		if (templateStart > -1)
		{
			templateArguments = text.Substring(templateStart);
			text = text.Substring(0, templateStart);
		}
		typeName = text.Trim();
	}

	/// <summary>
	/// Puts template arguments and array suffixes in one spacing ("&lt;int, std::string&gt;", "[3]"), so that equal types compare equal.
	/// </summary>
	public static void NormalizeTypeParts(ref string templateArguments, ref string arraySuffix)
	{
		templateArguments = Regex.Replace(Regex.Replace(templateArguments.Trim(), @"\s+", " "), @"\s*([<>(),\[\]])\s*", "$1").Replace(",", ", ");
		arraySuffix = StringHelper.RemoveWhitespace(arraySuffix);
	}

	/// <summary>
	/// The index of the '(' that opens the argument list of the name at nameIndex (after any "(Of ...)" or "&lt;...&gt;"
	/// template arguments, which come out), or -1 when no argument list follows.
	/// </summary>
	public static int FindArgumentList(string line, int nameIndex, string name, out string templateArguments)
	{
		templateArguments = "";
		int i = nameIndex + name.Length;
		while (i < line.Length && line[i] == ' ')
		{
			i++;
		}
		if (i < line.Length && (line[i] == '<' || string.CompareOrdinal(line, i, "(Of ", 0, 4) == 0))
		{
			int close = Brackets.FindClosingParen(line, i);
			if (close < 0)
			{
				return -1;
			}
			templateArguments = line.Substring(i, close + 1 - i);
			i = close + 1;
			while (i < line.Length && line[i] == ' ')
			{
				i++;
			}
		}
		return i < line.Length && line[i] == '(' ? i : -1;
	}

	/// <summary>
	/// The index of the name a VB declaration line declares ("Dim x As ...", "Private Shared x As ..."), or -1.
	/// </summary>
	public static int DeclaredNameIndex(string line)
	{
		int i = 0;
		bool hasModifier = false;
		while (true)
		{
			while (i < line.Length && char.IsWhiteSpace(line[i]))
			{
				i++;
			}
			string word = Identifiers.ReadIdentifier(line, i);
			if (word.Length == 0)
			{
				return -1;
			}
			if (!DeclarationModifiers.Contains(word))
			{
				return hasModifier ? i : -1;
			}
			hasModifier = true;
			i += word.Length;
		}
	}

	/// <summary>
	/// Whether the VB line declares a local (it starts with Dim, Static or Const).
	/// </summary>
	public static bool IsLocalDeclaration(string line)
	{
		return TextHelper.StartsWithToken(line, 0, "Dim", true, true, true) || TextHelper.StartsWithToken(line, 0, "Static", true, true, true) || TextHelper.StartsWithToken(line, 0, "Const", true, true, true);
	}

	/// <summary>
	/// The number of arguments in the argument list that opens at openIndex.
	/// </summary>
	public static int CountArguments(string line, int openIndex)
	{
		string arguments = Brackets.GetParenthesizedText(line, openIndex);
		return arguments.Trim().Length == 0 ? 0 : TextHelper.SplitTopLevel(arguments, ',', true).Length;
	}
}
