/// <summary>
/// A conversion note's text, its severity and whether the original line is shown under it.
/// </summary>
internal sealed class MessageInfo
{
	public readonly string Text;
	public readonly CommentNoteType Severity;
	public readonly bool ShowOriginalLine;

	public MessageInfo(string text, CommentNoteType severity, bool showOriginalLine)
	{
		Text = text;
		Severity = severity;
		ShowOriginalLine = showOriginalLine;
	}
}
