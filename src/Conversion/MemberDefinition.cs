using System;

/// <summary>
/// A name the symbol passes found in the C++ source (a method, field, local or parameter). Each definition rewrites the
/// references to itself in the converted lines: its VB-safe new name, and a qualifier where VB needs one.
/// </summary>
internal abstract class MemberDefinition
{
	public string Name { get; private set; }

	public bool IsShared { get; private set; }

	/// <summary>
	/// The key of the owning type ("ns.Outer.Inner", "Globals"); "" for locals.
	/// </summary>
	public string ScopeKey { get; private set; }

	/// <summary>
	/// The owner as the converted code qualifies shared members with it ("Outer.Inner", "Globals"); "" for locals.
	/// </summary>
	public string ClassName { get; private set; }

	/// <summary>
	/// The owner's own name (the last segment of ClassName).
	/// </summary>
	public string OwnerTypeName { get; private set; }

	/// <summary>
	/// Private members are only seen from their own type (and its nested types).
	/// </summary>
	public bool IsPrivate { get; private set; }

	public bool IsProtected { get; private set; }

	protected MemberDefinition(string name, bool isShared, bool isPrivate, bool isProtected, string className, string scopeKey)
	{
		Name = name;
		IsShared = isShared;
		IsPrivate = isPrivate;
		IsProtected = isProtected;
		ClassName = className;
		ScopeKey = scopeKey;
		OwnerTypeName = Identifiers.GetLastSegment(className, -1);
	}

	public MemberDefinition Clone
	{
		get { return (MemberDefinition)MemberwiseClone(); }
	}
}
