using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// C++ templates as VB generics: "name&lt;args&gt;" becomes "name(Of args)" (standard containers become their .NET
/// counterparts), explicit specializations of template methods, and the generic types the code declares.
/// </summary>
internal static class Templates
{
	/// <summary>
	/// The generic types the code declares, with their type parameters.
	/// </summary>
	private static readonly Dictionary<string, List<string>> GenericTypes = new Dictionary<string, List<string>>(StringComparer.Ordinal);

	/// <summary>
	/// The type parameters of the template method being converted.
	/// </summary>
	private static readonly List<string> MethodTypeParameters = new List<string>();

	/// <summary>
	/// Names used as base types with template arguments.
	/// </summary>
	private static readonly HashSet<string> TemplateBaseNames = new HashSet<string>(StringComparer.Ordinal);

	private static readonly HashSet<string> KnownTemplates = new HashSet<string>(StringComparer.Ordinal)
	{
		"vector", "deque", "list", "forward_list", "map", "unordered_map", "multimap", "set", "unordered_set", "multiset", "stack", "queue", "priority_queue",
		"pair", "tuple", "optional", "shared_ptr", "unique_ptr", "weak_ptr", "auto_ptr", "function", "array", "basic_string", "span", "make_pair", "make_tuple"
	};

	private static readonly HashSet<string> Casts = new HashSet<string>(StringComparer.Ordinal)
	{
		"static_cast", "dynamic_cast", "reinterpret_cast", "const_cast", "safe_cast", "template", "operator"
	};

	/// <summary>
	/// Converts the template-ids of the line to VB generic syntax; comparisons ("a &lt; b") stay. In a declaration
	/// (isDeclaration) every "name&lt;...&gt;" is a template-id. std::make_shared&lt;T&gt;(...) and std::make_unique become New T(...).
	/// </summary>
	public static void ConvertTemplateSyntax(ref string line, bool isDeclaration)
	{
		// Preprocessor lines such as #include <vector> keep their angle brackets.
		if (line.TrimStart().StartsWith("#") || line.IndexOf('<') == -1)
		{
			return;
		}
		StringBuilder result = new StringBuilder(line.Length);
		int i = 0;
		while (i < line.Length)
		{
			// Text that SkipNonCode passes over is copied unchanged, so a '<' inside it is never
			// converted.
			int end = TextHelper.SkipNonCode(line, i);
			if (end != i)
			{
				result.Append(line, i, end - i);
				i = end;
				continue;
			}
			if (line[i] != '<' || !IsTemplateArgumentList(line, i, isDeclaration, out int close, out int nameStart))
			{
				result.Append(line[i]);
				i++;
				continue;
			}
			string name = line.Substring(nameStart, i - nameStart).Trim();
			string arguments = line.Substring(i + 1, close - i - 1);
			string simpleName = Identifiers.GetLastSegment(name, -1);
			// the name (with its qualifier) was already copied: take it back
			result.Length -= line.Substring(nameStart, i - nameStart).Length;
			// make_shared and make_unique only become New when a call follows the '>'.
			if ((simpleName == "make_shared" || simpleName == "make_unique") && close + 1 < line.Length && TextHelper.NextNonWhitespaceChar(line, close + 1) == '(')
			{
				result.Append("New " + TypeNames.ToVb(arguments));
			}
			else if (KnownTemplates.Contains(simpleName) || GenericTypes.ContainsKey(simpleName) || TemplateBaseNames.Contains(simpleName) || IsTypeContext(line, close))
			{
				// Type names go through ConvertTypeName so that standard containers get their .NET
				// counterparts.
				result.Append(TypeNames.ConvertTypeName(name + "<" + arguments + ">", true));
			}
			else
			{
				// Otherwise this is a call with explicit arguments: each argument is converted on
				// its own, so "f<int, T>(x)" becomes "f(Of " plus the two converted types.
				List<string> converted = new List<string>();
				foreach (string argument in TextHelper.SplitTopLevel(arguments, ',', false))
				{
					converted.Add(TypeNames.ToVb(argument));
				}
				result.Append(name + "(Of " + string.Join(", ", converted.ToArray()) + ")");
			}
			i = close + 1;
		}
		line = result.ToString();
	}

