using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Line conversions of declarations: includes and using directives, typedefs, modifiers, method headers
/// (prototype or implementation, signature, access), function pointers and type headers.
/// </summary>
internal static partial class LineConverter
{
	/// <summary>
	/// The VB method that a C++ function call operator "operator()" becomes.
	/// </summary>
	public const string CallOperatorName = "functorMethod";

	internal const string ProcessOnlyStart = "Dorbevo Process Only Start";
	internal const string ProcessOnlyEnd = "Dorbevo Process Only End";
	private const string AnonymousNamespaceEnd = "Dorbevo Anonymous Namespace End";

	/// <summary>
	/// Case-sensitive, and a space must follow the word, so C++ lines such as "static int x;" or
	/// "public:" never count as already converted.
	/// </summary>
	private static readonly Regex ConvertedDeclaration = new Regex(@"^(Public|Private|Protected|Friend|Shared|Const|ReadOnly|Static|Implements|Inherits)\s", RegexOptions.Compiled);

	/// <summary>
	/// The lazy type ends at a word character, '&gt;', ')', '*' or '&amp;'; then come "(", an
	/// optional calling convention, an optional "X::" member-pointer qualifier, '*' or '^', an
	/// optional const, the name, optional array sizes, ")" and the "(" that opens the parameters.
	/// The match always ends on that "(", which ConvertFunctionPointer uses as the start of the
	/// parameter list. Example: "void (__stdcall *cb[4])(int)" gives type "void", convention
	/// "__stdcall", name "cb", dimensions "[4]".
	/// </summary>
	private static readonly Regex FunctionPointerDeclaration = new Regex(@"^(?<type>[\w:<>(),\s\*&]*?[\w>)\*&])\s*\(\s*(?<convention>(__stdcall|__cdecl|__fastcall|__thiscall|WINAPI|CALLBACK|APIENTRY|STDMETHODCALLTYPE)\s*)?(?<qualifier>[\w:]+::)?[\*\^]\s*(?<const>const\s+)?(?<name>\w+)\s*(?<dimensions>(\[[^\]]*\]\s*)*)\)\s*\(", RegexOptions.Compiled);

	/// <summary>
	/// Modifiers that VB has no equivalent for, with the note that says so.
	/// </summary>
	private static readonly Dictionary<string, NoteKind> UnavailableModifiers = new Dictionary<string, NoteKind>(StringComparer.Ordinal)
	{
		{ "__stdcall", NoteKind.StdcallNotAvailable },
		{ "_stdcall", NoteKind.StdcallNotAvailable },
		{ "__cdecl", NoteKind.CDeclNotAvailable },
		{ "_cdecl", NoteKind.CDeclNotAvailable },
		{ "__fastcall", NoteKind.FastcallNotAvailable },
		{ "_fastcall", NoteKind.FastcallNotAvailable },
		{ "WINAPI", NoteKind.WINAPINotAvailable },
		{ "CALLBACK", NoteKind.CallbackNotAvailable },
		{ "APIENTRY", NoteKind.APIENTRYNotAvailable },
		{ "EXPORT", NoteKind.EXPORTNotAvailable },
		{ "EXAPI", NoteKind.EXAPINotAvailable },
		{ "_saveregs", NoteKind.SaveregsNotAvailable },
		{ "__saveregs", NoteKind.SaveregsNotAvailable },
		{ "__checkReturn", NoteKind.CheckReturnNotAvailable },
		{ "_interrupt", NoteKind.InterruptModifer },
		{ "__interrupt", NoteKind.InterruptModifer },
		{ "_far", NoteKind.FarModifier },
		{ "__far", NoteKind.FarModifier },
		{ "_huge", NoteKind.HugeVariables },
		{ "__huge", NoteKind.HugeVariables },
		{ "register", NoteKind.RegisterVariables },
		{ "volatile", NoteKind.NoEquivalentToVolatileVariables },
		{ "_cs", NoteKind.SegmentRegisterKeywordsNotSupported },
		{ "_ds", NoteKind.SegmentRegisterKeywordsNotSupported },
		{ "_es", NoteKind.SegmentRegisterKeywordsNotSupported },
		{ "_ss", NoteKind.SegmentRegisterKeywordsNotSupported }
	};

	/// <summary>
	/// The standard headers that need an Imports line, and the namespace.
	/// </summary>
	private static readonly Dictionary<string, string> HeaderImports = new Dictionary<string, string>(StringComparer.Ordinal)
	{
		{ "vector", "System.Collections.Generic" },
		{ "list", "System.Collections.Generic" },
		{ "forward_list", "System.Collections.Generic" },
		{ "deque", "System.Collections.Generic" },
		{ "map", "System.Collections.Generic" },
		{ "unordered_map", "System.Collections.Generic" },
		{ "set", "System.Collections.Generic" },
		{ "unordered_set", "System.Collections.Generic" },
		{ "stack", "System.Collections.Generic" },
		{ "queue", "System.Collections.Generic" },
		{ "utility", "System.Collections.Generic" },
		{ "thread", "System.Threading" },
		{ "mutex", "System.Threading" },
		{ "atomic", "System.Threading" },
		{ "condition_variable", "System.Threading" },
		{ "fstream", "System.IO" }
	};

	/// <summary>
	/// Static state: once the start marker is seen, every later line passed to HandleSpecialLine is
	/// skipped until the end marker clears it.
	/// </summary>
	private static bool insideProcessOnlyRegion;

	/// <summary>
	/// The type whose method header was converted last (also for an implementation written outside its type).
	/// </summary>
	internal static string CurrentMethodOwner = "";

	/// <summary>
	/// Whether the method header converted last implements a member outside its type ("X::f"; an operator function
	/// outside types, which also goes into a type, is none).
	/// </summary>
	internal static bool IsMemberOutsideType;

	/// <summary>
	/// The type arguments ("(Of T)") of the qualifier of the method implementation outside its type converted last.
	/// </summary>
	internal static string OwnerTypeArguments = "";

	/// <summary>
	/// The accessor methods and the type of the __declspec property header converted last.
	/// </summary>
	private static string propertyGetter = "";
	private static string propertySetter = "";

	/// <summary>
	/// Whether the method header being converted was declared __declspec(dllimport).
	/// </summary>
	private static bool isDllImport;

	/// <summary>
	/// Keeps the stack of embedded header files: the comment line "Tangible Original File Option Start foo.h" that the
	/// preprocessor puts before a header's text pushes the file name, the end line pops it.
	/// </summary>
	public static void TrackSourceFileMarker(string line, Stack<string> sourceFiles, out bool isMarker)
	{
		isMarker = false;
		string code = line.Trim();
		string start = Comments.CppMarker + Options.CPlusPlusOptions.OriginalFileOptionStart;
		if (code.StartsWith(start, StringComparison.Ordinal))
		{
			sourceFiles.Push(code.Substring(start.Length).Trim());
			isMarker = true;
		}
		else if (code.StartsWith(Comments.CppMarker + Options.CPlusPlusOptions.OriginalFileOptionEnd, StringComparison.Ordinal))
		{
			// An end marker with no matching start marker is ignored, because Stack.Pop throws on
			// an empty stack. isMarker is still set, so the line counts as a marker either way.
			if (sourceFiles.Count > 0)
			{
				sourceFiles.Pop();
			}
			isMarker = true;
		}
	}

	/// <summary>
	/// Lines that are not C++ to convert: the lines between the "process only" markers of a folder conversion and the
	/// end marker of an anonymous namespace are skipped; lines that other conversions inserted already in VB form
	/// (a declaration that starts with a VB modifier) pass through.
	/// </summary>
	public static void HandleSpecialLine(string line, bool insideMethod, bool insideInterface, bool insideEnum, int index, List<string> pendingDirectives, out bool skip, out bool passThrough)
	{
		skip = false;
		passThrough = false;
		string code = line.Trim();
		// The start and end markers are tested before the region flag, so the end marker always
		// clears it. The marker lines themselves are never emitted.
		if (code == ProcessOnlyStart)
		{
			insideProcessOnlyRegion = true;
			skip = true;
			return;
		}
		if (code == ProcessOnlyEnd)
		{
			insideProcessOnlyRegion = false;
			skip = true;
			return;
		}
		if (insideProcessOnlyRegion || code == Comments.VbMarker + AnonymousNamespaceEnd)
		{
			skip = true;
			return;
		}
		passThrough = ConvertedDeclaration.IsMatch(code);
	}

