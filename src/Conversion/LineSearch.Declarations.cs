/// <summary>
/// Searches over the lines of the code being converted: local declarations.
/// </summary>
internal static partial class LineSearch
{
	/// <summary>
	/// Whether a statement declares local variables ("int a = 1", "Foo f(2)", "const char* s", "auto x = f()").
	/// A pointer to a data member ("int Foo::*p") and an rvalue reference ("T&amp;&amp; r") are reported.
	/// </summary>
	public static bool IsLocalDeclaration(string line, out bool isDataMemberPointer, out bool isRValueReference)
	{
		isDataMemberPointer = false;
		isRValueReference = false;
		DeclarationParser.Declaration declaration = DeclarationParser.Parse(line);
		if (declaration == null)
		{
			return false;
		}
		DeclarationParser.Declarator first = declaration.Declarators[0];
		string type = declaration.Type;
		// "a * b" and "a & b" read like declarations; only a known type makes them one
		if ((first.PointerLevel > 0 || first.IsReference) && declaration.Specifiers.Count == 0 && first.InitializerKind == '\0' && declaration.Declarators.Count == 1 && !TypeNames.IsBuiltIn(type) && !Preparation.IsKnownType(type) && type.IndexOf("::") == -1 && TypeNames.FindTemplateOpen(type) == -1 && !IsSpacedLikeDeclaration(line))
		{
			return false;
		}
		foreach (DeclarationParser.Declarator declarator in declaration.Declarators)
		{
			isDataMemberPointer |= declarator.IsMemberPointer;
			isRValueReference |= declarator.IsRValueReference;
		}
		return true;
	}

	/// <summary>
	/// "Foo *p" and "Foo&amp; r" bind the mark to the name as declarations do; "a * b" has spaces on both sides.
	/// </summary>
	private static bool IsSpacedLikeDeclaration(string line)
	{
		string code = line.Trim();
		int mark = code.IndexOfAny(new[] { '*', '&' });
		if (mark <= 0 || mark + 1 >= code.Length)
		{
			return false;
		}
		bool spaceBefore = char.IsWhiteSpace(code[mark - 1]);
		bool spaceAfter = char.IsWhiteSpace(code[mark + 1]);
		return spaceBefore != spaceAfter;
	}
}
