/// <summary>
/// Marks a comment as a note, a warning or a to-do item.
/// </summary>
internal enum CommentKind
{
	Note, Warning, ToDo,
}
