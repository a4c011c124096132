/*
 * Naming styles: lower and upper camel case, snake case, all caps, or None.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Windows.Forms;

public enum NamingCase
{
	LowerCamelCase,
	UpperCamelCase,
	SnakeCase,
	AllCaps,
	None
}
