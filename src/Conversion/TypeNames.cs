using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// C++ type names and their VB equivalents: built-in types, the standard library types that have a .NET
/// counterpart, and whole declared types (qualifiers, template arguments and typedef aliases resolved).
/// </summary>
internal static class TypeNames
{
	/// <summary>
	/// Built-in C++ types (spelled in the normal word order, see NormalizeBuiltIn) and the VB types they become.
	/// </summary>
	private static readonly Dictionary<string, string> BuiltInTypes = new Dictionary<string, string>(StringComparer.Ordinal)
	{
		{ "bool", "Boolean" },
		{ "char", "Char" },
		{ "signed char", "SByte" },
		{ "unsigned char", "Byte" },
		{ "wchar_t", "Char" },
		{ "char8_t", "Byte" },
		{ "char16_t", "Char" },
		{ "char32_t", "Integer" },
		{ "short", "Short" },
		{ "unsigned short", "UShort" },
		{ "int", "Integer" },
		{ "unsigned", "UInteger" },
		{ "long", "Integer" },
		{ "unsigned long", "UInteger" },
		{ "long long", "Long" },
		{ "unsigned long long", "ULong" },
		{ "float", "Single" },
		{ "double", "Double" },
		{ "long double", "Double" },
		{ "__int8", "SByte" },
		{ "unsigned __int8", "Byte" },
		{ "__int16", "Short" },
		{ "unsigned __int16", "UShort" },
		{ "__int32", "Integer" },
		{ "unsigned __int32", "UInteger" },
		{ "__int64", "Long" },
		{ "unsigned __int64", "ULong" },
		{ "int8_t", "SByte" },
		{ "uint8_t", "Byte" },
		{ "int16_t", "Short" },
		{ "uint16_t", "UShort" },
		{ "int32_t", "Integer" },
		{ "uint32_t", "UInteger" },
		{ "int64_t", "Long" },
		{ "uint64_t", "ULong" },
		{ "size_t", "Integer" },
		{ "ssize_t", "Integer" },
		{ "ptrdiff_t", "Integer" },
		{ "intptr_t", "IntPtr" },
		{ "uintptr_t", "UIntPtr" },
		{ "nullptr_t", "Object" },
		{ "va_list", "Integer" }
	};

	/// <summary>
	/// Standard library (and C++/CLI) type names without template arguments and their .NET equivalents.
	/// </summary>
	private static readonly Dictionary<string, string> LibraryTypes = new Dictionary<string, string>(StringComparer.Ordinal)
	{
		{ "string", "String" },
		{ "wstring", "String" },
		{ "u16string", "String" },
		{ "u32string", "String" },
		{ "string_view", "String" },
		{ "wstring_view", "String" },
		{ "exception", "Exception" },
		{ "runtime_error", "Exception" },
		{ "logic_error", "Exception" },
		{ "invalid_argument", "ArgumentException" },
		{ "out_of_range", "ArgumentOutOfRangeException" },
		{ "length_error", "ArgumentException" },
		{ "domain_error", "ArgumentException" },
		{ "overflow_error", "OverflowException" },
		{ "underflow_error", "ArithmeticException" },
		{ "range_error", "ArithmeticException" },
		{ "bad_alloc", "OutOfMemoryException" },
		{ "bad_cast", "InvalidCastException" },
		{ "System::String", "String" },
		{ "System::Object", "Object" },
		{ "Object", "Object" },
		{ "String", "String" }
	};

	/// <summary>
	/// Standard library class templates and the .NET generic types they become.
	/// </summary>
	private static readonly Dictionary<string, string> GenericTypes = new Dictionary<string, string>(StringComparer.Ordinal)
	{
		{ "vector", "List" },
		{ "deque", "List" },
		{ "list", "LinkedList" },
		{ "forward_list", "LinkedList" },
		{ "map", "Dictionary" },
		{ "unordered_map", "Dictionary" },
		{ "set", "HashSet" },
		{ "unordered_set", "HashSet" },
		{ "stack", "Stack" },
		{ "queue", "Queue" },
		{ "pair", "KeyValuePair" },
		{ "tuple", "Tuple" },
		{ "optional", "Nullable" }
	};

	/// <summary>
	/// Smart pointer templates: the pointed-to type is used as it is.
	/// </summary>
	private static readonly HashSet<string> SmartPointers = new HashSet<string>(StringComparer.Ordinal)
	{
		"shared_ptr", "unique_ptr", "weak_ptr", "auto_ptr"
	};

