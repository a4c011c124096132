using System;
using System.Collections.Generic;

/// <summary>
/// The tables of the member registry (its base class): the methods and variables the symbol passes found, by owner type
/// and by name, the locals of the method being converted and the types; with the lookups the definitions make in them.
/// Type keys are the names of the namespaces and types joined with '.' ("ns.Outer.Inner"); global functions and
/// variables belong to "Globals" (in a namespace, "ns.Globals").
/// </summary>
internal abstract class DefinitionTables
{
	/// <summary>
	/// Holds both C++ and VB names. "::" is turned into "." before lookup, hence "std.string".
	/// GetTypeCategory also tests the last word, so "unsigned int" matches through "int".
	/// </summary>
	private static readonly HashSet<string> FundamentalTypes = new HashSet<string>(StringComparer.Ordinal)
	{
		"void", "bool", "char", "wchar_t", "char16_t", "char32_t", "short", "int", "long", "float", "double", "signed", "unsigned", "size_t",
		"int8_t", "int16_t", "int32_t", "int64_t", "uint8_t", "uint16_t", "uint32_t", "uint64_t", "string", "wstring", "std.string", "std.wstring",
		"Boolean", "Byte", "SByte", "Char", "Short", "UShort", "Integer", "UInteger", "Long", "ULong", "Single", "Double", "Decimal", "String", "Object"
	};

	/// <summary>
	/// The methods by the key of their owner type.
	/// </summary>
	protected readonly Dictionary<string, List<FunctionData>> MethodsByScope = new Dictionary<string, List<FunctionData>>();

	/// <summary>
	/// The methods that can be called through an object, by name.
	/// </summary>
	protected readonly Dictionary<string, List<FunctionData>> MethodsByName = new Dictionary<string, List<FunctionData>>();

	/// <summary>
	/// The variables by the key of their owner type, kept like MethodsByScope.
	/// </summary>
	protected readonly Dictionary<string, List<VariableData>> VariablesByScope = new Dictionary<string, List<VariableData>>();

	/// <summary>
	/// The variables by name, kept like MethodsByName.
	/// </summary>
	protected readonly Dictionary<string, List<VariableData>> VariablesByName = new Dictionary<string, List<VariableData>>();

	/// <summary>
	/// The locals and parameters of the method being converted, in the order of their declaration.
	/// </summary>
	protected readonly List<VariableData> Locals = new List<VariableData>();

	/// <summary>
	/// One entry per key; AddType replaces an earlier type of the same key.
	/// </summary>
	private readonly Dictionary<string, TypeInfo> types = new Dictionary<string, TypeInfo>();

	private bool hasSmartPointerTypes;

	/// <summary>
	/// Global functions and variables go to the "Globals" module of the output, so that types reach them as "Globals.name".
	/// </summary>
	public bool UsesGlobalsModule { get; set; }

	/// <summary>
	/// Set once a class with an operator-> or a unary operator* was found: uses of its objects then get a first pass.
	/// </summary>
	public bool HasSmartPointerTypes
	{
		get { return hasSmartPointerTypes; }
	}

	/// <summary>
	/// Clears every table and both flags, so nothing found in one run of the symbol passes carries
	/// into the next.
	/// </summary>
	protected void ResetTables()
	{
		MethodsByScope.Clear();
		MethodsByName.Clear();
		VariablesByScope.Clear();
		VariablesByName.Clear();
		Locals.Clear();
		types.Clear();
		hasSmartPointerTypes = false;
		UsesGlobalsModule = false;
	}

	public void MarkSmartPointerType()
	{
		hasSmartPointerTypes = true;
	}

	public void AddType(TypeInfo type)
	{
		types[type.Key] = type;
	}

	public IEnumerable<TypeInfo> Types
	{
		get { return types.Values; }
	}

	public TypeInfo FindTypeByKey(string key)
	{
		TypeInfo type;
		return types.TryGetValue(key, out type) ? type : null;
	}

	/// <summary>
	/// The type the conversion stands in, or null.
	/// </summary>
	public TypeInfo CurrentTypeInfo
	{
		get { return FindTypeByKey(TypeScope.Current.QualifiedTypeName); }
	}

