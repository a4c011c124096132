/// <summary>
/// A field or global variable found by the symbol passes, or a local or parameter declared in a method (the base of VariableData).
/// </summary>
internal abstract class VariableDefinition : MemberDefinition
{
	/// <summary>
	/// Set for fields: a renamed or hidden use of the name is qualified with "Me." or the class name.
	/// </summary>
	public bool IsMember { get; private set; }

	public bool IsConst { get; private set; }

	/// <summary>
	/// The block level of a local inside its method (parameters and the method's own locals are level 0).
	/// </summary>
	public int Level { get; private set; }

	/// <summary>
	/// Puts a local into a block opened after it was declared (the block of the for or catch that declares it).
	/// </summary>
	public void MoveToLevel(int level)
	{
		Level = level;
	}

	/// <summary>
	/// The base keeps the name, sharing, access, class and scope key. This level adds only the
	/// member flag, const and block level.
	/// </summary>
	protected VariableDefinition(string name, bool isMember, bool isConst, bool isShared, bool isPrivate, bool isProtected, string className, string scopeKey, int level)
		: base(name, isShared, isPrivate, isProtected, className, scopeKey)
	{
		IsMember = isMember;
		IsConst = isConst;
		Level = level;
	}
}
