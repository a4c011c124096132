/*
 * Converts C++ snippets with the whole converter and checks that code needing runtime support
 * calls a named helper module. That module is appended after a marker comment, and snippets that
 * do not need it get no module. Convert splits the output at the marker and normalises the code
 * part, so expected strings compare lines only. AssertModule checks that the appended text holds
 * exactly one Friend Module with the given name.
 */
using System.Linq;
using Xunit;

public class HelperModuleTests
{
	/// <summary>
	/// Must match the converter's marker text exactly, since Convert splits the output on it.
	/// </summary>
	private const string Marker = "' Helper class added by C++ to VB Converter:";

	public HelperModuleTests()
	{
		TestEnvironment.Use();
	}

	/// <summary>
	/// Converts the snippet; gives the code lines before the helper modules (trimmed; comments and Imports left out)
	/// and the helper modules appended ("" when none).
	/// </summary>
	private static string Convert(string cpp, out string modules)
	{
		// Clears static conversion state so helper modules from an earlier snippet do not carry
		// over.
		ConversionState.Reset();
		string vb = "";
		TestEnvironment.OnUiThread(() => vb = CPlusToVBConverter.LanguageConverterAsync.Convert(cpp, true, "", ""));
		int marker = vb.IndexOf(Marker);
		// Everything from the marker onward counts as module text; without a marker it is "".
		modules = marker == -1 ? "" : vb.Substring(marker);
		string code = marker == -1 ? vb : vb.Substring(0, marker);
		// Lines are joined with "\n", not CRLF, and comment lines, including converter task notes,
		// are dropped.
		return string.Join("\n", TextHelper.SplitLines(code).Select(line => line.Trim()).Where(line => line.Length > 0 && !line.StartsWith("'") && !line.StartsWith("Imports ")));
	}

	/// <summary>
	/// The appended text is the one module.
	/// </summary>
	private static void AssertModule(string name, string modules)
	{
		Assert.StartsWith(Marker + "\r\n", modules);
		// Single fails if a second Friend Module line appears.
		Assert.Single(TextHelper.SplitLines(modules), line => line.StartsWith("Friend Module "));
		Assert.Contains("\r\nFriend Module " + name + "\r\n", modules);
		Assert.EndsWith("End Module", modules.TrimEnd());
	}

	[Fact]
	public void RandomNumberFunctionsCallTheRandomNumbersModule()
	{
		string modules;
		// rand() % 6 + 1 becomes NextNumber(6) + 1. In a * rand() % n, the % applies to the
		// product, so the call keeps no argument. RAND_MAX maps to Integer.MaxValue.
		Assert.Equal("RandomNumbers.Seed()\nRandomNumbers.Seed(7)\nDim d As Integer = RandomNumbers.NextNumber(6) + 1\nDim r As Integer = a * RandomNumbers.NextNumber() Mod n\nDim f As Double = CDbl(RandomNumbers.NextNumber()) / Integer.MaxValue",
			Convert("srand((unsigned)time(NULL));\nstd::srand(7);\nint d = rand() % 6 + 1;\nint r = a * rand() % n;\ndouble f = (double)rand() / RAND_MAX;", out modules));
		AssertModule("RandomNumbers", modules);

		// A user-defined rand function is left as a plain call, and no module is added.
		Assert.Contains("Dim x As Integer = rand() Mod 3", Convert("int rand()\n{\n\treturn 4;\n}\nvoid f()\n{\n\tint x = rand() % 3;\n}", out modules));
		Assert.Equal("", modules);
	}

