namespace CPlusPlusToVBConverter.NET;

using System;

internal sealed class CodeBlock
{
	public BlockType Type {get; private set;}
	public BlockState State {get; private set;}
	public readonly string Identifier = "";
	public readonly string Indent = "";
	public string EndComment {get; private set;} = "";
	public string WhileCondition {get; private set;} = "";

	public CodeBlock(BlockType type, string indent)
	{
		Type = type;
		State = BlockState.HeaderState;
		Indent = indent;
	}

	public CodeBlock(BlockType type, BlockState state, string indent)
	{
		Type = type;
		State = state;
		Indent = indent;
	}

	public CodeBlock(BlockType type, string identifier, string indent)
	{
		Type = type;
		State = BlockState.HeaderState;
		Identifier = identifier;
		Indent = indent;
	}

	public CodeBlock Clone
	{
		get
		{
			return (CodeBlock) MemberwiseClone();
		}
	}

	public void StartWaitingForClosingBrace()
	{
		State = BlockState.WaitingForClosingBrace;
	}

	public void ConvertElseIfToElse()
	{
		if (Type == BlockType.ElseIfBlock)
			Type = BlockType.ElseBlock;
	}

	public void SetEndComment(string name, string header, string condition)
	{
		if (Type == BlockType.WhileBlock)
		{
			WhileCondition = condition;
		}
		else if (Options.Conversion.ShowDetailsInEndComments)
		{
			if (name.Length > 0)
			{
				EndComment = CodeComments.Marker + " " + name;
			}
			else
			{
				EndComment = CodeComments.Marker + " " + header;
			}
		}
		else
		{
			EndComment = CodeComments.Marker;
		}
	}

	public void MakeFunctionBlock()
	{
		Type = BlockType.FunctionBlock;
	}
}
