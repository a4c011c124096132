/// <summary>
/// The declared type of a field, local or parameter, or the return type of a method (held by a definition), and the
/// fixes a use of a value of that type needs in VB: a functor call goes through Invoke, and a smart pointer's
/// operator-> becomes a call of its Dereference function.
/// </summary>
internal sealed class DefinitionType
{
	public string TypeName { get; private set; }

	public string TemplateArguments { get; private set; }

	public string ArraySuffix { get; private set; }

	public bool IsPointer { get; private set; }

	public bool IsReference { get; private set; }

	public TypeCategory Category { get; private set; }

	public bool IsConst { get; private set; }

	public TemplateContext Context { get; private set; }

	/// <summary>
	/// The type's template arguments are those of the object the member is used through (a member typed with the
	/// class's own template parameters).
	/// </summary>
	public bool ResolveGenericArguments { get; private set; }

	public DefinitionType(string typeName, string templateArguments, string arraySuffix, bool isPointer, bool isReference, TypeCategory category, bool isConst, TemplateContext context, bool resolveGenericArguments)
	{
		TypeName = typeName;
		TemplateArguments = templateArguments;
		ArraySuffix = arraySuffix;
		IsPointer = isPointer;
		IsReference = isReference;
		Category = category;
		IsConst = isConst;
		Context = context ?? new TemplateContext();
		ResolveGenericArguments = resolveGenericArguments;
	}

	/// <summary>
	/// The template parameters the type may stand for (those of the method it was declared in).
	/// </summary>
	public System.Collections.Generic.List<string> TemplateParameters
	{
		get { return Context.TemplateParameters; }
	}

	private TypeInfo ClassInfo
	{
		get { return IsPointer ? null : MemberRegistry.Instance.FindTypeForName(TypeName); }
	}

	/// <summary>
	/// The type is a class with a unary operator* (converted to an Indirection function).
	/// </summary>
	public bool HasIndirectionOperator
	{
		get { return ClassInfo != null && ClassInfo.HasIndirectionOperator; }
	}

	/// <summary>
	/// The type is a class with an operator-> (converted to a Dereference function).
	/// </summary>
	public bool HasArrowOperator
	{
		get { return ClassInfo != null && ClassInfo.HasArrowOperator; }
	}

	/// <summary>
	/// A value of the type may be followed by an argument list: an array, or a class with an operator().
	/// </summary>
	public bool AllowsCallForm
	{
		get { return ArraySuffix.Length > 0 || ClassInfo != null && ClassInfo.HasCallOperator; }
	}

	/// <summary>
	/// Fixes the use of a value of the type between start and end (the name with its qualifier, and its argument list when isCall):
	/// a call of a functor becomes a call of Invoke, and a member reached through a smart pointer's operator-> is reached through
	/// Dereference(). With smartPointerOnly only the latter. start and end follow the changes.
	/// </summary>
	public static void ApplyFixes(DefinitionType type, ref string line, bool isDeclaration, ref int start, ref int end, bool isCall, bool smartPointerOnly)
	{
		TypeInfo classInfo = type == null ? null : type.ClassInfo;
		if (classInfo == null || end > line.Length || isDeclaration && DeclarationText.DeclaredNameIndex(line) == start)
		{
			return;
		}
		if (isCall && !smartPointerOnly && classInfo.HasCallOperator && end > start && line[end - 1] == ')')
		{
			int open = Brackets.FindOpeningBracket(line, end - 1);
			if (open > start)
			{
				string invoke = "." + LineConverter.CallOperatorName;
				line = line.Insert(open, invoke);
				end += invoke.Length;
			}
		}
		if (classInfo.HasArrowOperator && end < line.Length && line[end] == '.')
		{
			string member = Identifiers.ReadIdentifier(line, end + 1);
			if (member.Length > 0 && member != "Dereference" && !MemberRegistry.Instance.HasMember(classInfo.Key, member))
			{
				string dereference = ".Dereference()";
				line = line.Insert(end, dereference);
				end += dereference.Length;
			}
		}
	}
}
