using System;
using System.Collections.Generic;
using System.Text;

internal static partial class Preprocessor
{
	private enum ScopeKind
	{
		Namespace,
		Type,
		Body
	}

	private static readonly HashSet<string> StatementKeywords = new HashSet<string>(StringComparer.Ordinal)
	{
		"if", "else", "for", "while", "do", "switch", "return", "break", "continue", "goto", "throw", "delete", "case", "default", "try", "catch"
	};

	private static readonly HashSet<string> DeclarationSpecifiers = new HashSet<string>(StringComparer.Ordinal)
	{
		"static", "extern", "const", "constexpr", "constinit", "inline", "thread_local", "volatile", "register", "mutable", "export", "unsigned", "signed"
	};

	/// <summary>
	/// Reads the laid-out code at namespace scope: records the names of its free functions and global variables
	/// (for "::name" references) and tells whether they need the Globals class: a free function definition, or a global
	/// variable (in a snippet only beside types or functions and without bare statements, which make it a statement snippet).
	/// </summary>
	private static bool HasGlobalMembers(string layout, bool isSnippet)
	{
		Stack<ScopeKind> scopes = new Stack<ScopeKind>();
		StringBuilder pending = new StringBuilder();
		int pendingBraces = 0;
		bool hasFreeFunction = false;
		int globalVariables = 0;
		int definitions = 0;
		int bareStatements = 0;
		foreach (string rawLine in TextHelper.SplitLines(layout))
		{
			string line = CodeOf(rawLine).Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			bool atNamespaceScope = !scopes.Contains(ScopeKind.Type) && !scopes.Contains(ScopeKind.Body);
			if (pendingBraces == 0 && line == "{")
			{
				string header = WithoutTemplatePrefix(pending.ToString().Trim());
				pending.Clear();
				ScopeKind kind = ScopeKind.Body;
				string firstWord = Identifiers.ReadIdentifier(header, 0);
				if (firstWord == "namespace" || firstWord == "extern" || firstWord == "inline" && HasTypeKeyword(header))
				{
					kind = ScopeKind.Namespace;
				}
				else if (HasTypeKeyword(header))
				{
					kind = ScopeKind.Type;
					definitions += atNamespaceScope ? 1 : 0;
				}
				else if (atNamespaceScope && header.IndexOf('(') > -1 && !StatementKeywords.Contains(firstWord))
				{
					definitions++;
					string name = FunctionName(header);
					if (name.Length > 0)
					{
						hasFreeFunction = true;
						GlobalsModule.AddGlobalName(name);
					}
				}
				else if (atNamespaceScope)
				{
					bareStatements++;
				}
				scopes.Push(kind);
				continue;
			}
			if (pendingBraces == 0 && line.StartsWith("}"))
			{
				pending.Clear();
				if (scopes.Count > 0)
				{
					scopes.Pop();
				}
				continue;
			}
			pending.Append(' ').Append(line);
			pendingBraces += CountBraces(line);
			if (pendingBraces > 0 || !line.EndsWith(";") && !line.EndsWith(":"))
			{
				continue;
			}
			string statement = pending.ToString().Trim();
			pending.Clear();
			pendingBraces = 0;
			if (!atNamespaceScope || statement.EndsWith(":"))
			{
				continue;
			}
			switch (ClassifyGlobalStatement(statement.TrimEnd(';')))
			{
				case 1:
					globalVariables++;
					break;
				case 2:
					bareStatements++;
					break;
			}
		}
		return hasFreeFunction || globalVariables > 0 && (!isSnippet || bareStatements == 0 && definitions > 0);
	}

	private static int CountBraces(string line)
	{
		int count = 0;
		for (int i = 0; i < line.Length; i++)
		{
			int end = TextHelper.SkipNonCode(line, i);
			if (end != i)
			{
				i = end - 1;
			}
			else if (line[i] == '{')
			{
				count++;
			}
			else if (line[i] == '}')
			{
				count--;
			}
		}
		return count;
	}

