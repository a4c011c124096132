/*
 * The tests drive the real main window through TestEnvironment.RunWindow, which starts the program
 * on the tests' UI thread and passes its main form to each action. Convert fills the source pane,
 * clicks the button held in the private field cmdConvert, and reads the converted pane. The tests
 * cover the menus, the conversion output, the free edition's line limit, sample loading, the added
 * helper module and notes placed as comments.
 */
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

public class WindowTests
{
	public WindowTests()
	{
		// This call makes the static constructor of TestEnvironment run, which sets the settings
		// folder and starts the UI thread.
		TestEnvironment.Use();
	}

	/// <summary>
	/// Convert returns whatever the converted pane holds after the click.
	/// </summary>
	private static string Convert(MainForm form, string cpp)
	{
		form.SourceCode = cpp;
		TestEnvironment.Field<Button>(form, "cmdConvert").PerformClick();
		return form.ConvertedCode;
	}

	[Fact]
	public void WindowOpensWithItsSamplesAndOptionsMenus()
	{
		TestEnvironment.RunWindow(form =>
		{
			ToolStripMenuItem samples = TestEnvironment.Field<ToolStripMenuItem>(form, "samplesMenu");
			// The menu has 12 top items. Counting each item with a submenu by its subitems, and
			// each other item as one, gives 17.
			Assert.Equal(12, samples.DropDownItems.Count);
			Assert.Equal(17, samples.DropDownItems.Cast<ToolStripMenuItem>().Sum(item => item.DropDownItems.Count > 0 ? item.DropDownItems.Count : 1));
			Assert.Equal(new[] { "&Miscellaneous Options...", "&VB Syntax Options..." }, TestEnvironment.Field<ToolStripMenuItem>(form, "optionsMenu").DropDownItems.Cast<ToolStripItem>().Select(item => item.Text));
		});
	}

	[Fact]
	public void ConvertButtonConvertsTheCodePane()
	{
		TestEnvironment.RunWindow(form =>
		{
			// next and step are bracketed as reserved words, the unbraced if gets an End If, and
			// lines end with CRLF and keep tab indents.
			string vb = Convert(form, "class Counter\n{\npublic:\n\tint Next(int step)\n\t{\n\t\tif (step > 0)\n\t\t\treturn value + step;\n\t\treturn value;\n\t}\nprivate:\n\tint value;\n};");
			Assert.Equal("Public Class Counter\r\n\tPublic Function [Next](ByVal [step] As Integer) As Integer\r\n\t\tIf [step] > 0 Then\r\n\t\t\tReturn value + [step]\r\n\t\tEnd If\r\n\t\tReturn value\r\n\tEnd Function\r\n\tPrivate value As Integer\r\nEnd Class", vb);
			// Empty source gives empty output.
			Assert.Equal("", Convert(form, ""));
		});
	}

	[Fact]
	public void FreeEditionConvertsTheFirstLinesOfTheCodePaneOnly()
	{
		StringBuilder cpp = new StringBuilder("void Long()\n{\n");
		for (int i = 0; i < 150; i++)
		{
			cpp.Append("\tx" + i + " = " + i + ";\n");
		}
		TestEnvironment.RunWindow(form =>
		{
			string vb = Convert(form, cpp.Append("}").ToString());
			Assert.Contains("x90 = 90", vb);
			Assert.DoesNotContain("x120", vb);
			Assert.EndsWith("' C++ TO VB CONVERTER NOTE: The free edition of C++ to VB Converter converts the first 100 lines of each conversion only.", vb);
		});
	}

	[Fact]
	public void SampleMenuItemLoadsTheSampleAndItsConversion()
	{
		TestEnvironment.RunWindow(form =>
		{
			ToolStripMenuItem samples = TestEnvironment.Field<ToolStripMenuItem>(form, "samplesMenu");
			// Clicking a sample loads both its source and its conversion.
			samples.DropDownItems.Cast<ToolStripMenuItem>().Single(item => item.Text == "Inheritance").PerformClick();
			Assert.StartsWith("class DerivedClass : public BaseClass", form.SourceCode);
			Assert.Equal("Public Class DerivedClass\r\n\tInherits BaseClass\r\n\r\n\tPublic Overrides Sub MethodOverrideOne()\r\n\tEnd Sub\r\n\tPublic Overrides NotOverridable Sub MethodOverrideTwo()\r\n\tEnd Sub\r\nEnd Class", form.ConvertedCode);
			// Called with false, LoadSample leaves the source pane on the Inheritance sample and
			// replaces only the converted pane with the Switch conversion.
			CPlusToVBConverter.SampleLoader.LoadSample(false, "Switch");
			Assert.StartsWith("class DerivedClass : public BaseClass", form.SourceCode);
			Assert.Contains("Select Case", form.ConvertedCode);
		});
	}

	[Fact]
	public void HelperModuleComesWithCodeThatCallsIt()
	{
		TestEnvironment.RunWindow(form =>
		{
			// strstr brings the StringFunctions helper module into the output after its note line;
			// strlen converts without it.
			string vb = Convert(form, "void f(const char* s)\n{\n\tconst char* p = strstr(s, \"ab\");\n}");
			Assert.Contains("Dim p As String = StringFunctions.StrStr(s, \"ab\")", vb);
			Assert.Contains("' Helper class added by C++ to VB Converter:\r\n\r\n", vb);
			Assert.Contains("Friend Module StringFunctions\r\n", vb);
			Assert.DoesNotContain("StringFunctions", Convert(form, "void f(const char* s)\n{\n\tint n = strlen(s);\n}"));
		});
	}

	[Fact]
	public void NotesComeOutAsCommentsBeforeTheirLine()
	{
		TestEnvironment.RunWindow(form =>
		{
			string vb = Convert(form, "class C : public A, public B\n{\n};");
			// The note comes out as a ' comment on the line directly above the class it belongs
			// to.
			Assert.Contains("' C++ TO VB CONVERTER TASK: Multiple inheritance is not available in VB:\r\nPublic Class C", vb);
		});
	}
}
