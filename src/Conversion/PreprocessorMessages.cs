/*
 * Registers one note text in the shared message table under its note kind; Dictionary.Add throws
 * if that kind is already present.
 */
using System.Collections.Generic;

/// <summary>
/// Note texts for preprocessor directives.
/// </summary>
internal static class PreprocessorMessages
{
	public static void AddMessages(Dictionary<NoteKind, MessageInfo> messages)
	{
		messages.Add(NoteKind.DefineConstantsPreprocessorFlags, new MessageInfo("The following #define constant is also used as a preprocessor flag, so it is converted to both a constant and a conditional compilation constant:", CommentNoteType.Note, true));
	}
}
