/// <summary>
/// Kinds of conditional or looping block, with NoBlock and OtherBlock for the rest.
/// </summary>
internal enum ConditionKind
{
	NoBlock,
	IfBlock,
	ElseIfBlock,
	ForBlock,
	WhileBlock,
	DoWhileBlock,
	SwitchBlock,
	OtherBlock
}
