/// <summary>
/// Two small holders set only by their constructors. CPlusBeforeReplacement keeps the text before
/// an inline object, its index and a hex string. VBReplacementToRestore keeps a key, a replacement
/// text and the index where it starts in a line.
/// </summary>
internal class CPlusBeforeReplacement
{
	public string BeforeInlineObject { get; private set; }
	public int BeforeInlineObjectIndex { get; private set; }
	public string HexString { get; private set; }
	public CPlusBeforeReplacement(string beforeInlineObject, int beforeInlineObjectIndex, string hexString)
	{
		this.BeforeInlineObject = beforeInlineObject;
		this.BeforeInlineObjectIndex = beforeInlineObjectIndex;
		this.HexString = hexString;
	}
}

internal class VBReplacementToRestore
{
	public string InlineObjectKey { get; private set; }
	public string ReplacementText { get; private set; }
	public int StartingIndexInLine { get; private set; }
	public VBReplacementToRestore(string inlineObjectKey, string replacementText, int startingIndexInLine)
	{
		this.InlineObjectKey = inlineObjectKey;
		this.ReplacementText = replacementText;
		this.StartingIndexInLine = startingIndexInLine;
	}
}
