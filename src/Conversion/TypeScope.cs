using System;
using System.Collections.Generic;

/// <summary>
/// Where the conversion stands in the C++ source: the namespaces and the (nested) types around the current line, with the
/// template parameters and base types in force there. MainPass keeps one in Current (saved and restored across #if branches);
/// the symbol passes walk the source with it too, so that members are stored and looked up under the same type keys.
/// </summary>
internal sealed class TypeScope
{
	public static TypeScope Current = new TypeScope();

	private sealed class TypeLevel
	{
		public string Name = "";
		public string Path = "";
		public string Key = "";
		public string AccessContext = "";
		public List<string> TemplateParameters;
		public List<BaseTypeInfo> BaseTypes = new List<BaseTypeInfo>();
		public HashSet<string> KnownMethods = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		public Dictionary<string, int> Overloads = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
		public HashSet<string> DeferredLines = new HashSet<string>();

		public TypeLevel Clone
		{
			get
			{
				TypeLevel copy = (TypeLevel)MemberwiseClone();
				copy.TemplateParameters = CopyHelper.Clone<string>(TemplateParameters, null);
				copy.BaseTypes = new List<BaseTypeInfo>(BaseTypes);
				copy.KnownMethods = new HashSet<string>(KnownMethods, StringComparer.OrdinalIgnoreCase);
				copy.Overloads = new Dictionary<string, int>(Overloads, StringComparer.OrdinalIgnoreCase);
				copy.DeferredLines = new HashSet<string>(DeferredLines);
				return copy;
			}
		}
	}

	private readonly List<string> namespaces = new List<string>();
	private readonly List<TypeLevel> types = new List<TypeLevel>();
	private List<string> methodTemplateParameters;

	public Dictionary<string, string> TypeAliases { get; private set; } = new Dictionary<string, string>();
	public Dictionary<string, string> MemberAliases { get; private set; } = new Dictionary<string, string>();

	/// <summary>
	/// A copy that later changes to this scope leave alone (kept while an #if branch is converted).
	/// </summary>
	public TypeScope Clone
	{
		get
		{
			TypeScope copy = new TypeScope();
			copy.namespaces.AddRange(namespaces);
			foreach (TypeLevel level in types)
			{
				copy.types.Add(level.Clone);
			}
			copy.methodTemplateParameters = CopyHelper.Clone<string>(methodTemplateParameters, null);
			copy.TypeAliases = new Dictionary<string, string>(TypeAliases);
			copy.MemberAliases = new Dictionary<string, string>(MemberAliases);
			return copy;
		}
	}

	private TypeLevel Innermost
	{
		get { return types.Count > 0 ? types[types.Count - 1] : null; }
	}

	/// <summary>
	/// The name of the innermost type as its header gave it ("" outside types).
	/// </summary>
	public string TypeName()
	{
		return Innermost == null ? "" : Innermost.Name;
	}

	/// <summary>
	/// The innermost type's name without any qualifier.
	/// </summary>
	public string SimpleTypeName
	{
		get { return Identifiers.GetLastSegment(TypeName(), -1); }
	}

	/// <summary>
	/// The path of the innermost type inside its namespace: "Outer.Inner" for a nested type.
	/// </summary>
	public string TypePath
	{
		get { return Innermost == null ? "" : Innermost.Path; }
	}

	/// <summary>
	/// The key of the innermost type, namespace included ("ns.Outer.Inner"); "" outside types.
	/// </summary>
	public string QualifiedTypeName
	{
		get { return Innermost == null ? "" : Innermost.Key; }
	}

	public int TypeDepth
	{
		get { return types.Count; }
	}

	/// <summary>
	/// The namespaces around the line, joined with '.'.
	/// </summary>
	public string NamespaceName
	{
		get { return string.Join(".", namespaces.ToArray()); }
	}

	public int NamespaceDepth
	{
		get { return namespaces.Count; }
	}

	public string CurrentNamespace()
	{
		return NamespaceName;
	}

	public void EnterNamespace(string name)
	{
		namespaces.Add(name.Replace("::", "."));
	}

	public void ExitNamespace()
	{
		if (namespaces.Count > 0)
		{
			namespaces.RemoveAt(namespaces.Count - 1);
		}
	}

