using System;

/// <summary>
/// What the statements of a snippet conversion need from the top of the VB code.
/// </summary>
internal static class SnippetTracker
{
	private static bool declaresInferredLocals;

	/// <summary>
	/// Records a converted statement of a snippet: a local declared without a type ("Dim f = Foo()", "For Each x In c")
	/// needs Option Infer On.
	/// </summary>
	public static void Record(string line)
	{
		string code = line.Trim();
		if (code.StartsWith("For Each ", StringComparison.Ordinal))
		{
			int inIndex = TextHelper.IndexOfToken(code, " In ", 0, false);
			declaresInferredLocals |= inIndex > -1 && TextHelper.IndexOfToken(code.Substring(0, inIndex), " As ", 0, false) == -1;
			return;
		}
		string keyword = CodeScanner.FirstWord(code);
		if (keyword != VbKeywords.Dim && keyword != "Static")
		{
			return;
		}
		foreach (string declarator in CodeScanner.SplitTopLevel(code.Substring(keyword.Length), ","))
		{
			int assignment = TextHelper.IndexOfToken(declarator, "=", 0, false);
			if (assignment > -1 && TextHelper.IndexOfToken(declarator.Substring(0, assignment), VbKeywords.As, 0, true) == -1)
			{
				declaresInferredLocals = true;
			}
		}
	}

	/// <summary>
	/// Whether the snippet recorded since the last call declares locals without a type; the record starts anew.
	/// </summary>
	internal static bool TakeInferredLocals()
	{
		bool result = declaresInferredLocals;
		declaresInferredLocals = false;
		return result;
	}
}
