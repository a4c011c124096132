using System;
using System.Collections.Generic;
using System.Text;
using CPlusToVBConverter;

/// <summary>
/// Where the main pass writes the free functions and global variables of the C++ code: the Globals class of the
/// current namespace (HelperCode gathers it), and the references to them through the global scope operator.
/// </summary>
internal static class GlobalsModule
{
	/// <summary>
	/// The names of the free functions and global variables that the preprocessor found.
	/// </summary>
	private static readonly HashSet<string> globalNames = new HashSet<string>(StringComparer.Ordinal);

	/// <summary>
	/// Switches the output to the Globals builder of the current namespace.
	/// </summary>
	public static void Activate(ref StringBuilder output)
	{
		output = HelperCode.GetBuilder(TypeScope.Current.NamespaceName);
	}

	public static bool IsActive(StringBuilder output)
	{
		return HelperCode.IsBuilder(output);
	}

	/// <summary>
	/// The global scope operator: "::name" of a free function or global variable becomes "DorbevoGlobalScope.name"
	/// (Globals.name after the final pass); before any other name (a type such as the declared type, an API function) it is dropped.
	/// </summary>
	public static void QualifyType(ref string line, string declaredType)
	{
		int index = TextHelper.IndexOfToken(line, "::", 0, false);
		while (index > -1)
		{
			int before = index - 1;
			while (before >= 0 && (line[before] == ' ' || line[before] == '\t'))
			{
				before--;
			}
			string previousWord = CodeScanner.PreviousWord(line, index);
			bool followsKeyword = before < index - 1 && (VbKeywords.Reserved.ContainsKey(previousWord) || CppKeywords.All.Contains(previousWord));
			// A "::" after an identifier, ">" or ":" joins a scoped name such as A::B and is left
			// as it is. After a keyword, with space between, it is the global scope operator, as
			// in "Return ::x".
			if (before >= 0 && (Identifiers.IsIdentifierChar(line[before]) && !followsKeyword || line[before] == '>' || line[before] == ':'))
			{
				index = TextHelper.IndexOfToken(line, "::", index + 2, false);
				continue;
			}
			string name = Identifiers.ReadIdentifier(line, index + 2);
			// A name equal to the last segment of the declared type is treated as that type and
			// gets no qualifier.
			bool isGlobalMember = name.Length > 0 && globalNames.Contains(name) && name != Identifiers.GetLastSegment(declaredType, -1);
			string qualifier = isGlobalMember ? "DorbevoGlobalScope." : "";
			// Drops the "::" and the spaces after it: "x = :: count" becomes "x =
			// DorbevoGlobalScope.count" when count is a global name.
			line = line.Substring(0, index) + qualifier + line.Substring(index + 2).TrimStart();
			// The search goes on after the inserted qualifier, so the qualifier itself is never
			// searched.
			index = TextHelper.IndexOfToken(line, "::", index + qualifier.Length, false);
		}
	}

	public static void AddGlobalName(string name)
	{
		globalNames.Add(name);
	}

	public static void ClearGlobalNames()
	{
		globalNames.Clear();
	}
}
