using System;
using System.Collections.Generic;

/// <summary>
/// Array element access and references to the object itself.
/// </summary>
internal static class ArrayHandling
{
	/// <summary>
	/// Element access "a[i]" becomes "a(i)" ("a[i][j]" is "a(i)(j)"); brackets that follow no operand or a keyword
	/// (escaped VB names such as "[Next]", attributes, lambda captures) stay. A "]" that closes no "[" (its "[" was
	/// already replaced, as in "MyBase.Item(i]") becomes ")".
	/// </summary>
	public static void ConvertArrayAccess(ref string line, Dictionary<string, List<int>> identifierUsage)
	{
		if (line.IndexOf(']') == -1)
		{
			return;
		}
		int index = TextHelper.IndexOfToken(line, "[", 0, false);
		while (index > -1)
		{
			string previousWord = CodeScanner.PreviousWord(line, index);
			string keyword;
			bool afterKeyword = previousWord.Length > 0 && VbKeywords.Reserved.TryGetValue(previousWord, out keyword) && keyword == previousWord && previousWord != "Me" && previousWord != "MyBase";
			int close = Brackets.FindClosingParen(line, index);
			if (close > -1 && CodeScanner.FollowsOperand(line, index) && !afterKeyword && (index == 0 || line[index - 1] != '['))
			{
				line = line.Substring(0, index) + "(" + line.Substring(index + 1, close - index - 1) + ")" + line.Substring(close + 1);
			}
			index = TextHelper.IndexOfToken(line, "[", index + 1, false);
		}
		int open = 0;
		for (int i = 0; i < line.Length; i++)
		{
			int end = TextHelper.SkipNonCode(line, i);
			if (end != i)
			{
				i = end - 1;
			}
			else if (line[i] == '[')
			{
				open++;
			}
			else if (line[i] == ']' && open-- == 0)
			{
				open = 0;
				line = line.Substring(0, i) + ")" + line.Substring(i + 1);
			}
		}
	}

	/// <summary>
	/// References to the object itself: "this", "*this" and "(*this)" become the given name (Me).
	/// </summary>
	public static void ReplaceSelfReferences(ref string line, string selfName)
	{
		if (line.IndexOf("this", StringComparison.Ordinal) == -1)
		{
			return;
		}
		line = TextHelper.ReplaceText(line, "(*this)", selfName, true, false, true);
		int index = TextHelper.IndexOfToken(line, "this", 0, true);
		while (index > -1)
		{
			if (index > 0 && line[index - 1] == '.')
			{
				index = TextHelper.IndexOfToken(line, "this", index + 4, true);
				continue;
			}
			int start = index;
			int star = CodeScanner.PreviousCodeIndex(line, index);
			if (star > -1 && line[star] == '*' && !CodeScanner.FollowsOperand(line, star))
			{
				start = star;
			}
			line = line.Substring(0, start) + selfName + line.Substring(index + 4);
			index = TextHelper.IndexOfToken(line, "this", start + selfName.Length, true);
		}
	}
}
