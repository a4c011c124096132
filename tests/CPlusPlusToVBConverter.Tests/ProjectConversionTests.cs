/*
 * Runs the whole program the way a user would and checks the VB files it writes, either through
 * Startup.Main with command-line arguments or through the buttons of the main window. The inputs
 * are single files and folders of C++ sources and headers. Each instance writes into its own
 * GUID-named folder under TestEnvironment.Folder, so tests do not share files. The folder tests
 * cover how a header and its source merge into partial classes, how globals from several files
 * gather in one Globals class, and which messages stop a conversion. Smaller tests cover file
 * encoding detection, conversion statistics and how MemberDefinitions gathers global fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class ProjectConversionTests : IDisposable
{
	/// <summary>
	/// The "N" format gives 32 hex digits with no hyphens.
	/// </summary>
	private readonly string folder = Path.Combine(TestEnvironment.Folder, "project" + Guid.NewGuid().ToString("N"));

	public ProjectConversionTests()
	{
		TestEnvironment.Use();
		Directory.CreateDirectory(folder);
	}

	public void Dispose()
	{
		// A command-line run leaves IsCommandLine true (see CommandLineConvertsOneFile), so it is
		// set back to false through reflection after each test.
		typeof(Startup).GetProperty("IsCommandLine").SetValue(null, false);
	}

	private string WriteFile(string relativePath, string text)
	{
		string path = Path.Combine(folder, relativePath);
		// Creates any missing subfolders, so relative paths such as "src/sub/area.cpp" work.
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, text);
		return path;
	}

	/// <summary>
	/// Runs the program with the arguments and returns what it printed.
	/// </summary>
	private static string RunCommandLine(params string[] args)
	{
		// Console output goes to a StringWriter for the run and is restored in finally, even if
		// Main throws.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			// Main drives Windows Forms, so it runs on the test environment's UI thread.
			TestEnvironment.OnUiThread(() =>
			{
				Startup.Main(args);
				// The run ends with Application.Exit; its quit message would close the next message box of the tests at once.
				Application.DoEvents();
			});
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>
	/// A source folder with two C++ files (one in a subfolder) and a header.
	/// </summary>
	private string WriteProject()
	{
		// main.cpp includes shape.h, area.cpp lies one folder down, and readme.txt is the one file
		// that is not C++.
		WriteFile("src/main.cpp", "#include \"shape.h\"\nclass Program\n{\npublic:\n\tstatic int Run()\n\t{\n\t\treturn 0;\n\t}\n};\n");
		WriteFile("src/sub/area.cpp", "class Area\n{\npublic:\n\tint Of(int width, int height)\n\t{\n\t\treturn width * height;\n\t}\n};\n");
		WriteFile("src/shape.h", "class Shape\n{\npublic:\n\tint sides;\n};\n");
		WriteFile("src/readme.txt", "not C++");
		return Path.Combine(folder, "src");
	}

	[Fact]
	public void CommandLineConvertsOneFile()
	{
		string input = WriteFile("in.cpp", "int add(int a, int b)\n{\n\treturn a + b;\n}\n");
		string output = Path.Combine(folder, "out", "out.vb");

		// The "out" folder does not exist yet, and the assertions below read out.vb, so the run
		// must create it.
		RunCommandLine(input, output);

		Assert.True(Startup.IsCommandLine);
		// After a command-line run, the main form holds both the source and the converted code,
		// and the written file equals the converted code.
		Assert.Equal(File.ReadAllText(input), Startup.MainForm.SourceCode);
		Assert.Equal(Startup.MainForm.ConvertedCode, File.ReadAllText(output));
		Assert.Contains("add", File.ReadAllText(output));
	}

	[Fact]
	public void CommandLineConvertsAFolderAndRemovesOnlyItsStaleFiles()
	{
		string source = WriteProject();
		string destination = Path.Combine(folder, "dest");
		// notes.vb matches no source and must survive. skipped.vb matches a source marked as
		// omitted and must be removed as stale.
		WriteFile("dest/notes.vb", "' the user's own file");
		WriteFile("src/skipped.cpp", "class Skipped\n{\n};\n");
		// Marks skipped.cpp as omitted for this source folder, by full path.
		TangibleSettings.SetOmittedFiles(source, new List<string> { Path.Combine(source, "skipped.cpp") });
		WriteFile("dest/skipped.vb", "' an earlier conversion of skipped.cpp");

		// With this option on, readme.txt is copied unchanged to the destination.
		Options.LanguageOptions.CopyNonCodeFiles = true;

		string printed = RunCommandLine(source, destination);

		Assert.Contains("Second pass...", printed);
		Assert.Contains("Conversion complete:", printed);
		// area.cpp keeps its subfolder in the destination. shape.h becomes shape.vb because no
		// shape.cpp exists.
		Assert.Contains("Program", File.ReadAllText(Path.Combine(destination, "main.vb")));
		Assert.Contains("Area", File.ReadAllText(Path.Combine(destination, "sub", "area.vb")));
		Assert.Contains("Shape", File.ReadAllText(Path.Combine(destination, "shape.vb")));
		Assert.Equal("not C++", File.ReadAllText(Path.Combine(destination, "readme.txt")));
		Assert.True(File.Exists(Path.Combine(destination, "notes.vb")));
		Assert.False(File.Exists(Path.Combine(destination, "skipped.vb")));
	}

	[Fact]
	public void AClassDeclaredInAHeaderGetsTheImplementationsAndValuesOfItsSourceFile()
	{
		// The header declares a constructor, Area, Grow, Unused and a static Count. The source
		// defines all of them except Unused and gives Count the value 5.
		WriteFile("pair/shape.h", "#pragma once\nnamespace geo\n{\nclass Shape\n{\npublic:\n\tShape(double w);\n\tdouble Area() const;\n\tvoid Grow(double by);\n\tvoid Unused();\n\tstatic int Count;\nprivate:\n\tdouble width;\n};\n}\n");
		WriteFile("pair/shape.cpp", "#include \"shape.h\"\nusing namespace geo;\nint Shape::Count = 5;\nShape::Shape(double w)\n{\n\twidth = w;\n}\ndouble Shape::Area() const\n{\n\treturn width * width;\n}\nvoid Shape::Grow(double by)\n{\n\twidth += by;\n}\n");
		string destination = Path.Combine(folder, "dest");

		RunCommandLine(Path.Combine(folder, "pair"), destination);

		// The source file's output holds the implementations as a partial class inside Namespace
		// geo, with Imports geo taken from the using directive.
		string implementation = File.ReadAllText(Path.Combine(destination, "shape.vb"));
		// The byte order mark and surrounding line breaks are trimmed before splitting, so Take(4)
		// and Skip start at real code lines.
		string[] lines = implementation.Trim('\uFEFF', '\r', '\n').Split(new[] { "\r\n" }, StringSplitOptions.None);
		Assert.Equal(new[] { "Imports geo", "", "Namespace geo", "\tPartial Public Class Shape" }, lines.Take(4));
		Assert.Equal(new[] { "\tEnd Class", "End Namespace" }, lines.Skip(lines.Length - 2));
		Assert.Contains("\t\tPublic Sub New(ByVal w As Double)", lines);
		Assert.Contains("\t\tPublic Function Area() As Double", lines);
		Assert.Contains("\t\tPublic Sub Grow(ByVal by As Double)", lines);
		Assert.DoesNotContain("could not be found", implementation);
		// The header's output keeps the declarations. Count gets its value 5 from the source, and
		// Unused, having no implementation, appears commented out with exactly one "could not be
		// found" note. Area, which the source implements, is not repeated.
		string declaration = File.ReadAllText(Path.Combine(destination, "shape.h.vb"));
		Assert.Contains("Public Shared Count As Integer = 5", declaration);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(declaration, "could not be found"));
		Assert.Contains("'Sub Unused()", declaration);
		Assert.DoesNotContain("Area", declaration);
	}

	[Fact]
	public void MethodsImplementedOutsideTheirClassSeeItsMembersInTheWindowAndInAFolder()
	{
		// Inventory has a field balance and a method Balance. VB names are case-insensitive, so
		// the expected output renames the field to balance_Renamed. Shelf's call to
		// Inventory::count() becomes a MyBase call.
		string header = "#pragma once\n#include <string>\n#include <vector>\nclass Inventory\n{\npublic:\n\tvoid add(const std::string& name);\n\tint count() const;\n\tdouble Balance();\nprivate:\n\tstd::vector<std::string> items;\n\tdouble balance;\n};\nclass Shelf : public Inventory\n{\npublic:\n\tint total();\n};\n";
		string source = "#include \"inventory.h\"\nvoid Inventory::add(const std::string& name)\n{\n\titems.push_back(name);\n}\nint Inventory::count() const\n{\n\treturn (int)items.size();\n}\ndouble Inventory::Balance()\n{\n\treturn balance;\n}\nint Shelf::total()\n{\n\treturn Inventory::count() + 1;\n}\n";
		WriteFile("inventory/inventory.h", header);
		WriteFile("inventory/inventory.cpp", source);
		string destination = Path.Combine(folder, "dest");

		RunCommandLine(Path.Combine(folder, "inventory"), destination);
		string window = "";
		// The same C++ is pasted into the window as one text and converted with its button, to
		// check that both routes give the same translations.
		TestEnvironment.RunWindow(form =>
		{
			form.SourceCode = header + source;
			TestEnvironment.Field<Button>(form, "cmdConvert").PerformClick();
			window = form.ConvertedCode;
		});

		foreach (string vb in new[] { window, File.ReadAllText(Path.Combine(destination, "inventory.vb")) })
		{
			Assert.Contains("items.Add(name)", vb);
			Assert.Contains("Return CInt(items.Count)", vb);
			Assert.Contains("Return balance_Renamed", vb);
			Assert.Contains("Return MyBase.count() + 1", vb);
		}
		// In the window, the class and its out-of-class implementations become separate Partial
		// parts, and each implementation keeps its original C++ line as a comment.
		Assert.Contains("End Class\r\n\r\nPartial Public Class Inventory", window);
		Assert.Contains("\t' ORIGINAL LINE: int Inventory::count() const\r\n\tPublic Function count() As Integer", window);
	}

	[Fact]
	public void GlobalsSpreadOverAFolderGoIntoTheGlobalsClassWithTheirImports()
	{
		// nums is declared extern in the header and defined in nums.cpp. fill is defined there
		// too, while unused is only declared.
		WriteFile("globals/nums.h", "#pragma once\n#include <vector>\nextern std::vector<int> nums;\nvoid fill();\nvoid unused();\n");
		WriteFile("globals/nums.cpp", "#include \"nums.h\"\nstd::vector<int> nums;\nvoid fill()\n{\n\tnums.push_back(1);\n}\n");
		WriteFile("globals/geo.h", "#pragma once\nnamespace geo\n{\nclass Point\n{\npublic:\n\tint x;\n};\n}\n");
		WriteFile("globals/main.cpp", "#include <iostream>\n#include \"nums.h\"\n#include \"geo.h\"\nusing namespace geo;\nint main()\n{\n\tPoint p;\n\tfill();\n\tnums.push_back(p.x);\n\tstd::cout << nums.size() << std::endl;\n\treturn 0;\n}\n");
		string destination = Path.Combine(folder, "dest");

		RunCommandLine(Path.Combine(folder, "globals"), destination);

		string globals = File.ReadAllText(Path.Combine(destination, "ConversionGlobals.vb")).Trim('\uFEFF');
		// The Globals file starts with the imports needed by all its parts: List comes from the
		// vector in nums.h and geo from main.cpp's using directive. The nums field comes first,
		// before any code.
		Assert.StartsWith("Imports System.Collections.Generic\r\nImports geo\r\n\r\nPartial Friend NotInheritable Class Globals\r\n\tPublic Shared nums As New List(Of Integer)()\r\n", globals);
		Assert.Contains("nums.Add(p.x)", globals);
		Assert.Contains("Console.WriteLine(nums.Count)", globals);
		// Only unused lacks a definition, so exactly one "could not be found" note is expected.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(globals, "could not be found"));
		Assert.Contains("'Sub unused()", globals);
	}

	[Fact]
	public void AClassReachesTheGlobalsFunctionsAndBaseClassThatTheFolderHeadersItIncludesDeclare()
	{
		// queue.cpp includes config.h, which declares extern globals and clampSize. Circle derives
		// from Shape, which is declared in another header.
		WriteFile("queue/config.h", "#pragma once\n#include <vector>\nextern int maxSize;\nextern std::vector<int> nums;\nextern int limits[3];\nint clampSize(int v);\n");
		WriteFile("queue/config.cpp", "#include \"config.h\"\nint maxSize = 8;\nstd::vector<int> nums;\nint limits[3] = {1, 2, 3};\nint clampSize(int v)\n{\n\treturn v > maxSize ? maxSize : v;\n}\n");
		WriteFile("queue/queue.h", "#pragma once\n#include <vector>\nclass NameQueue\n{\npublic:\n\tNameQueue(int limit);\n\tint first();\nprivate:\n\tstd::vector<int> names;\n\tint limit;\n};\n");
		WriteFile("queue/queue.cpp", "#include \"queue.h\"\n#include \"config.h\"\nNameQueue::NameQueue(int limit)\n{\n\tthis->limit = clampSize(limit);\n}\nint NameQueue::first()\n{\n\treturn names.size() >= maxSize ? nums[0] : limits[1];\n}\n");
		WriteFile("queue/shape.h", "#pragma once\nclass Shape\n{\npublic:\n\tShape(int sides);\nprotected:\n\tint sides;\n};\n");
		WriteFile("queue/circle.h", "#pragma once\n#include \"shape.h\"\nclass Circle : public Shape\n{\npublic:\n\tCircle(double radius);\nprivate:\n\tdouble radius;\n};\n");
		WriteFile("queue/circle.cpp", "#include \"circle.h\"\nCircle::Circle(double radius) : Shape(0)\n{\n\tthis->radius = radius;\n}\n");
		string destination = Path.Combine(folder, "dest");

		RunCommandLine(Path.Combine(folder, "queue"), destination);

		string queue = File.ReadAllText(Path.Combine(destination, "queue.vb"));
		// Globals and functions declared in a folder header that the class's source includes are
		// qualified with Globals.
		Assert.Contains("Me.limit = Globals.clampSize(limit)", queue);
		Assert.Contains("names.Count >= Globals.maxSize, Globals.nums(0), Globals.limits(1))", queue);
		// The base initializer Shape(0) becomes MyBase.New(0) even though Shape is declared in
		// another header.
		Assert.Contains("MyBase.New(0)", File.ReadAllText(Path.Combine(destination, "circle.vb")));
	}

	[Fact]
	public void CommandLineReportsWhatStopsAFolderConversion()
	{
		string source = WriteProject();
		Directory.CreateDirectory(Path.Combine(folder, "empty"));
		string destination = Path.Combine(folder, "dest");

		// The runs stop, in turn, on an empty source argument, a missing folder, a folder without
		// C++ files, a blank destination, and a destination equal to or inside the source.
		Assert.Contains("A folder was not specified for the C++ source files.", RunCommandLine("", destination));
		Assert.Contains("The C++ source folder specified could not be found.", RunCommandLine(Path.Combine(folder, "missing"), destination));
		Assert.Contains("No C++ source files were found in the folder specified.", RunCommandLine(Path.Combine(folder, "empty"), destination));
		Assert.Contains("A destination folder for the converted VB files was not specified.", RunCommandLine(source, " "));
		Assert.Contains("The destination folder cannot be the C++ source folder or a folder inside it.", RunCommandLine(source, source));
		Assert.Contains("The destination folder cannot be the C++ source folder or a folder inside it.", RunCommandLine(source, Path.Combine(source, "vb")));
		// None of these stopped runs creates a destination folder.
		Assert.False(Directory.Exists(destination));
		Assert.False(Directory.Exists(Path.Combine(source, "vb")));
	}

	[Fact]
	public void WindowConvertsTheFolderOfItsFieldsAndShowsWhatStopsIt()
	{
		string source = WriteProject();
		string destination = Path.Combine(folder, "dest");
		TestEnvironment.RunWindow(form =>
		{
			Button convertFolder = TestEnvironment.Field<Button>(form, "cmdConvertFolder");

			form.SourceFolder = Path.Combine(folder, "missing");
			// MessagesShownBy collects the text of each message box shown while the click runs.
			Assert.Equal(new[] { "The C++ source folder specified could not be found." }, TestEnvironment.MessagesShownBy(convertFolder.PerformClick));
			form.SourceFolder = source;
			form.DestinationFolder = "";
			Assert.Equal(new[] { "A destination folder for the converted VB files was not specified." }, TestEnvironment.MessagesShownBy(convertFolder.PerformClick));

			form.DestinationFolder = destination;
			List<string> listed = new List<string>();
			// The click opens a modal OmitFilesForm. This timer ticks on the UI thread every 100
			// ms, finds the form, records its files, unchecks main.cpp and presses OK. The
			// listed.Count check makes it act only once.
			Timer acceptFiles = new Timer { Interval = 100 };
			acceptFiles.Tick += (sender, e) =>
			{
				foreach (Form open in Application.OpenForms)
				{
					OmitFilesForm omit = open as OmitFilesForm;
					if (omit != null && listed.Count == 0)
					{
						CheckedListBox files = TestEnvironment.Field<CheckedListBox>(omit, "lstFiles");
						foreach (object item in files.Items)
						{
							listed.Add(item.ToString());
						}
						files.SetItemChecked(files.Items.IndexOf("main.cpp"), false);
						TestEnvironment.Field<Button>(omit, "cmdOK").PerformClick();
						break;
					}
				}
			};
			acceptFiles.Start();
			List<string> messages = TestEnvironment.MessagesShownBy(convertFolder.PerformClick);
			acceptFiles.Stop();

			// The order of the list is not tested, so it is sorted before the comparison.
			listed.Sort(StringComparer.Ordinal);
			// readme.txt is not offered. The header and the subfolder file are listed by paths
			// relative to the source folder.
			Assert.Equal(new List<string> { "main.cpp", "shape.h", Path.Combine("sub", "area.cpp") }, listed);
			Assert.Equal(new[] { "The converted source code files have been saved." }, messages);
			Assert.True(File.Exists(Path.Combine(destination, "sub", "area.vb")));
			Assert.True(File.Exists(Path.Combine(destination, "shape.vb")));
			Assert.False(File.Exists(Path.Combine(destination, "main.vb")));
			// Unchecking main.cpp stored it as omitted for the source folder, by full path, and no
			// main.vb was written.
			Assert.Equal(new List<string> { Path.Combine(source, "main.cpp") }, TangibleSettings.GetOmittedFiles(source));
		});
	}

	[Fact]
	public void SourceFilesAreReadInTheEncodingTheyAreWrittenIn()
	{
		string utf16 = Path.Combine(folder, "utf16.cpp");
		// Encoding.Unicode writes UTF-16 little-endian with a byte order mark.
		File.WriteAllText(utf16, "int größe;", System.Text.Encoding.Unicode);
		string utf8 = Path.Combine(folder, "utf8.cpp");
		// UTF8Encoding(false) writes no byte order mark, yet the ö and ß must come back unchanged
		// with utf-8 reported.
		File.WriteAllText(utf8, "int größe;", new System.Text.UTF8Encoding(false));
		string text;
		System.Text.Encoding encoding;

		FileHelper.ReadFile(utf16, out text, out encoding);
		Assert.Equal("int größe;", text);
		Assert.Equal(System.Text.Encoding.Unicode.WebName, encoding.WebName);
		FileHelper.ReadFile(utf8, out text, out encoding);
		Assert.Equal("int größe;", text);
		Assert.Equal("utf-8", encoding.WebName);
	}

	[Fact]
	public void ConvertedFilesAreCountedByTheirDeclarations()
	{
		// Clears the counts so that only the two texts below are counted.
		ConversionStatistics.Reset();
		// Traced counts: the first text gives constants #Const DEBUG and Sides, method Area and
		// class Shape. The second gives method Main and module Globals as a class. Neither "' Sub
		// in a comment" nor Exit Sub, End Sub or End Function is counted, which makes 2, 2 and 2.
		ConversionStatistics.Count("#Const DEBUG = True\r\nPublic Class Shape\r\n\tPublic Const Sides As Integer = 4\r\n\tPublic Overridable Function Area() As Integer\r\n\t\tReturn 0\r\n\tEnd Function\r\n\t' Sub in a comment\r\nEnd Class");
		ConversionStatistics.Count("Friend Module Globals\r\n\tPublic Sub Main()\r\n\t\tExit Sub\r\n\tEnd Sub\r\nEnd Module");
		int methods, constants, classes;
		ConversionStatistics.GetCounts(out methods, out constants, out classes);
		Assert.Equal(new[] { 2, 2, 2 }, new[] { methods, constants, classes });
		// Each Count call is one file, so the two calls give "2 files written".
		Assert.Contains("2 files written", ConversionStatistics.Summary);
	}

	[Fact]
	public void GlobalFieldsGoOnceToTheTopOfTheGlobalsFile()
	{
		// Each non-blank line goes through AddMember by ref and is then appended to the globals
		// text.
		MemberDefinitions definitions = new MemberDefinitions();
		System.Text.StringBuilder globals = new System.Text.StringBuilder();
		foreach (string line in new[] { "Public Count As Integer", "", "Public Sub Reset()", "\tDim Count As Integer = 0", "End Sub", "", "Public Class Holder", "\tPublic Value As Integer", "End Class", "", "Public Count As Integer", "Public Const Limit As Integer = 10" })
		{
			string member = line;
			if (member.Length > 0)
			{
				definitions.AddMember(ref member);
			}
			globals.Append((globals.Length > 0 ? "\r\n" : "") + member);
		}
		// GetFieldDeclarations returns each top-level field once (the second Count is dropped) and
		// takes the field lines out of the text. The Dim inside Reset and the Value field inside
		// Holder stay where they are.
		Assert.Equal("Public Count As Integer\r\nPublic Const Limit As Integer = 10", definitions.GetFieldDeclarations(globals));
		Assert.Equal("Public Sub Reset()\r\n\tDim Count As Integer = 0\r\nEnd Sub\r\n\r\nPublic Class Holder\r\n\tPublic Value As Integer\r\nEnd Class\r\n\r\n", globals.ToString());
	}
}
