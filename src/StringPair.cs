/// <summary>
/// Holds two strings that only the constructor sets; Clone returns a shallow memberwise copy.
/// </summary>
internal sealed class StringPair
{
	public StringPair(string first, string second)
	{
		First = first;
		Second = second;
	}

	public StringPair Clone
	{
		get
		{
			return (StringPair)MemberwiseClone();
		}
	}

	public string First { get; private set; }

	public string Second { get; private set; }
}
