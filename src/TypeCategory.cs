/*
 * Type categories: fundamental, enum, template parameter, user-defined class, function pointer, or
 * None.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Windows.Forms;

internal enum TypeCategory
{
	None,
	FundamentalType,
	EnumType,
	TemplateTypeParameter,
	ClassicUserDefinedType,
    FunctionPointerType
}
