internal static partial class PascalConversionTables
{
    /// <summary>
    /// Readonly fixes only the reference, which can be assigned just in a field initializer or a
    /// static constructor of this partial class; the entries themselves can still be added, changed
    /// or removed afterwards.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<string, ConversionEntry> TypeMappings;

    private static readonly System.Collections.Generic.Dictionary<string, ConversionEntry> FunctionMappings;

    private static readonly System.Collections.Generic.Dictionary<string, ConversionEntry> ProcedureMappings;

    private static readonly System.Collections.Generic.Dictionary<string, ConversionEntry> ConstantMappings;

    private static readonly System.Collections.Generic.Dictionary<string, ConversionEntry> VariableMappings;

    private static readonly System.Collections.Generic.Dictionary<string, ConversionEntry> UnitMappings;

    private static readonly System.Collections.Generic.Dictionary<string, ConversionEntry> ClassMappings;

    private static readonly System.Collections.Generic.Dictionary<string, ConversionEntry> PropertyMappings;

    private static readonly System.Collections.Generic.Dictionary<string, ConversionEntry> MethodMappings;

    /// <summary>
    /// A List keeps its strings in insertion order and allows duplicates, unlike the HashSet fields
    /// below; Contains on it scans the elements one by one.
    /// </summary>
    private static readonly System.Collections.Generic.List<string> StringTokens;

    private static readonly System.Collections.Generic.List<PascalConversionTables.PatternItem> Patterns;

    private static readonly System.Collections.Generic.List<string> CallTokens;

    private static readonly System.Collections.Generic.List<string> MemberKeywords;

    private static readonly System.Collections.Generic.List<string> TypeNames;

    private static readonly System.Collections.Generic.List<string> OperatorTokens;

    private static readonly System.Collections.Generic.List<string> DeclarationTokens;

    /// <summary>
    /// A HashSet holds each string once and answers Contains with a hash lookup; the comparer it is
    /// built with decides equality, including whether case matters.
    /// </summary>
    private static readonly System.Collections.Generic.HashSet<string> ContextKeywords;

    private static readonly System.Collections.Generic.HashSet<string> ReservedWords;

    private static readonly System.Collections.Generic.Dictionary<string, ConversionEntry> GeneralMappings;

    /// <summary>
    /// These four dictionaries hold MappingEntry values rather than ConversionEntry, so they cannot
    /// be passed where a ConversionEntry table is expected.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<string, MappingEntry> Replacements;

    private static readonly System.Collections.Generic.Dictionary<string, MappingEntry> Renames;

    private static readonly System.Collections.Generic.Dictionary<string, MappingEntry> MemberReplacements;

    private static readonly System.Collections.Generic.Dictionary<string, MappingEntry> TypeReplacements;

    private static readonly System.Collections.Generic.Dictionary<string, ConversionEntry> ExtraMappings;

    /// <summary>
    /// The array's elements stay writable even though the field is readonly.
    /// </summary>
    private static readonly char[] DelimiterChars;
}
