/// <summary>
/// Tells whether the next expected brace is an opening or a closing one.
/// </summary>
internal enum BraceState
{
	WaitingForOpeningBrace,
	WaitingForClosingBrace
}
