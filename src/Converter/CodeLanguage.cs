/// <summary>
/// Code languages: VB, C++, Java, C#, Python and FooCode.
/// </summary>
public enum CodeLanguage
{
	VBCode,
	CPlusCode,
	JavaCode,
	CSharpCode,
	PythonCode,
	FooCode
}
