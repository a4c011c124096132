/*
 * Where a member search looks: types and statics, base classes, or members.
 */
using System.Windows.Forms;

internal enum MemberSearchScope
{
	TypesAndStaticMembers,
	BaseClasses,
	Members,
	BaseClassMembers
}
