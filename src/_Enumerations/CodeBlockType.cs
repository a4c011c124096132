/*
 * Lists kinds of code block: namespace, type, member, accessor, lambda, control-flow and try/catch
 * blocks, with UnknownBlock as the default.
 */
namespace CPlusToVBConverter;
internal enum CodeBlockType
{
	UnknownBlock, ConvertedLockBlock, ExternBlock, ExceptBlock, SubLambdaBlock, FunctionLambdaBlock, NamespaceBlock, ClassBlock, StructureBlock, EnumBlock, InterfaceBlock, SubBlock, FunctionBlock, PropertyBlock, OperatorBlock, GetBlock, SetBlock, IfBlock, ElseIfBlock, ElseBlock, SwitchBlock, DoWhileBlock, WhileBlock, ForBlock, TryBlock, CatchBlock,
}
