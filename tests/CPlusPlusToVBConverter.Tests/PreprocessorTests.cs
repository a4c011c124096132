using System.Collections.Generic;
using System.IO;
using Xunit;

public class PreprocessorTests
{
	public PreprocessorTests()
	{
		TestEnvironment.Use();
	}

	/// <summary>
	/// Normalizes the source as a snippet with an empty file name and splits the CRLF result into
	/// lines, so the assertions can compare line arrays.
	/// </summary>
	private static string[] Layout(string source)
	{
		return TextHelper.SplitLines(Preprocessor.NormalizeSource(source, true, ""));
	}

	private static string Preprocess(string source, bool isSnippet, out bool useGlobalsModule)
	{
		// The flag is passed by ref, so it is reset here; the value returned through out then
		// reflects only what Preprocess set for this source.
		useGlobalsModule = false;
		// A new MacroExpander and DefineTracker are passed on each call, so macros and defines
		// from one call do not reach the next.
		return Preprocessor.Preprocess(source, out _, isSnippet, true, "", "", ref useGlobalsModule, null, new MacroExpander(), new DefineTracker());
	}

	[Fact]
	public void BlockBracesAndStatementsGetLinesOfTheirOwn()
	{
		// Indentation is relative to the leading whitespace of the original line: in the second
		// case every produced line starts from the one tab of the input.
		Assert.Equal(new[] { "int f()", "{", "\treturn 1;", "}" }, Layout("int f() { return 1; }"));
		Assert.Equal(new[] { "\tif (a)", "\t{", "\t\tx();", "\t}", "\telse", "\t{", "\t\ty();", "\t}" }, Layout("\tif (a) { x(); } else { y(); }"));
		// The closing brace of a do loop keeps its "while (c);" on the same line.
		Assert.Equal(new[] { "do", "{", "\tx();", "} while (c);" }, Layout("do { x(); } while (c);"));
		// Unbraced if and else bodies get their own lines indented one tab, and a trailing line
		// comment stays with the statement before it.
		Assert.Equal(new[] { "if (c)", "\tx = 1;", "else", "\ty = 2;", "a = 1;", "b = 2; // two" }, Layout("if (c) x = 1; else y = 2;\na = 1; b = 2; // two"));
		// A loop with an empty statement body, "while (p) ;", stays on one line.
		Assert.Equal(new[] { "for (i = 0; i < n; i++)", "\ts += i;", "while (p) ;" }, Layout("for (i = 0; i < n; i++) s += i;\nwhile (p) ;"));
		Assert.Equal(new[] { "for (;;)", "\tif (a[i] > b)", "\t\tb = a[i];", "do", "{", "\tx();", "} while (c);" }, Layout("for (;;)\n\tif (a[i] > b) b = a[i];\ndo\n{\n\tx();\n} while (c);"));
		Assert.Equal(new[] { "switch (k)", "{", "\tcase 1:", "\t\tx();", "\t\tbreak;", "\tdefault:", "\t\tz();", "}" }, Layout("switch (k) { case 1: x(); break; default: z(); }"));
		Assert.Equal(new[] { "try", "{", "\tt();", "}", "catch (...)", "{", "}" }, Layout("try { t(); } catch (...) {}"));
		// Text after a closing brace, such as "} s;" or "};", stays on the brace line, and enum
		// members stay together on one line.
		Assert.Equal(new[] { "struct S", "{", "\tint a;", "} s;", "enum E", "{", "\tA, B", "};" }, Layout("struct S { int a; } s;\nenum E { A, B };"));
		// The braces of a constructor initializer such as m{1} are not treated as a block.
		Assert.Equal(new[] { "OpTest OpTest::operator =(OpTest o)", "{", "}", "A() : m{1}, n(2)", "{", "}" }, Layout("OpTest OpTest::operator =(OpTest o){}\nA() : m{1}, n(2) {}"));
		// A #define continued with a backslash keeps its braces and line break as written.
		Assert.Equal(new[] { "#define SWAP(a, b) { \\", "\tint t = a; a = b; b = t; }", "x = 1;" }, Layout("#define SWAP(a, b) { \\\n\tint t = a; a = b; b = t; }\nx = 1;"));
	}

