/// <summary>
/// Tracks one block during conversion: its kind, an optional label (set only by the third
/// constructor), its header text and a state that starts at HeaderState unless the second
/// constructor passes one. Methods change the kind, mark the block as waiting for its closing
/// brace, and build the end comment, except for while blocks, which store the loop condition
/// instead.
/// </summary>
internal class CodeBlock {
  public CodeBlockType BlockType { get; private set; }
  public readonly string Label = "";
  public CodeBlockState State { get; private set; }
  public readonly string Header = "";
  public string EndComment { get; private set; } = "";
  public string LoopCondition { get; private set; } = "";
  public CodeBlock(CodeBlockType blockType, string header) {
    BlockType = blockType;
    State = CodeBlockState.HeaderState;
    Header = header;
  }
  public CodeBlock(CodeBlockType blockType, CodeBlockState state, string header) {
    BlockType = blockType;
    State = state;
    Header = header;
  }
  public CodeBlock(CodeBlockType blockType, string label, string header) {
    BlockType = blockType;
    State = CodeBlockState.HeaderState;
    Label = label;
    Header = header;
  }
  /// <summary>
  /// MemberwiseClone makes a shallow copy, but every field is an enum or a string, so later changes
  /// through the copy's methods leave the original as it was.
  /// </summary>
  public CodeBlock Clone {
    get {
      return (CodeBlock)MemberwiseClone();
    }
  }
  public void SetWaitingForClosingBrace() {
    State = CodeBlockState.WaitingForClosingBrace;
  }
  public void ConvertElseIfToElse() {
    if (BlockType == CodeBlockType.ElseIfBlock)
      BlockType = CodeBlockType.ElseBlock;
  }
  public void SetEndComment(string primaryText, string fallbackText, string loopCondition) {
    if (BlockType == CodeBlockType.WhileBlock) {
      LoopCondition = loopCondition;
      return;
    }
    // Non-empty primary text wins over the fallback. For example, primary "x > 0" gives the
    // marker, a space, then "x > 0". With the option off, only the marker is kept.
    if (Options.VbFormatting.IncludeConditionInBlockEndComments)
      if (primaryText.Length > 0)
        EndComment = CommentMarkers.BlockEnd + " " + primaryText;
      else
        EndComment = CommentMarkers.BlockEnd + " " + fallbackText;
    else
      EndComment = CommentMarkers.BlockEnd;
  }
  public void SetFunctionBlock() {
    BlockType = CodeBlockType.FunctionBlock;
  }
}
