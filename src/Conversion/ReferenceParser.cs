/// <summary>
/// Tells whether an occurrence of a name in a converted line is a use of a given definition: a reference without an
/// argument list, a call, a use through a qualifier (Global scope), inside the owner type (ClassLevel) or of a local.
/// Positions: start is where the qualifier begins, end is just past the name or past the call's ')'.
/// </summary>
internal static class ReferenceParser
{
	/// <summary>
	/// A use of the name at position that is not followed by an argument list; where indexed, the name may be followed by
	/// its index in parentheses (VB's form of "a[i]").
	/// </summary>
	public static bool FindReference(string line, string name, int position, out string qualifier, out int start, out int end, bool indexed = false)
	{
		// The outs are set before any return so callers get defined values on failure; start and
		// end first cover only the name.
		qualifier = "";
		start = position;
		end = position + name.Length;
		// Fails on a negative position, a partial word, a name followed by ( (a call, unless
		// indexed), or a type position.
		if (position < 0 || !TextHelper.StartsWithToken(line, position, name, false, true, true) || !indexed && TextHelper.NextNonWhitespaceChar(line, end) == '(' || IsTypePosition(line, position))
		{
			return false;
		}
		// start moves back to where the qualifier begins.
		qualifier = CodeText.ReadQualifier(line, position, out start);
		return true;
	}

	/// <summary>
	/// A call of the name at position: the name followed by its argument list (and template arguments when allowed).
	/// </summary>
	public static bool FindCall(string line, string name, int position, CallParseOptions options, out string qualifier, out int start, out int end, out string templateArguments)
	{
		qualifier = "";
		start = position;
		end = position;
		templateArguments = "";
		// A type position is accepted only with AllowNew, for constructor calls after New.
		if (position < 0 || !TextHelper.StartsWithToken(line, position, name, false, true, true) || !options.AllowNew && IsTypePosition(line, position))
		{
			return false;
		}
		int afterName = position + name.Length;
		// Without AllowSpace, f (x) is not a call.
		if (!options.AllowSpace && afterName < line.Length && char.IsWhiteSpace(line[afterName]))
		{
			return false;
		}
		int open = DeclarationText.FindArgumentList(line, position, name, out templateArguments);
		if (open < 0 && options.AllowBrackets)
		{
			// The bracket form needs the [ directly after the name.
			open = line.IndexOf('[', afterName) == afterName ? afterName : -1;
		}
		if (open < 0 || templateArguments.Length > 0 && !options.AllowTemplateArguments)
		{
			return false;
		}
		int close = Brackets.FindClosingParen(line, open);
		if (close < 0)
		{
			return false;
		}
		end = close + 1;
		qualifier = CodeText.ReadQualifier(line, position, out start);
		return true;
	}

	/// <summary>
	/// Whether the call at position is one of the definition in the scope (see IsReferenceInScope) whose parameters take its arguments.
	/// </summary>
	public static bool IsCallInScope(string line, string name, int position, VariableScope scope, bool isShared, string scopeKey, string ownerTypeName, string className, string qualifier, string callerName, CallParseOptions options, bool isDeclaration, CodeOrigin origin, System.Collections.Generic.List<ParameterData> parameters, bool isVariadic, bool hasOptionalParameters, bool ignoreLocals, bool ignoreArguments)
	{
		if (!IsReferenceInScope(line, name, position, scope, isShared, scopeKey, ownerTypeName, className, qualifier, callerName, isDeclaration, origin, ignoreLocals))
		{
			return false;
		}
		// Without parameter data the argument count is not checked.
		if (ignoreArguments || parameters == null)
		{
			return true;
		}
		string templateArguments;
		int open = DeclarationText.FindArgumentList(line, position, name, out templateArguments);
		if (open < 0)
		{
			return options.AllowBrackets;
		}
		int argumentCount = DeclarationText.CountArguments(line, open);
		// Example with two parameters: only two arguments match. With optional parameters, zero to
		// two match. If variadic, two or more match. With both, any count matches.
		return (hasOptionalParameters || argumentCount >= parameters.Count) && (isVariadic || argumentCount <= parameters.Count);
	}

