internal enum HeaderParseState
{
	HeaderState,
	WaitingForClosingBrace
}
