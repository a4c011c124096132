/// <summary>
/// Classifies a source line as a header, declaration, alias, namespace or access line, with Other
/// as the default.
/// </summary>
internal enum LineKind
{
	Other, APIDeclaration, FunctionPointer, DeclspecProperty, NamespaceAlias, NamespaceStatement, AbstractMethodHeader, MethodHeader, MethodHeaderDeclaration, ClassHeader, StructureHeader, EnumHeader, FieldDeclaration, AccessRedeclaration, UnionHeader,
}