	/// <summary>
	/// The type of that name (as seen from where the conversion stands) with that many template parameters (0: any), or null.
	/// </summary>
	public TypeInfo FindType(string name, int templateParameterCount)
	{
		TypeInfo type = FindTypeForName(name);
		// A count of 0 accepts any arity. A mismatch gives null rather than another type of the
		// same name.
		if (type != null && templateParameterCount > 0 && type.TemplateParameters.Count != templateParameterCount)
		{
			return null;
		}
		return type;
	}

	public TypeInfo FindTypeForName(string typeText)
	{
		return FindTypeByKey(ResolveTypeKey(typeText));
	}

	/// <summary>
	/// The key of the type a type name means where the conversion stands (the innermost enclosing scope that has it), or "".
	/// </summary>
	public string ResolveTypeKey(string typeText)
	{
		string typeName, templateArguments, arraySuffix;
		DeclarationText.SplitType(typeText, out typeName, out templateArguments, out arraySuffix);
		string name = typeName.Replace("::", ".");
		if (name.Length == 0)
		{
			return "";
		}
		// Starts at the current type (else its namespace) and drops one segment per round.
		// Example: for "Inner" in "ns.Outer" it tries "ns.Outer.Inner", then "ns.Inner", then
		// "Inner".
		string scope = TypeScope.Current.QualifiedTypeName.Length > 0 ? TypeScope.Current.QualifiedTypeName : TypeScope.Current.NamespaceName;
		while (true)
		{
			string key = scope.Length > 0 ? scope + "." + name : name;
			if (types.ContainsKey(key) && IsOfArity(types[key], templateArguments))
			{
				return key;
			}
			if (scope.Length == 0)
			{
				break;
			}
			int lastDot = scope.LastIndexOf('.');
			scope = lastDot > -1 ? scope.Substring(0, lastDot) : "";
		}
		// Otherwise any type nested elsewhere under that name is taken. With several of them, the
		// dictionary's enumeration order decides which one.
		foreach (string key in types.Keys)
		{
			if (key.EndsWith("." + name, StringComparison.Ordinal) && IsOfArity(types[key], templateArguments))
			{
				return key;
			}
		}
		return "";
	}

	/// <summary>
	/// A type named with template arguments is a template (VB tells "Stack(Of T)" from a class Stack by its arity).
	/// </summary>
	private static bool IsOfArity(TypeInfo type, string templateArguments)
	{
		// Only the presence of template arguments is tested: a template of any parameter count
		// matches, and a name without arguments matches any type.
		return templateArguments.Length == 0 || type.TemplateParameters.Count > 0;
	}

	/// <summary>
	/// The key of the type (or globals module) a qualifier names, or "" when it is an expression.
	/// </summary>
	public string ResolveTypeReference(string qualifierName)
	{
		// A qualifier that is not a plain qualified identifier (a call, an index), or that names a
		// local or a variable, is an expression. Comparing with the dotted form lets "a::b" count
		// as plain.
		if (CodeText.ReadQualifiedIdentifier(qualifierName, 0) != qualifierName.Replace("::", ".") || HasLocal(qualifierName, true) || TryGetVariable(qualifierName, out _))
		{
			return "";
		}
		if (qualifierName == "Globals")
		{
			return GlobalsKey;
		}
		return ResolveTypeKey(qualifierName);
	}

	/// <summary>
	/// The key of the scope a caller names: a type key as it is, else the type or globals module of that name.
	/// </summary>
	public string ResolveScopeKey(string ownerName)
	{
		// A name that is already a key of any table is taken as it is, before any lookup relative
		// to where the conversion stands.
		if (types.ContainsKey(ownerName) || MethodsByScope.ContainsKey(ownerName) || VariablesByScope.ContainsKey(ownerName))
		{
			return ownerName;
		}
		return ownerName == "Globals" ? GlobalsKey : ResolveTypeKey(ownerName);
	}

	/// <summary>
	/// The key of the globals module of the namespace the conversion stands in.
	/// </summary>
	public string GlobalsKey
	{
		get { return TypeScope.Current.NamespaceName.Length > 0 ? TypeScope.Current.NamespaceName + ".Globals" : "Globals"; }
	}

