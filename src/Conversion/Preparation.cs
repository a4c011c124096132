using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// The per-file scan that MainPass runs before converting the lines: which types the file defines (their fields,
/// whether they are abstract or C++/CLI value types and interfaces, the enums), which methods are implemented
/// where (so that a prototype can be matched with its implementation), and the type conversion of declaration lines.
/// In a folder conversion the implementations outside their types, those of free functions and the static field values of
/// the files converted before stay known: the headers, converted after the source files, match their prototypes and fields with them.
/// </summary>
internal static class Preparation
{
	/// <summary>
	/// What the declaration scan learns about a class, struct or union of the current file.
	/// </summary>
	private sealed class TypeDefinition
	{
		public string Name = "";
		public string Keyword = "";
		public bool IsCliValueType;
		public bool IsCliInterface;
		public bool HasBases;
		public bool HasPureVirtualMethods;
		public bool HasOtherMethods;
		public readonly List<string> FieldNames = new List<string>();
		public readonly Dictionary<string, string> FieldTypes = new Dictionary<string, string>(StringComparer.Ordinal);
	}

	/// <summary>
	/// A method header found at file, namespace or type level. IsOutsideType marks
	/// "Owner::name(...)" outside its type. Condition is the preprocessor directive line around it.
	/// </summary>
	private sealed class MethodEntry
	{
		public string OwnerType = "";
		public string Name = "";
		public string Signature = "";
		public int ParameterCount;
		public string Text = "";
		public bool IsImplementation;
		public bool IsOutsideType;
		public string Condition = "";
	}

	/// <summary>
	/// Kind is one of "namespace", "type", "enum", "anonymous enum", "extern", "function" or
	/// "block".
	/// </summary>
	private sealed class Scope
	{
		public string Kind;
		public string Name;

		public Scope(string kind, string name)
		{
			Kind = kind;
			Name = name;
		}
	}

	/// <summary>
	/// These are shared by all files of a run. Types, Enums, Namespaces and Delegates are cleared
	/// for each file. StaticInitializers and Methods outlive a file in a folder conversion.
	/// </summary>
	private static readonly Dictionary<string, TypeDefinition> Types = new Dictionary<string, TypeDefinition>(StringComparer.Ordinal);
	private static readonly HashSet<string> Enums = new HashSet<string>(StringComparer.Ordinal);
	private static readonly HashSet<string> Namespaces = new HashSet<string>(StringComparer.Ordinal);
	private static readonly Dictionary<string, string> StaticInitializers = new Dictionary<string, string>(StringComparer.Ordinal);
	private static readonly List<MethodEntry> Methods = new List<MethodEntry>();
	private static readonly HashSet<string> Delegates = new HashSet<string>(StringComparer.Ordinal);

	/// <summary>
	/// The implementations outside their types converted so far (header and body), to tell a repeated one.
	/// </summary>
	private static readonly HashSet<string> ConvertedImplementations = new HashSet<string>(StringComparer.Ordinal);

	/// <summary>
	/// Scans the types of the file. A template header that shares its line with the declaration is put on a line of its own first.
	/// </summary>
	public static void CollectDeclarations(List<string> lines)
	{
		Types.Clear();
		Enums.Clear();
		Namespaces.Clear();
		// A snippet starts without static values, but in a folder conversion the values from
		// source files converted earlier must stay for the headers.
		if (App.IsSnippet)
		{
			StaticInitializers.Clear();
		}
		Delegates.Clear();
		// The template header is split off before the walk, so the type header on the next line is
		// the one classified.
		SplitTemplateHeaders(lines);
		Walk(lines, (index, code, scopes, followedByBlock) =>
		{
			string statement = code.TrimEnd(';', ' ');
			string header = StripTemplateHeader(statement);
			// A type counts only when a block follows or opens on the same line, so a forward
			// declaration such as "class A;" is not recorded.
			if (LineClassifier.TryParseTypeHeader(header, out string keyword, out string name, out string baseClause, out string afterName) && (followedByBlock || afterName.StartsWith("{")))
			{
				if (keyword == "enum")
				{
					Enums.Add(name);
				}
				else if (name.Length > 0)
				{
					TypeDefinition definition = new TypeDefinition();
					definition.Name = name;
					definition.Keyword = keyword;
					definition.HasBases = baseClause.Length > 0;
					definition.IsCliValueType = Regex.IsMatch(header, @"\bvalue\s+(class|struct)\b");
					definition.IsCliInterface = Regex.IsMatch(header, @"\binterface\s+(class|struct)\b");
					// A later definition with the same name replaces the earlier one.
					Types[name] = definition;
				}
				return;
			}
			Scope innermost = scopes.Count > 0 ? scopes[scopes.Count - 1] : null;
			// Only members of a recorded type are collected, and only for the innermost scope, so
			// a nested type's fields go to that nested type.
			if (innermost != null && innermost.Kind == "type" && Types.ContainsKey(innermost.Name))
			{
				CollectMember(Types[innermost.Name], statement, followedByBlock);
			}
			else if (innermost == null || innermost.Kind == "namespace")
			{
				// This matches a static field definition such as "int X::count = 5" and stores "5"
				// under "X::count". Template arguments of the owner are not part of the key.
				Match definition = Regex.Match(statement, @"^(static\s+|const\s+)*[\w:<>,\s\*&]+?[\s\*&:](?<type>\w+)(<[^=]*>)?::(?<name>\w+)\s*=\s*(?<value>.+)$");
				// A line that the method header parser accepts is not taken as a field definition,
				// even when the pattern matches it.
				if (definition.Success && MethodHeaderParser.Parse(statement) == null)
				{
					StaticInitializers[definition.Groups["type"].Value + "::" + definition.Groups["name"].Value] = definition.Groups["value"].Value.Trim();
				}
			}
		}, (name) =>
		{
			// "typedef enum { } Name;" makes Name an enum.
			Enums.Add(name);
		});
	}