	/// <summary>
	/// Whether the use at position refers to the definition (owned by the type scopeKey): for Global scope the qualifier must be
	/// the owner type (shared members) or an object of the owner type or of a type derived from it; for ClassLevel the name
	/// stands alone (and no local of that exact name hides it), or after Me., MyBase., the owner's name or an object of the owner
	/// type (members of the type being converted are never used through the Global pass); for Local it stands alone. The declared name of a
	/// local declaration is never a member's; that of a field declaration is the member declared in the current type.
	/// </summary>
	public static bool IsReferenceInScope(string line, string name, int position, VariableScope scope, bool isShared, string scopeKey, string ownerTypeName, string className, string qualifier, string callerName, bool isDeclaration, CodeOrigin origin, bool ignoreLocals)
	{
		MemberRegistry registry = MemberRegistry.Instance;
		// "Me." becomes "Me".
		string qualifierName = qualifier.TrimEnd('.');
		if (scope == VariableScope.Local)
		{
			return qualifierName.Length == 0 && IsLocalReference(line, name, position, isDeclaration, false);
		}
		if (scope == VariableScope.Global)
		{
			// Unqualified uses and uses through Me, MyBase or MyClass are left to the ClassLevel
			// pass.
			if (qualifierName.Length == 0 || qualifierName == "Me" || qualifierName == "MyBase" || qualifierName == "MyClass")
			{
				return false;
			}
			return IsOwnerQualifier(qualifierName, isShared, scopeKey);
		}
		if (qualifierName.Length > 0)
		{
			if (qualifierName == "Me" || qualifierName == "MyClass")
			{
				return registry.IsSameOrDerivedType(TypeScope.Current.QualifiedTypeName, scopeKey);
			}
			if (qualifierName == "MyBase")
			{
				// Through MyBase, the member is reached only if its owner is a base of the current
				// type, not the current type itself.
				return scopeKey != TypeScope.Current.QualifiedTypeName && registry.IsSameOrDerivedType(TypeScope.Current.QualifiedTypeName, scopeKey);
			}
			// && binds tighter than ||: the owner's or caller's names qualify shared members only,
			// while an object of the owner type qualifies any member.
			return isShared && (qualifierName == ownerTypeName || qualifierName == className || qualifierName == scopeKey || qualifierName == callerName) || IsOwnerQualifier(qualifierName, isShared, scopeKey);
		}
		// A . before the name with no readable qualifier makes it a member of some other
		// expression.
		if (CodeText.PreviousNonWhitespaceChar(line, position - 1) == '.' || IsTypePosition(line, position))
		{
			return false;
		}
		if (isDeclaration && DeclarationText.DeclaredNameIndex(line) == position)
		{
			return origin == CodeOrigin.UserCode && !DeclarationText.IsLocalDeclaration(line) && scopeKey == TypeScope.Current.QualifiedTypeName;
		}
		// A local of the same name hides the member unless ignoreLocals is set.
		return ignoreLocals || !registry.HasLocal(name, true);
	}

	/// <summary>
	/// Whether the qualifier names the owner type or a type derived from it (for a shared member), or is an object of such a type.
	/// </summary>
	private static bool IsOwnerQualifier(string qualifierName, bool isShared, string scopeKey)
	{
		MemberRegistry registry = MemberRegistry.Instance;
		string typeKey = registry.ResolveTypeReference(qualifierName);
		if (typeKey.Length > 0)
		{
			// Through a type name, only shared members are reached.
			return isShared && registry.IsSameOrDerivedType(typeKey, scopeKey);
		}
		string expressionTypeKey = registry.ResolveTypeKey(registry.GetExpressionType(qualifierName));
		return expressionTypeKey.Length > 0 && registry.IsSameOrDerivedType(expressionTypeKey, scopeKey);
	}

	/// <summary>
	/// Whether the name at position is a use of a local (not a member of something else, not a type).
	/// </summary>
	public static bool IsLocalReference(string line, string name, int position, bool isDeclaration, bool excludeCalls)
	{
		if (!TextHelper.StartsWithToken(line, position, name, false, true, true) || CodeText.PreviousNonWhitespaceChar(line, position - 1) == '.' || IsTypePosition(line, position))
		{
			return false;
		}
		if (excludeCalls && TextHelper.NextNonWhitespaceChar(line, position + name.Length) == '(')
		{
			return false;
		}
		// The declared name of a non-local declaration is not a use of a local.
		return !isDeclaration || DeclarationText.DeclaredNameIndex(line) != position || DeclarationText.IsLocalDeclaration(line);
	}

	/// <summary>
	/// Whether the name at position stands where VB expects a type: after "New", "As", "Of", "Inherits" or "Implements".
	/// </summary>
	internal static bool IsTypePosition(string line, int position)
	{
		int end = position - 1;
		while (end >= 0 && line[end] == ' ')
		{
			end--;
		}
		// end < position - 1 requires at least one space between the keyword and the name; tabs
		// are not skipped.
		return end >= 0 && end < position - 1 && (CodeText.EndsWithTokenAt(line, end, "New", false, true, true) || CodeText.EndsWithTokenAt(line, end, "As", false, true, true) || CodeText.EndsWithTokenAt(line, end, "Of", false, true, true) || CodeText.EndsWithTokenAt(line, end, "Inherits", false, true, true) || CodeText.EndsWithTokenAt(line, end, "Implements", false, true, true));
	}
}