	/// <summary>
	/// The keys of the globals modules seen where the conversion stands: its namespace's, then those of the namespaces around it.
	/// </summary>
	public List<string> GlobalsKeys
	{
		get
		{
			List<string> keys = new List<string>();
			string namespaceName = TypeScope.Current.NamespaceName;
			// Example: namespace "a.b" gives "a.b.Globals", "a.Globals", "Globals", innermost
			// first. A new list is built on every read.
			while (namespaceName.Length > 0)
			{
				keys.Add(namespaceName + ".Globals");
				int lastDot = namespaceName.LastIndexOf('.');
				namespaceName = lastDot > -1 ? namespaceName.Substring(0, lastDot) : "";
			}
			keys.Add("Globals");
			return keys;
		}
	}

	public bool IsGlobalsKey(string key)
	{
		return key == "Globals" || key.EndsWith(".Globals", StringComparison.Ordinal);
	}

	/// <summary>
	/// How the converted code names the type with that key where the conversion stands (its namespace left out inside it).
	/// </summary>
	public string GetTypeReference(string key)
	{
		if (IsGlobalsKey(key))
		{
			return "Globals";
		}
		string namespaceName = TypeScope.Current.NamespaceName;
		// Example: in namespace "ns", "ns.Outer.Inner" becomes "Outer.Inner"; "other.T" stays
		// whole.
		if (namespaceName.Length > 0 && key.StartsWith(namespaceName + ".", StringComparison.Ordinal))
		{
			return key.Substring(namespaceName.Length + 1);
		}
		return key;
	}