	[Fact]
	public void BracesInsideStatementsStay()
	{
		string[] statements =
		{
			"int w[2][2] = {{1,2},{3,4}};", "std::vector<int> v = { 1, 2 };", "Foo foo{1, 2};", "return {1, 2};",
			"auto f = [](int x) { return x; };", "std::sort(b, e, [](int l, int r) { return l < r; });", "s = R\"(a {\n\tb; })\";"
		};
		foreach (string statement in statements)
		{
			// Only the line breaks change: NormalizeSource returns CRLF, including inside the raw
			// string that spans two lines.
			Assert.Equal(statement.Replace("\n", "\r\n"), Preprocessor.NormalizeSource(statement, true, ""));
		}
	}

	[Fact]
	public void PreprocessJoinsLinesRewritesCommentsAndDropsGuards()
	{
		string source = "#ifndef A_H\n#define A_H\n#pragma once\n#pragma region Fields\n#define TWICE(x) \\\n   ((x) * 2)\n/* one\n * two */ int a; /* three */\nint b /* four */ = 1;\n#endif";
		bool globals;
		string result = Preprocess(source, false, out globals);
		Assert.Equal("#Region \"Fields\"\r\n#define TWICE(x) ((x) * 2)\r\n// one\r\n int a; // two three\r\nint b = 1; // four", result);
		int lineCount;
		// Null expander and tracker are accepted here. The count of 10 is the number of input
		// lines, not output lines.
		Preprocessor.Preprocess(source, out lineCount, true, true, "", "", ref globals, null, null, null);
		Assert.Equal(10, lineCount);
		// Passing true for isSnippet sets the static App.IsSnippet.
		Assert.True(App.IsSnippet);
	}

	[Fact]
	public void AFilesOwnHeaderIsEmbeddedBetweenMarkers()
	{
		string folder = Path.Combine(TestEnvironment.Folder, "project");
		Directory.CreateDirectory(Path.Combine(folder, "src"));
		File.WriteAllText(Path.Combine(folder, "src", "foo.h"), "#pragma once\nclass Foo { void f(); };");
		File.WriteAllText(Path.Combine(folder, "src", "foo.cpp"), "");
		bool globals = false;
		string result = Preprocessor.Preprocess("#include <vector>\n#include \"foo.h\"\nvoid Foo::f() { }", out _, false, false, "foo.cpp", folder, ref globals, new List<string> { "FOO" }, null, null);
		Assert.Equal("#include <vector>\r\n//Tangible Original File Option Start foo.h\r\nclass Foo { void f(); };\r\n//Tangible Original File Option End foo.h\r\nvoid Foo::f() { }", result);
		Assert.DoesNotContain("Start", Preprocessor.Preprocess("#include \"foo.h\"", out _, false, false, "foo.cpp", folder, ref globals, new List<string> { "BAR" }, null, null));
	}

	[Fact]
	public void GlobalsModuleIsUsedForFreeFunctionsAndGlobalVariables()
	{
		bool globals;
		// A free function needs the globals module.
		Preprocess("void f() { }", true, out globals);
		Assert.True(globals);
		// Member definitions outside the class and a static member's initialization do not.
		Preprocess("class A { void f(); };\nvoid A::f() { }\nint A::count = 0;", true, out globals);
		Assert.False(globals);
		// In a snippet, a variable followed by loop statements is read as statements, not as a
		// global.
		Preprocess("int i = 0;\nwhile (i < 3) { i++; }", true, out globals);
		Assert.False(globals);
		// A global variable next to a class needs the module, and so does one in a non-snippet
		// file.
		Preprocess("int count = 0;\nclass A { };", true, out globals);
		Assert.True(globals);
		Preprocess("int count = 0;", false, out globals);
		Assert.True(globals);
		// Prototypes alone do not.
		Preprocess("void f(int a);\nint main();", false, out globals);
		Assert.False(globals);
	}

	[Fact]
	public void ManagedCodeIsRecognizedByItsLine()
	{
		string line;
		// The out line is the line that marks the code as managed, here the second one.
		Assert.True(Preprocessor.IsManagedCode("int a;\r\npublic ref class Form1 : Form\r\n{", out line));
		Assert.Equal("public ref class Form1 : Form", line);
		Assert.True(Preprocessor.IsManagedCode("String^ s = gcnew String(\"a\");", out line));
		Assert.True(Preprocessor.IsManagedCode("void f(List<int>^ list);", out line));
		Assert.True(Preprocessor.IsManagedCode("#using <mscorlib.dll>", out line));
		// XOR written with or without spaces, "ref class" inside a comment and "enum class" do not
		// count as managed code.
		Assert.False(Preprocessor.IsManagedCode("int x = a ^ b; int y = c^d; // ref class\r\nenum class E { };", out line));
	}
}
