using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Null-safe copies of collections, with an optional copy of each element.
/// </summary>
internal static class CopyHelper
{
	public static List<T> Clone<T>(List<T> list, Func<T, T> cloneElement)
	{
		return list == null ? null : list.Select(cloneElement ?? (element => element)).ToList();
	}

	public static Stack<T> Clone<T>(Stack<T> stack, Func<T, T> cloneElement)
	{
		return stack == null ? null : new Stack<T>(stack.Reverse().Select(cloneElement ?? (element => element)));
	}
}
