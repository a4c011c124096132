using System;
using System.Collections.Generic;

/// <summary>
/// The #define names of one file that the preprocessor found in its preprocessor conditionals.
/// </summary>
internal sealed class DefineTracker
{
	private readonly Dictionary<string, HashSet<int>> branchesByName = new Dictionary<string, HashSet<int>>(StringComparer.Ordinal);

	/// <summary>
	/// Records a #define inside the conditional branch with the given number.
	/// </summary>
	public void Record(string symbol, int branch)
	{
		HashSet<int> branches;
		if (!branchesByName.TryGetValue(symbol, out branches))
		{
			branches = new HashSet<int>();
			branchesByName.Add(symbol, branches);
		}
		branches.Add(branch);
	}

	/// <summary>
	/// Whether the symbol is #defined inside #if branches, in more than one of them (#if X / #define A 1 / #else / #define A 2):
	/// such a macro can be replaced in-line only within the branch that defines it.
	/// </summary>
	public bool IsDefinedInConditional(string symbol)
	{
		HashSet<int> branches;
		return branchesByName.TryGetValue(symbol, out branches) && branches.Count > 1;
	}
}