	/// <summary>
	/// Whether the type with that key is (or, by its plain name, could be) a known type: "Outer.Inner" for a nested type.
	/// </summary>
	public bool IsKnownType(string path)
	{
		if (types.ContainsKey(path))
		{
			return true;
		}
		foreach (string key in types.Keys)
		{
			if (key.EndsWith("." + path, StringComparison.Ordinal))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A type is visible only when its name resolves from here to exactly that key; a nearer type
	/// of that name hides it.
	/// </summary>
	public bool IsTypeVisible(string typeName, string key)
	{
		return ResolveTypeKey(typeName) == key;
	}

	/// <summary>
	/// The keys of the known base types of the type (interfaces included).
	/// </summary>
	public List<string> GetBaseTypeKeys(string key)
	{
		List<string> keys = new List<string>();
		TypeInfo type = FindTypeByKey(key);
		if (type != null)
		{
			foreach (BaseTypeInfo baseType in type.BaseTypes)
			{
				// Base names are resolved from the derived type's scopes. The type itself and
				// repeats are left out.
				string baseKey = ResolveTypeKeyFrom(key, baseType.ConvertedQualifier + baseType.Name);
				if (baseKey.Length > 0 && baseKey != key && !keys.Contains(baseKey))
				{
					keys.Add(baseKey);
				}
			}
		}
		return keys;
	}

	/// <summary>
	/// The key of a type name as the type with key fromKey sees it (its own scopes first).
	/// </summary>
	private string ResolveTypeKeyFrom(string fromKey, string typeName)
	{
		string name = typeName.Replace("::", ".");
		// The first round already drops the last segment, so the search starts in the scope around
		// the type. Example: "Base" seen from "ns.Derived" tries "ns.Base", then "Base", then the
		// lookup from where the conversion stands.
		string scope = fromKey;
		while (scope.Length > 0)
		{
			int lastDot = scope.LastIndexOf('.');
			scope = lastDot > -1 ? scope.Substring(0, lastDot) : "";
			string key = scope.Length > 0 ? scope + "." + name : name;
			if (types.ContainsKey(key))
			{
				return key;
			}
		}
		return ResolveTypeKey(typeName);
	}

	/// <summary>
	/// The keys of all the base types of the type, nearest first.
	/// </summary>
	public List<string> GetAllBaseTypeKeys(string key)
	{
		List<string> all = new List<string>();
		// Breadth-first, so direct bases come before theirs. A type already listed, or the type
		// itself, is not expanded again, which ends cycles and diamonds.
		Queue<string> pending = new Queue<string>(GetBaseTypeKeys(key));
		while (pending.Count > 0)
		{
			string baseKey = pending.Dequeue();
			if (baseKey != key && !all.Contains(baseKey))
			{
				all.Add(baseKey);
				foreach (string next in GetBaseTypeKeys(baseKey))
				{
					pending.Enqueue(next);
				}
			}
		}
		return all;
	}

	public bool IsSameOrDerivedType(string key, string baseKey)
	{
		// An empty key is never the same as or derived from anything, not even from an empty
		// baseKey.
		return key.Length > 0 && (key == baseKey || GetAllBaseTypeKeys(key).Contains(baseKey));
	}

	/// <summary>
	/// Whether a member of the type with key currentKey, or of a base type between it and ownerKey, has a name that differs from
	/// the name only in case: VB would take that member for the one of ownerKey.
	/// </summary>
	public bool HidesByCase(string currentKey, string ownerKey, string name)
	{
		List<string> keys = new List<string>();
		keys.Add(currentKey);
		foreach (string baseKey in GetAllBaseTypeKeys(currentKey))
		{
			// Keeps only bases that lie between the two. Example: C : B : A with ownerKey A checks
			// C and B, not A or A's bases.
			if (baseKey != ownerKey && !GetAllBaseTypeKeys(ownerKey).Contains(baseKey) && IsSameOrDerivedType(baseKey, ownerKey))
			{
				keys.Add(baseKey);
			}
		}
		foreach (string key in keys)
		{
			foreach (MemberDefinition member in GetMembers(key))
			{
				// The exact name is the member itself; only a difference in case counts.
				if (member.Name != name && TextHelper.EqualsIgnoreCase(member.Name, name))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Methods first, then fields, of that key alone; bases are not included.
	/// </summary>
	private IEnumerable<MemberDefinition> GetMembers(string key)
	{
		foreach (FunctionData method in GetMethods(key))
		{
			yield return method;
		}
		List<VariableData> variables;
		if (VariablesByScope.TryGetValue(key, out variables))
		{
			foreach (VariableData variable in variables)
			{
				yield return variable;
			}
		}
	}

	/// <summary>
	/// Whether the type with that key, or one of its base types, has a member of exactly that name.
	/// </summary>
	public bool HasMember(string key, string name)
	{
		List<string> keys = GetAllBaseTypeKeys(key);
		keys.Insert(0, key);
		foreach (string typeKey in keys)
		{
			foreach (MemberDefinition member in GetMembers(typeKey))
			{
				if (member.Name == name)
				{
					return true;
				}
			}
		}
		return false;
	}

	public List<VariableData> GetFields(string key)
	{
		List<VariableData> variables;
		// A missing key gives a fresh empty list each time, so adding to it registers nothing. A
		// present key returns the stored list itself.
		return VariablesByScope.TryGetValue(key, out variables) ? variables : new List<VariableData>();
	}

	public List<FunctionData> GetMethods(string key)
	{
		List<FunctionData> methods;
		return MethodsByScope.TryGetValue(key, out methods) ? methods : new List<FunctionData>();
	}

	/// <summary>
	/// Whether a function or method of that name is known.
	/// </summary>
	public bool IsFunctionName(string name)
	{
		// The by-name table only holds methods callable through an object, so every scope is
		// searched as well.
		if (MethodsByName.ContainsKey(name))
		{
			return true;
		}
		foreach (List<FunctionData> methods in MethodsByScope.Values)
		{
			foreach (FunctionData method in methods)
			{
				if (method.Name == name)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Whether a local or parameter of that name (exactly, or in VB's case-insensitive sense) is in scope.
	/// </summary>
	public bool HasLocal(string name, bool exact)
	{
		foreach (VariableData local in Locals)
		{
			if (exact ? local.Name == name : TextHelper.EqualsIgnoreCase(local.Name, name))
			{
				return true;
			}
		}
		return false;
	}

	protected bool HasLocalDefinition(string name)
	{
		return HasLocal(name, true);
	}

	/// <summary>
	/// Forgets an earlier local of that name (declared again in a later block).
	/// </summary>
	protected void RemoveLocal(string name)
	{
		// Removes every local of that exact name, at any level.
		Locals.RemoveAll(local => local.Name == name);
	}

	/// <summary>
	/// Forgets the locals declared at the block level or deeper.
	/// </summary>
	protected void RemoveLocalsFromLevel(int level)
	{
		Locals.RemoveAll(local => local.Level >= level);
	}

	public void ForgetLocal(VariableData local)
	{
		Locals.Remove(local);
	}

	public bool IsLocalRegistered(VariableData local)
	{
		return Locals.Contains(local);
	}

	/// <summary>
	/// An unqualified use of a member needs "Me." (or the class name) when a local or parameter in scope has the same name in VB
	/// but another in C++.
	/// </summary>
	public bool NeedsQualifier(string name)
	{
		foreach (VariableData local in Locals)
		{
			// A local of exactly the member's name is not counted. What counts is one whose VB
			// name (its new name, if renamed) meets the member's name ignoring case.
			if (local.Name != name && TextHelper.EqualsIgnoreCase(VbName(local), name))
			{
				return true;
			}
		}
		return false;
	}

	private static string VbName(VariableData local)
	{
		return local.NewName.Length > 0 ? local.NewName : local.Name;
	}

	/// <summary>
	/// A renamed member needs a qualifier when a local has its new name (in VB's case-insensitive sense).
	/// </summary>
	public bool NewNameNeedsQualifier(string newName)
	{
		foreach (VariableData local in Locals)
		{
			if (TextHelper.EqualsIgnoreCase(VbName(local), newName))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A renamed member needs a qualifier when a local was renamed to the same new name.
	/// </summary>
	public bool RenamedMemberNeedsQualifier(string name, string newName)
	{
		foreach (VariableData local in Locals)
		{
			if (local.Name != name && TextHelper.EqualsIgnoreCase(local.NewName, newName))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The category of a type name where the conversion stands.
	/// </summary>
	public TypeCategory GetTypeCategory(string typeText)
	{
		string typeName, templateArguments, arraySuffix;
		DeclarationText.SplitType(typeText, out typeName, out templateArguments, out arraySuffix);
		typeName = typeName.Replace("::", ".");
		if (typeName.Length == 0)
		{
			return TypeCategory.None;
		}
		// Template parameters are tested first, so a parameter named like a known type is still a
		// parameter. "&&" binds tighter than "||" here.
		if (TypeScope.Current.TemplateParameters != null && TypeScope.Current.TemplateParameters.Contains(typeName) || TypeScope.Current.MethodTemplateParameters != null && TypeScope.Current.MethodTemplateParameters.Contains(typeName))
		{
			return TypeCategory.TemplateTypeParameter;
		}
		// Example: "unsigned int" gives "int", and a name without a space is its own last word.
		string lastWord = typeName.Substring(typeName.LastIndexOf(' ') + 1);
		if (FundamentalTypes.Contains(typeName) || FundamentalTypes.Contains(lastWord))
		{
			return TypeCategory.FundamentalType;
		}
		TypeInfo type = FindTypeForName(typeName);
		if (type == null)
		{
			return TypeCategory.None;
		}
		if (type.Kind == TypeKind.EnumType)
		{
			return TypeCategory.EnumType;
		}
		// Classes and every other kind that is neither enum nor delegate fall here.
		return type.Kind == TypeKind.DelegateType ? TypeCategory.FunctionPointerType : TypeCategory.ClassicUserDefinedType;
	}

	/// <summary>
	/// The local, field (of the current type or its bases) or global variable an expression names, if it is just a name.
	/// </summary>
	public bool TryGetVariable(string expression, out VariableData variable)
	{
		string name = expression.Trim();
		// "Me." skips the locals and goes to the fields.
		if (name.StartsWith("Me.", StringComparison.Ordinal))
		{
			name = name.Substring(3);
		}
		else
		{
			// Searched from the last declared down, so the innermost of locals sharing a name
			// wins.
			for (int i = Locals.Count - 1; i >= 0; i--)
			{
				if (Locals[i].Name == name)
				{
					variable = Locals[i];
					return true;
				}
			}
		}
		variable = null;
		// After "Me.", a member path such as "a.b" is not an identifier and gives false.
		if (!Identifiers.IsIdentifier(name))
		{
			return false;
		}
		string currentKey = TypeScope.Current.QualifiedTypeName;
		// Search order: the current type, its bases nearest first, then the globals modules from
		// the innermost namespace outwards.
		List<string> keys = currentKey.Length > 0 ? GetAllBaseTypeKeys(currentKey) : new List<string>();
		if (currentKey.Length > 0)
		{
			keys.Insert(0, currentKey);
		}
		keys.AddRange(GlobalsKeys);
		foreach (string key in keys)
		{
			variable = FindVariable(key, name);
			if (variable != null)
			{
				return true;
			}
		}
		return false;
	}

	private VariableData FindVariable(string key, string name)
	{
		List<VariableData> variables;
		if (VariablesByScope.TryGetValue(key, out variables))
		{
			foreach (VariableData variable in variables)
			{
				if (variable.Name == name)
				{
					return variable;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The type (its name with template arguments) of an expression made of names, member accesses and calls
	/// ("a.b", "getBox().item", "arr(i)"), or "" when it is not known.
	/// </summary>
	public string GetExpressionType(string expression)
	{
		string text = expression.Trim();
		// Outer parentheses go only when the first one closes at the end. "((a.b))" becomes "a.b",
		// but "(a).b" stays and then fails the identifier test.
		while (text.Length > 1 && text[0] == '(' && Brackets.FindClosingParen(text, 0) == text.Length - 1)
		{
			text = text.Substring(1, text.Length - 2).Trim();
		}
		string[] segments = TextHelper.SplitTopLevel(text, '.', true);
		string typeText = "";
		for (int i = 0; i < segments.Length; i++)
		{
			string segment = segments[i];
			string name = Identifiers.ReadIdentifier(segment, 0);
			string rest = segment.Substring(name.Length).Trim();
			// Each segment must be a name, optionally followed by arguments or an index; anything
			// else gives "".
			if (name.Length == 0 || rest.Length > 0 && rest[0] != '(' && rest[0] != '[')
			{
				return "";
			}
			// Any trailing text is a call or an index. For a variable this drops the array suffix,
			// giving the element type.
			bool hasArguments = segment.Length > name.Length;
			if (i == 0)
			{
				if (name == "Me" || name == "this")
				{
					typeText = TypeScope.Current.QualifiedTypeName;
					continue;
				}
				VariableData variable;
				if (TryGetVariable(name, out variable))
				{
					typeText = VariableTypeText(variable, hasArguments);
					continue;
				}
				// GlobalsKeys builds a new list each time, so inserting into it changes nothing
				// shared.
				List<string> scopes = GlobalsKeys;
				if (TypeScope.Current.QualifiedTypeName.Length > 0)
				{
					scopes.Insert(0, TypeScope.Current.QualifiedTypeName);
				}
				typeText = "";
				foreach (string scope in scopes)
				{
					// The first scope that yields a type wins; the length test skips the rest.
					typeText = typeText.Length > 0 ? typeText : MemberType(scope, name, hasArguments);
				}
			}
			else
			{
				// The member is looked up in the type named by the previous segment, resolved from
				// where the conversion stands.
				string typeKey = ResolveTypeKey(typeText);
				typeText = typeKey.Length == 0 ? "" : MemberType(typeKey, name, hasArguments);
			}
			if (typeText.Length == 0)
			{
				return "";
			}
		}
		return typeText;
	}

	private static string VariableTypeText(VariableData variable, bool indexed)
	{
		DefinitionType type = variable.Type;
		// Example: a variable of type "int" with suffix "[10]" gives "int[10]", or "int" when
		// indexed.
		return type.TypeName + type.TemplateArguments + (indexed ? "" : type.ArraySuffix);
	}

	/// <summary>
	/// The type of a field or method (by its return type) of the type with that key or its bases.
	/// </summary>
	private string MemberType(string key, string name, bool isCall)
	{
		List<string> keys = GetAllBaseTypeKeys(key);
		keys.Insert(0, key);
		foreach (string typeKey in keys)
		{
			VariableData variable = FindVariable(typeKey, name);
			if (variable != null)
			{
				// For a field, a trailing index means the element type; for a method, the first
				// one of that name that has a return type wins.
				return VariableTypeText(variable, isCall);
			}
			foreach (FunctionData method in GetMethods(typeKey))
			{
				if (method.Name == name && method.ReturnType != null)
				{
					return method.ReturnType.TypeName + method.ReturnType.TemplateArguments;
				}
			}
			TypeInfo type = FindTypeByKey(typeKey);
			if (type != null && type.GetMemberVariableType(name).Length > 0)
			{
				return type.GetMemberVariableType(name);
			}
		}
		return "";
	}

	/// <summary>
	/// Whether arguments of that type are passed as they are rather than copied with the type's copy constructor: everything
	/// but the classes of the source.
	/// </summary>
	public bool IsCopyConstructionExcluded(string typeName)
	{
		TypeInfo type = FindTypeForName(typeName);
		// Unknown types, non-classes and names that NamingHelper calls value types are passed as
		// they are.
		return type == null || type.Kind != TypeKind.ClassType || NamingHelper.IsValueTypeName(type.Name);
	}
}