	private static void CollectMember(TypeDefinition type, string statement, bool followedByBlock)
	{
		if (statement.Length == 0 || LineClassifier.IsAccessLabel(statement, out _) || statement.StartsWith("friend") || statement.StartsWith("using ") || statement.StartsWith("typedef "))
		{
			return;
		}
		MethodHeaderParser.Header header = MethodHeaderParser.Parse(statement);
		if (header != null && LineClassifier.IsMethodHeader(header, type.Name, followedByBlock))
		{
			// Whitespace is removed first, so "= 0", "=0" and "const = 0" all count as pure
			// virtual.
			if (StringHelper.RemoveWhitespace(header.Trailing).EndsWith("=0"))
			{
				type.HasPureVirtualMethods = true;
			}
			else
			{
				type.HasOtherMethods = true;
			}
			return;
		}
		DeclarationParser.Declaration declaration = DeclarationParser.Parse(statement);
		// A declaration followed by a block is not a field.
		if (declaration == null || followedByBlock)
		{
			return;
		}
		foreach (DeclarationParser.Declarator declarator in declaration.Declarators)
		{
			type.FieldNames.Add(declarator.Name);
			// For example, "const char *name;" records "const char*" under "name".
			type.FieldTypes[declarator.Name] = (declaration.IsConst ? "const " : "") + declaration.Type + new string('*', declarator.PointerLevel) + (declarator.IsReference ? "&" : "");
		}
	}

	/// <summary>
	/// The namespaces ("a.b", "" at the top) of the types that the files of the folder conversion define, by name.
	/// </summary>
	private static readonly Dictionary<string, string> FolderTypeNamespaces = new Dictionary<string, string>(StringComparer.Ordinal);

	/// <summary>
	/// Starts a folder conversion of the sources: no implementations or static field values of other files known yet,
	/// and the namespace of each type that the sources define.
	/// </summary>
	public static void BeginFolder(IEnumerable<string> sources)
	{
		// The state kept across files is dropped only here, at the start of a folder.
		Methods.Clear();
		StaticInitializers.Clear();
		FolderTypeNamespaces.Clear();
		foreach (string source in sources)
		{
			Walk(new List<string>(TextHelper.SplitLines(Preprocessor.NormalizeSource(source, false, ""))), (index, code, scopes, followedByBlock) =>
			{
				// Only types directly under namespaces (or at the top, where TrueForAll on no
				// scopes is true) are recorded. "namespace a { namespace b::c {" gives "a.b.c". A
				// later definition with the same name wins.
				if (followedByBlock && scopes.TrueForAll(scope => scope.Kind == "namespace") && LineClassifier.TryParseTypeHeader(StripTemplateHeader(code), out string keyword, out string name, out _, out _) && keyword != "enum" && name.Length > 0)
				{
					FolderTypeNamespaces[name] = string.Join(".", scopes.ConvertAll(scope => scope.Name.Replace("::", ".")));
				}
			}, null);
		}
	}

