/*
 * The tests check the text helpers that scan C++ and VB lines while passing over string and
 * character literals and comments: finding and replacing tokens, matching token starts, splitting
 * at top level, matching brackets, splitting comments, and escaping and casing keywords.
 */
using Xunit;

public class TextHelperTests
{
	[Fact]
	public void TokensInsideLiteralsAndCommentsAreNotMatched()
	{
		string line = "s = \"if (x)\"; c = 'i'; if (y) // if z";
		// The "if" in quotes and the 'i' are skipped. The first real match is at index 23: s(0)
		// ... the closing quote at 11, ';' at 12, "c = 'i';" ends at 21, then a space at 22 and
		// "if" at 23.
		Assert.Equal(23, TextHelper.IndexOfToken(line, "if", 0, true));
		// The escaped quote does not end the literal, so the "if" inside it is skipped, and so is
		// the "if" in the block comment.
		Assert.Equal(-1, TextHelper.IndexOfToken("x = \"a \\\" if\"; /* if */ f();", "if", 0, true));
		Assert.Equal("x = \"this\" + Me", TextHelper.ReplaceWord("x = \"this\" + this", "this", "Me", true, true));
		// "if" inside the word notify does not count as a token.
		Assert.Equal(-1, TextHelper.IndexOfToken("notify(x)", "if", 0, true));
		Assert.Equal(2, TextHelper.IndexOfToken("a[if]", "if", 0, false));
	}

	[Fact]
	public void TokenStartsHonourCaseWhitespaceAndWordEnds()
	{
		Assert.True(TextHelper.StartsWithToken("\treturn x;", 0, "Return", true, false, true));
		// These cases show what each flag does: the fourth argument makes "Return" fail against
		// "return" (case), the fifth rejects "returned" (word end), and the third, when false,
		// fails on the leading tab.
		Assert.False(TextHelper.StartsWithToken("\treturn x;", 0, "Return", true, true, true));
		Assert.False(TextHelper.StartsWithToken("\treturned = 1;", 0, "return", true, true, true));
		Assert.False(TextHelper.StartsWithToken("\treturn x;", 0, "return", false, true, true));
	}

	[Fact]
	public void SplitsAtTopLevelOnly()
	{
		// Commas inside parentheses, template angle brackets and the ',' character literal do not
		// split the line.
		Assert.Equal(new[] { "int a = f(1, 2)", "std::map<int, char> m", "char c = ','" }, TextHelper.SplitTopLevel("int a = f(1, 2), std::map<int, char> m, char c = ','", ',', false));
		Assert.Equal(new[] { "i = If(a > b, a, b)", "j" }, TextHelper.SplitTopLevel("i = If(a > b, a, b), j", ',', false));
	}

	[Fact]
	public void NestedBracketsMatchAcrossQuotes()
	{
		string line = "f(g(\")\"), h(')'), (i))";
		// Index 1 is the '(' after f. The ")" in the string and the ')' in the character literal
		// are skipped, so the match is the last character.
		Assert.Equal(line.Length - 1, Brackets.FindClosingParen(line, 1));
		// From the '(' at index 3, the text between the parentheses is returned: the quoted ")".
		Assert.Equal("\")\"", Brackets.GetParenthesizedText(line, 3));
	}

	[Fact]
	public void CommentsAreSplitFromCode()
	{
		string line = "\tx = \"//\"; // note";
		string comment;
		Comments.SplitComment(ref line, out comment);
		// The "//" inside quotes is not a comment, and the space before the real comment marker is
		// dropped from the code.
		Assert.Equal("\tx = \"//\";", line);
		Assert.Equal(" note", comment);

		line = "\t/* only a comment */";
		Comments.SplitComment(ref line, out comment);
		// The comment delimiters are removed and the leading tab stays on the line.
		Assert.Equal("\t", line);
		Assert.Equal(" only a comment ", comment);

		line = "c = '\\''; ' converted note";
		Comments.SplitComment(ref line, out comment);
		// A VB ' comment is found after a character literal that holds an escaped quote.
		Assert.Equal("c = '\\'';", line);
		Assert.Equal(" converted note", comment);

		line = "x = 1 '";
		Comments.SplitComment(ref line, out comment);
		Assert.Equal("x = 1", line);
		// A lone ' at the end gives an empty comment and trims the code.
		Assert.Equal("", comment);
	}

	[Fact]
	public void ReservedWordsUsedAsNamesAreEscaped()
	{
		string line = "Dim next As Integer = step + x.Next + \"end\"";
		Keywords.Escape(ref line);
		// next and step stand alone as names and are bracketed. x.Next follows a dot and "end" is
		// inside quotes, so neither is touched.
		Assert.Equal("Dim [next] As Integer = [step] + x.Next + \"end\"", line);

		line = "return new Foo(true)";
		Keywords.Escape(ref line);
		// These words come out of Escape unchanged. KeywordCasing then capitalises them.
		Assert.Equal("return new Foo(true)", line);
		KeywordCasing.Apply(ref line);
		Assert.Equal("Return New Foo(True)", line);
	}
}
