/*
 * Reasons an identifier gets renamed: clashing with a type, member, enclosing method, local,
 * generic type parameter, or sharing a method signature.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Windows.Forms;

internal enum RenameReason
{
    None,
	SameNameAsType,
	FieldSameNameAsOtherClassMember,
	SameNameAsEnclosingMethod,
	SameNameOtherLocal,
	LocalSameNameAsClassMember,
	MemberNamedSameAsNestedType,
    SameNameLocalAsMethodGenericTypeParameter,
    SameNameFieldAsClassGenericTypeParameter,
	SameSignatureMethods
}