	/// <summary>
	/// The namespace of a type that a file of the folder conversion defines ("" at the top, or when none does).
	/// </summary>
	internal static string FolderTypeNamespace(string typeName)
	{
		string namespaceName;
		return FolderTypeNamespaces.TryGetValue(typeName, out namespaceName) ? namespaceName : "";
	}

	/// <summary>
	/// Scans the method headers of the file: the prototypes and implementations with their owner types.
	/// </summary>
	public static void CollectMethods(List<string> lines)
	{
		// Only implementations outside their types and free function implementations of earlier
		// files survive. A snippet keeps nothing.
		Methods.RemoveAll(entry => App.IsSnippet || !entry.IsOutsideType && entry.OwnerType.Length > 0 || !entry.IsImplementation);
		ConvertedImplementations.Clear();
		OrphanedMethods.Reset();
		// The conditions of every line are computed before the walk, because entries are indexed
		// by line.
		string[] conditions = Conditions(lines, lines.Count);
		Walk(lines, (index, code, scopes, followedByBlock) =>
		{
			// Lines inside a function body are never taken as method headers.
			if (scopes.Exists(scope => scope.Kind == "function"))
			{
				return;
			}
			string statement = StripTemplateHeader(code.TrimEnd(';', ' '));
			MethodHeaderParser.Header header = MethodHeaderParser.Parse(statement);
			string owner = "";
			for (int i = scopes.Count - 1; i >= 0; i--)
			{
				if (scopes[i].Kind == "type")
				{
					owner = scopes[i].Name;
					break;
				}
			}
			if (header == null || !LineClassifier.IsMethodHeader(header, owner, followedByBlock))
			{
				return;
			}
			MethodEntry entry = new MethodEntry();
			// A qualifier naming a namespace makes a free function, not an implementation outside
			// a type. Namespaces holds only those the walks have opened so far, so a namespace
			// first opened further down is known here only after CollectDeclarations has walked
			// the file.
			entry.IsOutsideType = owner.Length == 0 && header.Qualifier.Length > 0 && !IsNamespace(header.QualifierType);
			entry.OwnerType = entry.IsOutsideType ? header.QualifierType : owner;
			entry.Name = header.Name;
			entry.Signature = Signature(header);
			entry.ParameterCount = header.ParameterList.Length;
			entry.Text = statement;
			entry.IsImplementation = followedByBlock;
			entry.Condition = conditions[index];
			Methods.Add(entry);
		}, null);
	}

	/// <summary>
	/// The parameter types of a header without names and default values: "int,constchar*".
	/// </summary>
	private static string Signature(MethodHeaderParser.Header header)
	{
		List<string> types = new List<string>();
		foreach (string parameter in header.ParameterList)
		{
			// Whitespace is removed, so "const char *" and "const char*" give the same signature.
			types.Add(StringHelper.RemoveWhitespace(TypeNames.StripSpecifiers(DeclarationParser.ParameterType(parameter))));
		}
		return string.Join(",", types.ToArray());
	}

	/// <summary>
	/// Whether the file implements the method outside its type ("Owner::name(...) { }"), or the free function (owner ""), matching the parameter types
	/// (or, when these differ in spelling, the only implementation with that number of parameters).
	/// </summary>
	internal static bool HasImplementationOutsideType(string ownerType, MethodHeaderParser.Header header)
	{
		return FindMethod(ownerType, header, true) != null;
	}

	/// <summary>
	/// Whether the type declares the method (a prototype or an inline implementation).
	/// </summary>
	internal static bool HasDeclaration(string ownerType, MethodHeaderParser.Header header)
	{
		return FindMethod(ownerType, header, false) != null;
	}

	/// <summary>
	/// The preprocessor condition around the prototype of an implementation ("#if X"), or "" when the prototype is
	/// not conditional or the implementation stands in the same condition.
	/// </summary>
	internal static string PrototypeCondition(string ownerType, MethodHeaderParser.Header header, int implementationIndex, List<string> lines)
	{
		MethodEntry prototype = FindMethod(ownerType, header, false);
		// The implementation's condition is computed only up to its own line. The directive texts
		// are compared as written.
		if (prototype == null || prototype.Condition.Length == 0 || prototype.Condition == Conditions(lines, implementationIndex + 1)[implementationIndex])
		{
			return "";
		}
		return prototype.Condition;
	}

