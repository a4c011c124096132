using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using CPlusPlusToVBConverter.NET;
using ConverterInfo = Converter.ConverterInfo;

/// <summary>
/// Declarations as VB statements: attributes, enums, fields, locals, initializers, parameter lists and the special
/// members (conversion operators, indexers, __declspec properties).
/// </summary>
internal static partial class StatementConverter
{
	/// <summary>
	/// The C++ text of the attributes taken off the line last (for MoveAttributesToNextLine).
	/// </summary>
	internal static string LastAttributeSource = "";

	/// <summary>
	/// The definition of a static field outside its type: "int X::count = 5", "int ns::X(Of T)::count".
	/// </summary>
	internal static readonly Regex StaticMemberDefinition = new Regex(@"^[\w\s:<>(),\*&]*?[\s\*&](?<type>[\w:]+(\(Of [^)]*\)|<[^=]*>)?)::(?<name>\w+)\s*(=.*|\(.*\)|\{.*\})?$", RegexOptions.Compiled);

	/// <summary>
	/// Whether the line outside any type defines a static field of a type ("int X::count = 5"), whose value the field's
	/// declaration in its type takes, so that the line itself goes.
	/// </summary>
	internal static bool IsStaticMemberDefinition(string code)
	{
		Match definition = StaticMemberDefinition.Match(code);
		// This applies only outside a type. A qualifier that is a namespace ("int ns::count")
		// gives a namespace variable, not a static field. A line that DeclarationParser reads is a
		// plain declaration.
		return definition.Success && TypeScope.Current.TypeDepth == 0 && !Preparation.IsNamespace(Identifiers.GetLastSegment(MethodHeaderParser.StripTemplateArguments(definition.Groups["type"].Value), -1)) && DeclarationParser.Parse(code) == null;
	}

	private static readonly HashSet<string> Collections = new HashSet<string>(StringComparer.Ordinal)
	{
		"List", "LinkedList", "Dictionary", "SortedDictionary", "HashSet", "SortedSet", "Stack", "Queue"
	};

	/// <summary>
	/// The integer types (VB names) that a count of elements has.
	/// </summary>
	private static readonly HashSet<string> IntegerTypes = new HashSet<string>(StringComparer.Ordinal)
	{
		"Integer", "UInteger", "Long", "ULong", "Short", "UShort", "Byte", "SByte"
	};

	/// <summary>
	/// The default values, of just that type, that VB infers a list's element type from.
	/// </summary>
	private static readonly Dictionary<string, string> DefaultValues = new Dictionary<string, string>(StringComparer.Ordinal)
	{
		{ "Integer", "0" }, { "Double", "0.0" }, { "Boolean", "False" }, { "String", "\"\"" }
	};

	/// <summary>
	/// Removes the exception specification of a function header: "throw(...)" (with a note unless empty), noexcept and noexcept(...).
	/// </summary>
	public static void ConvertExceptionSpecifications(ref string line)
	{
		MethodHeaderParser.Header header = MethodHeaderParser.Parse(line);
		if (header == null)
		{
			return;
		}
		// The match starts at the parameter list's ')', with an optional const between. "throw()"
		// adds no note.
		Match match = Regex.Match(line.Substring(header.ParameterClose), @"^\)\s*(const\s*)?(?<spec>throw\s*\((?<types>[^()]*)\))");
		if (match.Success)
		{
			if (match.Groups["types"].Value.Trim().Length > 0)
			{
				ConversionNotes.Add(NoteKind.MethodThrowClause);
			}
			// The removed text lies right of the ')', so header.ParameterClose stays valid for the
			// noexcept search.
			RemoveSpecification(ref line, header.ParameterClose + match.Groups["spec"].Index, match.Groups["spec"].Length);
		}
		// The balancing group matches nested parentheses, so "noexcept(noexcept(f()))" goes whole.
		Match noexcept = Regex.Match(line.Substring(header.ParameterClose), @"^\)\s*(const\s*)?(?<spec>noexcept(\s*\((?>[^()]+|\((?<d>)|\)(?<-d>))*\))?)");
		if (noexcept.Success)
		{
			RemoveSpecification(ref line, header.ParameterClose + noexcept.Groups["spec"].Index, noexcept.Groups["spec"].Length);
		}
	}

	/// <summary>
	/// Removes the specification with the spaces before it.
	/// </summary>
	private static void RemoveSpecification(ref string line, int index, int length)
	{
		// The spaces before the specification go too, so "f() const throw()" becomes "f() const".
		int start = index;
		while (start > 0 && line[start - 1] == ' ')
		{
			start--;
		}
		line = line.Remove(start, index + length - start);
	}

	/// <summary>
	/// Takes the attributes off the start of a line: "[x]" becomes "&lt;x&gt;" (one line each in attributeText, named
	/// arguments with ":="), a "returnvalue:" attribute goes to attributeRemainder (for the As clause), "assembly:" gives
	/// &lt;Assembly: x&gt;. C++11 attributes "[[x]]" are dropped with a note.
	/// </summary>
	public static void ExtractAttributes(ref string line, out string attributeText, out string attributeRemainder, out bool found)
	{
		attributeText = "";
		attributeRemainder = "";
		found = false;
		LastAttributeSource = "";
		string indentation = TextHelper.GetIndentation(line);
		string code = line.TrimStart();
		List<string> attributes = new List<string>();
		List<string> returnAttributes = new List<string>();
		StringBuilder source = new StringBuilder();
		while (code.StartsWith("["))
		{
			// "[[...]]" is dropped without entering LastAttributeSource or setting found.
			if (code.StartsWith("[["))
			{
				int end = code.IndexOf("]]", StringComparison.Ordinal);
				if (end == -1)
				{
					break;
				}
				ConversionNotes.Add(NoteKind.CPlus11AttributesIgnored);
				code = code.Substring(end + 2).TrimStart();
				continue;
			}
			int close = Brackets.FindClosingParen(code, 0);
			if (close == -1)
			{
				// An unclosed bracket ends the scan, and the rest of the line stays.
				break;
			}
			source.Append(code.Substring(0, close + 1));
			// Top-level commas separate attributes, so "[A, B(1, 2)]" gives two.
			foreach (string attribute in TextHelper.SplitTopLevel(code.Substring(1, close - 1), ',', false))
			{
				// The (?!:) keeps "ns::Attr" from being read as target "ns".
				Match target = Regex.Match(attribute, @"^(?<target>\w+)\s*:(?!:)\s*(?<rest>.*)$");
				string text = attribute;
				string targetName = "";
				if (target.Success)
				{
					targetName = target.Groups["target"].Value;
					text = target.Groups["rest"].Value;
				}
				text = ConvertAttributeText(text);
				if (targetName == "returnvalue")
				{
					returnAttributes.Add("<" + text + ">");
				}
				else if (targetName == "assembly" || targetName == "module")
				{
					// "assembly" and "module" become "Assembly:" and "Module:".
					attributes.Add("<" + char.ToUpperInvariant(targetName[0]) + targetName.Substring(1) + ": " + text + ">");
				}
				else
				{
					attributes.Add("<" + text + ">");
				}
			}
			found = true;
			code = code.Substring(close + 1).TrimStart();
		}
		LastAttributeSource = source.ToString();
		// Each attribute gets its own line. Return attributes are joined by spaces for the As
		// clause.
		attributeText = string.Join("\r\n", attributes.ToArray());
		attributeRemainder = string.Join(" ", returnAttributes.ToArray());
		line = indentation + code;
	}

	private static string ConvertAttributeText(string text)
	{
		string converted = text.Trim().Replace("::", ".");
		// A name followed by "=" (not "==") after '(' or ',' becomes a named argument.
		// "Obsolete(message = "x")" becomes "Obsolete(message:="x")".
		converted = Regex.Replace(converted, @"(?<=[(,]\s*)(?<name>\w+)\s*=(?!=)\s*", "${name}:=");
		converted = TextHelper.ReplaceWord(converted, "true", "True", true, true);
		converted = TextHelper.ReplaceWord(converted, "false", "False", true, true);
		return converted;
	}

	/// <summary>
	/// "Public enum class E : unsigned char" becomes "Public Enum E As Byte"; an anonymous enum is named, with a note.
	/// </summary>
	public static void ConvertEnumHeader(ref string line, out string enumName)
	{
		string indentation = TextHelper.GetIndentation(line);
		// The pattern allows optional modifier words, "class" or "struct" (dropped), an optional
		// name, an optional ": type" and an optional '{'. No match leaves the line unchanged with
		// an empty name.
		Match match = Regex.Match(line.Trim(), @"^(?<prefix>(\w+\s+)*?)enum(\s+(class|struct))?\b\s*(?<name>\w+)?\s*(:\s*(?<type>[^{]+))?\s*(\{\s*)?$");
		if (!match.Success)
		{
			enumName = "";
			return;
		}
		enumName = match.Groups["name"].Value;
		if (enumName.Length == 0)
		{
			enumName = "AnonymousEnum";
			MemberRegistry.Current.MakeUniqueName(ref enumName);
			ConversionNotes.Add(NoteKind.EnumsMustBeNamed);
		}
		string underlying = match.Groups["type"].Value.Trim();
		line = indentation + match.Groups["prefix"].Value + "Enum " + enumName + (underlying.Length > 0 ? " As " + TypeNames.ToVb(underlying) : "");
	}

