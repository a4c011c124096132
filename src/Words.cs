/// <summary>
/// Words for messages.
/// </summary>
internal static class Words
{
	private static readonly string[] Ordinals = { "First", "Second", "Third", "Fourth", "Fifth", "Sixth", "Seventh", "Eighth", "Ninth", "Tenth" };

	/// <summary>
	/// The ordinal word of the number: 1 gives "First", 2 "Second" (up to "Tenth").
	/// </summary>
	public static string Ordinal(int number)
	{
		return Ordinals[number - 1];
	}
}