	private static MethodEntry FindMethod(string ownerType, MethodHeaderParser.Header header, bool implementationOutside)
	{
		string signature = Signature(header);
		int count = header.ParameterList.Length;
		MethodEntry countMatch = null;
		int countMatches = 0;
		foreach (MethodEntry entry in Methods)
		{
			if (entry.OwnerType != ownerType || entry.Name != header.Name)
			{
				continue;
			}
			// Looking for an implementation skips prototypes. For a member it also skips entries
			// inside types. A free function (owner "") accepts either. Looking for a declaration
			// skips entries outside types.
			if (implementationOutside && (!entry.IsImplementation || !entry.IsOutsideType && ownerType.Length > 0) || !implementationOutside && entry.IsOutsideType)
			{
				continue;
			}
			// An exact signature wins at once.
			if (entry.Signature == signature)
			{
				return entry;
			}
			if (entry.ParameterCount == count)
			{
				countMatch = entry;
				countMatches++;
			}
		}
		// The count fallback applies only when exactly one entry has that many parameters. Two
		// overloads of one count with differently spelled types give null.
		return countMatches == 1 ? countMatch : null;
	}

	/// <summary>
	/// The text of the type's declaration of the method ("static int f(int a = 0)"), or "".
	/// </summary>
	internal static string FindPrototype(string ownerType, MethodHeaderParser.Header header)
	{
		MethodEntry entry = FindMethod(ownerType, header, false);
		return entry == null ? "" : entry.Text;
	}

	/// <summary>
	/// Whether the implementation whose header is at the index repeats, body and all, one converted before in the file.
	/// </summary>
	internal static bool IsRepeatedImplementation(List<string> lines, int index)
	{
		string header = lines[index];
		Comments.SplitComment(ref header, out _);
		// The key is the header without its comment plus the trimmed body lines. The first call
		// for an implementation records it and returns false, so it must be called once per
		// implementation.
		string implementation = header.Trim() + "\n" + BodyText(lines, LineSearch.NextCodeLine(lines, index + 1, true));
		return !ConvertedImplementations.Add(implementation);
	}

	/// <summary>
	/// The lines of the block that opens at the index, trimmed, one per line.
	/// </summary>
	private static string BodyText(List<string> lines, int open)
	{
		int close = BlockScanner.FindClosingBrace(lines, open);
		StringBuilder body = new StringBuilder();
		// When no closing brace is found, the body is empty. Otherwise both brace lines are
		// included.
		for (int i = open; i <= close && close > -1; i++)
		{
			body.Append(lines[i].Trim()).Append('\n');
		}
		return body.ToString();
	}

	/// <summary>
	/// Calls visit for each code line with the scopes around it (namespace, type, function, block) and whether a block
	/// follows; typedefOfAnonymousEnum gets the name given by "typedef enum { } Name;".
	/// </summary>
	private static void Walk(List<string> lines, Action<int, string, List<Scope>, bool> visit, Action<string> typedefOfAnonymousEnum)
	{
		List<Scope> scopes = new List<Scope>();
		Scope pending = null;
		for (int i = 0; i < lines.Count; i++)
		{
			string code = lines[i];
			Comments.SplitComment(ref code, out _);
			code = code.Trim();
			// Preprocessor lines are skipped, so the code of every #if branch is walked.
			if (code.Length == 0 || code == "ignore" || code.StartsWith("#"))
			{
				continue;
			}
			// Only a "{" alone on its line opens a scope, and any line starting with "}" closes
			// one.
			if (code == "{")
			{
				scopes.Add(pending ?? new Scope("block", ""));
				pending = null;
				continue;
			}
			if (code.StartsWith("}"))
			{
				// A surplus closing brace is ignored.
				if (scopes.Count > 0)
				{
					Scope closed = scopes[scopes.Count - 1];
					scopes.RemoveAt(scopes.Count - 1);
					// For example, "} Name;" gives "Name".
					string after = code.Substring(1).TrimEnd(';', ' ').Trim();
					if (closed.Kind == "anonymous enum" && Identifiers.IsIdentifier(after) && typedefOfAnonymousEnum != null)
					{
						typedefOfAnonymousEnum(after);
					}
				}
				continue;
			}
			int next = LineSearch.NextCodeLine(lines, i + 1, true);
			bool followedByBlock = next > -1 && lines[next].Trim() == "{";
			visit(i, code, scopes, followedByBlock);
			if (followedByBlock)
			{
				// The scope is computed after visit, so visit sees the header among the outer
				// scopes. It is pushed when the "{" line comes.
				pending = ScopeOf(code, scopes);
			}
		}
	}

