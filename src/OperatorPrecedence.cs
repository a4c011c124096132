/*
 * Operator precedence categories, declared from unary operators through logical operators, with
 * separate VB integer division and modulus levels and None last.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Windows.Forms;

// enum defining categories of operator precedence
internal enum OperatorPrecedence
{
	UnaryOps,
	MultiplicativeOrHigher,
	VBIntegerDivisionOrHigher,
	VBModulusOrHigher,
	AdditiveOrHigher,
	BitShiftsOrHigher,
	RelationalOrHigher,
	EqualityOrHigher,
	BitwiseOrHigher,
	LogicalOrHigher,
	None
}
