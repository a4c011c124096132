using System;
using System.Collections.Generic;

/// <summary>
/// A class, struct, union, enum or delegate type the symbol passes found (the base of ClassData): what the conversion of
/// its header and of the uses of its objects needs to know.
/// </summary>
internal class TypeInfo
{
	private readonly Dictionary<string, string> memberVariables = new Dictionary<string, string>();

	public string Name { get; private set; }

	/// <summary>
	/// The type's key: its namespace and enclosing types joined with '.'.
	/// </summary>
	public string Key { get; private set; }

	public TypeKind Kind { get; private set; }

	public List<string> TemplateParameters { get; private set; }

	public TypeCategory Category { get; private set; }

	public List<BaseTypeInfo> BaseTypes { get; set; }

	public bool IsStruct { get; set; }

	public bool HasCopyConstructor { get; set; }

	public bool HasCallOperator { get; protected set; }

	public bool HasAssignmentOperator { get; protected set; }

	public bool HasNotOperator { get; protected set; }

	public bool HasArrowOperator { get; protected set; }

	public bool HasIndirectionOperator { get; protected set; }

	/// <summary>
	/// The type declares a destructor (converted to Dispose).
	/// </summary>
	public bool HasDestructor { get; set; }

	/// <summary>
	/// A base type already implements IDisposable (it has a destructor).
	/// </summary>
	public bool ImplementsDispose { get; set; }

	/// <summary>
	/// The type derives from std::exception.
	/// </summary>
	public bool IsException { get; set; }

	/// <summary>
	/// Every method of the type is pure virtual and it has no fields: it becomes an Interface.
	/// </summary>
	public bool IsAbstractOnly { get; set; }

	public TypeInfo(string name, string key, TypeKind kind, List<string> templateParameters, TypeCategory category, List<BaseTypeInfo> baseTypes)
	{
		Name = name;
		Key = key;
		Kind = kind;
		TemplateParameters = templateParameters ?? new List<string>();
		Category = category;
		BaseTypes = baseTypes ?? new List<BaseTypeInfo>();
	}

	/// <summary>
	/// Records a field of the type with its declared type (arrayRank dimensions mark an array).
	/// </summary>
	public void AddMemberVariable(string name, string typeText, int arrayRank)
	{
		memberVariables[name] = arrayRank > 0 ? typeText + "[]" : typeText;
	}

	/// <summary>
	/// The declared type of the field, or "".
	/// </summary>
	public string GetMemberVariableType(string name)
	{
		string typeText;
		return memberVariables.TryGetValue(name, out typeText) ? typeText : "";
	}

	public bool HasMemberVariables
	{
		get { return memberVariables.Count > 0; }
	}
}
