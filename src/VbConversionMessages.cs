namespace CPlusPlusToVBConverter.NET;

using System;
using System.Collections.Generic;
using System.Linq;

internal static class VbConversionMessages
{
	public static void AddMessages(Dictionary<MessageKind, MessageInfo> messages)
	{
		CommonMessages.AddMessages(messages);
		PreprocessorMessages.AddMessages(messages);
		TypeMessages.AddMessages(messages);
		StatementMessages.AddMessages(messages);

		messages.Add(MessageKind.LambdaDefaultParameterValue, new MessageInfo("VB does not allow lambda parameter default values:", MessageSeverity.Task, true));
		messages.Add(MessageKind.DecompositionDeclaration, new MessageInfo("Decomposition declarations are not available in VB:", MessageSeverity.Task, false));
		messages.Add(MessageKind.ComparisonInvolvingNullableTypeInstances, new MessageInfo("Comparisons involving nullable type instances will need to be rewritten since comparison rules are different between C++ optional and System.Nullable:", MessageSeverity.Task, false));
		messages.Add(MessageKind.NoEquivalentToVolatileVariables, new MessageInfo("There is no VB equivalent to 'volatile':", MessageSeverity.Task, true));
		messages.Add(MessageKind.MethodThrowClause, new MessageInfo("Throw clauses are not available in VB:", MessageSeverity.Warning, true));
		messages.Add(MessageKind.PragmaDirective, new MessageInfo("There is no equivalent to most C++ 'pragma' directives in VB:", MessageSeverity.Task, false));
		messages.Add(MessageKind.UsingDirective, new MessageInfo("Instead of '#using', in VB add a project reference:", MessageSeverity.Task, false));
		messages.Add(MessageKind.NoPreprocessorError, new MessageInfo("There is no equivalent to #error in VB:", MessageSeverity.Task, false));
		messages.Add(MessageKind.NoPreprocessorWarning, new MessageInfo("There is no equivalent to #warning in VB:", MessageSeverity.Task, false));
		messages.Add(MessageKind.FallThroughFromNonEmptyCase, new MessageInfo("VB does not allow fall-through from a non-empty 'case':", MessageSeverity.Task, false));
		messages.Add(MessageKind.NoEquivalentToSizeOf, new MessageInfo("There is no VB equivalent to 'sizeof':", MessageSeverity.Task, false));
		messages.Add(MessageKind.OperatorCannotBeOverloaded, new MessageInfo("The ... operator cannot be overloaded in VB:", MessageSeverity.Task, false));
	}
}