	[Fact]
	public void ConsoleStreamsReadWithTheConsoleInputModuleAndWriteWithConsole()
	{
		string modules;
		string vb = Convert("int n;\ndouble rate;\nstd::string name;\nstd::cin >> n >> rate >> name;\ngetline(cin, name);\nstd::cout << \"n = \" << n << std::endl << \"rate \" << rate;\ncerr << showpos << n << '\\n';", out modules);
		// Each >> target is read with ReadToWhiteSpace and cast by its declared type. std::endl
		// ends a WriteLine, and a trailing '\n' also gives WriteLine.
		Assert.Equal("Dim n As Integer\nDim rate As Double\nDim name As String\nn = CInt(ConsoleInput.ReadToWhiteSpace(True))\nrate = CDbl(ConsoleInput.ReadToWhiteSpace(True))\nname = ConsoleInput.ReadToWhiteSpace(True)\nname = Console.ReadLine()\nConsole.WriteLine(\"n = \" & n)\nConsole.Write(\"rate \" & rate)\nConsole.Error.WriteLine(n)", vb);
		AssertModule("ConsoleInput", modules);

		ConversionState.Reset();
		string notes = "";
		// The raw output is used here because Convert would filter out the task-note comment
		// checked next.
		TestEnvironment.OnUiThread(() => notes = CPlusToVBConverter.LanguageConverterAsync.Convert("cout << showpos << \"x\\n\";", true, "", ""));
		Assert.StartsWith("' C++ TO VB CONVERTER TASK: The cout 'showpos' manipulator is not converted by C++ to VB Converter:\r\n", notes);
		Assert.Contains("\r\nConsole.WriteLine(\"x\")", notes);
		// Without cin, no ConsoleInput module is appended.
		Assert.DoesNotContain(Marker, notes);
	}

	[Fact]
	public void SizedVectorsAndResizeAndSwapUseTheVectorHelperModule()
	{
		string modules;
		// v(10) gets the int default 0, w gets explicit (Of Double), and the nested vector uses
		// NestedList. The copy constructor needs no helper.
		Assert.Equal("Dim n As Integer = 3\nDim v As List(Of Integer) = VectorHelper.InitializedList(10, 0)\nDim w As List(Of Double) = VectorHelper.InitializedList(Of Double)(n, 1.5)\nDim grid As List(Of List(Of Integer)) = VectorHelper.NestedList(n, 4, 0)\nDim copy As New List(Of Integer)(v)\nv.Resize(20)\nv.Swap(copy)",
			Convert("int n = 3;\nstd::vector<int> v(10);\nvector<double> w(n, 1.5);\nvector<vector<int>> grid(n, vector<int>(4));\nstd::vector<int> copy(v);\nv.resize(20);\nv.swap(copy);", out modules));
		AssertModule("VectorHelper", modules);

		// A plain vector with push_back needs no helper module.
		Assert.Equal("Dim v As New List(Of Integer)()\nv.Add(1)", Convert("std::vector<int> v;\nv.push_back(1);", out modules));
		Assert.Equal("", modules);
	}

	[Fact]
	public void ArraysOfObjectsAreCreatedAndDeletedWithTheArraysModule()
	{
		string modules;
		string vb = Convert("class Item\n{\npublic:\n\t~Item() { }\n};\nclass Holder\n{\n\tItem items[4];\n\tstd::string names[2];\n\tint counts[3];\n\tvoid Clear()\n\t{\n\t\tItem* temp = new Item[2];\n\t\tdelete[] temp;\n\t}\n};", out modules);
		// Arrays of a class or of strings use module initializers, while counts[3] becomes the VB
		// upper bound 3 - 1 = 2.
		Assert.Contains("Private items() As Item = Arrays.InitializeWithDefaultInstances(Of Item)(4)\nPrivate names() As String = Arrays.InitializeStringArrayWithDefaultInstances(2)\nPrivate counts(2) As Integer", vb);
		// new Item[2] gives upper bound 1, and delete[] on the class array calls DeleteArray.
		Assert.Contains("Dim temp() As Item = New Item(1){}\nArrays.DeleteArray(temp)", vb);
		AssertModule("Arrays", modules);

		// For int arrays, delete[] just sets the variable to Nothing, so no module is appended.
		Assert.Equal("Dim counts(2) As Integer\nDim p() As Integer = New Integer(2){}\np = Nothing", Convert("int counts[3];\nint* p = new int[3];\ndelete[] p;", out modules));
		Assert.Equal("", modules);
	}
}
