/*
 * Registers the type-related note texts in a shared table keyed by note kind, each with a note
 * type and a flag. Six of the texts are built with App.VBTargetString so that they name the target
 * language. Dictionary.Add throws on a kind that is already present, so this method fails if an
 * earlier registration added any of these kinds.
 */
using System.Collections.Generic;

/// <summary>
/// Note texts for namespaces, types, delegates and their members.
/// </summary>
internal static class TypeMessages
{
	public static void AddMessages(Dictionary<NoteKind, MessageInfo> messages)
	{
		// This entry and the DllImport entry are the only ones here whose last argument is false.
		messages.Add(NoteKind.AnonymousNamespace, new MessageInfo("There is no equivalent in " + App.VBTargetString + " to anonymous namespaces:", CommentNoteType.Note, false));
		messages.Add(NoteKind.UsingEnum, new MessageInfo("There is no equivalent in " + App.VBTargetString + " to 'using enum':", CommentNoteType.ToDo, true));
		messages.Add(NoteKind.ConstDelegates, new MessageInfo("'const' delegates are not available in " + App.VBTargetString + ":", CommentNoteType.Note, true));
		messages.Add(NoteKind.FunctionPointerContainedUnconvertedModifier, new MessageInfo("The original function pointer declaration contained an unconverted modifier:", CommentNoteType.Warning, true));
		messages.Add(NoteKind.EnterTheDllNameInTheAttribute, new MessageInfo("Enter the name of the DLL in the following 'DllImport' attribute:", CommentNoteType.ToDo, false));
		messages.Add(NoteKind.ConstexprVirtual, new MessageInfo("There is no equivalent in " + App.VBTargetString + " to 'constexpr virtual' methods:", CommentNoteType.Note, true));
		messages.Add(NoteKind.NamedRequiredParametersDoNotExistInOverloadingConstructors, new MessageInfo("Calls naming the following required parameters will not find them in the overloading constructors:", CommentNoteType.Warning, true));
		messages.Add(NoteKind.ContractAttributesNotConverted, new MessageInfo("C++ contract attributes are not converted to " + App.VBTargetString + ":", CommentNoteType.ToDo, true));
		// Each text is built when AddMessages runs, so it uses App.VBTargetString's value at that
		// moment.
		messages.Add(NoteKind.ContractAttributesConverted, new MessageInfo("The original C++ contract attributes were converted to " + App.VBTargetString + " code:", CommentNoteType.Note, true));
	}
}