	/// <summary>
	/// Whether a declarator or another type follows the closing '&gt;': then the template-id names a type.
	/// </summary>
	private static bool IsTypeContext(string line, int close)
	{
		char next = TextHelper.NextNonWhitespaceChar(line, close + 1);
		// A declarator ("vector<int> v"), a pointer or reference mark, the "::" of a qualified
		// name, or the end of an enclosing list or call.
		return Identifiers.IsIdentifierChar(next) || next == '*' || next == '&' || next == ':' || next == '>' || next == ',' || next == ')' || next == '\0';
	}

	/// <summary>
	/// Whether the '&lt;' at index opens template arguments: it follows a name (not a cast or "template") and closes
	/// on the same line around text that can only be types or constants.
	/// </summary>
	private static bool IsTemplateArgumentList(string line, int index, bool isDeclaration, out int close, out int nameStart)
	{
		close = -1;
		nameStart = -1;
		// "<<" and "<=" are operators.
		if (index + 1 < line.Length && (line[index + 1] == '<' || line[index + 1] == '='))
		{
			return false;
		}
		int nameEnd = index;
		bool spaceBefore = false;
		// Space between the name and '<' is allowed, but outside declarations it is only accepted
		// for known templates.
		while (nameEnd > 0 && char.IsWhiteSpace(line[nameEnd - 1]))
		{
			nameEnd--;
			spaceBefore = true;
		}
		int start = nameEnd;
		while (start > 0 && Identifiers.IsIdentifierChar(line[start - 1]))
		{
			start--;
		}
		// No name, a number ("1<x"), or a name directly after another '<' ("a<b<c") cannot start a
		// list.
		if (start == nameEnd || char.IsDigit(line[start]) || start > 0 && line[start - 1] == '<')
		{
			return false;
		}
		string name = line.Substring(start, nameEnd - start);
		// "function" counts as a keyword here, yet std::function is a template.
		if (Casts.Contains(name) || CppKeywords.All.Contains(name) && name != "function")
		{
			return false;
		}
		// The whole qualified name ("std::vector") is taken so that it is replaced at once; a
		// leading "::" with no segment before it stops the walk.
		while (start >= 2 && line[start - 1] == ':' && line[start - 2] == ':')
		{
			int segmentStart = start - 2;
			while (segmentStart > 0 && Identifiers.IsIdentifierChar(line[segmentStart - 1]))
			{
				segmentStart--;
			}
			if (segmentStart == start - 2)
			{
				break;
			}
			start = segmentStart;
		}
		if (start > 0 && (line[start - 1] == '.' || line[start - 1] == '>' && start > 1 && line[start - 2] == '-'))
		{
			// a member: "x.y < z" is a comparison unless the member is a known template
			if (!KnownTemplates.Contains(name))
			{
				return false;
			}
		}
		close = DeclarationParser.FindAngleClose(line, index);
		if (close == -1)
		{
			return false;
		}
		string arguments = line.Substring(index + 1, close - index - 1);
		if (close + 1 < line.Length && line[close + 1] == '=' && (close + 2 >= line.Length || line[close + 2] != '='))
		{
			// "a<b>= c" is no template-id
			return false;
		}
		// Outside declarations an unknown name needs the '<' directly after it and operator-free
		// arguments, so "a < b" and "i<n+1>" stay comparisons.
		bool known = KnownTemplates.Contains(name) || GenericTypes.ContainsKey(name) || TemplateBaseNames.Contains(name);
		if (!isDeclaration && !known)
		{
			if (spaceBefore || !LooksLikeTypeArguments(arguments))
			{
				return false;
			}
		}
		nameStart = start;
		return true;
	}

