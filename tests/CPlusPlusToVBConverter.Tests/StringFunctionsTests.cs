/*
 * Tests StringFunctions and HelperClassRegistry. StringFunctions rewrites C string calls, strcmp
 * comparisons, std::string members and char array or pointer declarations within a single line.
 * HelperClassRegistry adds the helper module to the output only after one of its helpers was used.
 * Each StringFunctions method takes the line by ref, and the small wrappers return the rewritten
 * line. The constructor resets the registry, which keeps which helpers were used between calls.
 */
using System.IO;
using Xunit;

public class StringFunctionsTests
{
	public StringFunctionsTests()
	{
		TestEnvironment.Use();
		HelperClassRegistry.ResetAll();
	}

	private static string Calls(string line)
	{
		StringFunctions.ConvertStringCalls(ref line);
		return line;
	}

	private static string Comparisons(string line)
	{
		StringFunctions.ConvertStringComparisons(ref line);
		return line;
	}

	private static string Members(string line)
	{
		StringFunctions.ConvertStringMembers(ref line);
		return line;
	}

	private static string Declaration(string line)
	{
		StringFunctions.ConvertStringDeclarations(ref line, true);
		return line;
	}

	[Fact]
	public void CStringFunctionsBecomeStringOperations()
	{
		// strlen becomes .Length, with parentheses around an expression argument, and the std::
		// prefix is dropped.
		Assert.Equal("\tDim n As Integer = s.Length + (a + b).Length", Calls("\tDim n As Integer = strlen(s) + std::strlen(a + b)"));
		// A strcpy or strcat that stands alone becomes an assignment or &=, but one whose result
		// is used stays a call.
		Assert.Equal("\tname = other", Calls("\tstrcpy(name, other)"));
		Assert.Equal("\tname &= \".txt\"", Calls("\tstrcat(name, \".txt\")"));
		Assert.Equal("\tp = strcpy(name, other)", Calls("\tp = strcpy(name, other)"));
		// strcmp becomes String.Compare here, and the == 0 is left for ConvertStringComparisons.
		Assert.Equal("If String.Compare(a, b) == 0 Then", Calls("If strcmp(a, b) == 0 Then"));
		Assert.Equal("c = Char.ToUpper(Char.ToLower(c))", Calls("c = toupper(tolower(c))"));
		Assert.Equal("i = Integer.Parse(text)", Calls("i = atoi(text)"));
		// A member call named strlen and text inside a string literal are left alone.
		Assert.Equal("x = parser.strlen(s) + \"strlen(s)\".Length", Calls("x = parser.strlen(s) + strlen(\"strlen(s)\")"));
	}

	[Fact]
	public void StrcmpComparedWithZeroBecomesAVbComparison()
	{
		// Compare == 0 becomes =, <> 0 becomes <>, and !Compare becomes =. A < 0 test and the
		// three-argument form stay as they are.
		Assert.Equal("If a = b Then", Comparisons("If String.Compare(a, b) == 0 Then"));
		Assert.Equal("If a <> b.Name Then", Comparisons("If String.Compare(a, b.Name) <> 0 Then"));
		Assert.Equal("If a = b AndAlso c Then", Comparisons("If !String.Compare(a, b) AndAlso c Then"));
		Assert.Equal("If String.Compare(a, b) < 0 Then", Comparisons("If String.Compare(a, b) < 0 Then"));
		Assert.Equal("If String.Compare(a, b, True) = 0 Then", Comparisons("If String.Compare(a, b, True) = 0 Then"));
	}

	[Fact]
	public void StdStringMembersBecomeStringMembers()
	{
		Assert.Equal("n = s.Length + t.Length", Members("n = s.length() + t.size()"));
		Assert.Equal("Console.WriteLine(s)", Members("Console.WriteLine(s.c_str())"));
		Assert.Equal("t = s.Substring(i, n) & s.Substring(1)", Members("t = s.substr(i, n) & s.substr(1)"));
		// find compared with npos becomes IndexOf compared with -1.
		Assert.Equal("If s.Length = 0 OrElse s.IndexOf(\"x\") = -1 Then", Members("If s.empty() OrElse s.find(\"x\") = std.string.npos Then"));
	}

