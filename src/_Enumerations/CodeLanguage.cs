/// <summary>
/// Names five source languages: VB, C++, Java, C# and Python.
/// </summary>
internal enum CodeLanguage
{
	VBCode, CPlusCode, JavaCode, CSharpCode, PythonCode,
}
