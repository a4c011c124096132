/// <summary>
/// Fills a caller-supplied dictionary with the messages the converter reports, keyed by
/// SummaryItem. The general, block-conversion, declaration and preprocessor helpers add their
/// entries first. Then entries are added for C++ constructs that VB cannot express, each pairing a
/// message ending in a colon with a category.
/// </summary>
internal static class ExecutionSummary {
  public static void AddEntries(System.Collections.Generic.Dictionary<SummaryItem, SummaryEntry> entries) {
    // Dictionary.Add throws ArgumentException on a repeated key, so each SummaryItem may be added
    // only once across these helpers and the lines below, and calling AddEntries twice on the same
    // dictionary throws.
    GeneralSummary.AddGeneralEntries(entries);
    BlockConversionSummary.AddSummaryEntries(entries);
    DeclarationSummary.AddSummaryEntries(entries);
    PreprocessorSummary.AddSummaryEntries(entries);
    entries.Add(SummaryItem.DecompositionDeclaration, new SummaryEntry("Decomposition declarations are not available in VB:", SummaryCategory.ToDo));
    entries.Add(SummaryItem.ComparisonInvolvingNullableTypeInstances, new SummaryEntry("Comparisons involving nullable type instances will need to be rewritten since comparison rules are different between C++ optional and System.Nullable:", SummaryCategory.ToDo));
    entries.Add(SummaryItem.NoEquivalentToVolatileVariables, new SummaryEntry("There is no VB equivalent to 'volatile':", SummaryCategory.ToDo, true));
    entries.Add(SummaryItem.MethodThrowClause, new SummaryEntry("Throw clauses are not available in VB:", SummaryCategory.Warning, true));
    entries.Add(SummaryItem.PragmaDirective, new SummaryEntry("There is no equivalent to most C++ 'pragma' directives in VB:", SummaryCategory.ToDo));
    entries.Add(SummaryItem.UsingDirective, new SummaryEntry("Instead of '#using', in VB add a project reference:", SummaryCategory.ToDo));
    entries.Add(SummaryItem.NoPreprocessorError, new SummaryEntry("There is no equivalent to #error in VB:", SummaryCategory.ToDo));
    entries.Add(SummaryItem.NoPreprocessorWarning, new SummaryEntry("There is no equivalent to #warning in VB:", SummaryCategory.ToDo));
    entries.Add(SummaryItem.FallThroughFromNonEmptyCase, new SummaryEntry("VB does not allow fall-through from a non-empty 'case':", SummaryCategory.ToDo));
    entries.Add(SummaryItem.NoEquivalentToSizeOf, new SummaryEntry("There is no VB equivalent to 'sizeof':", SummaryCategory.ToDo));
    // The message text here is used as written, with its literal ellipsis.
    entries.Add(SummaryItem.OperatorCannotBeOverloaded, new SummaryEntry("The ... operator cannot be overloaded in VB:", SummaryCategory.ToDo));
  }
}
