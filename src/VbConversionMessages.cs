/*
 * Fills a dictionary that maps each NoteKind to its message text, note type and flag. It first
 * adds the shared common, preprocessor, type and C++ issue sets, then the VB-specific entries
 * below. Dictionary.Add throws ArgumentException on a key already present. A NoteKind added by
 * both a shared set and this method would therefore fail. Passing a dictionary that already holds
 * these entries would fail the same way.
 */
namespace CPlusPlusToVBConverter.NET;

using System;
using System.Collections.Generic;
using System.Linq;

internal static class VbConversionMessages
{
	public static void AddMessages(Dictionary<NoteKind, MessageInfo> messages)
	{
		CommonMessages.AddMessages(messages);
		PreprocessorMessages.AddMessages(messages);
		TypeMessages.AddMessages(messages);
		CPlusConversionIssues.AddIssues(messages);

		messages.Add(NoteKind.LambdaDefaultParameterValue, new MessageInfo("VB does not allow lambda parameter default values:", CommentNoteType.ToDo, true));
		messages.Add(NoteKind.DecompositionDeclaration, new MessageInfo("Decomposition declarations are not available in VB:", CommentNoteType.ToDo, false));
		messages.Add(NoteKind.ComparisonInvolvingNullableTypeInstances, new MessageInfo("Comparisons involving nullable type instances will need to be rewritten since comparison rules are different between C++ optional and System.Nullable:", CommentNoteType.ToDo, false));
		messages.Add(NoteKind.NoEquivalentToVolatileVariables, new MessageInfo("There is no VB equivalent to 'volatile':", CommentNoteType.ToDo, true));
		messages.Add(NoteKind.MethodThrowClause, new MessageInfo("Throw clauses are not available in VB:", CommentNoteType.Warning, true));
		messages.Add(NoteKind.PragmaDirective, new MessageInfo("There is no equivalent to most C++ 'pragma' directives in VB:", CommentNoteType.ToDo, false));
		messages.Add(NoteKind.UsingDirective, new MessageInfo("Instead of '#using', in VB add a project reference:", CommentNoteType.ToDo, false));
		messages.Add(NoteKind.NoPreprocessorError, new MessageInfo("There is no equivalent to #error in VB:", CommentNoteType.ToDo, false));
		messages.Add(NoteKind.NoPreprocessorWarning, new MessageInfo("There is no equivalent to #warning in VB:", CommentNoteType.ToDo, false));
		messages.Add(NoteKind.FallThroughFromNonEmptyCase, new MessageInfo("VB does not allow fall-through from a non-empty 'case':", CommentNoteType.ToDo, false));
		messages.Add(NoteKind.NoEquivalentToSizeOf, new MessageInfo("There is no VB equivalent to 'sizeof':", CommentNoteType.ToDo, false));
		messages.Add(NoteKind.OperatorCannotBeOverloaded, new MessageInfo("The ... operator cannot be overloaded in VB:", CommentNoteType.ToDo, false));
	}
}
