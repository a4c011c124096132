/// <summary>
/// The qualifiers VB needs in front of member uses that C++ writes otherwise: the class name for a shared member used
/// through an object, "MyBase." for an inherited member that a member of the derived type would hide in VB (case-insensitive
/// names), and "Globals." for a global function or variable used inside a type when the globals module holds them.
/// </summary>
internal static class Qualifiers
{
	/// <summary>
	/// Replaces the object in front of a shared member (at position, owned by scopeKey) by the class name; end and position
	/// follow the change.
	/// </summary>
	public static void FixSharedMemberQualifier(ref string line, ref string qualifier, string name, string scopeKey, ref int end, ref int position)
	{
		string qualifierName = qualifier.TrimEnd('.');
		if (qualifierName.Length == 0 || MemberRegistry.Instance.ResolveTypeReference(qualifierName).Length > 0)
		{
			return;
		}
		int start;
		CodeText.ReadQualifier(line, position, out start);
		string typeReference = MemberRegistry.Instance.GetTypeReference(scopeKey) + ".";
		int change = typeReference.Length - (position - start);
		line = line.Substring(0, start) + typeReference + line.Substring(position);
		position += change;
		end += change;
		qualifier = typeReference;
	}

	/// <summary>
	/// Qualifies an unqualified use (at position) of a member of ownerName (the scope whose members are being converted):
	/// with "MyBase." (the base class name in a shared method) when it is inherited and the current type has a member
	/// whose name differs only in case, or with "Globals." when it is a shared member of the globals module used inside a type.
	/// </summary>
	public static bool QualifyClassLevelReference(ref string line, string name, string qualifier, ref int position, bool isShared, bool isStaticContext, string ownerName, out string newQualifier)
	{
		newQualifier = "";
		MemberRegistry registry = MemberRegistry.Instance;
		string currentKey = TypeScope.Current.QualifiedTypeName;
		string ownerKey = registry.ResolveScopeKey(ownerName);
		if (qualifier.Length > 0 || currentKey.Length == 0 || ownerKey.Length == 0 || ownerKey == currentKey)
		{
			return false;
		}
		if (registry.IsSameOrDerivedType(currentKey, ownerKey))
		{
			if (!registry.HidesByCase(currentKey, ownerKey, name))
			{
				return false;
			}
			newQualifier = isShared && isStaticContext ? registry.GetTypeReference(ownerKey) : "MyBase";
		}
		else if (isShared && registry.IsGlobalsKey(ownerKey) && registry.UsesGlobalsModule)
		{
			newQualifier = "Globals";
		}
		else
		{
			return false;
		}
		line = line.Insert(position, newQualifier + ".");
		position += newQualifier.Length + 1;
		newQualifier += ".";
		return true;
	}
}