	/// <summary>
	/// Writes the members of an enum line ("a, b = 2, c") to the output, one per line, with the line's attributes before
	/// them and its comment after the last.
	/// </summary>
	public static void ConvertEnumMember(string line, ConverterInfo info, StringBuilder output, bool attributeFound, string attributeText, ref string lineComment, out bool handled)
	{
		handled = false;
		string code = line.Trim().TrimEnd(';').Trim();
		if (code.Length == 0 || code.StartsWith("#") || code == "{" || code.StartsWith("}"))
		{
			return;
		}
		string[] members = TextHelper.SplitTopLevel(code, ',', false);
		List<string> converted = new List<string>();
		foreach (string member in members)
		{
			int equals = member.IndexOf('=');
			string name = (equals > -1 ? member.Substring(0, equals) : member).Trim();
			// One member that is not an identifier leaves the whole line unhandled. Nothing has
			// been written yet, so the output is untouched.
			if (!Identifiers.IsIdentifier(name))
			{
				return;
			}
			if (equals > -1)
			{
				string value = member.Substring(equals + 1).Trim().Replace("::", ".");
				LineConverter.ConvertNumericLiterals(ref value);
				LineConverter.ConvertCharacterLiterals(ref value, false);
				LineAdjustments.RestoreSpecialTokens(ref value);
				converted.Add(name + " = " + value);
			}
			else
			{
				converted.Add(name);
			}
		}
		string indentation = TextHelper.GetIndentation(line);
		// Pending notes go first, above the attributes.
		ConversionNotes.AppendTo(output);
		if (attributeFound)
		{
			foreach (string attribute in LineSplitter.Split(attributeText))
			{
				output.Append((output.Length > 0 ? "\r\n" : "") + indentation + attribute);
			}
		}
		for (int i = 0; i < converted.Count; i++)
		{
			string memberLine = indentation + converted[i];
			// Keywords.Escape runs first, then EscapeName on the name alone, taken up to the first
			// space.
			Keywords.Escape(ref memberLine);
			int nameEnd = memberLine.IndexOf(' ', indentation.Length);
			string memberName = nameEnd == -1 ? memberLine.Substring(indentation.Length) : memberLine.Substring(indentation.Length, nameEnd - indentation.Length);
			memberLine = indentation + EscapeName(memberName) + memberLine.Substring(indentation.Length + memberName.Length);
			output.Append((output.Length > 0 ? "\r\n" : "") + memberLine);
			// The line comment goes after the last member only. It is then cleared so the caller
			// does not write it again.
			if (i == converted.Count - 1 && lineComment.Length > 0)
			{
				output.Append(" " + Comments.VbMarker + lineComment);
				lineComment = "";
			}
		}
		handled = true;
	}

	/// <summary>
	/// A field declaration as VB declares it, without the access (MainPass adds it): "static int n" becomes
	/// "Shared n As Integer", "const int c = 1" "Const c As Integer = 1", "const int c" (set by a constructor)
	/// "ReadOnly c As Integer", "Foo f" "f As New Foo()", "int a[3]" "a(2) As Integer". A static field takes the value of
	/// its definition outside the type, and that definition ("int X::n = 5") leaves an empty line.
	/// </summary>
	public static void ConvertFieldDeclaration(ref string line, List<string> lines, int index, ref int insertIndex, string typeName, string enclosingTypeName, out string declaredType, string access, bool isConstant, out string fieldTypeName)
	{
		declaredType = "";
		fieldTypeName = "";
		string indentation = TextHelper.GetIndentation(line);
		string code = line.Trim();
		// The enclosing type name goes in front so the parser reads it as the field's type.
		if (enclosingTypeName.Length > 0)
		{
			code = enclosingTypeName + " " + code;
		}
		DeclarationParser.Declaration declaration = DeclarationParser.Parse(code);
		if (declaration == null)
		{
			return;
		}
		string owner = Identifiers.GetLastSegment(MethodHeaderParser.StripTemplateArguments(typeName), -1);
		bool isStatic = declaration.Has("static");
		bool inStructure = TypeScope.Current.AccessContext == VbKeywords.Structure;
		List<string> pieces = new List<string>();
		bool allConstant = true;
		foreach (DeclarationParser.Declarator declarator in declaration.Declarators)
		{
			// A static field without an initializer takes the value of its definition outside the
			// type. A value starting with "{" is a brace initializer.
			if (isStatic && declarator.InitializerKind == '\0')
			{
				string value = Preparation.StaticInitializer(owner, declarator.Name);
				if (value.Length > 0)
				{
					declarator.Initializer = value;
					declarator.InitializerKind = value.StartsWith("{") ? '{' : '=';
				}
			}
			if (declarator.BitField.Length > 0)
			{
				ConversionNotes.Add(NoteKind.TargetLanguageDoesNotAllowBitFields);
			}
			if (declarator.Initializer.Length > 0)
			{
				declarator.Initializer = ConvertLiteralValues(declarator.Initializer);
			}
			// Instance fields of a Structure are not constructed with New; shared ones are.
			pieces.Add(ConvertDeclarator(declaration, declarator, declarator.Name, !inStructure || isStatic, true, out string vbType, out bool isConstantValue));
			allConstant &= isConstantValue;
			if (declaredType.Length == 0)
			{
				declaredType = vbType;
			}
			if (declarator.IsReference && TypeNames.IsValueType(vbType))
			{
				ConversionNotes.Add(NoteKind.NoEquivalentToReferencesToValueTypes);
			}
		}
		fieldTypeName = declaration.Type;
		string keyword;
		// Const needs every declarator's value to be constant. A const field whose value is set
		// elsewhere, as by a constructor, is ReadOnly.
		if (declaration.IsConst && allConstant)
		{
			keyword = VbKeywords.Const;
		}
		else if (declaration.IsConst && declaration.Declarators[0].PointerLevel == 0)
		{
			keyword = isStatic ? VbKeywords.Shared + " ReadOnly" : "ReadOnly";
		}
		else if (isStatic)
		{
			keyword = VbKeywords.Shared;
		}
		else
		{
			keyword = "";
		}
		// Only a public, unmodified, single non-array field outside a Structure becomes an
		// auto-property, and only with the option on.
		if (keyword.Length == 0 && access == VbKeywords.Public && Options.LanguageOptions.ConvertPublicFieldsToAutoProperties && !inStructure && declaration.Declarators.Count == 1 && declaration.Declarators[0].Dimensions.Count == 0)
		{
			keyword = VbKeywords.Property;
		}
		line = indentation + (keyword.Length > 0 ? keyword + " " : "") + string.Join(", ", pieces.ToArray());
	}

	/// <summary>
	/// The VB values of C++ literals in an initializer that the statement conversions do not see (fields):
	/// NULL and nullptr are Nothing, L"x" is "x", and numeric and character literals as VB writes them.
	/// </summary>
	private static string ConvertLiteralValues(string value)
	{
		string converted = TextHelper.ReplaceWord(value, "NULL", "Nothing", true, true);
		converted = TextHelper.ReplaceWord(converted, "nullptr", "Nothing", true, true);
		// L, u, U and u8 prefixes before a string literal go, so L"x" becomes "x".
		converted = Regex.Replace(converted, @"\b[LuU]8?(?="")", "");
		LineConverter.ConvertNumericLiterals(ref converted);
		LineConverter.ConvertCharacterLiterals(ref converted, false);
		return converted;
	}

