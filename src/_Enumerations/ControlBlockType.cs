/// <summary>
/// Names control-flow block kinds, with NoBlock as the default and OtherBlock last.
/// </summary>
internal enum ControlBlockType
{
	NoBlock, IfBlock, ElseIfBlock, ForBlock, WhileBlock, DoWhileBlock, SwitchBlock, OtherBlock,
}
