/*
 * The tests scan one C++ source into the shared MemberRegistry from the constructor, which xUnit
 * runs again before each test, so every test starts from that scan. EnterMethod clears the type
 * scope and the locals, then pushes a class block and a sub block onto a new ConverterInfo, as if
 * conversion were inside a method of the type. Qualify then passes a VB line through the private
 * Converter qualification steps by reflection and applies the renames recorded in the info. The
 * tests check what the scan stores, how case clashes are renamed with the "_Renamed" suffix, which
 * members get Me, MyBase, type or Globals qualification, and when block locals expire.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using CPlusPlusToVBConverter.NET;
using Xunit;

/// <summary>
/// The symbol passes and the member registry: what they find in the C++ source, and how the main pass's qualification
/// steps (Converter.QualifyVariableReferences and QualifyMethodCalls) rename and qualify the members in converted lines.
/// </summary>
public class SymbolTests
{
	/// <summary>
	/// Each case in the tests comes from this source: size against Size() and count against Count
	/// (clashes in case only), Show and Print overridden and overloaded, a destructor, a class with
	/// only pure virtual methods, a std::runtime_error base, operator(), operator-&gt;, a template,
	/// and globals outside the namespace.
	/// </summary>
	private const string Source = @"namespace Shapes
{
class Base
{
public:
	int Count;
	static int Total;
	virtual void Show();
	void Print(int a);
	virtual ~Base();
};

class Derived : public Base
{
	int size;
	int count();
public:
	int Size() const;
	void Show();
	void Print(int a, int b);
	bool operator==(const Derived& other) const;
	class Inner
	{
		int depth;
	};
};

class Shape
{
public:
	virtual double Area() = 0;
	virtual double Perimeter() const = 0;
};

class Failure : public std::runtime_error
{
};

class Functor
{
public:
	int operator()(int x);
};

class Pointer
{
public:
	Derived* operator->();
	void reset();
};

template <typename T>
class Bag
{
	std::vector<T> items;
};
}

int globalValue;
void GlobalFunction(int a);
";

	/// <summary>
	/// Scan, EnterMethod and the registry checks all use this one shared instance, so the state one
	/// test leaves behind can reach the next.
	/// </summary>
	private readonly MemberRegistry registry = MemberRegistry.Current;

	public SymbolTests()
	{
		// The call has no body of its own, but it makes the runtime run TestEnvironment's static
		// constructor first, which points the settings store at the test folder before any Options
		// value is read.
		TestEnvironment.Use();
		// Suffix mode is what gives the expected names such as size_Renamed;
		// MemberClashingInCaseIsRenamedWhereverItIsUsed switches it off for a moment and then
		// restores it.
		Options.LanguageOptions.ConflictRenamingTag = "_Renamed";
		Options.LanguageOptions.ConflictRenamingIsSuffix = true;
		Scan(Source, true);
	}

	/// <summary>
	/// The four StoreNames passes run over the same text in this order, each with its own
	/// LookupScope. Only the Members pass gets useGlobalsModule, which decides whether globalValue
	/// and GlobalFunction are stored under Globals; compare the two halves of
	/// MembersAreQualifiedOnlyWhereVbNeedsIt.
	/// </summary>
	private static void Scan(string source, bool useGlobalsModule)
	{
		// True only for bare statements with no function or type definition, as the last three
		// checks of PassesFindTypesBasesAndMembers show.
		bool statementsOnly = SymbolScanner.IsStatementsOnly(source);
		SymbolScanner.StoreNames(source, LookupScope.TypesAndStaticMembers, statementsOnly, false, "");
		SymbolScanner.StoreNames(source, LookupScope.BaseClasses, statementsOnly, false, "");
		SymbolScanner.StoreNames(source, LookupScope.Members, statementsOnly, useGlobalsModule, "");
		SymbolScanner.StoreNames(source, LookupScope.BaseClassMembers, statementsOnly, false, "");
	}

	/// <summary>
	/// Stands the main pass in a method of the type: the type and method blocks open, as MainPass opens them.
	/// </summary>
	private static Converter.ConverterInfo EnterMethod(string typeName, string methodName)
	{
		// This clears the scope and the locals an earlier test left behind. Entering "Shapes" lets
		// the short type name resolve to keys such as "Shapes.Derived".
		TypeScope.Current.Reset();
		LocalVariables.ClearAll();
		TypeScope.Current.EnterNamespace("Shapes");
		TypeScope.Current.RegisterType(typeName, null, TypeKind.ClassType, null, null, false, false);
		Converter.ConverterInfo info = new Converter.ConverterInfo();
		// The class block goes below the sub block, so Blocks.Count is 2 inside the method;
		// BlockLocalsGoWhenTheBlockCloses builds its depths on that count.
		info.Blocks.Push(new Block(BlockKind.ClassBlock, typeName, ""));
		info.Blocks.Push(new Block(BlockKind.SubBlock, ""));
		info.InsideMethod = true;
		info.MethodName = methodName;
		return info;
	}

	/// <summary>
	/// Runs a converted line through the qualification steps of MainPass, in its order.
	/// </summary>
	private static string Qualify(string line, Converter.ConverterInfo info, LineKind kind = LineKind.Other, bool isLocalDeclaration = false)
	{
		// Both steps are non-public static methods, so they are reached by reflection. The line
		// argument is passed by ref, and Invoke writes its new value back into arguments[0], which
		// is read after each call.
		MethodInfo variableReferences = typeof(Converter).GetMethod("QualifyVariableReferences", BindingFlags.NonPublic | BindingFlags.Static);
		MethodInfo methodCalls = typeof(Converter).GetMethod("QualifyMethodCalls", BindingFlags.NonPublic | BindingFlags.Static);
		// When the scan found an operator-> type (Pointer), the steps run twice, first with
		// firstPass true and then false; otherwise they run once with false.
		bool[] passes = MemberRegistry.Current.HasSmartPointerTypes ? new[] { true, false } : new[] { false };
		foreach (bool firstPass in passes)
		{
			object[] arguments = { line, info, kind, isLocalDeclaration, false, firstPass };
			variableReferences.Invoke(null, arguments);
			line = (string)arguments[0];
			// Method calls are qualified only on LineKind.Other lines. A field declaration, for
			// example, goes through the variable step alone.
			if (kind == LineKind.Other)
			{
				arguments = new object[] { line, info, kind, isLocalDeclaration, new Dictionary<string, List<int>>(), firstPass };
				methodCalls.Invoke(null, arguments);
				line = (string)arguments[0];
			}
		}
		// The renames recorded in info during both steps are applied once, after all passes.
		info.Renames.Apply(ref line);
		return line;
	}

	[Fact]
	public void PassesFindTypesBasesAndMembers()
	{
		TypeScope.Current.Reset();
		TypeInfo derived = registry.FindTypeByKey("Shapes.Derived");
		Assert.NotNull(derived);
		// The base key carries the namespace even though the source writes only "public Base".
		Assert.Equal(new[] { "Shapes.Base" }, registry.GetAllBaseTypeKeys("Shapes.Derived").ToArray());
		Assert.NotNull(registry.FindTypeByKey("Shapes.Derived.Inner"));
		Assert.True(registry.FindTypeByKey("Shapes.Base").HasDestructor);
		// Derived declares no destructor, so this flag comes from Base's virtual ~Base().
		Assert.True(derived.ImplementsDispose);
		Assert.True(registry.FindTypeByKey("Shapes.Shape").IsAbstractOnly);
		Assert.False(derived.IsAbstractOnly);
		Assert.True(registry.FindTypeByKey("Shapes.Failure").IsException);
		Assert.True(registry.FindTypeByKey("Shapes.Functor").HasCallOperator);
		Assert.True(registry.HasSmartPointerTypes);
		Assert.Contains(registry.GetFields("Shapes.Base"), field => field.Name == "Total" && field.IsShared);
		Assert.Contains(registry.GetFields("Shapes.Bag"), field => field.Name == "items");
		Assert.Contains(registry.GetMethods("Shapes.Derived"), method => method.Name == "Print" && method.ParameterCount == 2);
		// Operators such as operator== are not stored among the methods.
		Assert.DoesNotContain(registry.GetMethods("Shapes.Derived"), method => method.Name.StartsWith("operator"));
		// Because the constructor scanned with useGlobalsModule true, the global function is
		// stored under "Globals" as shared.
		Assert.Contains(registry.GetMethods("Globals"), method => method.Name == "GlobalFunction" && method.IsShared);

		Assert.True(SymbolScanner.IsStatementsOnly("int x = 5;\nif (x > 3)\n{\n\tx = 0;\n}\n"));
		Assert.False(SymbolScanner.IsStatementsOnly("void Run()\n{\n\tx = 0;\n}\n"));
		Assert.False(SymbolScanner.IsStatementsOnly("struct Point\n{\n\tint x;\n};\n"));
	}

	[Fact]
	public void MemberClashingInCaseIsRenamedWhereverItIsUsed()
	{
		Converter.ConverterInfo info = EnterMethod("Derived", "Run");
		// Per these results, the field size clashes in case with the method Size() and is renamed
		// both in its declaration and at each use, Me.size included, while the call Size() keeps
		// its name.
		Assert.Equal("Private size_Renamed As Integer", Qualify("Private size As Integer", info, LineKind.FieldDeclaration));
		Assert.Equal("size_Renamed = Size() + Me.size_Renamed", Qualify("size = Size() + Me.size", info));

		// In prefix mode the tag goes before the name; the finally block restores suffix mode for
		// the tests that expect it.
		Options.LanguageOptions.ConflictRenamingIsSuffix = false;
		try
		{
			Assert.Equal("_Renamedsize", Options.LanguageOptions.GetConflictName("size"));
		}
		finally
		{
			Options.LanguageOptions.ConflictRenamingIsSuffix = true;
		}
	}

	[Fact]
	public void LocalClashingWithMemberIsRenamed()
	{
		Converter.ConverterInfo info = EnterMethod("Base", "Run");
		// Inside Base, the local count differs from the member Count only in case, so it is
		// renamed and the registry records why.
		Assert.Equal("count_Renamed", LocalVariables.Add("count", "int", false, info));
		VariableData local;
		Assert.True(registry.TryGetVariable("count", out local));
		Assert.Equal(RenameReason.LocalSameNameAsClassMember, local.RenameReason);
		// The bare count becomes the renamed local. Count stays unqualified, and other.count is
		// member access on another object, so it is left as written.
		Assert.Equal("Count = count_Renamed + other.count", Qualify("Count = count + other.count", info));

		// A local spelled exactly like the member keeps its name, and the line is not changed.
		Assert.Equal("Count", LocalVariables.Add("Count", "int", false, info));
		Assert.Equal("Count = 2", Qualify("Count = 2", info));
	}

	[Fact]
	public void MembersAreQualifiedOnlyWhereVbNeedsIt()
	{
		Converter.ConverterInfo info = EnterMethod("Derived", "Run");
		// The class's own method stays bare, while the inherited field Count gets MyBase.
		Assert.Equal("Show()", Qualify("Show()", info));
		Assert.Equal("x = MyBase.Count", Qualify("x = Count", info));
		LocalVariables.Add("other", "Derived*", false, info);
		// Total is static in Base, so access through an instance becomes Base.Total; Size() is
		// Derived's own method and stays on other.
		Assert.Equal("x = Base.Total + other.Size()", Qualify("x = other.Total + other.Size()", info));
		Assert.Equal("Globals.globalValue = Globals.GlobalFunction(1)", Qualify("globalValue = GlobalFunction(1)", info));

		// After scanning without the Globals module, the global names stay bare.
		Scan(Source, false);
		info = EnterMethod("Derived", "Run");
		Assert.Equal("globalValue = GlobalFunction(1)", Qualify("globalValue = GlobalFunction(1)", info));
	}

	[Fact]
	public void BlockLocalsGoWhenTheBlockCloses()
	{
		Converter.ConverterInfo info = EnterMethod("Derived", "Run");
		// The first x is added at method level with the flag true, and its name is kept.
		Assert.Equal("x", LocalVariables.Add("x", "int", true, info));
		info.Blocks.Push(new Block(BlockKind.IfBlock, ""));
		// A second x, added inside the If block, clashes with the outer one and is renamed.
		Assert.Equal("x_Renamed", LocalVariables.Add("x", "int", false, info));
		LocalVariables.Add("y", "int", false, info);
		// StartLine runs before each check, as at the start of a new converted line.
		LocalVariables.StartLine();
		Assert.Equal("y = x_Renamed", Qualify("y = x", info));
		info.Blocks.Pop();
		// After the pop, Blocks.Count is 2, so the depth passed is 3, and y, added inside the If
		// block, is no longer a local.
		registry.SetBlockDepth(info.Blocks.Count + 1);
		LocalVariables.StartLine();
		Assert.False(registry.HasLocal("y", true));
		// With the If block closed, x refers to the outer x again and is not renamed.
		Assert.Equal("y = x", Qualify("y = x", info));

		// i is added before the For block opens, the way a loop header declares it, and the last
		// check shows that it expires when the For block closes.
		LocalVariables.Add("i", "int", false, info);
		info.Blocks.Push(new Block(BlockKind.ForBlock, ""));
		LocalVariables.StartLine();
		info.Blocks.Pop();
		registry.SetBlockDepth(info.Blocks.Count + 1);
		Assert.False(registry.HasLocal("i", true));
	}

	[Fact]
	public void OverridesShadowsAndRenamedMethods()
	{
		EnterMethod("Derived", "Show");
		bool overridesBase, isOverload;
		App.CurrentLine = "void Show()";
		// HidesInheritedMember compares against the signature in App.CurrentLine. Show() matches
		// Base's virtual Show, so it overrides and is not an overload.
		Assert.True(registry.HidesInheritedMember("Show", TypeScope.Current.SourceLocation, TypeScope.Current.KnownMethods, out overridesBase, out isOverload));
		Assert.True(overridesBase);
		Assert.False(isOverload);
		App.CurrentLine = "void Print(int a, int b)";
		// Print(int a, int b) against Base's Print(int a) has a different parameter count, so it
		// counts as an overload.
		Assert.True(registry.HidesInheritedMember("Print", TypeScope.Current.SourceLocation, TypeScope.Current.KnownMethods, out overridesBase, out isOverload));
		Assert.True(isOverload);
		App.CurrentLine = "int Size() const";
		// Size has no member in Base, so nothing is hidden.
		Assert.False(registry.HidesInheritedMember("Size", TypeScope.Current.SourceLocation, TypeScope.Current.KnownMethods, out overridesBase, out isOverload));

		// value() and Value() take no parameters and differ only in case, so in VB they have the
		// same signature. The two Put methods differ in parameter type and are both kept.
		Scan("class Box\n{\npublic:\n\tint value() const;\n\tint Value();\n\tvoid Put(int a);\n\tvoid Put(double a);\n};\n", false);
		EnterMethod("Box", "Value");
		string newName;
		RenameReason reason;
		App.CurrentLine = "int Box::Value()";
		Assert.True(registry.TryGetRename(out newName, out reason));
		Assert.Equal("Value_Renamed", newName);
		Assert.Equal(RenameReason.SameSignatureMethods, reason);
		App.CurrentLine = "void Put(double a)";
		Assert.False(registry.TryGetRename(out newName, out reason));
		// CurrentLine is cleared so that later lookups do not read the Box signature.
		App.CurrentLine = "";

		string name = "AnonymousClass";
		// The first call keeps the name and takes it. The second finds it taken and appends 2.
		registry.MakeUniqueName(ref name);
		Assert.Equal("AnonymousClass", name);
		registry.MakeUniqueName(ref name);
		Assert.Equal("AnonymousClass2", name);
	}

	[Fact]
	public void OperatorBodiesUseTheImpliedObject()
	{
		Converter.ConverterInfo info = EnterMethod("Derived", "operator==");
		LocalVariables.Add("other", "const Derived&", true, info);
		string line = "Return size = other.size AndAlso ImpliedObject.Count = Count";
		// Before Qualify runs, this step prefixes the bare members of Derived with ImpliedObject,
		// as the trailing Count shows, and leaves other.size and ImpliedObject.Count as they were.
		registry.QualifyImpliedObject(ref line, "ImpliedObject", "Derived", false);
		line = Qualify(line, info);
		// The size rename reaches both ImpliedObject.size and other.size, since other is a local
		// declared with type Derived.
		Assert.Equal("Return ImpliedObject.size_Renamed = other.size_Renamed AndAlso ImpliedObject.Count = ImpliedObject.Count", line);
	}

	[Fact]
	public void FunctorCallsAndSmartPointerAccessAreFixed()
	{
		Converter.ConverterInfo info = EnterMethod("Derived", "Run");
		LocalVariables.Add("f", "Functor", false, info);
		LocalVariables.Add("p", "Pointer", false, info);
		// A call on the Functor local becomes a call to functorMethod. Count is not a member of
		// Pointer, so on the Pointer local it is reached through Dereference().
		Assert.Equal("x = f.functorMethod(3) + p.Dereference().Count", Qualify("x = f(3) + p.Count", info));
		// reset is Pointer's own member, so the call is not changed.
		Assert.Equal("p.reset()", Qualify("p.reset()", info));
	}

	[Fact]
	public void ImportsFollowTheNamesOfTheConvertedLines()
	{
		// Each applied line adds the imports its names need: List( brings
		// System.Collections.Generic and ControlChars brings Microsoft.VisualBasic. StringBuilder
		// appears only inside quotes, so System.Text is not added.
		RenameTracker tracker = new RenameTracker();
		string line = "Dim items As New List(Of Integer)()";
		tracker.Apply(ref line);
		line = "s = \"StringBuilder\" & ControlChars.Lf";
		tracker.Apply(ref line);
		Assert.Equal("Imports System.Collections.Generic\r\nImports Microsoft.VisualBasic", tracker.GetImports(new StringBuilder()));
		// Imports already in the given builder are skipped, and the rest are joined with CRLF.
		Assert.Equal("Imports Microsoft.VisualBasic", tracker.GetImports(new StringBuilder("Imports System.Collections.Generic")));
	}
}