	/// <summary>
	/// One declarator as VB declares it: "name As Type [= value]", "name As New Type(args)", "name(upper) As Type"...
	/// isConstant tells whether the value is constant, so that a const declaration can be a VB Const.
	/// </summary>
	private static string ConvertDeclarator(DeclarationParser.Declaration declaration, DeclarationParser.Declarator declarator, string name, bool allowConstruction, bool allowInitializer, out string vbType, out bool isConstant)
	{
		isConstant = false;
		name = EscapeName(name);
		string baseType = TypeNames.NormalizeBuiltIn(declaration.Type).Length > 0 && TypeNames.IsBuiltIn(declaration.Type) ? TypeNames.NormalizeBuiltIn(declaration.Type) : declaration.Type;
		bool isAuto = declaration.Type == "auto";
		int pointerLevel = 0;
		bool isReference = false;
		// The declarator's stars are added so ToVb sees "int*" and not "int". auto gets no type.
		vbType = isAuto ? "" : TypeNames.ToVb(declaration.Type + new string('*', declarator.PointerLevel), out pointerLevel, out isReference);
		List<string> dimensions = new List<string>(declarator.Dimensions);
		// Without initializers, as for a catch parameter, the value and its kind are ignored.
		string initializer = allowInitializer ? declarator.Initializer : "";
		char initializerKind = allowInitializer ? declarator.InitializerKind : '\0';
		bool isCharType = baseType == "char" || baseType == "wchar_t" || baseType == "TCHAR";
		// With the option on, "char s[10]" becomes a String, and "{'a', 'b', '\0'}" becomes "ab".
		if (isCharType && declarator.PointerLevel == 0 && dimensions.Count == 1 && Options.CPlusPlusOptions.ConvertCharArraysToStrings)
		{
			vbType = "String";
			dimensions.Clear();
			if (initializer.StartsWith("{"))
			{
				initializer = CharacterListToString(initializer);
			}
			else if (initializerKind == '=' && initializer.StartsWith("L\""))
			{
				initializer = initializer.Substring(1);
			}
		}
		if (dimensions.Count > 0)
		{
			string rank = string.Concat(Repeat("()", dimensions.Count));
			if (initializerKind == '\0')
			{
				if (dimensions.Count == 1 && dimensions[0].Length > 0)
				{
					// A sized class array is filled with instances, because C++ constructs each
					// element. Other element types get "(upper)": "int a[3]" becomes "a(2)".
					string instances = allowConstruction && declarator.PointerLevel == 0 ? DefaultInstances(vbType, dimensions[0]) : null;
					if (instances != null)
					{
						return name + "() As " + vbType + " = " + instances;
					}
					return name + "(" + UpperBound(dimensions[0]) + ") As " + vbType;
				}
				// Several or unsized dimensions get empty parentheses per rank, plus rows for a
				// sized jagged array.
				return name + rank + " As " + vbType + JaggedArrayInitializer(vbType, dimensions);
			}
			// VB allows no explicit bounds on an array that has an initializer, so only the rank
			// is written.
			return name + rank + " As " + vbType + " = " + initializer;
		}
		if (isAuto)
		{
			return initializer.Length > 0 ? name + " = " + initializer : name;
		}
		if (pointerLevel > 0 && initializerKind == '=' && Regex.IsMatch(initializer, @"^new\s+[\w:\s]+\["))
		{
			// a pointer to an array created with new[] is the array
			return name + "() As " + vbType + " = " + initializer;
		}
		bool isClass = pointerLevel == 0 && !isReference && TypeNames.IsConstructedType(vbType, null) && !Preparation.IsDelegate(vbType);
		bool isCollection = IsCollection(vbType);
		// UseAsNew picks "f As New Foo()" over "f As Foo = New Foo()".
		string newKeyword = Options.VBOptions.UseAsNew ? " As New " : " As " + vbType + " = New ";
		if (initializerKind == '\0')
		{
			if (isClass && allowConstruction)
			{
				return name + newKeyword + vbType + (Options.VBOptions.OmitParenthesesOnDefaultConstructorCalls ? "" : "()");
			}
			return name + " As " + vbType;
		}
		if (initializerKind == '(' || initializerKind == '{')
		{
			// "std::vector<int> v{1, 2}" becomes a New list "From {1, 2}".
			if (isCollection && initializerKind == '{')
			{
				return name + newKeyword + vbType + "()" + (initializer.Length > 0 ? " From {" + FormatList(initializer) + "}" : "");
			}
			// Only "(n)" sizes a vector; "v{10}" is a list of one element.
			string sizedList = initializerKind == '(' && pointerLevel == 0 ? SizedList(vbType, initializer) : null;
			if (sizedList != null)
			{
				return name + " As " + vbType + " = " + sizedList;
			}
			if (pointerLevel == 0 && (isClass || isCollection))
			{
				return name + newKeyword + vbType + "(" + initializer + ")";
			}
			// "int x{}" keeps the VB default value.
			if (initializer.Length == 0)
			{
				return name + " As " + vbType;
			}
			isConstant = declarator.PointerLevel == 0 && IsConstantExpression(initializer);
			return name + " As " + vbType + " = " + initializer;
		}
		// '=' initializer
		if (initializer.StartsWith("{"))
		{
			string inner = Brackets.GetParenthesizedText(initializer, 0).Trim();
			if (isCollection)
			{
				return name + newKeyword + vbType + "()" + (inner.Length > 0 ? " From {" + FormatList(inner) + "}" : "");
			}
			if (isClass)
			{
				return name + " As " + vbType + " = " + initializer;
			}
		}
		Match construction = Regex.Match(initializer, @"^(new\s+|New\s+)?(?<type>[\w:.]+(\(Of [^)]*\)|<[^;]*>)?)\s*(\((?<arguments>.*)\))?$");
		// The initializer needs "new" or an argument list, so "= other" stays a copy. One pointer
		// level allows "Foo* p = new Foo(1)".
		if (construction.Success && (pointerLevel <= 1 && !isReference) && (isClass || isCollection || pointerLevel == 1) && (construction.Groups[1].Value.Length > 0 || construction.Groups[4].Success))
		{
			string constructedType = TypeNames.ConvertTypeName(construction.Groups["type"].Value);
			// Only a construction of the declared type becomes "As New". "Base* p = new Derived()"
			// stays an assignment.
			if (constructedType == vbType)
			{
				return name + newKeyword + vbType + "(" + construction.Groups["arguments"].Value + ")";
			}
		}
		isConstant = declarator.PointerLevel == 0 && IsConstantExpression(initializer);
		return name + " As " + vbType + " = " + initializer;
	}

	/// <summary>
	/// A declared name that VB reserves in just this spelling ("Get", "Step") in brackets; Keywords.Escape takes the other spellings.
	/// </summary>
	internal static string EscapeName(string name)
	{
		string keyword;
		// Only the exact reserved spelling is bracketed: "Step" is, "step" is not.
		return VbKeywords.Reserved.TryGetValue(name, out keyword) && keyword == name ? "[" + name + "]" : name;
	}

	private static string[] Repeat(string text, int count)
	{
		string[] parts = new string[count];
		for (int i = 0; i < count; i++)
		{
			parts[i] = text;
		}
		return parts;
	}

	/// <summary>
	/// The VB upper bound for a C++ array size: "3" gives "2", "N" gives "N - 1".
	/// </summary>
	private static string UpperBound(string dimension)
	{
		int size;
		if (int.TryParse(dimension.Trim(), out size))
		{
			return (size - 1).ToString();
		}
		// A size of "0" gives "-1", which VB reads as an empty array.
		return dimension.Trim() + " - 1";
	}

	/// <summary>
	/// The creation of an array whose elements C++ constructs (the ArrayHelper module, marked used): for a class
	/// "Arrays.InitializeWithDefaultInstances(Of T)(size)", for std::string "Arrays.InitializeStringArrayWithDefaultInstances(size)";
	/// null for other element types.
	/// </summary>
	private static string DefaultInstances(string vbType, string size)
	{
		string call;
		if (vbType == "String")
		{
			call = HelperClasses.InitializeStringArrayWithDefaultInstancesMethodName + "(" + size.Trim() + ")";
		}
		else if (TypeNames.IsConstructedType(vbType, null) && !Preparation.IsDelegate(vbType))
		{
			call = HelperClasses.InitializeWithDefaultInstancesMethodName + "(Of " + vbType + ")(" + size.Trim() + ")";
		}
		else
		{
			return null;
		}
		HelperClassRegistry.MarkUsed(HelperClassType.ArrayHelper);
		return HelperClasses.ArrayHelperClassName + "." + call;
	}

