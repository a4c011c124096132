/// <summary>
/// Anything that exposes a line number and a file name.
/// </summary>
internal interface ISourceLine
{
	int LineNumber {get;}
	string FileName {get;}
}