	/// <summary>
	/// Type arguments hold names, qualifiers, pointer marks, numbers, nested argument lists and function types, but no operators.
	/// </summary>
	private static bool LooksLikeTypeArguments(string arguments)
	{
		// An empty list, as in "f<>()", counts as types.
		if (arguments.Trim().Length == 0)
		{
			return true;
		}
		foreach (char c in arguments)
		{
			if (!(Identifiers.IsIdentifierChar(c) || char.IsWhiteSpace(c) || c == ':' || c == ',' || c == '*' || c == '&' || c == '<' || c == '>' || c == '(' || c == ')' || c == '[' || c == ']'))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// A template method given generic arguments on its name ("void f(Of Integer)(...)", an explicit specialization)
	/// keeps the plain name: VB has no specialization.
	/// </summary>
	public static void ConvertGenericMethod(ref string line, ref string methodName, int templateParameterCount)
	{
		if (templateParameterCount == 0)
		{
			return;
		}
		int open = methodName.IndexOf("(Of ", StringComparison.Ordinal);
		if (open == -1)
		{
			return;
		}
		// For "f(Of Integer)", generic is "(Of Integer)" and plainName is "f".
		string generic = methodName.Substring(open, Brackets.FindClosingParen(methodName, open) + 1 - open);
		string plainName = methodName.Substring(0, open);
		line = TextHelper.ReplaceText(line, plainName + generic, plainName, false, false, true);
		methodName = plainName;
		ConversionNotes.Add(NoteKind.CPlusTemplateSpecializationIsRemoved);
	}

	/// <summary>
	/// Records a type the code declares; a template's type parameters make it generic.
	/// </summary>
	public static void RegisterGenericType(string name, List<string> templateParameters)
	{
		// Types without template parameters are not recorded; the list is copied so the caller may
		// go on changing its own.
		if (templateParameters != null && templateParameters.Count > 0)
		{
			GenericTypes[name] = new List<string>(templateParameters);
		}
	}

	/// <summary>
	/// Sets the type parameters of the method being converted from its generic declaration ("(Of T, U)"; "" for none).
	/// </summary>
	internal static void SetMethodTypeParameters(string genericDeclaration)
	{
		// Cleared even for "" so the previous method's parameters do not linger.
		MethodTypeParameters.Clear();
		if (genericDeclaration.StartsWith("(Of ", StringComparison.Ordinal))
		{
			MethodTypeParameters.AddRange(TextHelper.SplitTopLevel(genericDeclaration.Substring(4, genericDeclaration.Length - 5), ',', false));
		}
	}

	/// <summary>
	/// Whether the name is a type parameter of the method being converted or of a type around it (or of the type that
	/// owns the method implemented outside it).
	/// </summary>
	internal static bool IsTypeParameter(string name)
	{
		if (MethodTypeParameters.Contains(name))
		{
			return true;
		}
		// Every segment of the enclosing type ("Outer::Inner<T>" gives Outer and Inner) is
		// checked, along with the owner of a method implemented outside its type.
		List<string> scopes = new List<string>(MethodHeaderParser.StripTemplateArguments(TypeScope.Current.TypeName()).Replace("::", ".").Split('.'));
		scopes.Add(LineConverter.CurrentMethodOwner);
		foreach (string segment in scopes)
		{
			List<string> parameters;
			if (GenericTypes.TryGetValue(segment, out parameters) && parameters.Contains(name))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Inside a generic type (or a member of it implemented outside) its plain name means the type with its own
	/// parameters, as in C++: "Point" is "Point(Of T)".
	/// </summary>
	internal static string InjectedClassName(string name)
	{
		List<string> parameters;
		string current = Identifiers.GetLastSegment(MethodHeaderParser.StripTemplateArguments(TypeScope.Current.TypeName()), -1);
		// Outside any type, the owner of the method implemented outside it stands in.
		if (current.Length == 0)
		{
			current = LineConverter.CurrentMethodOwner;
		}
		// Only the current type's own name is completed; other generic names stay as written.
		if (name == current && GenericTypes.TryGetValue(name, out parameters))
		{
			return name + "(Of " + string.Join(", ", parameters.ToArray()) + ")";
		}
		return name;
	}

	/// <summary>
	/// The generic declaration ("(Of K, V)") of a generic type the code declares, or "".
	/// </summary>
	internal static string GenericDeclaration(string name)
	{
		List<string> parameters;
		return GenericTypes.TryGetValue(name, out parameters) ? "(Of " + string.Join(", ", parameters.ToArray()) + ")" : "";
	}

	/// <summary>
	/// Records the base types of the type declared last: those with template arguments name templates.
	/// </summary>
	public static void RegisterBaseTypes(List<string> baseTypeNames)
	{
		foreach (string baseTypeName in baseTypeNames)
		{
			int open = TypeNames.FindTemplateOpen(baseTypeName);
			if (open > -1)
			{
				// Only the last segment is kept: "ns::Base<T>" records Base, so a later
				// "Base<...>" counts as a template-id even in expressions.
				TemplateBaseNames.Add(Identifiers.GetLastSegment(baseTypeName.Substring(0, open).Trim(), -1));
			}
		}
	}
}
