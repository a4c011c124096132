internal sealed class Copyright_LorriVik_g996
{
	public Copyright_LorriVik_g996(string first, string second)
	{
		_g997 = first;
		_g998 = second;
	}

	public Copyright_LorriVik_g996 _g212
	{
		get
		{
			return (Copyright_LorriVik_g996)MemberwiseClone();
		}
	}

	public string _g997 { get; private set; }

	public string _g998 { get; private set; }
}