	private static readonly HashSet<string> ValueTypes = new HashSet<string>(StringComparer.Ordinal)
	{
		"Boolean", "Byte", "SByte", "Char", "Short", "UShort", "Integer", "UInteger", "Long", "ULong", "Single", "Double", "Decimal", "Date", "IntPtr", "UIntPtr"
	};

	/// <summary>
	/// Words that, in this combination, spell one built-in type.
	/// </summary>
	private static readonly HashSet<string> BuiltInWords = new HashSet<string>(StringComparer.Ordinal)
	{
		"signed", "unsigned", "short", "long", "int", "char", "double", "__int8", "__int16", "__int32", "__int64"
	};

	/// <summary>
	/// Replaces the C++ built-in type names of a line (declarations, casts, template arguments) by their VB names,
	/// and drops a qualification with the current namespace or type, which VB does not need inside it.
	/// </summary>
	public static void ConvertBuiltInTypes(ref string line, bool isMethodHeader, string currentNamespace, string typeName)
	{
		if (currentNamespace.Length > 0)
		{
			line = TextHelper.ReplaceText(line, currentNamespace + "::", "", true, false, true);
		}
		if (typeName.Length > 0)
		{
			line = TextHelper.ReplaceText(line, typeName + "::", "", true, false, true);
		}
		line = ReplaceTypeWords(line, isMethodHeader);
	}

	/// <summary>
	/// Replaces built-in type words (and std::string, size_t...) outside literals.
	/// In a VB method header only the type positions are left to convert, so "As" starts them.
	/// </summary>
	private static string ReplaceTypeWords(string line, bool isMethodHeader)
	{
		StringBuilder result = new StringBuilder(line.Length);
		int i = 0;
		while (i < line.Length)
		{
			int end = TextHelper.SkipNonCode(line, i);
			if (end != i)
			{
				result.Append(line, i, end - i);
				i = end;
				continue;
			}
			char c = line[i];
			if (Identifiers.IsIdentifierChar(c) && !char.IsDigit(c) && (i == 0 || !Identifiers.IsIdentifierChar(line[i - 1])))
			{
				int wordEnd = ReadBuiltInSequence(line, i, out string words);
				char previous = PreviousCodeChar(line, i);
				if (words.Length > 0 && previous != '.' && !(previous == '>' && i > 1 && line[i - 2] == '-'))
				{
					string vbType;
					if (BuiltInTypes.TryGetValue(NormalizeBuiltIn(words), out vbType))
					{
						result.Append(vbType);
						i = wordEnd;
						continue;
					}
				}
				string word = Identifiers.ReadIdentifier(line, i);
				if (word == "std" && StartsWithAt(line, i + 3, "::"))
				{
					string member = Identifiers.ReadIdentifier(line, i + 5);
					string libraryType;
					if (LibraryTypes.TryGetValue(member, out libraryType) && !IsCallOrTemplate(line, i + 5 + member.Length) && !StartsWithAt(line, i + 5 + member.Length, "::"))
					{
						result.Append(libraryType);
						i = i + 5 + member.Length;
						continue;
					}
					if (BuiltInTypes.TryGetValue(member, out libraryType))
					{
						result.Append(libraryType);
						i = i + 5 + member.Length;
						continue;
					}
				}
				if ((word == "string" || word == "wstring") && previous != ':' && previous != '.' && !IsCallOrTemplate(line, i + word.Length) && !StartsWithAt(line, i + word.Length, "::") && (!isMethodHeader || IsTypePosition(line, i)))
				{
					result.Append("String");
					i += word.Length;
					continue;
				}
				if (word == "BOOL" && Options.CPlusPlusOptions.ConvertBoolTypedefToBoolean)
				{
					result.Append("Boolean");
					i += word.Length;
					continue;
				}
				result.Append(word);
				i += word.Length;
				continue;
			}
			result.Append(c);
			i++;
		}
		return result.ToString();
	}

	/// <summary>
	/// Whether the word at index stands where a VB header has a type: after "As" or "Of", or in an "(Of" list.
	/// </summary>
	private static bool IsTypePosition(string text, int index)
	{
		string before = text.Substring(0, index).TrimEnd();
		return before.EndsWith(" As") || before.EndsWith("(Of") || before.EndsWith(",") && before.LastIndexOf("(Of ", StringComparison.Ordinal) > before.LastIndexOf(')');
	}

