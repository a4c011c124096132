/// <summary>
/// Orders operator-precedence levels from unary down to logical, ending with None.
/// </summary>
internal enum OperatorPrecedence
{
	UnaryOps, MultiplicativeOrHigher, VBIntegerDivisionOrHigher, VBModulusOrHigher, AdditiveOrHigher, BitShiftsOrHigher, RelationalOrHigher, EqualityOrHigher, BitwiseOrHigher, LogicalOrHigher, None,
}
