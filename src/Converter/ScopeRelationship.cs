/// <summary>
/// Places a second scope relative to a first: same, outside, or nested.
/// </summary>
internal enum ScopeRelationship
{
    SameScope,
    SecondIsOutsideOfFirst,
    SecondIsNestedWithinFirst
}
