using System.Collections.Generic;

/// <summary>
/// Note texts for lines and expressions in general.
/// </summary>
internal static class CommonMessages
{
	/// <summary>
	/// Uses Dictionary.Add, so each kind can be registered only once per dictionary. Calling this
	/// twice on the same dictionary, or registering one of these kinds elsewhere first, throws
	/// ArgumentException.
	/// </summary>
	public static void AddMessages(Dictionary<NoteKind, MessageInfo> messages)
	{
		messages.Add(NoteKind.InvalidSyntax, new MessageInfo("The following line could not be converted:", CommentNoteType.ToDo, true));
		// With App.VBTargetString being "VB", this text reads "The following declaration is not
		// supported in VB:". This entry, the user-defined literals entry and the FreeLibrary entry
		// pass false as the third argument; every other entry passes true.
		messages.Add(NoteKind.UnsupportedDeclaration, new MessageInfo("The following declaration is not supported in " + App.VBTargetString + ":", CommentNoteType.ToDo, false));
		messages.Add(NoteKind.AssignmentsWithinExpressions, new MessageInfo(App.VBTargetString + " does not allow assignments within expressions:", CommentNoteType.ToDo, true));
		messages.Add(NoteKind.ExtractedAssignmentWithinExpression, new MessageInfo("An assignment within expression was extracted from the following statement:", CommentNoteType.Warning, true));
		// The "\\" escape yields a single backslash, so the note shows '\' as VB's integer
		// division operator.
		messages.Add(NoteKind.PossibleIntegerDivision, new MessageInfo("The following division may be an integer division, which uses the '\\' operator in " + App.VBTargetString + ":", CommentNoteType.Warning, true));
		messages.Add(NoteKind.UnderscoreIdentifier, new MessageInfo("An underscore is not a valid identifier in " + App.VBTargetString + ", so the following identifier was renamed:", CommentNoteType.Note, true));
		messages.Add(NoteKind.FormatSpecifierCannotBeTranslated, new MessageInfo("The following line has a C format specifier which cannot be directly translated to " + App.VBTargetString + ":", CommentNoteType.ToDo, true));
		messages.Add(NoteKind.FormatSpecifierZeroPaddingWithMinimumWidth, new MessageInfo("The following line has a C format specifier with zero padding and a minimum width which cannot be directly translated to " + App.VBTargetString + ":", CommentNoteType.ToDo, true));
		// The three cout manipulator notes name App.ProductName rather than the target language,
		// e.g. "The cout 'oct' manipulator is not converted by C++ to VB Converter:".
		messages.Add(NoteKind.CoutBoolAlpha, new MessageInfo("The cout 'boolalpha' manipulator is not converted by " + App.ProductName + ":", CommentNoteType.ToDo, true));
		messages.Add(NoteKind.CoutNoBoolAlpha, new MessageInfo("The cout 'noboolalpha' manipulator is not converted by " + App.ProductName + ":", CommentNoteType.ToDo, true));
		messages.Add(NoteKind.CoutOct, new MessageInfo("The cout 'oct' manipulator is not converted by " + App.ProductName + ":", CommentNoteType.ToDo, true));
		messages.Add(NoteKind.NoEquivalentToCPlus11UserDefinedLiterals, new MessageInfo("There is no equivalent in " + App.VBTargetString + " to C++11 user-defined literals:", CommentNoteType.ToDo, false));
		messages.Add(NoteKind.NoEquivalentToCompareParameterOfStandardSort, new MessageInfo("There is no direct equivalent in " + App.VBTargetString + " to the 'compare' parameter of the standard 'sort' function:", CommentNoteType.ToDo, true));
		messages.Add(NoteKind.NoEquivalentToFreeLibrary, new MessageInfo("There is no equivalent in " + App.VBTargetString + " to 'FreeLibrary':", CommentNoteType.ToDo, false));
		messages.Add(NoteKind.IfConsteval, new MessageInfo("The 'if consteval' syntax has no equivalent in " + App.VBTargetString + ":", CommentNoteType.ToDo, true));
		messages.Add(NoteKind.ConstexprLambda, new MessageInfo("There is no equivalent in " + App.VBTargetString + " to 'constexpr' lambdas:", CommentNoteType.Note, true));
		messages.Add(NoteKind.TemplatedLambda, new MessageInfo("There is no equivalent in " + App.VBTargetString + " to templated lambdas:", CommentNoteType.ToDo, true));
		messages.Add(NoteKind.LambdasCapturingParameterPacksCannotBeConverted, new MessageInfo("Lambda expressions capturing parameter packs cannot be converted to " + App.VBTargetString + ":", CommentNoteType.ToDo, true));
	}
}
