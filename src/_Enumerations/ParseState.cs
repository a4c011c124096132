/// <summary>
/// Two parse states: reading a header, or waiting for a closing brace.
/// </summary>
internal enum ParseState
{
	HeaderState, WaitingForClosingBrace,
}
