/// <summary>
/// A base type in a class header: "ns::Base&lt;int&gt;" has Name "Base", OriginalQualifier "ns::", ConvertedQualifier "ns."
/// and TemplateArguments "&lt;int&gt;".
/// </summary>
internal sealed class BaseTypeInfo
{
	public string Name = "";
	public string OriginalQualifier = "";
	public string ConvertedQualifier = "";
	public string TemplateArguments = "";
}
