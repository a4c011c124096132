using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Per conversion (one per converter info): renames the locals and parameters that had to be renamed in the lines that
/// follow their declaration while they are in scope, and notes the Imports that the .NET names of the converted lines need.
/// </summary>
internal sealed class RenameTracker
{
	/// <summary>
	/// These count only in the generic form Name(Of ...).
	/// </summary>
	private static readonly Dictionary<string, string> NamespacesOfGenericTypes = new Dictionary<string, string>(StringComparer.Ordinal)
	{
		{ "List", "System.Collections.Generic" }, { "Dictionary", "System.Collections.Generic" }, { "SortedDictionary", "System.Collections.Generic" },
		{ "HashSet", "System.Collections.Generic" }, { "SortedSet", "System.Collections.Generic" }, { "Queue", "System.Collections.Generic" },
		{ "Stack", "System.Collections.Generic" }, { "LinkedList", "System.Collections.Generic" }, { "KeyValuePair", "System.Collections.Generic" }
	};

	private static readonly Dictionary<string, string> NamespacesOfTypes = new Dictionary<string, string>(StringComparer.Ordinal)
	{
		{ "ControlChars", "Microsoft.VisualBasic" }, { "StringBuilder", "System.Text" }, { "DllImport", "System.Runtime.InteropServices" },
		{ "Marshal", "System.Runtime.InteropServices" }, { "StructLayout", "System.Runtime.InteropServices" }
	};

	private readonly List<VariableData> renamedLocals = new List<VariableData>();
	private readonly List<string> neededNamespaces = new List<string>();

	/// <summary>
	/// Renames the local in the lines that follow, until it goes out of scope.
	/// </summary>
	public void Add(VariableData local)
	{
		renamedLocals.Add(local);
	}

	/// <summary>
	/// Applies the renames of the locals in scope to a converted line and notes the Imports its names need.
	/// </summary>
	public void Apply(ref string line)
	{
		// Locals that went out of scope are dropped before each line, so their renames stop there.
		renamedLocals.RemoveAll(local => !MemberRegistry.Instance.IsLocalRegistered(local));
		line = Keywords.MapWords(line, (word, previous) =>
		{
			string namespaceName;
			// An Imports is noted only for an unqualified use, and not when a converted type of
			// that name exists.
			if (NamespacesOfTypes.TryGetValue(word, out namespaceName) && previous != '.' && MemberRegistry.Instance.FindTypeForName(word) == null && !neededNamespaces.Contains(namespaceName))
			{
				neededNamespaces.Add(namespaceName);
			}
			// Words after a . are members and are never renamed as locals.
			if (previous == '.')
			{
				return word;
			}
			foreach (VariableData local in renamedLocals)
			{
				// The first matching entry wins.
				if (local.Name == word)
				{
					return local.NewName;
				}
			}
			return word;
		});
		foreach (KeyValuePair<string, string> entry in NamespacesOfGenericTypes)
		{
			// Checked on the line after renaming.
			if (!neededNamespaces.Contains(entry.Value) && TextHelper.IndexOfToken(line, entry.Key + "(Of ", 0, true) > -1 && MemberRegistry.Instance.FindTypeForName(entry.Key) == null)
			{
				neededNamespaces.Add(entry.Value);
			}
		}
	}

	/// <summary>
	/// The Imports lines that the converted lines need and the header does not have yet.
	/// </summary>
	public string GetImports(StringBuilder header)
	{
		string headerText = header.ToString();
		List<string> imports = new List<string>();
		foreach (string namespaceName in neededNamespaces)
		{
			string import = "Imports " + namespaceName;
			// Imports the header already has are skipped; the result is an empty string when none
			// are needed.
			if (TextHelper.IndexOfToken(headerText, import, 0, true) == -1)
			{
				imports.Add(import);
			}
		}
		return string.Join("\r\n", imports.ToArray());
	}
}