	[Fact]
	public void SizeAndEmptyOfAClassThatDeclaresThemStayItsCalls()
	{
		// NameQueue declares its own size and empty, so calls on q stay as written. name.size() on
		// a std::string becomes Length, and names.empty() on the vector becomes Count = 0.
		string cpp = "#include <vector>\n#include <string>\n#include <iostream>\nclass NameQueue\n{\npublic:\n\tint size() const { return (int)names.size(); }\n\tbool empty() const { return names.empty(); }\nprivate:\n\tstd::vector<std::string> names;\n};\nint main()\n{\n\tNameQueue q;\n\tstd::string name;\n\tif (!q.empty())\n\t\tstd::cout << q.size() + name.size() << std::endl;\n\treturn 0;\n}\n";
		string vb = "";
		TestEnvironment.OnUiThread(() => vb = CPlusToVBConverter.LanguageConverterAsync.Convert(cpp, true, "", ""));

		Assert.Contains("Return names.Count = 0", vb);
		Assert.Contains("If Not q.empty() Then", vb);
		Assert.Contains("Console.WriteLine(q.size() + name.Length)", vb);

		// The same holds for push and empty: the class's own Stack keeps its calls, while
		// std::stack gets Push and Count = 0.
		cpp = "#include <stack>\nclass Stack\n{\npublic:\n\tvoid push(int v) { items[++topIndex] = v; }\n\tbool empty() const { return topIndex < 0; }\nprivate:\n\tint items[100];\n\tint topIndex = -1;\n};\nint main()\n{\n\tStack s;\n\tstd::stack<int> library;\n\ts.push(10);\n\tlibrary.push(20);\n\treturn s.empty() || library.empty() ? 1 : 0;\n}\n";
		TestEnvironment.OnUiThread(() => vb = CPlusToVBConverter.LanguageConverterAsync.Convert(cpp, true, "", ""));

		Assert.Contains("s.push(10)", vb);
		Assert.Contains("library.Push(20)", vb);
		Assert.Contains("Return If(s.empty() OrElse library.Count = 0, 1, 0)", vb);
	}

	[Fact]
	public void CharArraysAndPointersBecomeStringsWhenTheOptionsSaySo()
	{
		// These options are static and are set back to true at the end of the test.
		Options.CPlusPlusOptions.ConvertCharArraysToStrings = true;
		Options.CPlusPlusOptions.ConvertCharPointersToStrings = true;
		// Dim name(19), from a 20-element char array, becomes a String of 20 chars. A
		// null-terminated char list and an array set from a literal become Const strings, and
		// char* becomes a String variable. A single Char is not touched.
		Assert.Equal("\tDim name As String = New String(New Char(19){})", Declaration("\tDim name(19) As char"));
		Assert.Equal("\tConst c1 As String = \"sample\"", Declaration("\tDim c1() As Char = {\"s\"c, \"a\"c, \"m\"c, \"p\"c, \"l\"c, \"e\"c, ControlChars.NullChar}"));
		Assert.Equal("\tConst c4 As String = \"sample string\"", Declaration("\tDim c4(13) As char = \"sample string\""));
		Assert.Equal("\tDim c5 As String = \"sample string\"", Declaration("\tDim c5 As char* = \"sample string\""));
		Assert.Equal("\tDim c As Char = \"x\"c", Declaration("\tDim c As Char = \"x\"c"));

		// With the options off, the same declarations stay unchanged.
		Options.CPlusPlusOptions.ConvertCharPointersToStrings = false;
		Assert.Equal("\tDim c5 As char* = \"sample string\"", Declaration("\tDim c5 As char* = \"sample string\""));
		Options.CPlusPlusOptions.ConvertCharArraysToStrings = false;
		Assert.Equal("\tDim name(19) As char", Declaration("\tDim name(19) As char"));
		Options.CPlusPlusOptions.ConvertCharArraysToStrings = true;
		Options.CPlusPlusOptions.ConvertCharPointersToStrings = true;
	}

	[Fact]
	public void TheStringFunctionsModuleComesWithTheCodeOnlyWhenItsFunctionsAreUsed()
	{
		string code = "";
		// strlen turns into .Length and needs no helper, so nothing is appended.
		Calls("n = strlen(s)");
		HelperClassRegistry.AppendUsedClasses(ref code);
		Assert.Equal("", code);

		// strchr and strtok_s map to helper functions, and strtok_s loses its context argument.
		Assert.Equal("p = StringFunctions.StrChr(s, \"c\"c) & StringFunctions.StrTok(Nothing, \" \")", Calls("p = strchr(s, \"c\"c) & strtok_s(Nothing, \" \", context)"));
		HelperClassRegistry.AppendUsedClasses(ref code);
		Assert.StartsWith("\r\n\r\n' Helper class added by C++ to VB Converter:\r\n\r\n", code);
		Assert.Contains("Friend Module StringFunctions\r\n", code);
		Assert.Contains("Public Function StrChr(", code);
		// Once the module is appended, a second call appends nothing until another helper call
		// marks it used again.
		string again = "";
		HelperClassRegistry.AppendUsedClasses(ref again);
		Assert.Equal("", again);

		string folder = Path.Combine(TestEnvironment.Folder, "HelperModules");
		Directory.CreateDirectory(folder);
		// The strstr call marks the module used again before the files are written.
		Calls("p = strstr(s, t)");
		HelperClassRegistry.WriteUsedClassFiles(folder + Path.DirectorySeparatorChar);
		Assert.Equal(new[] { Path.Combine(folder, "LumoraStringFunctions.vb") }, Directory.GetFiles(folder));
		// The folder holds only the one module file. Its text is the class text with each bare \r
		// made CRLF, plus a trailing CRLF.
		Assert.Equal(HelperClasses.StringFunctionsClassText.Replace("\r", "\r\n") + "\r\n", File.ReadAllText(Path.Combine(folder, "LumoraStringFunctions.vb")));
		Assert.DoesNotContain(File.ReadAllLines(Path.Combine(folder, "LumoraStringFunctions.vb")), line => line.TrimStart().StartsWith("&"));
	}
}