	/// <summary>
	/// The list that a vector declared with a size starts as (the VectorHelper module, marked used): "std::vector&lt;int&gt; v(10)"
	/// is "VectorHelper.InitializedList(10, 0)", "v(n, x)" "InitializedList(Of T)(n, x)", and a vector of vectors
	/// "g(n, std::vector&lt;int&gt;(m[, x]))" "VectorHelper.NestedList(n, m, 0)"; null for the other constructors (a copy, iterators).
	/// </summary>
	private static string SizedList(string vbType, string initializer)
	{
		const string ListPrefix = "List(Of ";
		string[] arguments = TextHelper.SplitTopLevel(initializer, ',', false);
		// Only a List(Of ...) with one or two arguments whose first is a count qualifies.
		// "v(other)" copies and is left alone.
		if (!vbType.StartsWith(ListPrefix) || arguments.Length == 0 || arguments.Length > 2 || !IsCount(arguments[0]))
		{
			return null;
		}
		// "List(Of Integer)" gives "Integer".
		string elementType = vbType.Substring(ListPrefix.Length, vbType.Length - ListPrefix.Length - 1);
		string value = arguments.Length == 2 ? arguments[1].Trim() : null;
		// A second argument ending in ')' with text before its '(' may construct the inner vector,
		// as in "std::vector<int>(m)".
		int innerOpen = value != null && value.EndsWith(")") ? Brackets.FindOpeningBracket(value, value.Length - 1) : -1;
		string innerConstruction = innerOpen > 0 ? value.Substring(0, innerOpen).Trim() : "";
		string call;
		if (elementType.StartsWith(ListPrefix) && (innerConstruction == elementType || Regex.IsMatch(innerConstruction, @"^(std::)?(vector|deque)\s*(<.*>|\(Of .*\))$")))
		{
			string[] innerArguments = TextHelper.SplitTopLevel(value.Substring(innerOpen + 1, value.Length - innerOpen - 2), ',', false);
			if (innerArguments.Length == 0 || innerArguments.Length > 2 || !IsCount(innerArguments[0]))
			{
				return null;
			}
			string innerType = elementType.Substring(ListPrefix.Length, elementType.Length - ListPrefix.Length - 1);
			// "g(n, std::vector<int>(m))" gives "NestedList(n, m, 0)".
			call = "NestedList" + ListArguments(innerType, arguments[0].Trim() + ", " + innerArguments[0].Trim(), innerArguments.Length == 2 ? innerArguments[1].Trim() : null);
		}
		else
		{
			call = "InitializedList" + ListArguments(elementType, arguments[0].Trim(), value);
		}
		HelperClassRegistry.MarkUsed(HelperClassType.VectorHelper);
		return HelperClasses.VectorHelperClassName + "." + call;
	}

	/// <summary>
	/// The arguments of a VectorHelper list: the sizes and the value given, or else the element type's default value
	/// ("(10, 0)"; "(Of T)(10, Nothing)" where VB cannot infer T from it).
	/// </summary>
	private static string ListArguments(string elementType, string sizes, string value)
	{
		string defaultValue;
		if (value == null && DefaultValues.TryGetValue(elementType, out defaultValue))
		{
			// DefaultValues holds literals from which VB infers the element type. Any other type,
			// or a given value, needs "(Of T)" with that value or Nothing.
			return "(" + sizes + ", " + defaultValue + ")";
		}
		return "(Of " + elementType + ")(" + sizes + ", " + (value ?? "Nothing") + ")";
	}

	/// <summary>
	/// Whether a constructor argument is a count of elements rather than a container or an iterator to copy from:
	/// an integer literal, an expression of an integer type, or one of unknown type that takes no begin or end.
	/// </summary>
	private static bool IsCount(string argument)
	{
		if (CodeScanner.IsIntegerLiteral(argument))
		{
			return true;
		}
		string type = MemberRegistry.Current.GetExpressionType(argument);
		if (type.Length > 0)
		{
			// A known type decides. An unknown one counts as a count unless it calls begin, end or
			// data, or holds a brace.
			return IntegerTypes.Contains(TypeNames.ToVb(type));
		}
		return !Regex.IsMatch(argument, @"\b(c?r?begin|c?r?end|data)\s*\(") && argument.IndexOf('{') == -1;
	}

	/// <summary>
	/// " = {New T(2) {}, New T(2) {}}" for a jagged array whose sizes are given: each row created with its size.
	/// </summary>
	private static string JaggedArrayInitializer(string vbType, List<string> dimensions)
	{
		int rows;
		// Rows are written only for two dimensions, a literal row count of at most 32 and a given
		// column size. Otherwise there is no initializer.
		if (dimensions.Count != 2 || !int.TryParse(dimensions[0].Trim(), out rows) || rows > 32 || dimensions[1].Trim().Length == 0)
		{
			return "";
		}
		string[] elements = new string[rows];
		for (int i = 0; i < rows; i++)
		{
			elements[i] = "New " + vbType + "(" + UpperBound(dimensions[1]) + ") {}";
		}
		return " = {" + string.Join(", ", elements) + "}";
	}

	/// <summary>
	/// {'s', 'a', 'm', '\0'} becomes "sam".
	/// </summary>
	private static string CharacterListToString(string initializer)
	{
		StringBuilder text = new StringBuilder("\"");
		foreach (Match character in Regex.Matches(initializer, @"'(?<c>\\.|[^'])'"))
		{
			string c = character.Groups["c"].Value;
			if (c == "\\0")
			{
				// '\0' ends the string, and later characters are dropped.
				break;
			}
			// A double quote is doubled, as VB writes it in a string.
			text.Append(c == "\"" ? "\"\"" : c);
		}
		return text.Append('"').ToString();
	}

	private static bool IsCollection(string vbType)
	{
		int open = vbType.IndexOf("(Of ", StringComparison.Ordinal);
		return open > -1 && Collections.Contains(vbType.Substring(0, open));
	}

