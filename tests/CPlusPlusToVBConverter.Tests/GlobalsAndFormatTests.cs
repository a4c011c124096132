/*
 * Tests the gathering of global C++ members into a Globals class per namespace, and the layout
 * passes run over VB text. HelperCode and ConversionState are static, so the first test resets
 * them. GlobalsModule.Activate swaps the builder passed by ref: text appended afterwards lands in
 * the Globals body rather than in the class text. The second test runs OutputFormatter.Format and
 * OutputCleanup.Clean on hand-written VB and compares the exact strings.
 */
using System.Text;
using CPlusToVBConverter;
using Xunit;

public class GlobalsAndFormatTests
{
	public GlobalsAndFormatTests()
	{
		// xUnit builds a new instance for each test, so this setup runs before every test.
		TestEnvironment.Use();
	}

	[Fact]
	public void GlobalMembersGatherInAGlobalsClassPerNamespace()
	{
		bool globals = false;
		ConversionState.Reset();
		// Both the return value and the out value are discarded; the checks below depend only on
		// static state.
		Preprocessor.Preprocess("int count;\nvoid f() { }", out _, true, true, "", "", ref globals, null, null, null);
		StringBuilder result = new StringBuilder("Public Class A");
		StringBuilder output = result;
		// After this call, output refers to a different builder while result still holds the
		// original one, which is why IsActive tells them apart.
		GlobalsModule.Activate(ref output);
		Assert.True(GlobalsModule.IsActive(output));
		Assert.False(GlobalsModule.IsActive(result));
		output.Append("\tPublic Shared Sub F()\r\n\tEnd Sub");
		// The builder for "N.M" is created on first request; text appended to it becomes that
		// namespace's Globals body.
		HelperCode.GetBuilder("N.M").Append("\r\n\tPublic Shared count As Integer");
		Assert.True(HelperCode.HasHelperCode);
		// The empty name stands for the global namespace and is listed before "N.M".
		Assert.Equal(new[] { "", "N.M" }, HelperCode.NamespacesWithGlobals);
		Assert.Equal("Friend NotInheritable Class Globals\r\n\tPublic Shared Sub F()\r\n\tEnd Sub\r\nEnd Class", HelperCode.GetHelperCode("", false));
		// Each namespace's Globals class is separated by a blank line, and a named namespace wraps
		// its class in Namespace…End Namespace with one extra tab.
		Assert.Equal("Friend NotInheritable Class Globals\r\n\tPublic Shared Sub F()\r\n\tEnd Sub\r\nEnd Class\r\n\r\nNamespace N.M\r\n\tFriend NotInheritable Class Globals\r\n\t\tPublic Shared count As Integer\r\n\tEnd Class\r\nEnd Namespace", HelperCode.GetDefinitions());
		HelperCode.Reset();
		Assert.False(HelperCode.HasHelperCode);

		// Expected: :: before count and f gets a qualifier, :: before GetTickCount is simply
		// dropped, and std::max is left alone.
		string line = "::count = ::GetTickCount() + ::f() + std::max(a, b);";
		GlobalsModule.QualifyType(ref line, "");
		Assert.Equal("DorbevoGlobalScope.count = GetTickCount() + DorbevoGlobalScope.f() + std::max(a, b);", line);
		// After New, the leading :: is removed with no qualifier added.
		line = "Return ::count + New ::Foo().x";
		GlobalsModule.QualifyType(ref line, "");
		Assert.Equal("Return DorbevoGlobalScope.count + New Foo().x", line);

		string vb = "";
		// End to end, main becomes a Shared Main in Globals after the class, and a bare scoping
		// brace becomes If True Then with its comment kept.
		TestEnvironment.OnUiThread(() => vb = LanguageConverterAsync.Convert("class A\n{\n};\nint main()\n{\n\t{ // scoped\n\t\tint a = 1;\n\t}\n\treturn 0;\n}\n", true, "", ""));
		Assert.Contains("End Class\r\n\r\nFriend NotInheritable Class Globals\r\n\tPublic Shared Function Main() As Integer\r\n\t\tIf True Then ' scoped\r\n\t\t\tDim a As Integer = 1\r\n\t\tEnd If", vb);
	}