	/// <summary>
	/// #include and using directives: a standard header that needs a namespace adds the Imports line to the header
	/// output; "using namespace X" imports X (std needs nothing); "using X = Y" makes an alias. The line is then
	/// dropped (true without continueConversion) or, commented with a note, emitted as it is (emitAsIs).
	/// </summary>
	public static bool ConvertUsingOrInclude(ref string line, List<string> pendingDirectives, StringBuilder headerOutput, string lineComment, out bool emitAsIs, out bool continueConversion, ref int openDirectiveCount, ref string templateDeclaration, List<string> includedFiles)
	{
		emitAsIs = false;
		continueConversion = false;
		// The trailing ';' is removed so that the $-anchored patterns below match "using namespace
		// X;".
		string code = line.Trim().TrimEnd(';').Trim();
		Match include = Regex.Match(code, @"^#\s*include\s*[<""](?<file>[^>""]+)[>""]");
		if (include.Success)
		{
			string file = include.Groups["file"].Value.Trim();
			string import;
			// Only exact header names get an import; "vector.h" or "sys/vector" do not. The
			// include line is always dropped.
			if (HeaderImports.TryGetValue(file, out import))
			{
				AddImport(headerOutput, import, lineComment);
			}
			if (includedFiles != null)
			{
				includedFiles.Add(file);
			}
			line = "";
			return true;
		}
		if (Regex.IsMatch(code, @"^#\s*using\b"))
		{
			ConversionNotes.Add(NoteKind.UsingDirective);
			line = Comments.CommentOut(line);
			emitAsIs = true;
			return true;
		}
		if (!TextHelper.StartsWithToken(code, 0, "using", false, true, true))
		{
			return false;
		}
		Match usingNamespace = Regex.Match(code, @"^using\s+namespace\s+(?<name>[\w:]+)$");
		if (usingNamespace.Success)
		{
			string name = usingNamespace.Groups["name"].Value.TrimStart(':');
			// std and its nested namespaces get no Imports line; the line is rewritten to the
			// fixed text "using std;" rather than cleared. A leading "::" was removed above, so
			// "::std" is treated the same.
			if (name == "std" || name.StartsWith("std::", StringComparison.Ordinal))
			{
				line = "using std;";
				return true;
			}
			// "A::B" becomes "Imports A.B".
			AddImport(headerOutput, name.Replace("::", "."), lineComment);
			line = "";
			return true;
		}
		// This test must come before the using-declaration pattern, which would otherwise match
		// "using enum X::Y" with "enum X" as the qualifier.
		Match usingEnum = Regex.Match(code, @"^using\s+enum\b");
		if (usingEnum.Success)
		{
			ConversionNotes.Add(NoteKind.UsingEnum);
			line = Comments.CommentOut(line);
			emitAsIs = true;
			return true;
		}
		Match alias = Regex.Match(code, @"^using\s+(?<name>\w+)\s*=\s*(?<type>.+)$");
		if (alias.Success)
		{
			// A non-empty templateDeclaration means a "template<...>" line came just before, which
			// makes this an alias template. It is cleared so that it does not attach to a later
			// line.
			if (templateDeclaration.Length > 0)
			{
				templateDeclaration = "";
				ConversionNotes.Add(NoteKind.NoEquivalentToCPlus11TemplatesAliases);
				line = Comments.CommentOut(line);
				emitAsIs = true;
				return true;
			}
			TypeScope.Current.TypeAliases[alias.Groups["name"].Value] = TypeNames.ToVb(alias.Groups["type"].Value);
			line = "";
			return true;
		}
		Match declaration = Regex.Match(code, @"^using\s+(typename\s+)?(?<qualifier>[\w:<>,\s]+)::(?<name>[\w~]+)$");
		if (declaration.Success)
		{
			string qualifier = Identifiers.GetLastSegment(declaration.Groups["qualifier"].Value.Trim(), -1);
			// Inside a type, a using declaration whose qualifier is not a namespace refers to base
			// class members and gets a note; any other using declaration is dropped.
			if (TypeScope.Current.TypeDepth > 0 && !Preparation.IsNamespace(qualifier))
			{
				ConversionNotes.Add(NoteKind.NoEquivalentToUsingDeclarationsWhichOperateOnBaseClassMembers);
				line = Comments.CommentOut(line);
				emitAsIs = true;
				return true;
			}
			line = "";
			return true;
		}
		return false;
	}

	private static void AddImport(StringBuilder headerOutput, string name, string lineComment)
	{
		string import = "Imports " + name;
		// Duplicates are detected against the whole header output, either as an exact line or as
		// the same import followed by a trailing comment.
		foreach (string existing in TextHelper.SplitLines(headerOutput.ToString()))
		{
			if (existing.Trim() == import || existing.Trim().StartsWith(import + " ", StringComparison.Ordinal))
			{
				return;
			}
		}
		// Lines are separated with CRLF, so the first import starts the output without a blank
		// line.
		if (headerOutput.Length > 0)
		{
			headerOutput.Append("\r\n");
		}
		headerOutput.Append(import);
		if (lineComment.Length > 0)
		{
			headerOutput.Append(" " + Comments.VbMarker + lineComment);
		}
	}

	/// <summary>
	/// Writes the queued directives before the next emitted line. A conditional that opens and closes with nothing in
	/// between is left out; openDirectiveCount keeps the number of conditionals written and still open.
	/// </summary>
	public static void FlushDirectives(List<string> pendingDirectives, StringBuilder output, bool inGlobalsModule, ref int openDirectiveCount)
	{
		List<string> directives = new List<string>(pendingDirectives);
		pendingDirectives.Clear();
		// Scans backwards so that nested empty conditionals disappear too: "#If A", "#If B", "#End
		// If", "#End If" first loses the inner pair at 1 and 2, then the outer pair at 0 and 1 is
		// checked and removed, leaving nothing to write.
		for (int i = directives.Count - 1; i > 0; i--)
		{
			if (IsDirective(directives[i], "#End If") && i < directives.Count && IsDirective(directives[i - 1], "#If"))
			{
				directives.RemoveAt(i);
				directives.RemoveAt(i - 1);
				// After a pair is removed, the element that followed it now sits at i - 1, so the
				// next pass (after i-- ) pairs it with the one before it; Math.Min keeps i inside
				// the shortened list.
				i = Math.Min(i, directives.Count);
			}
		}
		// Only conditionals and regions that are actually written are counted; a closing directive
		// is never counted below zero.
		foreach (string directive in directives)
		{
			if (IsDirective(directive, "#If") || IsDirective(directive, "#Region"))
			{
				openDirectiveCount++;
			}
			else if ((IsDirective(directive, "#End If") || IsDirective(directive, "#End Region")) && openDirectiveCount > 0)
			{
				openDirectiveCount--;
			}
			// Inside the globals module every directive is indented by one unit.
			output.Append((output.Length > 0 ? "\r\n" : "") + (inGlobalsModule ? SourceLayout.IndentUnit : "") + directive);
		}
	}

	private static bool IsDirective(string line, string directive)
	{
		return TextHelper.StartsWithToken(line, 0, directive, true, true, true);
	}

