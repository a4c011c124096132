/*
 * Access level of an inheritance, private, public or protected, or not applicable.
 */
using System.Runtime.Serialization.Formatters.Binary;

internal enum InheritanceAccess
{
	NotApplicable,
	PrivateInheritance,
	PublicInheritance,
	ProtectedInheritance
}