	/// <summary>
	/// Whether VB accepts the value in a Const: literals, names (other constants) and operators, but no calls, new or braces.
	/// </summary>
	private static bool IsConstantExpression(string value)
	{
		if (value.Length == 0 || value.IndexOf('{') > -1 || Regex.IsMatch(value, @"\b(new|New|Nothing|this|Me)\b"))
		{
			return false;
		}
		// Literals become "0" so that parentheses, brackets or dots inside them do not count.
		string withoutLiterals = Regex.Replace(value, @"""([^""\\]|\\.)*""c?|'([^'\\]|\\.)*'", "0");
		// A call, an index or any '.' makes the value non-constant.
		return !Regex.IsMatch(withoutLiterals, @"[\w\]]\s*\(") && !withoutLiterals.Contains("[") && !withoutLiterals.Contains(".");
	}

	/// <summary>
	/// Converts the brace initializers of a declaration or assignment: arrays keep "{...}" (nested rows become
	/// "New T() {...}"), collections are created "As New T() From {...}", a class or structure gets
	/// "New T() With {.field = value}" (field names from the type) or "New T(values)".
	/// </summary>
	public static void ConvertInitializers(ref string line, List<string> lines, int index, bool isConstant)
	{
		int equals = FindBraceAssignment(line);
		if (equals == -1)
		{
			return;
		}
		int open = line.IndexOf('{', equals);
		int close = Brackets.FindClosingParen(line, open);
		if (close == -1)
		{
			return;
		}
		string inner = line.Substring(open + 1, close - open - 1).Trim();
		string before = line.Substring(0, equals).TrimEnd();
		string after = line.Substring(close + 1);
		Match declared = Regex.Match(before, @"(?<name>\w+)(?<rank>(\(\))*)\s+As\s+(?<type>[\w.]+(\(Of .*\))?(\(\))*)$");
		string vbType;
		int rank;
		if (declared.Success)
		{
			vbType = TypeNames.ElementType(declared.Groups["type"].Value, out rank);
			// Each "()" after the name adds a rank, so "a()() As Integer" gives rank 2.
			rank += declared.Groups["rank"].Value.Length / 2;
		}
		else
		{
			Match assigned = Regex.Match(before, @"(?<name>\w+)$");
			// Without an As clause the line must assign to a known local; otherwise it stays.
			string localType = assigned.Success ? LineClassifier.DeclaredLocalType(assigned.Groups["name"].Value) : "";
			if (localType.Length == 0)
			{
				return;
			}
			vbType = TypeNames.ElementType(localType, out rank);
		}
		string converted;
		if (rank > 0)
		{
			converted = ArrayInitializer(inner, vbType, rank);
			if (!declared.Success)
			{
				// An assignment gets "New T()..." in front, with the element type and rank written
				// out.
				converted = "New " + vbType + string.Concat(Repeat("()", rank)) + " " + converted;
			}
			line = before + " = " + converted + after;
			// VB has no Const arrays, so a Const with an array initializer becomes ReadOnly.
			if (isConstant && TextHelper.StartsWithToken(line, 0, VbKeywords.Const, true, true, true))
			{
				line = TextHelper.ReplaceWord(line, VbKeywords.Const, "ReadOnly", false, true);
			}
			return;
		}
		string constructed = TypeNames.ConvertTypeName(vbType);
		if (IsCollection(constructed))
		{
			converted = "New " + constructed + "()" + (inner.Length > 0 ? " From {" + FormatList(inner) + "}" : "");
		}
		else if (inner.Length == 0)
		{
			converted = "New " + constructed + "()";
		}
		else
		{
			List<string> fields = Preparation.FieldNames(constructed);
			string[] values = TextHelper.SplitTopLevel(inner, ',', false);
			// Values go to fields in declaration order, and there may be no more values than
			// fields. A '.' anywhere in the list selects the constructor form.
			if (fields.Count >= values.Length && values.Length > 0 && !inner.Contains("."))
			{
				List<string> assignments = new List<string>();
				for (int i = 0; i < values.Length; i++)
				{
					assignments.Add("." + fields[i] + " = " + values[i]);
				}
				converted = "New " + constructed + "() With {" + string.Join(", ", assignments.ToArray()) + "}";
			}
			else
			{
				converted = "New " + constructed + "(" + FormatList(inner) + ")";
			}
		}
		if (declared.Success)
		{
			// The "= " goes, so "p As T = {1, 2}" becomes "p As New T() With {...}".
			line = before.Substring(0, declared.Index) + declared.Groups["name"].Value + " As " + converted + after;
		}
		else
		{
			line = before + " = " + converted + after;
		}
	}

	/// <summary>
	/// The index of the '=' of "= {" outside literals (not "=="), or -1.
	/// </summary>
	private static int FindBraceAssignment(string line)
	{
		for (int i = 0; i < line.Length; i++)
		{
			int end = TextHelper.SkipNonCode(line, i);
			if (end != i)
			{
				i = end - 1;
				continue;
			}
			// This is a '=' that is not part of "==", "<=", ">=" or "!=", followed by '{'.
			if (line[i] == '=' && (i + 1 >= line.Length || line[i + 1] != '=') && (i == 0 || "=!<>".IndexOf(line[i - 1]) == -1) && TextHelper.NextNonWhitespaceChar(line, i + 1) == '{')
			{
				return i;
			}
		}
		return -1;
	}

	private static string ArrayInitializer(string inner, string elementType, int rank)
	{
		string[] elements = TextHelper.SplitTopLevel(inner, ',', false);
		if (rank <= 1)
		{
			return "{" + string.Join(", ", elements) + "}";
		}
		List<string> rows = new List<string>();
		foreach (string element in elements)
		{
			string row = element.Trim();
			if (row.StartsWith("{"))
			{
				// Nested rows get "New T() {...}" one rank lower: "{{1, 2}, {3, 4}}" of rank 2
				// gives two "New T() {...}" rows.
				row = "New " + elementType + string.Concat(Repeat("()", rank - 1)) + " " + ArrayInitializer(Brackets.GetParenthesizedText(row, 0), elementType, rank - 1);
			}
			rows.Add(row);
		}
		return "{" + string.Join(", ", rows.ToArray()) + "}";
	}

	/// <summary>
	/// The elements of a list with one space after each comma: "{1,2}" elements become "1, 2", nested lists too.
	/// </summary>
	private static string FormatList(string inner)
	{
		List<string> elements = new List<string>();
		foreach (string element in TextHelper.SplitTopLevel(inner, ',', false))
		{
			string trimmed = element.Trim();
			if (trimmed.StartsWith("{") && trimmed.EndsWith("}"))
			{
				// For "{1,{2,3}}" the inner text gives "1, {2, 3}".
				trimmed = "{" + FormatList(trimmed.Substring(1, trimmed.Length - 2)) + "}";
			}
			elements.Add(trimmed);
		}
		return string.Join(", ", elements.ToArray());
	}

	/// <summary>
	/// A local declaration as a VB one: "Dim x As T [= value]", "Dim f As New Foo(1)" for a constructed class,
	/// "Const" for a constant, "Static" for a static local, "Dim x = value" for auto. Each local is registered (and
	/// renamed if it must be). Outside a statement (a catch parameter) nothing is constructed or initialized.
	/// </summary>
	public static void ConvertLocalDeclaration(ref string line, List<string> lines, int index, ref int insertIndex, ConverterInfo info, bool isStatement, out string declaredType)
	{
		declaredType = "";
		string indentation = TextHelper.GetIndentation(line);
		DeclarationParser.Declaration declaration = DeclarationParser.Parse(line.Trim());
		if (declaration == null)
		{
			return;
		}
		List<string> pieces = new List<string>();
		bool allConstant = true;
		foreach (DeclarationParser.Declarator declarator in declaration.Declarators)
		{
			string cppType = declaration.Type + new string('*', declarator.PointerLevel);
			// auto registers with no type.
			string localType = declaration.Type == "auto" ? "" : TypeNames.ToVb(cppType);
			// The registered name, possibly renamed, is the one declared.
			string name = LocalVariables.Add(declarator.Name, localType, false, info);
			pieces.Add(ConvertDeclarator(declaration, declarator, name, isStatement, isStatement, out string vbType, out bool isConstantValue));
			allConstant &= isConstantValue;
			if (declaredType.Length == 0)
			{
				declaredType = vbType;
			}
			// Only a reference that is bound to a value gets the note.
			if (declarator.IsReference && declarator.InitializerKind != '\0' && TypeNames.IsValueType(vbType))
			{
				ConversionNotes.Add(NoteKind.NoEquivalentToReferencesToValueTypes);
			}
		}
		string keyword;
		// static wins over const, so "static const int x = 1" becomes a Static local.
		if (declaration.Has("static"))
		{
			keyword = "Static";
		}
		else if (declaration.IsConst && allConstant && isStatement)
		{
			keyword = VbKeywords.Const;
		}
		else
		{
			keyword = VbKeywords.Dim;
		}
		line = (isStatement ? indentation : "") + keyword + " " + string.Join(", ", pieces.ToArray());
	}

	/// <summary>
	/// A conversion operator ("operator int() const") becomes "Widening Operator CType(ByVal ImpliedObject As T) As Integer"
	/// ("Narrowing" when explicit); the body then uses ImpliedObject for the object.
	/// </summary>
	public static void ConvertConversionOperator(ref string line, ref string target, ConverterInfo info, List<string> lines, int index, ref int insertIndex, StringBuilder output, string access)
	{
		string indentation = TextHelper.GetIndentation(line);
		MethodHeaderParser.Header header = MethodHeaderParser.Parse(line.Trim());
		if (header == null)
		{
			return;
		}
		bool isExplicit = TextHelper.IndexOfToken(header.Prefix, "explicit", 0, true) > -1;
		// "explicit" may stand only on the prototype in the type when the operator is defined
		// outside it.
		if (!isExplicit && header.Qualifier.Length > 0)
		{
			isExplicit = TextHelper.IndexOfToken(Preparation.FindPrototype(header.QualifierType, header), "explicit", 0, true) > -1;
		}
		// The owner is the qualifier's type for a definition outside the type, else the current
		// type's simple name.
		string owner = Templates.InjectedClassName(header.Qualifier.Length > 0 ? header.QualifierType : Identifiers.GetLastSegment(MethodHeaderParser.StripTemplateArguments(TypeScope.Current.TypeName()), -1));
		target = TypeNames.ToVb(target);
		string parameter = (Options.VBOptions.OmitByVal ? "" : VbKeywords.ByVal + " ") + "ImpliedObject As " + owner;
		line = indentation + (isExplicit ? VbKeywords.Narrowing : VbKeywords.Widening) + " Operator CType(" + parameter + ") As " + target;
		int next = LineSearch.NextCodeLine(lines, index + 1, true);
		// Only an operator with a body uses ImpliedObject.
		if (next > -1 && lines[next].Trim() == "{")
		{
			info.UsesImpliedObject = true;
		}
	}

	/// <summary>
	/// The body of a __declspec property: a Get block calling the getter and a Set block calling the setter (lines
	/// inserted after the header); a property with one accessor is ReadOnly or WriteOnly.
	/// </summary>
	public static void ConvertDeclspecProperty(ref string line, string methodName, string propertyName, List<string> lines, int index, string currentNamespace, string typeName, StringBuilder output)
	{
		LineConverter.GetPropertyAccessors(out string getter, out string setter);
		string indentation = TextHelper.GetIndentation(line);
		string inner = indentation + SourceLayout.IndentUnit;
		// With one accessor, the property is ReadOnly or WriteOnly.
		if (getter.Length == 0 || setter.Length == 0)
		{
			int propertyIndex = TextHelper.IndexOfToken(line, VbKeywords.Property, 0, true);
			if (propertyIndex > -1)
			{
				line = line.Insert(propertyIndex, (getter.Length == 0 ? "WriteOnly " : "ReadOnly "));
			}
		}
		List<string> body = new List<string>();
		// The body is written in C++ form ("get", "{", "return g();") after the header, so the
		// later passes convert it like any other.
		body.Add(indentation + "{");
		if (getter.Length > 0)
		{
			body.Add(inner + "get");
			body.Add(inner + "{");
			body.Add(inner + SourceLayout.IndentUnit + "return " + getter + "();");
			body.Add(inner + "}");
		}
		if (setter.Length > 0)
		{
			body.Add(inner + "set");
			body.Add(inner + "{");
			body.Add(inner + SourceLayout.IndentUnit + setter + "(value);");
			body.Add(inner + "}");
		}
		body.Add(indentation + "}");
		lines.InsertRange(index + 1, body);
	}

	/// <summary>
	/// An operator[] becomes the default property Item (Default also when it stands outside its type): ReadOnly with a Get block around the body; when it returns a
	/// reference and its body returns one element, also a Set block that assigns that element.
	/// </summary>
	public static void ConvertIndexer(ref string line, List<string> lines, int index, bool isPrototype, bool returnsReference)
	{
		int open = isPrototype ? -1 : LineSearch.NextCodeLine(lines, index + 1, true);
		int close = open > -1 && lines[open].Trim() == "{" ? BlockScanner.FindClosingBrace(lines, open) : -1;
		string element = "";
		if (close > -1 && returnsReference)
		{
			int statement = LineSearch.NextCodeLine(lines, open + 1, true);
			string code = statement > -1 ? lines[statement] : "";
			Comments.SplitComment(ref code, out _);
			Match returned = Regex.Match(code.Trim(), @"^return\s+(?<element>.+?)\s*;?$");
			// An element is taken only when the return is the body's only statement.
			if (returned.Success && LineSearch.NextCodeLine(lines, statement + 1, true) == close)
			{
				element = returned.Groups["element"].Value;
			}
		}
		int propertyIndex = TextHelper.IndexOfToken(line, VbKeywords.Property, 0, true);
		if (propertyIndex > -1)
		{
			// Item is always Default, and ReadOnly unless a Set block can be made.
			line = line.Insert(propertyIndex, VbKeywords.Default + " " + (element.Length == 0 ? "ReadOnly " : ""));
		}
		if (close == -1)
		{
			return;
		}
		string inner = TextHelper.GetIndentation(lines[open]) + SourceLayout.IndentUnit;
		List<string> closing = new List<string>();
		closing.Add(inner + "}");
		if (element.Length > 0)
		{
			closing.Add(inner + "set");
			closing.Add(inner + "{");
			closing.Add(inner + SourceLayout.IndentUnit + element + " = value;");
			closing.Add(inner + "}");
		}
		// The closing lines go in at the brace first, so the body lines from open + 1 to close - 1
		// keep their indices for the indenting loop.
		lines.InsertRange(close, closing);
		for (int i = open + 1; i < close; i++)
		{
			// Blank lines and "ignore" markers are not indented. A marker must stay exactly
			// "ignore" to be recognized.
			if (lines[i].Trim().Length > 0 && lines[i] != "ignore")
			{
				lines[i] = SourceLayout.IndentUnit + lines[i];
			}
		}
		lines.Insert(open + 1, inner + "{");
		// Both lines go in at open + 1 with "{" inserted first, so "get" ends up before it.
		lines.Insert(open + 1, inner + "get");
	}

	/// <summary>
	/// Converts the parameter list and the return type of a method header (in the form ConvertMethodSignature gives) to
	/// VB: "Function f(ByVal a As Integer) As Integer", "Sub New(...)", "Property Item(...) As T", "operator +(...) As T".
	/// Parameters are registered as locals; a constructor's initializer list becomes statements at the start of its body
	/// (MyBase.New for a base, Me.New for another constructor, "Me.field = value" for a field).
	/// </summary>
	public static void ConvertParameters(ref string line, List<string> lines, ref int index, ref int insertIndex, StringBuilder output, string methodName, bool isIndexer, out bool needsStaticLocals, List<string> extraLines, string typeName, List<string> baseTypeNames, bool isPrototype, bool isStatic, string attributeRemainder, string templateDeclaration, out bool returnsByReference, LineKind kind, bool isOperator, bool isConstructor, Dictionary<string, int> overloads, Dictionary<string, TemplateInfo> templateInfos, string defaultAccess, bool isDelegate, out bool signatureAdjusted, out ReturnTypeInfo returnTypeInfo, ConverterInfo info, string parameterPrefix)
	{
		needsStaticLocals = false;
		returnsByReference = false;
		signatureAdjusted = false;
		returnTypeInfo = null;
		string indentation = TextHelper.GetIndentation(line);
		string code = line.Trim();
		// These headers are already complete.
		if (Regex.IsMatch(code, @"\bSub Dispose\(\)") || code.StartsWith("Delegate ", StringComparison.Ordinal) || TextHelper.IndexOfToken(code, "Operator CType", 0, false) > -1)
		{
			return;
		}
		MethodHeaderParser.Header header = MethodHeaderParser.Parse(code);
		if (header == null)
		{
			return;
		}
		List<string> modifiers = new List<string>();
		string returnType = "";
		foreach (string word in SplitModifiers(header.Prefix, out returnType))
		{
			modifiers.Add(word);
		}
		// A constructor takes no method type parameters.
		Templates.SetMethodTypeParameters(isConstructor ? "" : templateDeclaration);
		string[] parameters = header.ParameterList;
		// "main(int argc, char* argv[])" or "char** argv" becomes "args() As String".
		bool isMain = header.Name == "Main" && Regex.IsMatch(header.Parameters, @"^\s*int\s+\w+\s*,\s*(const\s+)?(char|wchar_t|TCHAR)\s*(\*\s*\w+\s*\[\s*\]|\*\s*\*\s*\w+)\s*$");
		StringBuilder parameterText = new StringBuilder();
		if (isMain)
		{
			parameterText.Append((Options.VBOptions.OmitByVal ? "" : VbKeywords.ByVal + " ") + "args() As String");
		}
		else
		{
			for (int i = 0; i < parameters.Length; i++)
			{
				if (i > 0)
				{
					parameterText.Append(", ");
				}
				parameterText.Append(ConvertParameter(parameters[i], i, parameters.Length, isDelegate || isPrototype, info, out bool renamed, parameterPrefix));
				signatureAdjusted |= renamed;
			}
		}
		string trailing = header.Trailing;
		// A pure virtual "= 0" is carried to the end of the header.
		bool isPure = Regex.IsMatch(trailing, @"^=\s*0\b");
		bool isVoid = returnType == "void" || returnType.Length == 0 && !isOperator;
		string keyword;
		string name = header.Name;
		if (isConstructor)
		{
			keyword = "Sub";
			if (templateDeclaration.Length > 0)
			{
				ConversionNotes.Add(NoteKind.CPlusTemplateSpecifierCannotBeConverted);
			}
			templateDeclaration = "";
		}
		else if (isIndexer)
		{
			keyword = VbKeywords.Property;
			name = "Item";
		}
		else if (kind == LineKind.DeclspecProperty)
		{
			keyword = VbKeywords.Property;
		}
		else if (isOperator)
		{
			string symbol = name.Substring("operator".Length).Trim();
			keyword = "";
			name = "operator " + symbol;
			bool isOrphan = typeName.Length == 0 && LineConverter.IsMemberOutsideType && !isStatic;
			// "operator()" is always a Function. Outside a type, "->" and a unary "*" (no
			// parameters) are too, under their own names.
			if (symbol == "()" || isOrphan && (symbol == "->" || symbol == "*" && parameters.Length == 0))
			{
				keyword = "Function";
				if (!isPrototype && info.Blocks.Count > 0 && info.Blocks.Peek().Kind == BlockKind.OperatorBlock)
				{
					info.Blocks.Peek().ChangeToFunction();
				}
				if (isOrphan)
				{
					name = symbol == "()" ? LineConverter.CallOperatorName : symbol == "->" ? "Dereference" : "Indirection";
				}
			}
			else if (isOrphan && NamingHelper.IsOverloadableOperator(symbol) && LineClassifier.NeedsImpliedObjectParameter(symbol, parameters.Length))
			{
				// MainPass adds the object parameter inside types only: an implementation outside its type gets it here
				string impliedObject = (Options.VBOptions.OmitByVal ? "" : VbKeywords.ByVal + " ") + "ImpliedObject As " + LineConverter.CurrentMethodOwner;
				parameterText.Insert(0, parameterText.Length > 0 ? impliedObject + ", " : impliedObject);
				if (!isPrototype)
				{
					info.UsesImpliedObject = true;
				}
			}
		}
		else
		{
			keyword = isVoid ? "Sub" : "Function";
			name = EscapeName(name);
		}
		// A template header equal to the owner's type arguments is the class's own.
		if (templateDeclaration.Length > 0 && templateDeclaration == LineConverter.OwnerTypeArguments)
		{
			// the template header of a class template's member implemented outside it
			templateDeclaration = "";
			Templates.SetMethodTypeParameters("");
		}
		if (templateDeclaration.Length > 0 && !isOperator && !isIndexer)
		{
			ConversionNotes.Add(NoteKind.CPlusTemplateSpecifierWasReplaced);
			// The type parameters follow the name, and templateInfos is keyed by the C++ name.
			name += templateDeclaration;
			templateInfos[header.Name] = new TemplateInfo();
		}
		string asClause = "";
		if (!isConstructor && !(keyword == "Sub") && returnType.Length > 0 && returnType != "void")
		{
			string vbReturnType = TypeNames.ToVb(returnType, out int pointerLevel, out bool isReference);
			if (returnType == "auto")
			{
				ConversionNotes.Add(NoteKind.AutoFunctionTypeNotDetermined);
				vbReturnType = "";
			}
			if (pointerLevel > 0 && TypeNames.IsValueType(vbReturnType))
			{
				ConversionNotes.Add(NoteKind.MethodReturningPointerToValueType);
			}
			// A const reference return is not a return by reference.
			returnsByReference = isReference && !Regex.IsMatch(returnType, @"\bconst\b");
			if (vbReturnType.Length > 0)
			{
				// Return-value attributes sit inside the As clause: "As <A> Integer".
				asClause = " As " + (attributeRemainder.Length > 0 ? attributeRemainder + " " : "") + vbReturnType;
				returnTypeInfo = new ReturnTypeInfo();
				returnTypeInfo.TypeName = vbReturnType;
				returnTypeInfo.IsPointer = pointerLevel > 0;
				returnTypeInfo.IsReference = isReference;
			}
		}
		if (isConstructor && !isPrototype)
		{
			int colon = trailing.IndexOf(':');
			if (colon > -1)
			{
				InsertInitializers(trailing.Substring(colon + 1), lines, index, typeName, baseTypeNames);
			}
		}
		if (!isPrototype)
		{
			needsStaticLocals = HasStaticLocals(lines, index);
		}
		// Overloads are counted by name, with constructors under "New".
		string overloadKey = isConstructor ? "New" : name;
		int count;
		overloads.TryGetValue(overloadKey, out count);
		overloads[overloadKey] = count + 1;
		StringBuilder result = new StringBuilder(indentation);
		foreach (string modifier in modifiers)
		{
			result.Append(modifier + " ");
		}
		if (keyword.Length > 0)
		{
			result.Append(keyword + " ");
		}
		result.Append(name + "(" + parameterText + ")" + asClause);
		if (isPure)
		{
			result.Append(" = 0");
		}
		line = result.ToString();
		if (kind == LineKind.APIDeclaration && LineConverter.IsDllImport)
		{
			ConversionNotes.Add(NoteKind.EnterTheDllNameInTheAttribute);
			ConversionNotes.AppendTo(output);
			// The DllImport attribute, with an empty name, goes before the header, under the note.
			output.Append((output.Length > 0 ? "\r\n" : "") + indentation + "<System.Runtime.InteropServices.DllImport(\"\")>");
		}
	}

	/// <summary>
	/// Splits a header prefix into the modifiers (static is Shared by now; virtual, Overrides, NotOverridable...) and the return type.
	/// </summary>
	private static List<string> SplitModifiers(string prefix, out string returnType)
	{
		List<string> modifiers = new List<string>();
		string rest = prefix.Trim();
		while (true)
		{
			string word = Identifiers.ReadIdentifier(rest, 0);
			// "Public Shared int" gives Public and Shared, with "int" left as the return type.
			if (word == VbKeywords.Public || word == VbKeywords.Private || word == "Protected" || word == VbKeywords.Friend || word == VbKeywords.Shared || word == CppKeywords.Virtual || word == VbKeywords.Overridable || word == VbKeywords.Overrides || word == VbKeywords.NotOverridable || word == VbKeywords.MustOverride || word == VbKeywords.Shadows || word == "Overloads" || word == CppKeywords.Static)
			{
				modifiers.Add(word);
				rest = rest.Substring(word.Length).Trim();
				continue;
			}
			break;
		}
		returnType = LineClassifier.RemoveSpecifiers(rest);
		return modifiers;
	}

	/// <summary>
	/// One parameter as VB declares it: "ByVal a As Integer", "ByRef r As Integer" for a non-const reference or a pointer
	/// to a value type, "ByVal p() As Integer" for an array, "Optional ByVal i As Integer = 0" with a default value,
	/// "ByVal ParamArray args() As Object" for "...", a delegate type for a function pointer. Unless it belongs to a
	/// delegate or prototype, the parameter is registered as a local of the method (renamed tells whether its name changed).
	/// </summary>
	internal static string ConvertParameter(string parameter, int position, int count, bool isDelegate, ConverterInfo info, out bool renamed, string prefix = "")
	{
		renamed = false;
		string byVal = Options.VBOptions.OmitByVal ? "" : VbKeywords.ByVal + " ";
		string text = parameter.Trim();
		if (text == "...")
		{
			return byVal + "ParamArray args() As Object";
		}
		// "int (*cb)(int, int)" becomes a delegate through the std::function form.
		Match functionPointer = Regex.Match(text, @"^(?<type>[\w:<>\s\*&]+?)\s*\(\s*\*\s*(?<name>\w*)\s*\)\s*\((?<parameters>.*)\)$");
		if (functionPointer.Success)
		{
			string name = functionPointer.Groups["name"].Value.Length > 0 ? functionPointer.Groups["name"].Value : prefix + "UnnamedParameter";
			string delegateType = TypeNames.ToVb("std::function<" + functionPointer.Groups["type"].Value + "(" + functionPointer.Groups["parameters"].Value + ")>");
			return byVal + name + " As " + delegateType;
		}
		DeclarationParser.Declaration declaration = DeclarationParser.ParseParameter(text);
		if (declaration == null)
		{
			return byVal + text;
		}
		DeclarationParser.Declarator declarator = declaration.Declarators[0];
		string parameterName = declarator.Name;
		if (parameterName.Length == 0)
		{
			// Unnamed parameters get "UnnamedParameter" for the first and "UnnamedParameter2" for
			// the second.
			parameterName = prefix + "UnnamedParameter" + (position > 0 ? (position + 1).ToString() : "");
		}
		string vbType = TypeNames.ToVb(declaration.Type + new string('*', declarator.PointerLevel), out int pointerLevel, out bool isReference);
		isReference |= declarator.IsReference;
		List<string> dimensions = new List<string>(declarator.Dimensions);
		string baseType = TypeNames.NormalizeBuiltIn(declaration.Type);
		if ((baseType == "char" || baseType == "wchar_t") && declarator.PointerLevel == 0 && dimensions.Count == 1 && Options.CPlusPlusOptions.ConvertCharArraysToStrings)
		{
			vbType = "String";
			dimensions.Clear();
		}
		if (vbType == "String" && pointerLevel > 0)
		{
			// char** (and char*[]) hold strings
			dimensions.AddRange(Repeat("", pointerLevel));
			pointerLevel = 0;
		}
		// A non-const lvalue reference or a pointer to a value type is ByRef. Const and rvalue
		// references are ByVal.
		bool byReference = isReference && !declaration.IsConst && !declarator.IsRValueReference || pointerLevel > 0 && TypeNames.IsValueType(vbType);
		if (!isDelegate && info != null)
		{
			string registered = LocalVariables.Add(parameterName, vbType, true, info);
			renamed = registered != parameterName;
			parameterName = registered;
		}
		parameterName = EscapeName(parameterName);
		StringBuilder result = new StringBuilder();
		// A default value makes the parameter Optional.
		bool isOptional = declarator.InitializerKind == '=' || declarator.InitializerKind == '{';
		if (isOptional)
		{
			result.Append("Optional ");
		}
		result.Append(byReference ? "ByRef " : byVal);
		string rank = string.Concat(Repeat("()", dimensions.Count));
		if (Options.VBOptions.ArraySpecifierAfterType)
		{
			result.Append(parameterName + " As " + vbType + rank);
		}
		else
		{
			result.Append(parameterName + rank + " As " + vbType);
		}
		if (isOptional)
		{
			result.Append(" = " + ConvertDefaultValue(declarator.InitializerKind == '{' ? "{" + declarator.Initializer + "}" : declarator.Initializer, vbType));
		}
		return result.ToString();
	}

	/// <summary>
	/// The VB constant for a default parameter value: NULL, nullptr, "{}" and constructor calls are Nothing; literals
	/// as VB writes them; "E::x" as "E.x".
	/// </summary>
	private static string ConvertDefaultValue(string value, string vbType)
	{
		string trimmed = value.Trim();
		// Constructions are not constants, so they become Nothing. "T(5)" with one number stays.
		if (trimmed == "NULL" || trimmed == "nullptr" || trimmed.StartsWith("{") || Regex.IsMatch(trimmed, @"^(new\s+)?[\w:.]+(<.*>|\(Of .*\))?\s*\(.*\)$") && !Regex.IsMatch(trimmed, @"^\w+\s*\(\s*[\d.]+\s*\)$"))
		{
			return "Nothing";
		}
		// A "0" for a String or Object is a null pointer.
		if (trimmed == "0" && (vbType == "String" || vbType == "Object"))
		{
			return "Nothing";
		}
		Match character = Regex.Match(trimmed, @"^L?'(?<c>\\.|[^'])'$");
		if (character.Success)
		{
			string c = character.Groups["c"].Value;
			switch (c)
			{
				case "\\0":
					return "ControlChars.NullChar";
				case "\\n":
					return "ControlChars.Lf";
				case "\\t":
					return "ControlChars.Tab";
				case "\\r":
					return "ControlChars.Cr";
				case "\\'":
					return "\"'\"c";
				case "\"":
					return "\"\"\"\"c";
				default:
					return "\"" + c.TrimStart('\\') + "\"c";
			}
		}
		string converted = Regex.Replace(trimmed, @"^[LuU]8?(?="")", "");
		// "0x1Fu" becomes "&H1F".
		converted = Regex.Replace(converted, @"\b0[xX](?<hex>[0-9a-fA-F]+)[uUlL]*\b", "&H${hex}");
		converted = Regex.Replace(converted, @"\b(?<number>\d+\.\d*|\.\d+|\d+)[fF]\b", "${number}F");
		// Integer suffixes go, so "10UL" becomes "10".
		converted = Regex.Replace(converted, @"\b(?<number>\d+)[uUlL]+\b", "${number}");
		converted = TextHelper.ReplaceWord(converted, "true", "True", true, true);
		converted = TextHelper.ReplaceWord(converted, "false", "False", true, true);
		return converted.Replace("::", ".");
	}

	/// <summary>
	/// Inserts the statements of a constructor initializer list after the opening brace of the body.
	/// </summary>
	private static void InsertInitializers(string initializerList, List<string> lines, int index, string typeName, List<string> baseTypeNames)
	{
		int open = LineSearch.NextCodeLine(lines, index + 1, true);
		if (open == -1 || lines[open].Trim() != "{")
		{
			return;
		}
		string owner = LineConverter.CurrentMethodOwner.Length > 0 ? LineConverter.CurrentMethodOwner : Identifiers.GetLastSegment(MethodHeaderParser.StripTemplateArguments(typeName), -1);
		string indentation = TextHelper.GetIndentation(lines[open]) + SourceLayout.IndentUnit;
		List<string> baseCalls = new List<string>();
		List<string> assignments = new List<string>();
		foreach (string initializer in TextHelper.SplitTopLevel(initializerList, ',', false))
		{
			Match match = Regex.Match(initializer.Trim(), @"^(?<name>[\w:]+(<.*>|\(Of [^)]*\))?)\s*(\((?<arguments>.*)\)|\{(?<braces>.*)\})$");
			if (!match.Success)
			{
				continue;
			}
			string name = match.Groups["name"].Value;
			string arguments = match.Groups["arguments"].Success ? match.Groups["arguments"].Value.Trim() : match.Groups["braces"].Value.Trim();
			string simpleName = Identifiers.GetLastSegment(MethodHeaderParser.StripTemplateArguments(name), -1);
			string fieldType = Preparation.FieldType(owner, simpleName);
			// A name equal to the owner is another constructor, called with Me.New.
			if (simpleName == owner)
			{
				baseCalls.Add(indentation + "Me.New(" + arguments + ");");
			}
			else if (fieldType.Length == 0 && (IsBaseType(simpleName, baseTypeNames) || name.Contains("::") || TypeNames.FindTemplateOpen(name) > -1 || Preparation.IsKnownType(simpleName)))
			{
				baseCalls.Add(indentation + "MyBase.New(" + arguments + ");");
			}
			else
			{
				string vbFieldType = fieldType.Length > 0 ? TypeNames.ToVb(fieldType, out int pointerLevel, out bool isReference) : "";
				bool isClass = fieldType.Length > 0 && !fieldType.EndsWith("*") && !fieldType.EndsWith("&") && TypeNames.IsConstructedType(vbFieldType, null) && !Preparation.IsDelegate(vbFieldType);
				if (isClass && arguments.Length > 0)
				{
					// A class-typed field (not a pointer or reference) with arguments is
					// constructed, and a vector with a size goes through SizedList.
					assignments.Add(indentation + "Me." + simpleName + " = " + (SizedList(vbFieldType, arguments) ?? "New " + vbFieldType + "(" + arguments + ")") + ";");
				}
				else if (arguments.Length > 0)
				{
					assignments.Add(indentation + "Me." + simpleName + " = " + arguments + ";");
				}
			}
		}
		if (baseCalls.Count > 1)
		{
			ConversionNotes.Add(NoteKind.ConstructorHasCallsToMultipleBaseClassConstructors);
		}
		// Base and Me.New calls come before the field assignments, because VB needs a constructor
		// call as the first statement of a constructor.
		baseCalls.AddRange(assignments);
		// The statements keep their C++ form (with ';') because the body is converted after this.
		lines.InsertRange(open + 1, baseCalls);
	}

	private static bool IsBaseType(string name, List<string> baseTypeNames)
	{
		if (baseTypeNames == null)
		{
			return false;
		}
		foreach (string baseTypeName in baseTypeNames)
		{
			if (Identifiers.GetLastSegment(MethodHeaderParser.StripTemplateArguments(baseTypeName), -1) == name)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Whether the body of the method that starts at the index declares static locals.
	/// </summary>
	private static bool HasStaticLocals(List<string> lines, int index)
	{
		int open = LineSearch.NextCodeLine(lines, index + 1, true);
		if (open == -1 || lines[open].Trim() != "{")
		{
			return false;
		}
		int close = BlockScanner.FindClosingBrace(lines, open);
		for (int i = open + 1; i < close; i++)
		{
			// Any line starting with "static" in the body counts, nested blocks included.
			if (TextHelper.StartsWithToken(lines[i], 0, CppKeywords.Static, true, true, true))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Puts the modifiers of a finished method header in order: duplicates go, and combinations VB refuses are mended
	/// (Overridable on a Private or Shared method, Overridable with Overrides, a Private MustOverride becomes Protected,
	/// Shared on an operator that became a method); the object parameter of an operator of a generic type gets its type arguments.
	/// </summary>
	public static void FinishMethodHeader(ref string line, string methodName, BlockKind blockKind)
	{
		string indentation = TextHelper.GetIndentation(line);
		string code = line.Substring(indentation.Length);
		Match modifiersMatch = Regex.Match(code, @"^((<[^>]*>\s*)*)((Public|Private|Protected|Friend|Shared|Overridable|Overrides|NotOverridable|MustOverride|Shadows|Overloads|Default|ReadOnly|WriteOnly|Widening|Narrowing)\s+)+");
		if (!modifiersMatch.Success)
		{
			return;
		}
		string attributes = modifiersMatch.Groups[1].Value;
		List<string> modifiers = new List<string>();
		foreach (string word in code.Substring(attributes.Length, modifiersMatch.Length - attributes.Length).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
		{
			// Duplicates go, and the first occurrence keeps its place.
			if (!modifiers.Contains(word))
			{
				modifiers.Add(word);
			}
		}
		// An operator that became a method is not Shared, with operator new and delete excepted.
		if (methodName.StartsWith(CppKeywords.Operator, StringComparison.Ordinal) && Regex.IsMatch(code.Substring(modifiersMatch.Length), @"^(Function|Sub)\b") && !Regex.IsMatch(methodName, @"^operator\s*(new|delete)"))
		{
			// an operator that became a method (operator(), -> and unary *) belongs to the object
			modifiers.Remove(VbKeywords.Shared);
		}
		bool isPrivate = modifiers.Contains(VbKeywords.Private);
		bool isShared = modifiers.Contains(VbKeywords.Shared);
		// VB allows Overridable neither on Private or Shared members nor together with Overrides.
		if (isPrivate || isShared || modifiers.Contains(VbKeywords.Overrides))
		{
			modifiers.Remove(VbKeywords.Overridable);
		}
		if (isShared)
		{
			modifiers.Remove(VbKeywords.Overrides);
			modifiers.Remove(VbKeywords.MustOverride);
		}
		// VB allows no Private MustOverride.
		if (isPrivate && modifiers.Contains(VbKeywords.MustOverride))
		{
			modifiers[modifiers.IndexOf(VbKeywords.Private)] = "Protected";
		}
		if (modifiers.Remove(VbKeywords.Default))
		{
			// Default goes first.
			modifiers.Insert(0, VbKeywords.Default);
		}
		line = indentation + attributes + string.Join(" ", modifiers.ToArray()) + " " + code.Substring(modifiersMatch.Length);
		// A type not followed by "(" gets its type arguments from InjectedClassName.
		line = Regex.Replace(line, @"(?<=\bImpliedObject As )(?<type>\w+)\b(?!\()", match => Templates.InjectedClassName(match.Value));
	}
}
