/// <summary>
/// Groups members as fields, methods or properties, with None as the default.
/// </summary>
internal enum MemberCategory
{
	None, Fields, Methods, Properties,
}
