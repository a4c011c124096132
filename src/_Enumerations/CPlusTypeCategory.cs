/// <summary>
/// Sorts C++ types into fundamental, enum, template-parameter, user-defined or function-pointer
/// categories.
/// </summary>
internal enum CPlusTypeCategory
{
	None, FundamentalType, EnumType, TemplateTypeParameter, ClassicUserDefinedType, FunctionPointerType,
}
