/// <summary>
/// Pointer syntax of C++ that VB writes as plain member access.
/// </summary>
internal static class Pointers
{
	/// <summary>
	/// Member access through a pointer, "p->x", becomes "p.x". The operator name "operator->" and a trailing return type
	/// ("auto f() -> int") keep their arrow.
	/// </summary>
	public static void ConvertArrows(ref string line)
	{
		int index = TextHelper.StartsWithToken(line, 0, '#', true) ? -1 : TextHelper.IndexOfToken(line, "->", 0, false);
		while (index > -1)
		{
			bool isOperatorName = CodeScanner.PreviousWord(line, index) == CppKeywords.Operator;
			bool isTrailingReturnType = index > 0 && line[index - 1] == ' ' && CodeScanner.PreviousCodeIndex(line, index) > -1 && line[CodeScanner.PreviousCodeIndex(line, index)] == ')' && index + 2 < line.Length && line[index + 2] == ' ';
			if (isOperatorName || isTrailingReturnType)
			{
				index = TextHelper.IndexOfToken(line, "->", index + 2, false);
				continue;
			}
			string after = line.Substring(index + 2);
			if (after.StartsWith("*"))
			{
				after = after.Substring(1);
			}
			line = line.Substring(0, index).TrimEnd() + "." + after.TrimStart();
			index = TextHelper.IndexOfToken(line, "->", index, false);
		}
	}
}