	private static bool StartsWithAt(string text, int index, string value)
	{
		return index + value.Length <= text.Length && string.CompareOrdinal(text, index, value, 0, value.Length) == 0;
	}

	private static char PreviousCodeChar(string text, int index)
	{
		for (int i = index - 1; i >= 0; i--)
		{
			if (!char.IsWhiteSpace(text[i]))
			{
				return text[i];
			}
		}
		return ' ';
	}

	/// <summary>
	/// Whether the word that ends at index is used as a function or template name (then it is no type name to replace).
	/// </summary>
	private static bool IsCallOrTemplate(string text, int index)
	{
		char next = TextHelper.NextNonWhitespaceChar(text, index);
		return next == '<' || next == '(' && !StartsWithAt(text.Substring(index).TrimStart(), 0, "(Of ");
	}

	/// <summary>
	/// Reads a run of built-in type words ("unsigned long int") that starts at index; returns its end and the words.
	/// </summary>
	private static int ReadBuiltInSequence(string text, int index, out string words)
	{
		List<string> found = new List<string>();
		int i = index;
		int end = index;
		while (i < text.Length)
		{
			string word = Identifiers.ReadIdentifier(text, i);
			if (word.Length == 0 || !BuiltInWords.Contains(word) && !(found.Count == 0 && BuiltInTypes.ContainsKey(word)))
			{
				break;
			}
			int wordStart = text.IndexOf(word, i, StringComparison.Ordinal);
			found.Add(word);
			end = wordStart + word.Length;
			i = end;
			if (!BuiltInWords.Contains(word))
			{
				break;
			}
		}
		words = string.Join(" ", found.ToArray());
		return end;
	}

