using System;
using System.Collections.Generic;

/// <summary>
/// Names of namespaces, operators and value types as VB needs them.
/// </summary>
internal static class NamingHelper
{
	/// <summary>
	/// With the option to combine nested namespaces, "namespace A { namespace B {" whose outer body holds only the inner
	/// namespace becomes one namespace "A::B": the inner header and its braces are dropped.
	/// </summary>
	public static void ConvertNestedNamespace(ref string line, List<string> lines, int index, ref string namespaceName)
	{
		if (!Options.LanguageOptions.CombineNestedNamespaces)
		{
			return;
		}
		while (true)
		{
			int open = LineSearch.NextCodeLine(lines, index + 1, true);
			if (open == -1 || lines[open].Trim() != "{")
			{
				return;
			}
			int inner = LineSearch.NextCodeLine(lines, open + 1, true);
			if (inner == -1 || !TextHelper.StartsWithToken(lines[inner], 0, "namespace", true, true, true))
			{
				return;
			}
			string innerName = LineClassifier.GetNamespaceName(lines[inner]);
			int innerOpen = LineSearch.NextCodeLine(lines, inner + 1, true);
			if (innerName.Length == 0 || innerOpen == -1 || lines[innerOpen].Trim() != "{")
			{
				return;
			}
			int innerClose = BlockScanner.FindClosingBrace(lines, innerOpen);
			int outerClose = BlockScanner.FindClosingBrace(lines, open);
			if (innerClose == -1 || outerClose == -1 || LineSearch.NextCodeLine(lines, innerClose + 1, true) != outerClose)
			{
				return;
			}
			line = line.Replace(namespaceName, namespaceName + "::" + innerName);
			namespaceName = namespaceName + "::" + innerName;
			lines[inner] = "ignore";
			lines[innerOpen] = "ignore";
			lines[innerClose] = "ignore";
		}
	}

	/// <summary>
	/// Whether VB can overload the operator (given by its C++ or VB symbol); "()" and "-&gt;" become methods.
	/// </summary>
	public static bool IsOverloadableOperator(string operatorSymbol)
	{
		switch (operatorSymbol.Trim())
		{
			case "+":
			case "-":
			case "*":
			case "/":
			case "%":
			case "Mod":
			case "^":
			case "Xor":
			case "&":
			case "And":
			case "|":
			case "Or":
			case "!":
			case "~":
			case "Not":
			case "==":
			case "=":
			case "!=":
			case "<>":
			case "<":
			case ">":
			case "<=":
			case ">=":
			case "<<":
			case ">>":
			case "()":
			case "->":
			case "CType":
			case "IsTrue":
			case "IsFalse":
			case "Like":
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Whether the type becomes a VB Structure: a C++/CLI value type ("value struct", "value class").
	/// </summary>
	public static bool IsValueTypeName(string typeName)
	{
		return Preparation.IsCliValueType(typeName);
	}
}
