/// <summary>
/// Names round, square, curly and angle brackets, with None last.
/// </summary>
internal enum BracketType
{
	Round, Square, Curly, Angle, None,
}