	/// <summary>
	/// The standard spelling of a built-in type: "long unsigned int" becomes "unsigned long", "signed int" becomes "int".
	/// </summary>
	internal static string NormalizeBuiltIn(string words)
	{
		List<string> parts = new List<string>(words.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
		if (parts.Count <= 1)
		{
			return parts.Count == 1 ? (parts[0] == "signed" ? "int" : parts[0]) : "";
		}
		bool isUnsigned = parts.Remove("unsigned");
		bool isSigned = parts.Remove("signed");
		int longCount = 0;
		while (parts.Remove("long"))
		{
			longCount++;
		}
		bool isShort = parts.Remove("short");
		if ((longCount > 0 || isShort) && parts.Contains("int"))
		{
			parts.Remove("int");
		}
		string baseWord = parts.Count > 0 ? string.Join(" ", parts.ToArray()) : "";
		if (isShort)
		{
			baseWord = "short";
		}
		else if (longCount == 1)
		{
			baseWord = baseWord == "double" ? "long double" : "long";
		}
		else if (longCount >= 2)
		{
			baseWord = "long long";
		}
		else if (baseWord.Length == 0)
		{
			baseWord = isUnsigned ? "" : "int";
		}
		if (isUnsigned)
		{
			return baseWord.Length == 0 ? "unsigned" : (baseWord == "int" ? "unsigned" : "unsigned " + baseWord);
		}
		if (isSigned && baseWord == "char")
		{
			return "signed char";
		}
		return baseWord;
	}

	/// <summary>
	/// Whether the (C++ or VB) type is a built-in one.
	/// </summary>
	internal static bool IsBuiltIn(string type)
	{
		string trimmed = type.Trim();
		return BuiltInTypes.ContainsKey(NormalizeBuiltIn(trimmed)) || ValueTypes.Contains(trimmed) || trimmed == "String" || trimmed == "Object" || trimmed == "void";
	}

	/// <summary>
	/// Whether the VB type has value semantics: the numeric types, Boolean, Char and the types the code declares as enums or value types.
	/// </summary>
	internal static bool IsValueType(string vbType)
	{
		return ValueTypes.Contains(vbType) || Preparation.IsEnum(vbType) || NamingHelper.IsValueTypeName(vbType);
	}

	/// <summary>
	/// Whether the VB type stands for a class that C++ would construct for a declaration without initializer
	/// (so VB declares it "As New"): not built in, no enum, no value type, no template parameter, no array.
	/// </summary>
	internal static bool IsConstructedType(string vbType, List<string> templateParameters)
	{
		if (vbType.Length == 0 || IsBuiltIn(vbType) || IsValueType(vbType) || vbType.EndsWith(")") && !vbType.Contains("(Of ") || vbType == "Exception" || Regex.IsMatch(vbType, @"^(Func|Action|Nullable|Tuple)\b"))
		{
			return false;
		}
		if (templateParameters != null && templateParameters.Contains(vbType) || Templates.IsTypeParameter(vbType))
		{
			return false;
		}
		// C library typedef names (va_list, time_t) and upper case typedefs (DWORD, HANDLE) name no classes
		if ((vbType.IndexOf('_') > -1 && vbType.ToLowerInvariant() == vbType || vbType.Length > 1 && vbType.ToUpperInvariant() == vbType) && !Preparation.IsKnownType(vbType))
		{
			return false;
		}
		return Identifiers.IsIdentifierChar(vbType[0]);
	}

	/// <summary>
	/// Converts a C++ type (without declarator: "const std::vector&lt;int&gt;&amp;", "unsigned long int", "Foo*") to the VB type name.
	/// Pointers and references are dropped ("char*" becomes String when char pointers are converted to strings, "void*" becomes Object);
	/// the pointer and reference levels are given out.
	/// </summary>
	internal static string ToVb(string cppType, out int pointerLevel, out bool isReference)
	{
		string type = cppType.Trim();
		pointerLevel = 0;
		isReference = false;
		while (type.Length > 0)
		{
			char last = type[type.Length - 1];
			if (last == '*')
			{
				pointerLevel++;
			}
			else if (last == '&')
			{
				isReference = true;
			}
			else if (type.EndsWith("const") && (type.Length == 5 || !Identifiers.IsIdentifierChar(type[type.Length - 6])))
			{
				type = type.Substring(0, type.Length - 5).TrimEnd();
				continue;
			}
			else
			{
				break;
			}
			type = type.Substring(0, type.Length - 1).TrimEnd();
		}
		type = StripSpecifiers(type);
		if (pointerLevel > 0 && (type == "char" || type == "wchar_t" || type == "TCHAR") && Options.CPlusPlusOptions.ConvertCharPointersToStrings)
		{
			pointerLevel--;
			return "String";
		}
		if (pointerLevel > 0 && type == "void")
		{
			pointerLevel--;
			return "Object";
		}
		return ConvertTypeName(type);
	}

	internal static string ToVb(string cppType)
	{
		return ToVb(cppType, out _, out _);
	}

	/// <summary>
	/// Drops the cv-qualifiers, storage classes and elaborated-type keywords of a type.
	/// </summary>
	internal static string StripSpecifiers(string type)
	{
		string[] removable = { "const", "volatile", "mutable", "static", "register", "extern", "inline", "constexpr", "thread_local", "struct", "class", "enum", "union", "typename", "__restrict", "restrict" };
		string result = " " + type.Trim() + " ";
		foreach (string word in removable)
		{
			result = TextHelper.ReplaceWord(result, word, "", true, true);
		}
		string collapsed = result.Trim();
		TextHelper.CollapseSpaces(ref collapsed);
		return collapsed;
	}

	/// <summary>
	/// Converts a type name that may be qualified and carry template arguments (in C++ "&lt;...&gt;" or VB "(Of ...)" form).
	/// </summary>
	internal static string ConvertTypeName(string type)
	{
		return ConvertTypeName(type, false);
	}

	/// <summary>
	/// Converts a type name; with keepScopeOperator the qualifiers keep their "::" (for statements, whose scope
	/// operators are converted later).
	/// </summary>
	internal static string ConvertTypeName(string type, bool keepScopeOperator)
	{
		type = type.Trim();
		if (type.Length == 0)
		{
			return "";
		}
		string arguments = null;
		string name = type;
		int open = FindTemplateOpen(type);
		if (open > -1)
		{
			name = type.Substring(0, open).Trim();
			int close = Brackets.FindClosingParen(type, open);
			string inner = close > -1 ? type.Substring(open + 1, close - open - 1) : type.Substring(open + 1);
			if (type[open] == '(')
			{
				inner = inner.Substring(inner.IndexOf("Of", StringComparison.Ordinal) + 2);
			}
			arguments = inner.Trim();
		}
		string builtIn;
		if (arguments == null && BuiltInTypes.TryGetValue(NormalizeBuiltIn(name), out builtIn))
		{
			return builtIn;
		}
		string alias;
		if (arguments == null && TypeScope.Current.TypeAliases.TryGetValue(name, out alias))
		{
			return alias;
		}
		string unqualified = name;
		bool isStandard = false;
		if (name.StartsWith("std::", StringComparison.Ordinal))
		{
			unqualified = name.Substring(5);
			isStandard = true;
		}
		else if (name.StartsWith("::", StringComparison.Ordinal))
		{
			unqualified = name.Substring(2);
		}
		if (arguments == null)
		{
			string library;
			if (LibraryTypes.TryGetValue(unqualified, out library) && (isStandard || !Preparation.IsKnownType(unqualified)))
			{
				return library;
			}
			if (BuiltInTypes.TryGetValue(unqualified, out library))
			{
				return library;
			}
			if (name == "auto")
			{
				return "";
			}
			string injected = Templates.InjectedClassName(name);
			return keepScopeOperator ? injected : injected.Replace("::", ".");
		}
		List<string> convertedArguments = new List<string>();
		foreach (string argument in TextHelper.SplitTopLevel(arguments, ',', false))
		{
			convertedArguments.Add(ToVb(argument));
		}
		if (SmartPointers.Contains(unqualified) && convertedArguments.Count > 0)
		{
			return convertedArguments[0];
		}
		if (unqualified == "function" && convertedArguments.Count == 1)
		{
			return ConvertFunctionType(arguments);
		}
		string generic;
		if (GenericTypes.TryGetValue(unqualified, out generic) && (isStandard || !Preparation.IsKnownType(unqualified)))
		{
			if (generic == "Nullable" && convertedArguments.Count == 1 && !IsValueType(convertedArguments[0]))
			{
				return convertedArguments[0];
			}
			if ((unqualified == "map" || unqualified == "unordered_map" || unqualified == "set" || unqualified == "unordered_set") && convertedArguments.Count > (unqualified.EndsWith("map") ? 2 : 1))
			{
				convertedArguments.RemoveRange(unqualified.EndsWith("map") ? 2 : 1, convertedArguments.Count - (unqualified.EndsWith("map") ? 2 : 1));
			}
			if ((unqualified == "vector" || unqualified == "deque" || unqualified == "list") && convertedArguments.Count > 1)
			{
				convertedArguments.RemoveRange(1, convertedArguments.Count - 1);
			}
			name = generic;
		}
		return (keepScopeOperator ? name : name.Replace("::", ".")) + "(Of " + string.Join(", ", convertedArguments.ToArray()) + ")";
	}

	/// <summary>
	/// std::function&lt;R(A, B)&gt; becomes Func(Of A, B, R), or Action(Of A, B) when R is void.
	/// </summary>
	private static string ConvertFunctionType(string signature)
	{
		int open = signature.IndexOf('(');
		if (open == -1)
		{
			return "System.Delegate";
		}
		string returnType = signature.Substring(0, open).Trim();
		List<string> types = new List<string>();
		foreach (string parameter in TextHelper.SplitTopLevel(Brackets.GetParenthesizedText(signature, open), ',', false))
		{
			if (parameter != "void")
			{
				types.Add(ToVb(DeclarationParser.ParameterType(parameter)));
			}
		}
		if (returnType == "void")
		{
			return types.Count == 0 ? "Action" : "Action(Of " + string.Join(", ", types.ToArray()) + ")";
		}
		types.Add(ToVb(returnType));
		return "Func(Of " + string.Join(", ", types.ToArray()) + ")";
	}

	/// <summary>
	/// The index of the '&lt;' or "(Of" that opens the template arguments of a type name, or -1.
	/// </summary>
	internal static int FindTemplateOpen(string type)
	{
		int angle = type.IndexOf('<');
		int of = type.IndexOf("(Of ", StringComparison.Ordinal);
		if (angle == -1)
		{
			return of;
		}
		if (of == -1)
		{
			return angle;
		}
		return Math.Min(angle, of);
	}

	/// <summary>
	/// The VB element type and rank of a type: "Integer()()" gives "Integer" and 2.
	/// </summary>
	internal static string ElementType(string vbType, out int rank)
	{
		rank = 0;
		while (vbType.EndsWith("()"))
		{
			rank++;
			vbType = vbType.Substring(0, vbType.Length - 2);
		}
		return vbType;
	}
}