	/// <summary>
	/// The name of a free function from its header ("" for a member implemented outside its class, X::f, or an operator).
	/// </summary>
	private static string FunctionName(string header)
	{
		int open = header.IndexOf('(');
		string declarator = header.Substring(0, open).TrimEnd();
		int start = declarator.Length;
		while (start > 0 && Identifiers.IsIdentifierChar(declarator[start - 1]))
		{
			start--;
		}
		string name = declarator.Substring(start);
		string before = declarator.Substring(0, start).TrimEnd();
		if (name.Length == 0 || before.EndsWith("::") || before.EndsWith("~") || TextHelper.IndexOfToken(declarator, "operator", 0, true) > -1 || CppKeywords.All.Contains(name))
		{
			return "";
		}
		return name;
	}

	/// <summary>
	/// A statement at namespace scope: 1 for a variable declaration (its names recorded), 2 for a bare statement
	/// (assignment, call, control statement), 0 for anything else (typedef, using, prototype, forward declaration).
	/// </summary>
	private static int ClassifyGlobalStatement(string statement)
	{
		string firstWord = Identifiers.ReadIdentifier(statement, 0);
		if (StatementKeywords.Contains(firstWord))
		{
			return 2;
		}
		if (firstWord == "typedef" || firstWord == "using" || firstWord == "template" || firstWord == "friend" || firstWord == "static_assert" || HasTypeKeyword(statement) && statement.IndexOf('=') == -1)
		{
			return 0;
		}
		int found = 0;
		foreach (string declarator in TextHelper.SplitTopLevel(statement, ',', false))
		{
			int end = declarator.Length;
			for (int i = 0; i < declarator.Length; i++)
			{
				int skip = TextHelper.SkipNonCode(declarator, i);
				if (skip != i)
				{
					i = skip - 1;
				}
				else if (declarator[i] == '=' && (i + 1 == declarator.Length || declarator[i + 1] != '=') || declarator[i] == '(' || declarator[i] == '[' || declarator[i] == '{')
				{
					end = i;
					break;
				}
			}
			string head = declarator.Substring(0, end).Trim();
			int nameStart = head.Length;
			while (nameStart > 0 && Identifiers.IsIdentifierChar(head[nameStart - 1]))
			{
				nameStart--;
			}
			string name = head.Substring(nameStart);
			string type = head.Substring(0, nameStart).Trim();
			if (found == 0)
			{
				while (DeclarationSpecifiers.Contains(Identifiers.ReadIdentifier(type, 0)) && type.IndexOf(' ') > -1)
				{
					type = type.Substring(type.IndexOf(' ') + 1).Trim();
				}
				if (type.EndsWith("::"))
				{
					return 0;
				}
				if (name.Length == 0 || Identifiers.ReadIdentifier(type, 0).Length == 0 || type.EndsWith(".") || type.EndsWith("->") || CppKeywords.All.Contains(name))
				{
					return 2;
				}
				if (end < declarator.Length && declarator[end] == '(' && LooksLikeParameters(declarator.Substring(end)))
				{
					GlobalsModule.AddGlobalName(name);
					return 0;
				}
			}
			if (name.Length > 0 && !CppKeywords.All.Contains(name))
			{
				GlobalsModule.AddGlobalName(name);
				found++;
			}
		}
		return found > 0 ? 1 : 0;
	}

	/// <summary>
	/// Whether "(...)" after a declared name is a parameter list (a prototype) rather than constructor arguments:
	/// empty, void, or each part a type followed by a name or a lone type name.
	/// </summary>
	private static bool LooksLikeParameters(string text)
	{
		int close = Brackets.FindClosingParen(text, 0);
		string inside = close == -1 ? text.Substring(1) : text.Substring(1, close - 1);
		if (inside.Trim().Length == 0 || inside.Trim() == "void" || inside.Trim() == "...")
		{
			return true;
		}
		foreach (string part in TextHelper.SplitTopLevel(inside, ',', false))
		{
			string parameter = part.Trim();
			if (parameter.Length == 0 || char.IsDigit(parameter[0]) || parameter[0] == '"' || parameter[0] == '\'' || parameter[0] == '-' || parameter[0] == '&' || parameter.IndexOf('(') > -1 && parameter.IndexOf("(*") == -1)
			{
				return false;
			}
		}
		return true;
	}
}