	/// <summary>
	/// A typedef becomes an alias that later declarations use (the line is then handled), a function pointer typedef a
	/// delegate, and "typedef struct S { } T;" the type definition itself (re-read as "struct S" from the next line).
	/// </summary>
	public static void ConvertTypedef(ref string line, List<string> lines, int index, string currentNamespace, out bool handled)
	{
		handled = true;
		string indentation = TextHelper.GetIndentation(line);
		string code = line.Trim().TrimEnd(';').Trim();
		// Expects the trimmed line to begin with "typedef"; everything after that word is read as
		// the declaration.
		string rest = code.Substring("typedef".Length).Trim();
		// The && binds tighter than the ||: either a function pointer typedef, or a function type
		// such as "typedef int F(int)" that also parses as a method header.
		if (FunctionPointerDeclaration.IsMatch(rest) || Regex.IsMatch(rest, @"^[\w:\s\*&<>(),]+?\s+\w+\s*\([^()]*\)$") && MethodHeaderParser.Parse(rest) != null)
		{
			line = indentation + rest;
			int insertIndex = index;
			// The typedef word is dropped and the rest becomes a Delegate line. handled is false
			// so that the caller goes on with the new line. Since isTypedef is true,
			// ConvertFunctionPointer returns before it uses insertIndex.
			ConvertFunctionPointer(ref line, lines, ref insertIndex, false, true, false, "");
			handled = false;
			return;
		}
		if (LineClassifier.TryParseTypeHeader(rest, out string keyword, out string name, out string baseClause, out string afterName))
		{
			int open = LineSearch.NextCodeLine(lines, index + 1, true);
			if (open > -1 && lines[open].Trim() == "{")
			{
				int close = BlockScanner.FindClosingBrace(lines, open);
				List<string> names = new List<string>();
				if (close > -1)
				{
					string closing = lines[close];
					Comments.SplitComment(ref closing, out string closingComment);
					// The names after the closing brace of "} T, *PT;" all become aliases of the
					// type; '*' and '&' are stripped, so a pointer alias maps to the type itself.
					// The closing line is reduced to "};" and keeps its comment.
					foreach (string declarator in closing.Trim().TrimStart('}').TrimEnd(';').Split(','))
					{
						string alias = declarator.Trim().TrimStart('*', '&').Trim();
						if (Identifiers.IsIdentifier(alias))
						{
							names.Add(alias);
						}
					}
					lines[close] = TextHelper.GetIndentation(lines[close]) + "};" + (closingComment.Length > 0 ? " //" + closingComment : "");
				}
				string header = rest;
				// An anonymous type takes its name from the first declarator, placed after the
				// keyword (after "enum class" too). Example: "struct { ... } T;" is read as
				// "struct T".
				if (name.Length == 0)
				{
					if (names.Count > 0)
					{
						name = names[0];
						names.RemoveAt(0);
						header = Regex.Replace(rest, @"\b" + keyword + @"\b(\s+(class|struct)\b)?", match => match.Value + " " + name);
					}
				}
				foreach (string alias in names)
				{
					if (alias != name)
					{
						TypeScope.Current.TypeAliases[alias] = name;
					}
				}
				// The header without typedef is inserted as the next line, so it is read as an
				// ordinary type definition.
				lines.Insert(index + 1, indentation + header);
				return;
			}
			// Without a body, "typedef struct S T" makes T an alias of S. An empty name is stored
			// too, but ReplaceAliases ignores empty replacements.
			if (afterName.Length > 0 && Identifiers.IsIdentifier(afterName.Trim()) && afterName.Trim() != name)
			{
				TypeScope.Current.TypeAliases[afterName.Trim()] = name;
			}
			return;
		}
		DeclarationParser.Declaration declaration = DeclarationParser.Parse(rest);
		if (declaration == null)
		{
			handled = false;
			line = Comments.CommentOut(line);
			ConversionNotes.Add(NoteKind.StatementNotRecognized);
			return;
		}
		foreach (DeclarationParser.Declarator declarator in declaration.Declarators)
		{
			// Each declarator converts separately: its pointer level is added to the base type as
			// '*', and each array dimension adds one "()". Example: "typedef int M[3][4]" appends
			// "()()".
			string vbType = TypeNames.ToVb(declaration.Type + new string('*', declarator.PointerLevel));
			if (declarator.Dimensions.Count > 0)
			{
				vbType += string.Concat(Repeat("()", declarator.Dimensions.Count));
			}
			if (declarator.Name == "BOOL" && Options.CPlusPlusOptions.ConvertBoolTypedefToBoolean)
			{
				vbType = "Boolean";
			}
			// An alias that maps to its own name, or to nothing, is not recorded.
			if (vbType != declarator.Name && vbType.Length > 0)
			{
				TypeScope.Current.TypeAliases[declarator.Name] = vbType;
			}
		}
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
	/// A line of attributes only: the attributes go onto the next code line (in their C++ form, to be read with it).
	/// </summary>
	public static void MoveAttributesToNextLine(ref string line, ref string attributeText, List<string> lines, int index)
	{
		string source = StatementConverter.LastAttributeSource;
		int next = LineSearch.NextCodeLine(lines, index + 1, true);
		if (source.Length > 0 && next > -1)
		{
			// The C++ attribute text is put in front of the next code line, to be read with that
			// declaration. This line then keeps only its indentation.
			lines[next] = TextHelper.GetIndentation(lines[next]) + source + " " + lines[next].TrimStart();
			attributeText = "";
		}
		line = TextHelper.GetIndentation(line) + attributeText.Replace("\r\n", " ");
		// Cleared either way, so that the attributes are not applied a second time.
		attributeText = "";
	}

	/// <summary>
	/// Removes the modifiers VB has no use for: calling conventions and storage modifiers (with a note each), mutable,
	/// explicit (kept on conversion operators), most __declspec modifiers, alignas and __attribute__; constexpr becomes const.
	/// </summary>
	public static void ConvertModifiers(ref string line, bool insideMethod)
	{
		if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
		{
			return;
		}
		string original = line;
		foreach (KeyValuePair<string, NoteKind> modifier in UnavailableModifiers)
		{
			// Exactly the all-capital keys are skipped inside methods; lowercase keys such as
			// "_cs" and "volatile" still apply there.
			if (insideMethod && modifier.Key.ToUpperInvariant() == modifier.Key)
			{
				// the Windows macros (WINAPI, EXPORT...) only modify declarations
				continue;
			}
			if (TextHelper.IndexOfToken(line, modifier.Key, 0, true) > -1)
			{
				// volatile after the closing parenthesis qualifies a method, not a variable;
				// "const volatile" and "volatile const" both give the const-volatile note.
				if (modifier.Key == "volatile" && Regex.IsMatch(line, @"\)\s*(const\s+)?volatile\b"))
				{
					ConversionNotes.Add(Regex.IsMatch(line, @"\)\s*(const\s+volatile|volatile\s+const)\b") ? NoteKind.ConstVolatileMethodsNotAvailable : NoteKind.VolatileMethodsNotAvailable);
				}
				else
				{
					ConversionNotes.Add(modifier.Value);
				}
				line = TextHelper.ReplaceWord(line, modifier.Key, "", true, true);
			}
		}
		line = TextHelper.ReplaceWord(line, "mutable", "", true, true);
		// explicit stays when "operator" is on the line (an explicit conversion operator).
		if (TextHelper.IndexOfToken(line, "explicit", 0, true) > -1 && TextHelper.IndexOfToken(line, "operator", 0, true) == -1)
		{
			line = TextHelper.ReplaceWord(line, "explicit", "", true, true);
		}
		if (TextHelper.IndexOfToken(line, "consteval", 0, true) > -1)
		{
			ConversionNotes.Add(NoteKind.ConstEvalMethod);
			line = TextHelper.ReplaceWord(line, "consteval", "", true, true);
		}
		if (TextHelper.IndexOfToken(line, "constinit", 0, true) > -1)
		{
			ConversionNotes.Add(NoteKind.ConstInitField);
			line = TextHelper.ReplaceWord(line, "constinit", "", true, true);
		}
		if (TextHelper.IndexOfToken(line, "constexpr", 0, true) > -1)
		{
			// constexpr on a function is removed. On a variable it becomes const, unless const is
			// already there. Example: "constexpr int N = 4;" becomes "const int N = 4;".
			bool isFunction = !insideMethod && MethodHeaderParser.Parse(line.Trim()) != null && DeclarationParser.Parse(line.Trim()) == null;
			line = TextHelper.ReplaceWord(line, "constexpr", isFunction || TextHelper.IndexOfToken(line, "const", 0, true) > -1 ? "" : "const", true, true);
		}
		// The value may contain one nested level of parentheses, as in "__declspec(align(16))".
		Match declspec = Regex.Match(line, @"__declspec\s*\(\s*(?<value>[^()]*(\([^()]*\))?[^()]*)\)");
		// The loop stops at the first property or dllimport __declspec. Those are left for the
		// property and dllimport handling, and any __declspec after them stays as well.
		while (declspec.Success && !declspec.Groups["value"].Value.TrimStart().StartsWith("property") && !declspec.Groups["value"].Value.Contains("dllimport"))
		{
			// dllexport, novtable and selectany are dropped without a note.
			if (!declspec.Groups["value"].Value.Contains("dllexport") && !declspec.Groups["value"].Value.Contains("novtable") && !declspec.Groups["value"].Value.Contains("selectany"))
			{
				ConversionNotes.Add(NoteKind.MostDeclSpecModifiersCannotBeConverted);
			}
			line = line.Remove(declspec.Index, declspec.Length);
			// Matched again from the start, because the removal shifted the text.
			declspec = Regex.Match(line, @"__declspec\s*\(\s*(?<value>[^()]*(\([^()]*\))?[^()]*)\)");
		}
		Match alignas = Regex.Match(line, @"\balignas\s*\([^()]*\)");
		if (alignas.Success)
		{
			ConversionNotes.Add(NoteKind.AlignAs);
			line = line.Remove(alignas.Index, alignas.Length);
		}
		// The balancing group matches any depth of nesting, as in "__attribute__((aligned(8)))".
		line = Regex.Replace(line, @"__attribute__\s*\(\((?>[^()]+|\((?<d>)|\)(?<-d>))*\)\)", "");
		if (!insideMethod)
		{
			// Outside methods, extern "C" or extern "C++" is removed only when a declaration
			// follows on the same line, not a linkage block that opens with "{".
			line = Regex.Replace(line, @"^(\s*)extern\s*""C(\+\+)?""\s+(?=\S)(?!\{)", "$1");
		}
		// Spaces are collapsed only when something was removed, so untouched lines keep their
		// spacing.
		if (line != original)
		{
			string indentation = TextHelper.GetIndentation(line);
			string code = line.Substring(indentation.Length).Trim();
			TextHelper.CollapseSpaces(ref code);
			line = indentation + code;
		}
	}

	/// <summary>
	/// A forward declaration of a type ("class Foo;") and a friend function declaration are commented out with a note;
	/// the definition of a static field outside its type goes (its declaration in the type took its value).
	/// </summary>
	public static bool HandleForwardDeclaration(ref string line, List<string> lines, int index)
	{
		string code = line.Trim();
		// The line is blanked rather than removed, so that the line indexes stay valid.
		if (StatementConverter.IsStaticMemberDefinition(code) && !BlockFollows(lines, index))
		{
			line = TextHelper.GetIndentation(line);
			return true;
		}
		if (TextHelper.StartsWithToken(code, 0, "friend", false, true, true))
		{
			// A friend function with a body is left for PrepareMethodHeader, which makes it
			// static.
			if (BlockFollows(lines, index))
			{
				return false;
			}
			ConversionNotes.Add(NoteKind.TargetLanguageHasNoConceptOfFriendFunction);
			line = Comments.CommentOut(line);
			return true;
		}
		if (LineClassifier.TryParseTypeHeader(code, out _, out _, out _, out string afterName) && !BlockFollows(lines, index) && (afterName.Length == 0 || afterName.StartsWith(":")))
		{
			ConversionNotes.Add(NoteKind.NoNeedOfForwardClassDeclarations);
			line = Comments.CommentOut(line);
			return true;
		}
		return false;
	}

	private static bool BlockFollows(List<string> lines, int index)
	{
		int next = LineSearch.NextCodeLine(lines, index + 1, true);
		// A body counts only when "{" or "try" stands alone on the next code line; a brace on the
		// header line itself does not count.
		return next > -1 && (lines[next].Trim() == "{" || lines[next].Trim() == "try");
	}

	/// <summary>
	/// Replaces the aliases (typedef names) by what they stand for.
	/// </summary>
	public static void ReplaceAliases(ref string line, Dictionary<string, string> aliases)
	{
		if (aliases.Count == 0)
		{
			return;
		}
		line = Keywords.MapWords(line, (word, previous) =>
		{
			string replacement;
			// A word after '.' is a member access and is left as it is.
			if (previous != '.' && aliases.TryGetValue(word, out replacement) && replacement.Length > 0)
			{
				return replacement;
			}
			return word;
		});
	}

	/// <summary>
	/// Prepares a method header: a header spread over several lines (parameters, initializer list) is joined; a friend
	/// function with a body becomes a static one; a suffix return type moves to the front; "= default" gets an empty body;
	/// a __declspec(dllimport) prototype becomes a static API declaration.
	/// </summary>
	public static void PrepareMethodHeader(ref string line, ref LineKind kind, List<string> lines, int index)
	{
		// Joined first, so that the parser sees the whole header.
		JoinContinuationLines(ref line, lines, index);
		string indentation = TextHelper.GetIndentation(line);
		string code = line.Trim();
		if (TextHelper.StartsWithToken(code, 0, "friend", false, true, true))
		{
			code = code.Substring("friend".Length).Trim();
			if (TextHelper.IndexOfToken(code, "static", 0, true) == -1)
			{
				code = "static " + code;
			}
			if (kind == LineKind.MethodHeaderDeclaration && BlockFollows(lines, index))
			{
				kind = LineKind.MethodHeader;
			}
		}
		MethodHeaderParser.Header header = MethodHeaderParser.Parse(code);
		if (header != null)
		{
			Match suffix = Regex.Match(header.Trailing, @"^(?<before>[^>]*?)->\s*(?<type>.+)$");
			// Moved only when, apart from specifiers, the prefix is empty or "auto". Example:
			// "virtual auto f() const -> int = 0" becomes "virtual int f() const = 0".
			if (suffix.Success && Regex.IsMatch(LineClassifier.RemoveSpecifiers(header.Prefix), @"^(auto)?$"))
			{
				string type = suffix.Groups["type"].Value.Trim();
				Match pure = Regex.Match(type, @"\s*=\s*0\s*$");
				if (pure.Success)
				{
					type = type.Substring(0, pure.Index);
				}
				if (type.StartsWith("decltype"))
				{
					ConversionNotes.Add(NoteKind.NoEquivalentToCPlus11SuffixReturnTypeSyntax);
				}
				else
				{
					string prefix = Regex.Replace(header.Prefix, @"\bauto\b", type);
					// With no auto to replace, as in a bare "f() -> int", the type is appended to
					// the prefix.
					if (prefix == header.Prefix)
					{
						prefix = (prefix + " " + type).Trim();
					}
					code = prefix + " " + code.Substring(header.NameStart, header.ParameterClose + 1 - header.NameStart) + " " + suffix.Groups["before"].Value.Trim() + (pure.Success ? " = 0" : "");
				}
			}
			if (Regex.IsMatch(StringHelper.RemoveWhitespace(header.Trailing), "=default$"))
			{
				ConversionNotes.Add(NoteKind.NoEquivalentToEqualsDefault);
				code = Regex.Replace(code, @"\s*=\s*default\s*$", "");
				kind = LineKind.MethodHeader;
				// The empty body lines make the declaration an implementation.
				lines.Insert(index + 1, indentation + "{");
				lines.Insert(index + 2, indentation + "}");
			}
		}
		// A dllimport anywhere on the line makes it an API declaration; IsDllImport reports this
		// until the next header.
		isDllImport = code.IndexOf("dllimport", StringComparison.Ordinal) > -1;
		if (isDllImport)
		{
			code = Regex.Replace(code, @"__declspec\s*\(\s*dllimport\s*\)\s*", "");
			code = Regex.Replace(code, @"^extern\s*(""C""\s*)?", "");
			kind = LineKind.APIDeclaration;
		}
		// An API declaration inside a type becomes static.
		if (kind == LineKind.APIDeclaration && TypeScope.Current.TypeDepth > 0 && TextHelper.IndexOfToken(code, "static", 0, true) == -1)
		{
			code = "static " + code;
		}
		line = indentation + code.Trim();
	}

	/// <summary>
	/// Joins the following lines of a header whose parentheses are not closed, and an initializer list that continues on
	/// the lines before the body ("X() :", "  a(1),").
	/// </summary>
	private static void JoinContinuationLines(ref string line, List<string> lines, int index)
	{
		int next = index + 1;
		while (ParenthesisDepth(line) > 0 && next < lines.Count)
		{
			string continuation = lines[next];
			Comments.SplitComment(ref continuation, out _);
			line = line.TrimEnd() + " " + continuation.Trim();
			// Joined lines are replaced with "ignore", not removed, so the list keeps its length
			// and the caller's indexes stay valid; their comments are lost.
			lines[next] = "ignore";
			next++;
		}
		line = line.TrimEnd().TrimEnd(';');
		while (next < lines.Count)
		{
			string continuation = lines[next];
			Comments.SplitComment(ref continuation, out _);
			string trimmed = continuation.Trim();
			// An initializer list continues while the next line starts with ':' (not "::") or ',',
			// or the joined text ends with ',' or ':'. Example: "X() :", "a(1),", "b(2)", "{" join
			// to "X() : a(1), b(2)". A blank line, "{" or a directive ends it.
			bool continuesList = trimmed.StartsWith(":") && !trimmed.StartsWith("::") || trimmed.StartsWith(",") || line.TrimEnd().EndsWith(",") || line.TrimEnd().EndsWith(":") && !line.TrimEnd().EndsWith("::");
			if (trimmed.Length == 0 || trimmed == "{" || trimmed.StartsWith("#") || !continuesList)
			{
				break;
			}
			line = line.TrimEnd() + " " + trimmed;
			lines[next] = "ignore";
			next++;
		}
	}

	private static int ParenthesisDepth(string text)
	{
		int depth = 0;
		for (int i = 0; i < text.Length; i++)
		{
			// Parentheses inside what SkipNonCode skips are not counted. The result is negative
			// when more parentheses close than open.
			int end = TextHelper.SkipNonCode(text, i);
			if (end != i)
			{
				i = end - 1;
				continue;
			}
			if (text[i] == '(')
			{
				depth++;
			}
			else if (text[i] == ')')
			{
				depth--;
			}
		}
		return depth;
	}

	/// <summary>
	/// Tells a prototype from an implementation. A prototype whose implementation stands outside the type in the file is
	/// dropped (alreadyHandled: FinalPass moves the implementation in); one with no implementation is marked
	/// implementationNotFound (an extern one also isExternalDeclaration). An implementation outside its type is recorded
	/// for FinalPass; when its prototype stood in a preprocessor condition that the implementation lacks, the condition
	/// and the header are given back as lines to insert, and the block is closed with #End If (needsEndIf).
	/// </summary>
	public static void ProcessMethodDeclaration(ref string line, ref LineKind kind, bool convertPrototypes, List<string> lines, ref int index, StringBuilder output, ref int insertIndex, bool hasBody, string typeName, string enclosingTypeName, string attributeText, string namespaceLastSegment, out bool alreadyHandled, out bool stopProcessing, out string methodName, out bool implementationNotFound, out bool isExternalDeclaration, List<string> linesToInsert, out bool needsEndIf, List<string> includedFiles)
	{
		alreadyHandled = false;
		stopProcessing = false;
		methodName = "";
		implementationNotFound = false;
		isExternalDeclaration = false;
		needsEndIf = false;
		// __declspec properties and function pointers are handled elsewhere; a conversion operator
		// is still handled here.
		if (kind == LineKind.DeclspecProperty || kind == LineKind.FunctionPointer && !LineClassifier.IsConversionOperator(line, out _))
		{
			return;
		}
		MethodHeaderParser.Header header = MethodHeaderParser.Parse(line.Trim());
		if (header == null)
		{
			return;
		}
		methodName = header.Name;
		string simpleTypeName = Identifiers.GetLastSegment(MethodHeaderParser.StripTemplateArguments(typeName), -1);
		bool isImplementation = hasBody || BlockFollows(lines, index);
		if (isImplementation)
		{
			if (OrphanedMethods.IsImplementationOutsideType(kind, line))
			{
				string owner = OrphanedMethods.OwnerType(header);
				string condition = Preparation.PrototypeCondition(owner, header, index, lines);
				// The condition and the header are handed back for insertion. In this case the
				// implementation is not recorded.
				if (condition.Length > 0)
				{
					linesToInsert.Add(condition);
					linesToInsert.Add(line);
					needsEndIf = true;
					return;
				}
				// Noted only for a qualified member of a known type with no declaration.
				// Destructors and constructors (name equal to the owner) are left out.
				if (header.Qualifier.Length > 0 && Preparation.IsKnownType(owner) && !header.IsDestructor && header.Name != owner && !Preparation.HasDeclaration(owner, header))
				{
					ConversionNotes.Add(NoteKind.MethodDeclarationNotFound);
				}
				OrphanedMethods.RecordImplementation(owner);
			}
			return;
		}
		// Abstract, API and interface prototypes stay as they are.
		if (kind == LineKind.AbstractMethodHeader || kind == LineKind.APIDeclaration || TypeScope.Current.AccessContext == "Interface")
		{
			return;
		}
		if (!convertPrototypes)
		{
			alreadyHandled = true;
			return;
		}
		if (simpleTypeName.Length > 0)
		{
			// Inside a type, a prototype whose implementation is outside the type is dropped;
			// otherwise it is marked as not found.
			if (Preparation.HasImplementationOutsideType(simpleTypeName, header))
			{
				alreadyHandled = true;
			}
			else
			{
				implementationNotFound = true;
			}
			return;
		}
		if (Preparation.HasDeclaration("", header) && (HasLaterImplementation(header, lines, index) || Preparation.HasImplementationOutsideType("", header)))
		{
			alreadyHandled = true;
			return;
		}
		implementationNotFound = true;
		isExternalDeclaration = TextHelper.IndexOfToken(line, CppKeywords.Extern, 0, true) > -1;
	}

	/// <summary>
	/// Whether a free function declared by a prototype is implemented in the file.
	/// </summary>
	private static bool HasLaterImplementation(MethodHeaderParser.Header prototype, List<string> lines, int index)
	{
		// Searches the whole list, before and after index. A match needs the same name, no
		// qualifier and the same number of parameters; the parameter types are not compared.
		for (int i = 0; i < lines.Count; i++)
		{
			if (i == index || !BlockFollows(lines, i))
			{
				continue;
			}
			string code = lines[i];
			Comments.SplitComment(ref code, out _);
			MethodHeaderParser.Header header = MethodHeaderParser.Parse(code.Trim());
			if (header != null && header.Name == prototype.Name && header.Qualifier.Length == 0 && header.ParameterList.Length == prototype.ParameterList.Length && LineClassifier.IsMethodHeader(header, "", true))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Converts a function pointer declaration ("int (*f)(int a)") to a delegate type. For a typedef the delegate gets
	/// the typedef's name; for a variable, a delegate type "fDelegate" and a declaration of the variable of that type
	/// (inserted as the next line) take its place.
	/// </summary>
	public static void ConvertFunctionPointer(ref string line, List<string> lines, ref int insertIndex, bool insideMethod, bool isTypedef, bool isField, string access)
	{
		string indentation = TextHelper.GetIndentation(line);
		string code = line.Trim();
		if (LineClassifier.IsConversionOperator(code, out _))
		{
			return;
		}
		Match match = FunctionPointerDeclaration.Match(code);
		string returnType;
		string name;
		string parameters;
		string initializer = "";
		if (match.Success)
		{
			returnType = match.Groups["type"].Value.Trim();
			name = match.Groups["name"].Value;
			// The last character of the match is the "(" of the parameter list; an unbalanced list
			// leaves the line unchanged.
			int open = match.Index + match.Length - 1;
			int close = Brackets.FindClosingParen(code, open);
			if (close == -1)
			{
				return;
			}
			parameters = code.Substring(open + 1, close - open - 1);
			string after = code.Substring(close + 1).Trim();
			if (after.StartsWith("="))
			{
				initializer = after.Substring(1).Trim();
			}
			if (match.Groups["convention"].Value.Length > 0 || match.Groups["qualifier"].Value.Length > 0)
			{
				ConversionNotes.Add(NoteKind.FunctionPointerContainedUnconvertedModifier);
			}
			if (match.Groups["const"].Value.Length > 0)
			{
				ConversionNotes.Add(NoteKind.ConstDelegates);
			}
		}
		else
		{
			MethodHeaderParser.Header header = MethodHeaderParser.Parse(code);
			if (header == null)
			{
				return;
			}
			returnType = header.Prefix;
			name = header.Name;
			parameters = header.Parameters;
		}
		returnType = LineClassifier.RemoveSpecifiers(returnType);
		// A typedef names the delegate itself; a variable keeps its name and gets a delegate type
		// with "Delegate" appended. Example: "int (*f)(int a) = g" becomes "Delegate Function
		// fDelegate(...)" here, followed by the inserted line "fDelegate f = g;".
		string delegateName = isTypedef ? name : name + "Delegate";
		string vbReturnType = TypeNames.ToVb(returnType, out _, out _);
		// Only a return type that is exactly "void" after RemoveSpecifiers gives a Sub.
		bool isSub = returnType == "void";
		StringBuilder delegateLine = new StringBuilder();
		delegateLine.Append("Delegate " + (isSub ? "Sub " : "Function ") + delegateName + "(");
		// "(void)" means no parameters.
		string[] parameterList = TextHelper.SplitTopLevel(parameters.Trim() == "void" ? "" : parameters, ',', false);
		for (int i = 0; i < parameterList.Length; i++)
		{
			if (i > 0)
			{
				delegateLine.Append(", ");
			}
			delegateLine.Append(StatementConverter.ConvertParameter(parameterList[i], i, parameterList.Length, true, null, out _));
		}
		delegateLine.Append(")");
		if (!isSub && vbReturnType.Length > 0)
		{
			delegateLine.Append(" As " + vbReturnType);
		}
		Preparation.RegisterDelegate(delegateName);
		line = indentation + delegateLine;
		if (isTypedef)
		{
			AddAccessModifier(ref line, access.Length > 0 ? access : VbKeywords.Public, TypeScope.Current.AccessContext, true);
			return;
		}
		// insertIndex is advanced to the inserted declaration line so the caller knows where it
		// went. The declaration keeps C++ form with its ";" so that it is converted later like any
		// variable declaration.
		insertIndex++;
		lines.Insert(insertIndex, indentation + delegateName + " " + name + (initializer.Length > 0 ? " = " + initializer : "") + ";");
	}

	/// <summary>
	/// Brings a method header into the form the following steps read: "[modifiers] returnType name(parameters) [rest]",
	/// with the qualifier of an implementation outside its type removed, void pointers as Object, override and final as
	/// Overrides and NotOverridable. A constructor becomes "New(...)", a destructor "Public Sub Dispose()", the copy
	/// assignment operator a CopyFrom method, an operator symbol its VB symbol, a __declspec property "T getName()".
	/// </summary>
	public static void ConvertMethodSignature(ref string line, LineKind kind, bool convertPrototypes, List<string> lines, int index, string typeName, out bool stopProcessing, out string methodName, out bool isPrototype, out bool isConstructor, bool implementationNotFound, out bool callsBaseDispose, out bool isInline, out bool isDestructor)
	{
		stopProcessing = false;
		methodName = "";
		isPrototype = false;
		isConstructor = false;
		callsBaseDispose = false;
		isInline = false;
		isDestructor = false;
		// Local declarations are tracked per method, so the list starts empty at each header.
		LineClassifier.ClearDeclaredLocals();
		string indentation = TextHelper.GetIndentation(line);
		string code = line.Trim();
		bool hasBody = BlockFollows(lines, index);
		isPrototype = !hasBody && kind != LineKind.APIDeclaration && kind != LineKind.DeclspecProperty;
		if (TextHelper.IndexOfToken(code, "Operator CType", 0, false) > -1)
		{
			methodName = "operator CType";
			return;
		}
		if (kind == LineKind.DeclspecProperty)
		{
			ConvertDeclspecPropertyHeader(ref line, out methodName, out stopProcessing);
			return;
		}
		// ConvertFunctionPointer already wrote this line in VB form; only the name is read.
		if (kind == LineKind.FunctionPointer && code.StartsWith("Delegate ", StringComparison.Ordinal))
		{
			methodName = Regex.Match(code, @"^Delegate\s+(Sub|Function)\s+(?<name>\w+)").Groups["name"].Value;
			return;
		}
		MethodHeaderParser.Header header = MethodHeaderParser.Parse(code);
		if (header == null)
		{
			ConversionNotes.Add(NoteKind.MethodFormatNotRecognized);
			stopProcessing = true;
			return;
		}
		string simpleTypeName = Identifiers.GetLastSegment(MethodHeaderParser.StripTemplateArguments(typeName), -1);
		bool isOutsideType = simpleTypeName.Length == 0 && OrphanedMethods.OwnerType(header).Length > 0;
		CurrentMethodOwner = isOutsideType ? OrphanedMethods.OwnerType(header) : simpleTypeName;
		// An operator function outside types has an owner but no qualifier, so it does not count
		// as a member outside its type.
		IsMemberOutsideType = isOutsideType && header.Qualifier.Length > 0;
		// Example: the qualifier "Foo(Of T)" gives "(Of T)".
		OwnerTypeArguments = isOutsideType && header.Qualifier.EndsWith(")") ? header.Qualifier.Substring(header.Qualifier.LastIndexOf("(Of ", StringComparison.Ordinal)) : "";
		string prefix = header.Prefix;
		string declaredTrailing = header.Trailing;
		string declaredParameters = header.Parameters;
		if (isOutsideType && simpleTypeName.Length == 0)
		{
			// static, virtual and override stand on the declaration in the type only
			string prototype = Preparation.FindPrototype(CurrentMethodOwner, header);
			MethodHeaderParser.Header declaration = prototype.Length > 0 ? MethodHeaderParser.Parse(prototype) : null;
			if (declaration != null)
			{
				foreach (string word in new[] { CppKeywords.Virtual, CppKeywords.Static })
				{
					if (TextHelper.IndexOfToken(declaration.Prefix, word, 0, true) > -1 && TextHelper.IndexOfToken(prefix, word, 0, true) == -1)
					{
						prefix = word + " " + prefix;
					}
				}
				// override and final are copied from the prototype only when the implementation
				// has no initializer list. Appended after a ':' list, ConvertTrailing would take
				// them as part of the list.
				Match specifiers = Regex.Match(declaration.Trailing, @"\b(override|final)\b.*$");
				if (specifiers.Success && TopLevelColon(declaredTrailing) == -1)
				{
					declaredTrailing = (declaredTrailing + " " + specifiers.Value).Trim();
				}
				// Default values stand on the declaration only, so they are copied to the
				// implementation.
				declaredParameters = WithDefaultValues(header.ParameterList, declaration.ParameterList, declaredParameters);
			}
		}
		Match access = Regex.Match(prefix, @"\b(public|private|protected|internal)\b\s*");
		if (access.Success)
		{
			prefix = prefix.Remove(access.Index, access.Length);
			// "internal" becomes Friend; the other words are capitalized, e.g. "protected" becomes
			// "Protected".
			string vbAccess = access.Groups[1].Value == "internal" ? VbKeywords.Friend : char.ToUpperInvariant(access.Value[0]) + access.Groups[1].Value.Substring(1);
			prefix = vbAccess + " " + prefix;
		}
		foreach (string word in new[] { "inline", "__inline", "__forceinline" })
		{
			if (TextHelper.IndexOfToken(prefix, word, 0, true) > -1)
			{
				isInline = true;
				prefix = TextHelper.ReplaceWord(prefix, word, "", true, true);
			}
		}
		foreach (string word in new[] { "explicit", "extern", "constexpr", "typename" })
		{
			prefix = TextHelper.ReplaceWord(prefix, word, "", true, true);
		}
		prefix = Regex.Replace(prefix, @"extern\s*""[^""]*""", "");
		prefix = Regex.Replace(prefix, @"__declspec\s*\([^()]*\)", "");
		// Must run before the void* replacement below, because it can put Overrides in front of
		// the prefix.
		string trailing = ConvertTrailing(declaredTrailing, ref prefix);
		prefix = Regex.Replace(prefix, @"\bvoid\s*\*+", "Object ").Trim();
		TextHelper.CollapseSpaces(ref prefix);
		string parameters = declaredParameters.Trim() == "void" ? "" : Regex.Replace(declaredParameters, @"\bvoid\s*\*+", "Object ");
		string name = header.Name;
		// Every destructor becomes a parameterless Public Dispose.
		if (header.IsDestructor)
		{
			isDestructor = true;
			methodName = "Dispose";
			callsBaseDispose = BaseTypeHasDestructor();
			line = indentation + VbKeywords.Public + " Sub Dispose()";
			return;
		}
		// A constructor is a name equal to the enclosing type, or to the type of its qualifier
		// ("Foo::Foo").
		if (name == simpleTypeName && simpleTypeName.Length > 0 || header.Qualifier.Length > 0 && name == header.QualifierType)
		{
			isConstructor = true;
			methodName = "New";
			line = indentation + JoinParts(prefix, "New(" + parameters + ")", trailing);
			return;
		}
		if (header.IsOperator)
		{
			string symbol = name.Substring("operator".Length).Trim();
			// A space separates an identifier, as in "operator int"; a symbol follows directly, as
			// in "operator+".
			methodName = "operator" + (Identifiers.IsIdentifierChar(symbol[0]) ? " " : "") + symbol;
			// Every operator=, whatever its parameter, becomes CopyFrom.
			if (symbol == "=")
			{
				ConversionNotes.Add(NoteKind.CopyFromMethodConvertedFromCopyAssignmentOperator);
				methodName = "CopyFrom";
				line = indentation + JoinParts(prefix, "CopyFrom(" + parameters + ")", trailing);
				return;
			}
			if (symbol == "[]")
			{
				methodName = "Item";
				line = indentation + JoinParts(prefix, "operator[](" + parameters + ")", trailing);
				return;
			}
			line = indentation + JoinParts(prefix, "operator " + VbOperatorSymbol(symbol) + "(" + parameters + ")", trailing);
			return;
		}
		// Only a free function main is renamed.
		if (name == "main" && CurrentMethodOwner.Length == 0)
		{
			name = "Main";
		}
		methodName = name;
		line = indentation + JoinParts(prefix, name + "(" + parameters + ")", trailing);
	}

	/// <summary>
	/// The parameters of an implementation with the default values that only its declaration gives.
	/// </summary>
	private static string WithDefaultValues(string[] parameters, string[] declared, string parameterText)
	{
		// With different parameter counts, nothing is merged.
		if (parameters.Length != declared.Length)
		{
			return parameterText;
		}
		List<string> merged = new List<string>();
		bool changed = false;
		for (int i = 0; i < parameters.Length; i++)
		{
			DeclarationParser.Declaration declaration = DeclarationParser.ParseParameter(declared[i]);
			// A default is added only where the implementation has none. Example: declaration "int
			// a = 3" and implementation "int a" give "int a = 3". When nothing changes, the
			// original text comes back with its spacing.
			if (parameters[i].IndexOf('=') == -1 && declaration != null && declaration.Declarators[0].InitializerKind == '=')
			{
				merged.Add(parameters[i] + " = " + declaration.Declarators[0].Initializer);
				changed = true;
			}
			else
			{
				merged.Add(parameters[i]);
			}
		}
		return changed ? string.Join(", ", merged.ToArray()) : parameterText;
	}

	private static string JoinParts(string prefix, string signature, string trailing)
	{
		string result = prefix.Length > 0 ? prefix + " " + signature : signature;
		return trailing.Length > 0 ? result + " " + trailing : result;
	}

	/// <summary>
	/// The part after the parameter list that the next steps need: the initializer list of a constructor and "= 0".
	/// override and final become Overrides and NotOverridable in front (virtual is then redundant); const methods get a note.
	/// </summary>
	private static string ConvertTrailing(string trailing, ref string prefix)
	{
		string text = trailing;
		string initializers = "";
		// The initializer list is cut off first, so that a const or "= 0" inside its arguments is
		// not read as a method specifier.
		int colon = TopLevelColon(text);
		if (colon > -1)
		{
			initializers = text.Substring(colon).Trim();
			text = text.Substring(0, colon);
		}
		bool isPure = Regex.IsMatch(text, @"=\s*0\s*$");
		text = Regex.Replace(text, @"=\s*0\s*$", "");
		if (Regex.IsMatch(text, @"\bconst\b"))
		{
			ConversionNotes.Add(NoteKind.ConstMethodsNotAvailable);
		}
		bool isOverride = Regex.IsMatch(text, @"\boverride\b");
		bool isFinal = Regex.IsMatch(text, @"\b(final|sealed)\b");
		if (isOverride)
		{
			prefix = TextHelper.ReplaceWord(prefix, CppKeywords.Virtual, "", true, true);
			prefix = VbKeywords.Overrides + " " + prefix;
		}
		if (isFinal)
		{
			// override and final together give "Overrides NotOverridable ..."; the Substring
			// removes the Overrides that the step above put in front. Example: prefix "virtual
			// int" with "override final" becomes "Overrides NotOverridable int".
			prefix = (isOverride ? VbKeywords.Overrides + " " + VbKeywords.NotOverridable + " " + prefix.Substring(VbKeywords.Overrides.Length).Trim() : VbKeywords.NotOverridable + " " + prefix);
		}
		// Only "= 0" and the initializer list survive, in that order. const, noexcept and anything
		// else after the parameters is dropped.
		List<string> kept = new List<string>();
		if (isPure)
		{
			kept.Add("= 0");
		}
		if (initializers.Length > 0)
		{
			kept.Add(initializers);
		}
		return string.Join(" ", kept.ToArray());
	}

	/// <summary>
	/// The index of the ':' that starts a constructor initializer list, or -1.
	/// </summary>
	private static int TopLevelColon(string text)
	{
		foreach (int i in CodeScanner.TopLevelIndexes(text))
		{
			// Takes the first ':' that is not part of "::"; the same test finds the base clause of
			// a type header.
			if (text[i] == ':' && (i + 1 == text.Length || text[i + 1] != ':') && (i == 0 || text[i - 1] != ':'))
			{
				return i;
			}
		}
		return -1;
	}

	private static string VbOperatorSymbol(string symbol)
	{
		switch (symbol)
		{
			case "==":
				return "=";
			case "!=":
				return "<>";
			case "%":
				return "Mod";
			case "^":
				return "Xor";
			case "&":
				return "And";
			case "|":
				return "Or";
			case "!":
			case "~":
				return "Not";
			// Other symbols such as "+" or "<" are the same in VB.
			default:
				return symbol;
		}
	}

	private static bool BaseTypeHasDestructor()
	{
		foreach (string baseTypeName in TypeScope.Current.BaseTypeNames)
		{
			// Base types are looked up by their last name segment, without template arguments.
			TypeInfo info = MemberRegistry.Current.FindType(Identifiers.GetLastSegment(MethodHeaderParser.StripTemplateArguments(baseTypeName), -1), 0);
			if (info != null && info.HasDestructor)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// "int __declspec(property(get=get_Size, put=set_Size)) Size" becomes "int getSize()", with the accessors kept for
	/// ConvertDeclspecProperty; the name gets the three letters that MainPass takes off again.
	/// </summary>
	private static void ConvertDeclspecPropertyHeader(ref string line, out string methodName, out bool stopProcessing)
	{
		methodName = "";
		stopProcessing = false;
		string indentation = TextHelper.GetIndentation(line);
		// The accessor list must not contain parentheses. A missing get= or put= leaves that
		// accessor "".
		Match declspec = Regex.Match(line, @"__declspec\s*\(\s*property\s*\((?<accessors>[^()]*)\)\s*\)");
		if (!declspec.Success)
		{
			stopProcessing = true;
			return;
		}
		propertyGetter = Regex.Match(declspec.Groups["accessors"].Value, @"\bget\s*=\s*(?<name>\w+)").Groups["name"].Value;
		propertySetter = Regex.Match(declspec.Groups["accessors"].Value, @"\bput\s*=\s*(?<name>\w+)").Groups["name"].Value;
		string declaration = line.Remove(declspec.Index, declspec.Length).Trim();
		DeclarationParser.Declaration parsed = DeclarationParser.Parse(declaration);
		if (parsed == null)
		{
			stopProcessing = true;
			return;
		}
		DeclarationParser.Declarator declarator = parsed.Declarators[0];
		string type = parsed.Type + new string('*', declarator.PointerLevel);
		methodName = "get" + declarator.Name;
		// Example: "int __declspec(property(get=get_Size, put=set_Size)) Size" becomes "int
		// getSize()", and static is kept.
		line = indentation + (parsed.Has("static") ? "static " : "") + type + " " + methodName + "()";
	}

	/// <summary>
	/// The accessor methods named by the __declspec property header converted last: getter, setter ("" when missing).
	/// </summary>
	internal static void GetPropertyAccessors(out string getter, out string setter)
	{
		getter = propertyGetter;
		setter = propertySetter;
	}

	/// <summary>
	/// Whether the method header converted last was declared __declspec(dllimport).
	/// </summary>
	internal static bool IsDllImport
	{
		get { return isDllImport; }
	}

	/// <summary>
	/// A function try block ("void f() try { } catch (...) { }") is given the braces of a method body around the
	/// try and catch blocks, with a note.
	/// </summary>
	public static void MarkMethodStart(List<string> lines, int index)
	{
		int next = LineSearch.NextCodeLine(lines, index + 1, true);
		if (next == -1 || lines[next].Trim() != "try")
		{
			return;
		}
		ConversionNotes.Add(NoteKind.FunctionTryBlock);
		string indentation = TextHelper.GetIndentation(lines[index]);
		int open = LineSearch.NextCodeLine(lines, next + 1, true);
		int end = BlockScanner.FindClosingBrace(lines, open);
		// The end is extended over each catch block that directly follows.
		while (end > -1)
		{
			int after = LineSearch.NextCodeLine(lines, end + 1, true);
			if (after == -1 || !TextHelper.StartsWithToken(lines[after], 0, CppKeywords.Catch, true, true, true))
			{
				break;
			}
			int catchOpen = LineSearch.NextCodeLine(lines, after + 1, true);
			int catchEnd = BlockScanner.FindClosingBrace(lines, catchOpen);
			if (catchEnd == -1)
			{
				break;
			}
			end = catchEnd;
		}
		if (end == -1)
		{
			return;
		}
		// The closing brace goes in first, at the higher index; inserting the opening brace first
		// would shift the try and catch lines and make end + 1 point one line too early.
		lines.Insert(end + 1, indentation + "}");
		lines.Insert(next, indentation + "{");
	}

	/// <summary>
	/// Removes the pure specifier "= 0".
	/// </summary>
	public static void RemovePureSpecifier(ref string line)
	{
		// "= 0" is removed only at the end or before an As clause; a default value such as "x =
		// 0)" is not matched.
		line = Regex.Replace(line, @"\s*=\s*0(?=\s*($|As\b))", "");
	}

	/// <summary>
	/// Puts the access keyword in front of a declaration that has none (after its attributes). Interface members take
	/// none; a structure has no Protected members; with no access given, a member outside types is Private, a delegate Public.
	/// </summary>
	public static void AddAccessModifier(ref string line, string access, string accessContext, bool isDelegate)
	{
		if (line.Trim().Length == 0 || accessContext == "Interface" || TextHelper.StartsWithToken(line, 0, Comments.VbMarker, true, true, false))
		{
			return;
		}
		string indentation = TextHelper.GetIndentation(line);
		string code = line.Substring(indentation.Length);
		string attributes = "";
		// The leading VB attributes may contain one nested level of angle brackets; the access
		// keyword goes after them.
		Match leadingAttributes = Regex.Match(code, @"^(<[^<>]*(<[^<>]*>[^<>]*)*>\s*)+");
		if (leadingAttributes.Success)
		{
			attributes = leadingAttributes.Value;
			code = code.Substring(leadingAttributes.Length);
		}
		if (Regex.IsMatch(code, @"^(Public|Private|Protected|Friend)\b"))
		{
			return;
		}
		if (access.Length == 0)
		{
			access = isDelegate ? VbKeywords.Public : VbKeywords.Private;
		}
		// In a structure, Protected becomes Private and Protected Friend becomes Friend.
		if (accessContext == VbKeywords.Structure && access.StartsWith("Protected"))
		{
			access = access == "Protected Friend" ? VbKeywords.Friend : VbKeywords.Private;
		}
		line = indentation + attributes + access + " " + code;
	}

	/// <summary>
	/// Adds the constraints ("T As IComparable;U As New") to the type parameters of the first "(Of ...)" of the line.
	/// </summary>
	public static void AppendTemplateConstraint(ref string line, string constraint)
	{
		int open = line.IndexOf("(Of ", StringComparison.Ordinal);
		if (open == -1 || constraint.Length == 0)
		{
			return;
		}
		int close = Brackets.FindClosingParen(line, open);
		if (close == -1)
		{
			return;
		}
		Dictionary<string, List<string>> constraints = new Dictionary<string, List<string>>(StringComparer.Ordinal);
		foreach (string item in constraint.Split(';'))
		{
			int asIndex = item.IndexOf(" As ", StringComparison.Ordinal);
			if (asIndex == -1)
			{
				continue;
			}
			string parameter = item.Substring(0, asIndex).Trim();
			if (!constraints.ContainsKey(parameter))
			{
				constraints[parameter] = new List<string>();
			}
			// Constraints on the same parameter are grouped. Example: "T As IComparable;T As New"
			// gives "T As {IComparable, New}". Items without " As " are ignored.
			constraints[parameter].Add(item.Substring(asIndex + 4).Trim());
		}
		List<string> parameters = new List<string>();
		foreach (string parameter in TextHelper.SplitTopLevel(line.Substring(open + 4, close - open - 4), ',', false))
		{
			List<string> list;
			if (constraints.TryGetValue(parameter, out list))
			{
				parameters.Add(parameter + " As " + (list.Count == 1 ? list[0] : "{" + string.Join(", ", list.ToArray()) + "}"));
			}
			else
			{
				parameters.Add(parameter);
			}
		}
		// Substring(close) keeps the closing parenthesis.
		line = line.Substring(0, open + 4) + string.Join(", ", parameters.ToArray()) + line.Substring(close);
	}

	/// <summary>
	/// Removes from a type header what VB cannot express: __declspec and alignas modifiers, attributes, export macros
	/// between the keyword and the name, and the C++/CLI ref/value/interface words (noted when something was lost).
	/// </summary>
	public static void RemoveUnconvertedModifiers(ref string line, string typeKeyword, string typeName, out bool hadUnconvertedModifiers)
	{
		hadUnconvertedModifiers = false;
		string indentation = TextHelper.GetIndentation(line);
		string code = line.Trim();
		code = Regex.Replace(code, @"^export\s+", "");
		code = Regex.Replace(code, @"\b(ref|value|interface)\s+(?=(class|struct)\b)", "");
		int keywordIndex = TextHelper.IndexOfToken(code, typeKeyword, 0, true);
		if (keywordIndex == -1 || typeName.Length == 0)
		{
			line = indentation + code;
			return;
		}
		int nameIndex = TextHelper.IndexOfToken(code, typeName, keywordIndex + typeKeyword.Length, true);
		if (nameIndex == -1)
		{
			line = indentation + code;
			return;
		}
		string between = code.Substring(keywordIndex + typeKeyword.Length, nameIndex - keywordIndex - typeKeyword.Length).Trim();
		if (between.Length > 0)
		{
			// Only a dllexport, dllimport or novtable __declspec is dropped without flagging.
			// Example: "class EXPORT_MACRO Widget" becomes "class Widget" and is flagged.
			if (!Regex.IsMatch(between, @"^__declspec\s*\(\s*(dllexport|dllimport|novtable)\s*\)$"))
			{
				hadUnconvertedModifiers = true;
			}
			code = code.Substring(0, keywordIndex + typeKeyword.Length) + " " + code.Substring(nameIndex);
		}
		line = indentation + code;
	}

	/// <summary>
	/// Gives a type header its access (the C++/CLI one, else the default access of the enclosing type, else Public)
	/// and MustInherit when the type has pure virtual methods; a template specialization loses its arguments, and a
	/// template gets the note that it became a generic type.
	/// </summary>
	public static void ConvertTypeName(ref string line, string typeName, int templateParameterCount, string typeKeyword, bool hasAccessModifier, string defaultAccess, bool hasNoBaseTypes)
	{
		// A type header ends any method context, so the owner is reset.
		CurrentMethodOwner = "";
		if (templateParameterCount > 0)
		{
			ConversionNotes.Add(NoteKind.CPlusTemplateSpecifierWasReplaced);
		}
		string indentation = TextHelper.GetIndentation(line);
		string code = line.Trim();
		string access = "";
		Match cliAccess = Regex.Match(code, @"^(public|private|protected|internal)\s+");
		if (cliAccess.Success)
		{
			// C++/CLI public becomes Public; private, protected and internal all become Friend.
			access = cliAccess.Groups[1].Value == "public" ? VbKeywords.Public : VbKeywords.Friend;
			code = code.Substring(cliAccess.Length);
		}
		else if (!hasAccessModifier || !Regex.IsMatch(code, @"^(Public|Private|Protected|Friend)\b"))
		{
			access = defaultAccess.Length > 0 ? defaultAccess : VbKeywords.Public;
		}
		int nameIndex = typeName.Length > 0 ? TextHelper.IndexOfToken(code, typeName, 0, true) : -1;
		if (nameIndex > -1 && StatementConverter.EscapeName(typeName) != typeName)
		{
			code = code.Substring(0, nameIndex) + StatementConverter.EscapeName(typeName) + code.Substring(nameIndex + typeName.Length);
			nameIndex++;
		}
		if (nameIndex > -1)
		{
			int after = nameIndex + typeName.Length;
			int next = after;
			while (next < code.Length && char.IsWhiteSpace(code[next]))
			{
				next++;
			}
			int close = -1;
			// Template arguments directly after the name, in "<...>" or "(Of ...)" form, mark a
			// specialization and are removed. Example: "struct Foo<int>" becomes "struct Foo".
			if (next < code.Length && code[next] == '<')
			{
				close = DeclarationParser.FindAngleClose(code, next);
			}
			else if (string.CompareOrdinal(code, next, "(Of ", 0, 4) == 0)
			{
				close = Brackets.FindClosingParen(code, next);
			}
			if (close > -1)
			{
				ConversionNotes.Add(NoteKind.CPlusTemplateSpecializationIsRemoved);
				code = code.Substring(0, after) + code.Substring(close + 1);
			}
		}
		// Not added when "abstract" is on the line, because ConvertTypeModifiers turns that word
		// into MustInherit.
		if (Preparation.HasPureVirtualMethods(typeName) && TextHelper.IndexOfToken(code, "abstract", 0, true) == -1)
		{
			int keywordIndex = TextHelper.IndexOfToken(code, typeKeyword, 0, true);
			if (keywordIndex > -1)
			{
				code = code.Insert(keywordIndex, VbKeywords.MustInherit + " ");
			}
		}
		line = indentation + (access.Length > 0 ? access + " " : "") + code;
	}

	/// <summary>
	/// Takes the base clause off a type header and lists the bases: name with VB type arguments, the C++ and the VB
	/// qualifier. Private and protected inheritance get a note.
	/// </summary>
	public static void ExtractBaseTypes(ref string line, bool isStruct, List<BaseTypeInfo> baseTypes, out InheritanceInfo inheritanceInfo)
	{
		inheritanceInfo = new InheritanceInfo();
		int colon = TopLevelColon(line);
		if (colon == -1)
		{
			return;
		}
		string clause = line.Substring(colon + 1).Trim();
		line = line.Substring(0, colon).TrimEnd();
		foreach (string part in TextHelper.SplitTopLevel(clause, ',', false))
		{
			string baseText = part;
			Match access = Regex.Match(baseText, @"\b(public|protected|private)\b");
			if (access.Success)
			{
				if (access.Value == "private")
				{
					ConversionNotes.Add(NoteKind.NoConceptOfPrivateInheritance);
				}
				else if (access.Value == "protected")
				{
					ConversionNotes.Add(NoteKind.NoConceptOfProtectedInheritance);
				}
			}
			baseText = Regex.Replace(baseText, @"\b(public|protected|private|virtual)\b", "").Trim();
			if (baseText.Length == 0)
			{
				continue;
			}
			BaseTypeInfo info = new BaseTypeInfo();
			string name = baseText;
			string arguments = "";
			int open = TypeNames.FindTemplateOpen(baseText);
			if (open > -1)
			{
				name = baseText.Substring(0, open).Trim();
				string argumentText = baseText.Substring(open);
				// The brackets are removed: "<" and ">" one character each, "(Of " four characters
				// and ")" one.
				argumentText = argumentText.StartsWith("<") ? argumentText.Substring(1, argumentText.Length - 2) : argumentText.Substring(4, argumentText.Length - 5);
				List<string> converted = new List<string>();
				foreach (string argument in TextHelper.SplitTopLevel(argumentText, ',', false))
				{
					converted.Add(TypeNames.ToVb(argument));
				}
				arguments = string.Join(", ", converted.ToArray());
			}
			string convertedType = TypeNames.ConvertTypeName(baseText);
			int lastScope = name.LastIndexOf("::", StringComparison.Ordinal);
			// The qualifier is split off only when the converted name still starts with its VB
			// form. Example: "ns::Base" gives OriginalQualifier "ns::", ConvertedQualifier "ns."
			// and the rest as the name.
			if (lastScope > -1 && convertedType.Replace("::", ".").StartsWith(name.Substring(0, lastScope).Replace("::", ".") + ".", StringComparison.Ordinal))
			{
				info.OriginalQualifier = name.Substring(0, lastScope + 2);
				info.ConvertedQualifier = name.Substring(0, lastScope).Replace("::", ".") + ".";
				info.Name = convertedType.Substring(info.ConvertedQualifier.Length);
			}
			else
			{
				info.Name = convertedType;
			}
			info.TemplateArguments = arguments;
			baseTypes.Add(info);
		}
	}

	/// <summary>
	/// C++/CLI "abstract" becomes MustInherit and "final" NotInheritable, in front of the Class keyword.
	/// </summary>
	public static void ConvertTypeModifiers(ref string line)
	{
		foreach (KeyValuePair<string, string> modifier in new Dictionary<string, string> { { "abstract", VbKeywords.MustInherit }, { "final", VbKeywords.NotInheritable } })
		{
			if (TextHelper.IndexOfToken(line, modifier.Key, 0, true) == -1)
			{
				continue;
			}
			line = TextHelper.ReplaceWord(line, modifier.Key, "", false, true).TrimEnd();
			int classIndex = TextHelper.IndexOfToken(line, VbKeywords.Class, 0, true);
			// MustInherit and NotInheritable go only in front of Class; on a line without Class,
			// the C++ word is only removed.
			if (classIndex > -1 && TextHelper.IndexOfToken(line, modifier.Value, 0, true) == -1)
			{
				line = line.Insert(classIndex, modifier.Value + " ");
			}
			string indentation = TextHelper.GetIndentation(line);
			string code = line.Substring(indentation.Length);
			TextHelper.CollapseSpaces(ref code);
			line = indentation + code;
		}
	}
}
