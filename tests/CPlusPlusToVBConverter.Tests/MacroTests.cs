/*
 * Exercises macro replacement and #define handling. Run preprocesses with a fresh MacroExpander
 * and DefineTracker. It then passes each line through Macros.Expand and expander.TryExpand, tracks
 * #If nesting depth, and keeps only the lines TryExpand lets through. Directives the expander sets
 * aside collect in pendingDirectives, and DefineConstants text is read from ConversionFooter.Code.
 */
using System.Collections.Generic;
using CPlusToVBConverter;
using Xunit;

public class MacroTests
{
	/// <summary>
	/// xUnit builds a new test instance per test, so this list starts empty in each test.
	/// </summary>
	private readonly List<string> pendingDirectives = new List<string>();
	private MacroExpander expander;

	public MacroTests()
	{
		TestEnvironment.Use();
	}

	/// <summary>
	/// Preprocesses the source, then passes its lines as the main pass does; returns the code lines as they come out.
	/// </summary>
	private List<string> Run(string source, DefineTracker tracker = null)
	{
		ConversionState.Reset();
		expander = new MacroExpander();
		bool globals = false;
		string text = Preprocessor.Preprocess(source, out _, true, true, "", "", ref globals, null, expander, tracker ?? new DefineTracker());
		Macros.Reset();
		List<string> lines = new List<string>();
		int depth = 0;
		foreach (string sourceLine in TextHelper.SplitLines(text))
		{
			string line = sourceLine;
			Macros.Expand(ref line);
			bool keepConverting;
			expander.TryExpand(ref line, pendingDirectives, depth > 0, out keepConverting);
			// Depth is updated after TryExpand, so a line is judged by the nesting before it;
			// "#End If" does not start with "#If", so it only lowers the count.
			depth += line.StartsWith("#If") ? 1 : line.StartsWith("#End If") ? -1 : 0;
			if (keepConverting)
			{
				lines.Add(line);
			}
		}
		return lines;
	}

	[Fact]
	public void MacrosAreReplacedFromTheirDefinitionOn()
	{
		List<string> lines = Run("a = XX;\n#define XX YY\n#define MAX_TEST(y, z)y>z?y:z\n#define CONCAT(x,y) x##y\n#define PASTE(x, y) x ## y\n#define STRINGIZE(s) #s\n#define CHARIZE(a) #@a\n" +
			"#define VARIADIC(a, ...) SomeFunction(a, __VA_ARGS__)\n#define LOG(f, ...) printf(f, ## __VA_ARGS__)\n#define TWICE(x) ((x) * 2)\n#define QUAD(x) TWICE(TWICE(x))\n" +
			"XX; s = \"XX\"; p = MAX_TEST;\nint i = MAX_TEST(2, f(3, 4));\ny = CONCAT(A, B) + PASTE(n, XX) + STRINGIZE(test) + CHARIZE(c);\nVARIADIC(x, y, z); LOG(\"a\");\nq = QUAD(n + 1);\n#undef XX\nXX;");
		// XX is used before its #define, so it stays unchanged.
		Assert.Equal("a = XX;", lines[0]);
		Assert.Equal("#define MAX_TEST(y, z)y>z?y:z", lines[2]);
		// The first line plus ten #define lines fill indexes 0–10. From there, MAX_TEST without
		// arguments and "XX" inside a string stay, ## pastes, # and #@ quote, and ## __VA_ARGS__
		// with no extras drops the comma. QUAD expands through TWICE twice, and after #undef XX
		// the name is left alone.
		Assert.Equal(new[] { "YY; s = \"XX\"; p = MAX_TEST;", "int i = 2>f(3, 4)?2:f(3, 4);", "y = AB + nXX + \"test\" + 'c';", "SomeFunction(x, y, z); printf(\"a\");", "q = ((((n + 1) * 2)) * 2);", "#undef XX", "XX;" }, lines.GetRange(11, 7));
	}

	[Fact]
	public void ValueDefinesBecomeDefineConstants()
	{
		List<string> lines = Run("#define FOO 5\n#define PI 3.14159\n#define NAME \"a\\\"b\"\n#define MASK 0xFF\n#define BIG 3000000000\n#define NL '\\n'\n#define XX YY\n#define FOO AAA\nx = PI * NAME + o.PI;\n#undef FOO\n");
		// Number, string and hex values become #Const … = True, while a char value, an identifier
		// value and the redefinition of FOO stay as #define. Uses become DefineConstants.X, but
		// o.PI, a member access, does not.
		Assert.Equal(new[] { "#Const FOO = True", "#Const PI = True", "#Const NAME = True", "#Const MASK = True", "#Const BIG = True", "#define NL '\\n'", "#define XX YY", "#define FOO AAA", "x = DefineConstants.PI * DefineConstants.NAME + o.PI;" }, lines.GetRange(0, 9));
		// 0xFF becomes &HFF, 3000000000 exceeds Integer and so becomes Long with an L suffix, and
		// the escaped quote is doubled.
		Assert.Equal("\r\n\r\nFriend Module DefineConstants\r\n\tPublic Const FOO As Integer = 5\r\n\tPublic Const PI As Double = 3.14159\r\n\tPublic Const NAME As String = \"a\"\"b\"" +
			"\r\n\tPublic Const MASK As Integer = &HFF\r\n\tPublic Const BIG As Long = 3000000000L\r\nEnd Module", ConversionFooter.Code);
		// Reading Code empties it, so a second read gives "".
		Assert.Equal("", ConversionFooter.Code);
	}

	[Fact]
	public void MacrosOfSeveralBranchesAreReplacedOnlyInTheirBranch()
	{
		DefineTracker tracker = new DefineTracker();
		List<string> lines = Run("#ifdef WIN\n#define SEP '\\\\'\nc = SEP;\n#else\nc = SEP;\n#define SEP '/'\nc = SEP;\n#endif\nc = SEP;\n#ifndef MAX\n#define MAX(a, b) a\n#endif\nm = MAX(1, 2);", tracker);
		Assert.True(tracker.IsDefinedInConditional("SEP"));
		Assert.False(tracker.IsDefinedInConditional("MAX"));
		// In the #else branch, SEP stays unreplaced until that branch's own #define, and after
		// #endif it is not replaced.
		Assert.Equal(new[] { "#If WIN Then", "#define SEP '\\\\'", "c = '\\\\';", "#Else", "c = SEP;", "#define SEP '/'", "c = '/';", "#End If", "c = SEP;" }, lines.GetRange(0, 9));
		// MAX, defined under #ifndef, is still replaced after the #endif: 1 is its first argument.
		Assert.Equal("m = 1;", lines[lines.Count - 1]);
	}

	[Fact]
	public void DirectivesWithoutVbEquivalentAreCommentedOut()
	{
		List<string> lines = Run("#pragma warning(disable: 4996)\n#error stop\n#pragma once\nint a;");
		Assert.Equal(new[] { "int a;" }, lines);
		Assert.Equal(new[] { "' C++ TO VB CONVERTER TASK: There is no equivalent to most C++ 'pragma' directives in VB:", "'#pragma warning(disable: 4996)", "' C++ TO VB CONVERTER TASK: There is no equivalent to #error in VB:", "'#error stop" }, pendingDirectives);
	}
}
