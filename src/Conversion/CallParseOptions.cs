/// <summary>
/// What the reference parser accepts as a call of a name.
/// </summary>
internal sealed class CallParseOptions
{
	/// <summary>
	/// Template arguments ("(Of T)" or "&lt;T&gt;") may stand between the name and its argument list.
	/// </summary>
	public bool AllowTemplateArguments { get; private set; }

	/// <summary>
	/// An index list in brackets ("x[i]") counts as an argument list too.
	/// </summary>
	public bool AllowBrackets { get; private set; }

	/// <summary>
	/// The name may follow "New " (a constructor call); otherwise such a name is a type, not a call.
	/// </summary>
	public bool AllowNew { get; private set; }

	/// <summary>
	/// Whitespace may stand between the name and its argument list.
	/// </summary>
	public bool AllowSpace { get; private set; }

	public CallParseOptions(bool allowTemplateArguments, bool allowBrackets, bool allowNew, bool allowSpace)
	{
		AllowTemplateArguments = allowTemplateArguments;
		AllowBrackets = allowBrackets;
		AllowNew = allowNew;
		AllowSpace = allowSpace;
	}
}