	[Fact]
	public void FormatIndentsByBlocks()
	{
		// The input has no indentation, trailing spaces after the class header, and three blank
		// lines before the interface.
		string code = "Namespace N\r\nPublic Class A   \r\nPublic Property Q As Integer\r\nPublic Property P As Integer\r\nGet\r\nReturn x\r\nEnd Get\r\nPrivate Set(ByVal value As Integer)\r\nx = value\r\nEnd Set\r\nEnd Property\r\n" +
			"Public MustOverride Sub M()\r\n<Obsolete> _\r\nPublic Sub F()\r\n#If DEBUG Then\r\n' note\r\nIf x > 0 Then\r\ny = 1\r\nElseIf x < 0 Then\r\ny = 2\r\nElse\r\ny = 3\r\nEnd If\r\n#End If\r\nIf x Then y = 0\r\n" +
			"Select Case x\r\nCase 1\r\na()\r\nCase Else\r\nb()\r\nEnd Select\r\nFor i As Integer = 1 To 3\r\nNext i\r\nDo\r\nLoop While x\r\nTry\r\nCatch ex As Exception\r\nFinally\r\nEnd Try\r\n" +
			"Dim f = Function(v As Integer)\r\nReturn v\r\nEnd Function\r\nDim s = \"Then ' \" & _\r\n\"b\"\r\nEnd Sub\r\nEnd Class\r\n\r\n\r\n\r\nPublic Interface I\r\nSub M()\r\nEnd Interface\r\nEnd Namespace\r\n";
		// One tab is added per open block, and Case bodies sit one level deeper than Case.
		// Single-line If, MustOverride Sub and auto-properties open no block. A " _" continuation
		// is indented one extra level, and "Then '" inside a string is ignored. Blank runs
		// collapse to one, and the final line break is dropped.
		string expected = "Namespace N\r\n\tPublic Class A\r\n\t\tPublic Property Q As Integer\r\n\t\tPublic Property P As Integer\r\n\t\t\tGet\r\n\t\t\t\tReturn x\r\n\t\t\tEnd Get\r\n\t\t\tPrivate Set(ByVal value As Integer)\r\n\t\t\t\tx = value\r\n\t\t\tEnd Set\r\n\t\tEnd Property\r\n" +
			"\t\tPublic MustOverride Sub M()\r\n\t\t<Obsolete> _\r\n\t\tPublic Sub F()\r\n\t\t\t#If DEBUG Then\r\n\t\t\t' note\r\n\t\t\tIf x > 0 Then\r\n\t\t\t\ty = 1\r\n\t\t\tElseIf x < 0 Then\r\n\t\t\t\ty = 2\r\n\t\t\tElse\r\n\t\t\t\ty = 3\r\n\t\t\tEnd If\r\n\t\t\t#End If\r\n\t\t\tIf x Then y = 0\r\n" +
			"\t\t\tSelect Case x\r\n\t\t\t\tCase 1\r\n\t\t\t\t\ta()\r\n\t\t\t\tCase Else\r\n\t\t\t\t\tb()\r\n\t\t\tEnd Select\r\n\t\t\tFor i As Integer = 1 To 3\r\n\t\t\tNext i\r\n\t\t\tDo\r\n\t\t\tLoop While x\r\n\t\t\tTry\r\n\t\t\tCatch ex As Exception\r\n\t\t\tFinally\r\n\t\t\tEnd Try\r\n" +
			"\t\t\tDim f = Function(v As Integer)\r\n\t\t\t\tReturn v\r\n\t\t\tEnd Function\r\n\t\t\tDim s = \"Then ' \" & _\r\n\t\t\t\t\"b\"\r\n\t\tEnd Sub\r\n\tEnd Class\r\n\r\n\tPublic Interface I\r\n\t\tSub M()\r\n\tEnd Interface\r\nEnd Namespace";
		OutputFormatter.Format(ref code);
		Assert.Equal(expected, code);

		// Imports after a module are moved to the top and the duplicate A is merged, giving the
		// order shown in the expected string.
		string text = "Imports A\r\n\r\nModule M\r\nEnd Module\r\nImports A\r\nImports B\r\nModule N\r\nEnd Module";
		OutputCleanup.Clean(ref text);
		Assert.Equal("Imports B\r\nImports A\r\n\r\nModule M\r\nEnd Module\r\nModule N\r\nEnd Module", text);
	}
}
