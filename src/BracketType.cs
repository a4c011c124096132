using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Windows.Forms;

// Represents the type of bracket in use
internal enum BracketType
{
	Round,
	Square,
	Curly,
	Angle,
	/// <summary>
	/// None is last, so default(BracketType) is Round, not None.
	/// </summary>
	None
}
