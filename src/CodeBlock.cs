/*
 * Holds the state of one code block while C++ text is converted: its kind, whether its opening
 * brace has been seen, its indentation and the text to emit when it closes. A block starts waiting
 * for its opening brace, and MarkOpened moves it to waiting for the closing brace.
 */
namespace CPlusPlusToVBConverter.NET;

using System;

internal sealed class Block
{
	public BlockKind Kind {get; private set;}
	public BraceState State {get; private set;}
	public readonly string Name = "";
	public readonly string Indent = "";
	public string EndComment {get; private set;} = "";
	public string ClosingStatement {get; private set;} = "";
	public string EndStatement {get; private set;} = "";

	public Block(BlockKind type, string indent)
	{
		Kind = type;
		State = BraceState.WaitingForOpeningBrace;
		Indent = indent;
	}

	public Block(BlockKind type, BraceState state, string indent)
	{
		Kind = type;
		State = state;
		Indent = indent;
	}

	public Block(BlockKind type, string identifier, string indent)
	{
		Kind = type;
		State = BraceState.WaitingForOpeningBrace;
		Name = identifier;
		Indent = indent;
	}

	/// <summary>
	/// MemberwiseClone gives a copy whose later state changes leave this instance as it was.
	/// </summary>
	public Block Clone
	{
		get
		{
			return (Block) MemberwiseClone();
		}
	}

	public void MarkOpened()
	{
		State = BraceState.WaitingForClosingBrace;
	}

	/// <summary>
	/// Only an else-if block changes; any other kind is left unchanged.
	/// </summary>
	public void ConvertElseIfToElse()
	{
		if (Kind == BlockKind.ElseIfBlock)
			Kind = BlockKind.ElseBlock;
	}

	/// <summary>
	/// A for block with header "i" and Next tags on gets EndStatement "Next i". A while block keeps
	/// the condition as ClosingStatement and gets no EndComment. Any other kind gets the marker,
	/// followed by the name or else the header when details are shown.
	/// </summary>
	public void SetLoopParts(string name, string header, string condition)
	{
		if (Kind == BlockKind.ForBlock && Options.VBOptions.IncludeNextTags && header.Length > 0)
		{
			EndStatement = "Next " + header;
		}
		if (Kind == BlockKind.WhileBlock)
		{
			ClosingStatement = condition;
		}
		else if (Options.VBOptions.ShowDetailsInEndComments)
		{
			if (name.Length > 0)
			{
				EndComment = Comments.VbMarker + " " + name;
			}
			else
			{
				EndComment = Comments.VbMarker + " " + header;
			}
		}
		else
		{
			EndComment = Comments.VbMarker;
		}
	}

	public void ChangeToFunction()
	{
		Kind = BlockKind.FunctionBlock;
	}
}