	private static Scope ScopeOf(string code, List<Scope> scopes)
	{
		string statement = StripTemplateHeader(code);
		// "namespace a::b" gives one scope named "a::b" and adds "a" and "b" to Namespaces. An
		// anonymous namespace has the name "".
		Match namespaceMatch = Regex.Match(statement, @"^(inline\s+)?namespace\s*(?<name>[\w:]*)");
		if (namespaceMatch.Success)
		{
			string name = namespaceMatch.Groups["name"].Value;
			foreach (string segment in name.Replace("::", ".").Split('.'))
			{
				if (segment.Length > 0)
				{
					Namespaces.Add(segment);
				}
			}
			return new Scope("namespace", name);
		}
		if (LineClassifier.TryParseTypeHeader(statement, out string keyword, out string typeName, out _, out _))
		{
			if (keyword == "enum")
			{
				// An unnamed enum gets its own kind, so that the closing "} Name;" can report the
				// typedef name.
				return new Scope(typeName.Length == 0 ? "anonymous enum" : "enum", typeName);
			}
			return new Scope("type", typeName);
		}
		if (Regex.IsMatch(statement, @"^extern\s*""C"""))
		{
			return new Scope("extern", "");
		}
		// A header-like line inside a function opens a plain block, never a nested function.
		bool insideFunction = scopes.Exists(scope => scope.Kind == "function");
		if (!insideFunction && MethodHeaderParser.Parse(statement) != null)
		{
			return new Scope("function", "");
		}
		return new Scope("block", "");
	}

	/// <summary>
	/// "template &lt;class T&gt; class A" becomes two lines, so that the template header is read on its own.
	/// </summary>
	private static void SplitTemplateHeaders(List<string> lines)
	{
		for (int i = 0; i < lines.Count; i++)
		{
			string line = lines[i];
			string code = line;
			Comments.SplitComment(ref code, out string comment);
			code = code.Trim();
			if (!TextHelper.StartsWithToken(code, 0, "template", false, true, true) || LineClassifier.IsTemplateLine(code))
			{
				continue;
			}
			int open = code.IndexOf('<');
			int close = open > -1 ? DeclarationParser.FindAngleClose(code, open) : -1;
			if (close == -1)
			{
				continue;
			}
			string rest = code.Substring(close + 1).Trim();
			// A template header alone, or one followed by a requires clause, stays on its line.
			if (rest.Length == 0 || rest.StartsWith("requires"))
			{
				continue;
			}
			string indentation = TextHelper.GetIndentation(line);
			lines[i] = indentation + code.Substring(0, close + 1);
			// The comment moves with the declaration. The loop then reaches the inserted line, so
			// a further template header on it is split again.
			lines.Insert(i + 1, indentation + rest + (comment.Length > 0 ? " //" + comment : ""));
		}
	}

	private static string StripTemplateHeader(string code)
	{
		if (!TextHelper.StartsWithToken(code, 0, "template", false, true, true))
		{
			return code;
		}
		int open = code.IndexOf('<');
		int close = open > -1 ? DeclarationParser.FindAngleClose(code, open) : -1;
		// Without "<" or a matching ">", the code is returned unchanged.
		return close == -1 ? code : code.Substring(close + 1).Trim();
	}

	/// <summary>
	/// For each of the first count lines, the innermost preprocessor condition around it ("#if X", "#ifdef Y"), or "".
	/// </summary>
	private static string[] Conditions(List<string> lines, int count)
	{
		string[] result = new string[count];
		Stack<string> conditions = new Stack<string>();
		for (int i = 0; i < count && i < lines.Count; i++)
		{
			// A directive line gets the condition around it, before its own effect.
			result[i] = conditions.Count > 0 ? conditions.Peek() : "";
			string code = lines[i].Trim();
			// the C++ directives, and the VB ones inserted while converting (#End If)
			if (Regex.IsMatch(code, @"^#\s*if", RegexOptions.IgnoreCase))
			{
				conditions.Push(code);
			}
			else if (Regex.IsMatch(code, @"^#\s*(else|elif)", RegexOptions.IgnoreCase) && conditions.Count > 0)
			{
				conditions.Pop();
				conditions.Push(code);
			}
			else if (Regex.IsMatch(code, @"^#\s*end\s*if", RegexOptions.IgnoreCase) && conditions.Count > 0)
			{
				conditions.Pop();
			}
		}
		return result;
	}

