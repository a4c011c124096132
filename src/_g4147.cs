using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Windows.Forms;

internal enum NameConflictType
{
    None,
	SameNameAsType,
	FieldSameNameAsOtherClassMember,
	SameNameAsEnclosingMethod,
	SameNameOtherLocal,
	LocalSameNameAsClassMember,
	MemberNamedSameAsNestedType,
    SameNameLocalAsMethodGenericTypeParameter,
    SameNameFieldAsClassGenericTypeParameter
}