	/// <summary>
	/// Enters the type whose header is being converted (or scanned); the members the symbol passes found for it become the known methods.
	/// </summary>
	public void RegisterType(string name, List<string> templateParameters, TypeKind kind, List<BaseTypeInfo> baseTypes, List<string> interfaces, bool isStruct, bool hasNoBaseTypes)
	{
		TypeLevel level = new TypeLevel();
		level.Name = name.Replace("::", ".");
		level.Path = Innermost == null ? level.Name : Innermost.Path + "." + level.Name;
		level.Key = NamespaceName.Length > 0 ? NamespaceName + "." + level.Path : level.Path;
		level.TemplateParameters = CopyHelper.Clone<string>(templateParameters, null);
		if (baseTypes != null)
		{
			level.BaseTypes = new List<BaseTypeInfo>(baseTypes);
		}
		types.Add(level);

		TypeInfo typeInfo = MemberRegistry.Instance.FindTypeByKey(level.Key);
		if (kind == TypeKind.InterfaceType || typeInfo != null && typeInfo.IsAbstractOnly && (isStruct || hasNoBaseTypes))
		{
			level.AccessContext = "Interface";
		}
		else if ((isStruct || hasNoBaseTypes) && NamingHelper.IsValueTypeName(level.Name))
		{
			level.AccessContext = VbKeywords.Structure;
		}
		else
		{
			level.AccessContext = VbKeywords.Class;
		}

		foreach (FunctionData method in MemberRegistry.Instance.GetMethods(level.Key))
		{
			if (!method.IsConstructor)
			{
				level.KnownMethods.Add(method.Name);
				int count;
				level.Overloads.TryGetValue(method.Name, out count);
				level.Overloads[method.Name] = count + 1;
			}
		}
	}

	public void ExitType()
	{
		if (types.Count > 0)
		{
			types.RemoveAt(types.Count - 1);
		}
	}

	public void SetBaseTypes(List<BaseTypeInfo> baseTypes)
	{
		if (Innermost != null)
		{
			Innermost.BaseTypes = new List<BaseTypeInfo>(baseTypes);
		}
	}

	public List<BaseTypeInfo> BaseTypes
	{
		get { return Innermost == null ? new List<BaseTypeInfo>() : Innermost.BaseTypes; }
	}

	/// <summary>
	/// The base types of the innermost type as the converted code names them ("ns.Base").
	/// </summary>
	public List<string> BaseTypeNames
	{
		get
		{
			List<string> names = new List<string>();
			foreach (BaseTypeInfo baseType in BaseTypes)
			{
				names.Add(baseType.ConvertedQualifier + baseType.Name);
			}
			return names;
		}
	}

	/// <summary>
	/// The template parameters of the method being converted (set at its header, cleared at its end).
	/// </summary>
	public void SetTemplateParameters(List<string> templateParameters)
	{
		methodTemplateParameters = CopyHelper.Clone<string>(templateParameters, null);
	}

	public List<string> MethodTemplateParameters
	{
		get { return methodTemplateParameters; }
	}

	/// <summary>
	/// The template parameters of the innermost type, or null.
	/// </summary>
	public List<string> TemplateParameters
	{
		get { return Innermost == null ? null : Innermost.TemplateParameters; }
	}

	/// <summary>
	/// The kind of the enclosing type as a VB keyword ("Class", "Structure", "Interface"), or "" outside types.
	/// </summary>
	public string AccessContext
	{
		get { return Innermost == null ? "" : Innermost.AccessContext; }
	}

	/// <summary>
	/// The names of the methods the innermost type declares (VB case rules).
	/// </summary>
	public HashSet<string> KnownMethods
	{
		get { return Innermost == null ? new HashSet<string>(StringComparer.OrdinalIgnoreCase) : Innermost.KnownMethods; }
	}

	/// <summary>
	/// How many methods of each name the innermost type declares.
	/// </summary>
	public Dictionary<string, int> Overloads
	{
		get { return Innermost == null ? new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase) : Innermost.Overloads; }
	}

	/// <summary>
	/// The key of the type a method header belongs to, written after "Method Implementation Not Found" so that the method can be found again.
	/// </summary>
	public string SourceLocation
	{
		get { return QualifiedTypeName; }
	}

	/// <summary>
	/// Records a line (a delegate declaration hoisted out of a method) that the innermost type receives after its members.
	/// </summary>
	public void AddDeferredLine(string line)
	{
		if (Innermost != null)
		{
			Innermost.DeferredLines.Add(line);
		}
	}

	public bool ContainsDeferredLine(string line)
	{
		return Innermost != null && Innermost.DeferredLines.Contains(line);
	}

	public void Reset()
	{
		namespaces.Clear();
		types.Clear();
		methodTemplateParameters = null;
		TypeAliases.Clear();
		MemberAliases.Clear();
	}

	public void ResetMethod()
	{
		methodTemplateParameters = null;
	}
}