	/// <summary>
	/// Converts the type names of a declaration or statement line that the line conversions leave: typedef names
	/// and standard library classes, in type positions ("As T", "New T", "(Of T", casts) and before a constructor call.
	/// </summary>
	public static void ConvertTypes(ref string line, bool isFieldDeclaration)
	{
		// Uses followed by "<", "::" or "(Of" are left alone. A name whose conversion is only the
		// dotted form keeps its C++ spelling.
		line = Regex.Replace(line, @"\bstd::(?<name>\w+)\b(?!\s*(<|::|\(Of\b))", match =>
		{
			string converted = TypeNames.ConvertTypeName(match.Value);
			return converted == match.Value.Replace("::", ".") ? match.Value : converted;
		});
		if (TypeScope.Current.TypeAliases.Count == 0)
		{
			return;
		}
		// Field lines also replace a name after a comma. Other lines also replace the type operand
		// of CType, DirectCast and TryCast.
		string pattern = isFieldDeclaration ? @"(?<=\b(As|New|Of)\s+|,\s*)(?<name>\w+)\b" : @"(?<=\b(As|New|Of|CType\([^,]+,|DirectCast\([^,]+,|TryCast\([^,]+,)\s*)(?<name>\w+)\b";
		line = Regex.Replace(line, pattern, match =>
		{
			string alias;
			return TypeScope.Current.TypeAliases.TryGetValue(match.Groups["name"].Value, out alias) ? alias : match.Value;
		});
	}

	/// <summary>
	/// Records a delegate type that a function pointer declaration became (variables of it are not constructed).
	/// </summary>
	internal static void RegisterDelegate(string name)
	{
		Delegates.Add(name);
	}

	internal static bool IsDelegate(string name)
	{
		return Delegates.Contains(name);
	}

	internal static bool IsEnum(string name)
	{
		return Enums.Contains(name);
	}

	internal static bool IsNamespace(string name)
	{
		// "std" counts as a namespace even when no file opens it.
		return Namespaces.Contains(name) || name == "std";
	}

	/// <summary>
	/// Whether the file defines the type (a class, struct, union or enum).
	/// </summary>
	internal static bool IsKnownType(string name)
	{
		return Types.ContainsKey(name) || Enums.Contains(name);
	}

	internal static bool IsCliValueType(string name)
	{
		TypeDefinition definition;
		return Types.TryGetValue(name, out definition) && definition.IsCliValueType;
	}

	/// <summary>
	/// Whether the type is a C++/CLI interface ("interface class").
	/// </summary>
	internal static bool IsInterfaceType(string name)
	{
		TypeDefinition definition;
		return Types.TryGetValue(name, out definition) && definition.IsCliInterface;
	}

	/// <summary>
	/// Whether the type has pure virtual methods, so that VB declares it MustInherit.
	/// </summary>
	internal static bool HasPureVirtualMethods(string name)
	{
		TypeDefinition definition;
		return Types.TryGetValue(name, out definition) && definition.HasPureVirtualMethods;
	}

	/// <summary>
	/// Whether the type is a struct, or has no base types, with only pure virtual methods and no fields: VB makes it an interface.
	/// </summary>
	internal static bool CanBecomeInterface(string name)
	{
		TypeDefinition definition;
		if (!Types.TryGetValue(name, out definition))
		{
			// A type the file does not define can become an interface.
			return true;
		}
		return (definition.Keyword == "struct" || !definition.HasBases) && definition.HasPureVirtualMethods && !definition.HasOtherMethods && definition.FieldNames.Count == 0;
	}

	/// <summary>
	/// The C++ type of a field of the type, or "".
	/// </summary>
	internal static string FieldType(string typeName, string fieldName)
	{
		TypeDefinition definition;
		string type;
		if (Types.TryGetValue(typeName, out definition) && definition.FieldTypes.TryGetValue(fieldName, out type))
		{
			return type;
		}
		return "";
	}

	/// <summary>
	/// The names of the fields of the type in declaration order (for brace initialization).
	/// </summary>
	internal static List<string> FieldNames(string typeName)
	{
		TypeDefinition definition;
		// The type's own list is returned. An unknown type gets a new empty list.
		return Types.TryGetValue(typeName, out definition) ? definition.FieldNames : new List<string>();
	}

	/// <summary>
	/// The value given to a static field by its definition outside the type ("int X::count = 5;"), or "".
	/// </summary>
	internal static string StaticInitializer(string typeName, string fieldName)
	{
		string value;
		// The key has the form stored by CollectDeclarations, "Type::field", without template
		// arguments.
		return StaticInitializers.TryGetValue(typeName + "::" + fieldName, out value) ? value : "";
	}
}
