/*
 * Tests the declaration steps of the converter one at a time: type headers, method signatures,
 * constructors and destructors, fields and locals, initializers, enums, operators, properties,
 * delegates, typedefs, directives, templates, modifiers and return values. Options, the type scope
 * and the notes are static, so the constructor sets each option the expected strings rely on and
 * resets the shared state. Tests that need known types or methods run Prepare on their source
 * first. ConvertHeader, Field, Local and Directive chain several steps, so a test can compare one
 * converted line with its expected VB text. Two tests instead check text from
 * LanguageConverterAsync.Convert or Converter.FinalPass.
 */
using System.Collections.Generic;
using System.Text;
using CPlusPlusToVBConverter.NET;
using Xunit;

public class DeclarationTests
{
	/// <summary>
	/// The options are set through their types, not an instance, so every test sees these values.
	/// For example, UseAsNew true gives "m_obj1 As New Foo()", and OmitByVal false keeps each
	/// ByVal.
	/// </summary>
	public DeclarationTests()
	{
		TestEnvironment.Use();
		Options.VBOptions.OmitByVal = false;
		Options.VBOptions.ArraySpecifierAfterType = false;
		Options.VBOptions.UseAsNew = true;
		Options.VBOptions.OmitParenthesesOnDefaultConstructorCalls = false;
		Options.CPlusPlusOptions.ConvertCharArraysToStrings = true;
		Options.CPlusPlusOptions.ConvertCharPointersToStrings = true;
		Options.LanguageOptions.ConvertPublicFieldsToAutoProperties = false;
		Options.LanguageOptions.CombineNestedNamespaces = false;
		// Clears types and aliases that another test left, because the typedef test reads
		// TypeScope.Current.TypeAliases.
		TypeScope.Current.Reset();
		App.IsSnippet = false;
		ConversionNotes.ResetLine();
		// Runs both scans on an empty source before a test adds its own lines.
		Prepare();
	}

	/// <summary>
	/// Runs the declaration scan before the method scan and returns the same list. A test can hand
	/// that list to later steps that change or insert lines, as the constructor and indexer tests
	/// do.
	/// </summary>
	private static List<string> Prepare(params string[] source)
	{
		List<string> lines = new List<string>(source);
		Preparation.CollectDeclarations(lines);
		Preparation.CollectMethods(lines);
		return lines;
	}

	/// <summary>
	/// Runs the method header steps in MainPass order (signature, then parameters and return type).
	/// </summary>
	private static string ConvertHeader(List<string> lines, int index, LineKind kind, string typeName, out bool isConstructor, out bool isDestructor)
	{
		// The header is converted on a copy through ref parameters. The steps can still edit the
		// list, which is how bodies for constructors and indexers appear in it.
		string line = lines[index];
		LineConverter.PrepareMethodHeader(ref line, ref kind, lines, index);
		LineConverter.ConvertMethodSignature(ref line, kind, true, lines, index, typeName, out _, out string methodName, out bool isPrototype, out isConstructor, false, out _, out _, out isDestructor);
		// An operator[] header counts as an indexer, so isOperator stays false for it; any other
		// name starting with "operator" is an operator.
		bool isIndexer = LineClassifier.IsIndexerOperator(line);
		bool isOperator = !isIndexer && methodName.StartsWith("operator");
		// insertIndex starts at the header's index; ConvertParameters takes it by ref and may move
		// it.
		int insertIndex = index;
		Converter.ConverterInfo info = new Converter.ConverterInfo();
		// The list holding "Base" is passed as the base-type names, and the constructor test
		// expects its Base(v) initializer to come out as MyBase.New(v).
		StatementConverter.ConvertParameters(ref line, lines, ref index, ref insertIndex, new StringBuilder(), methodName, isIndexer, out _, new List<string>(), typeName, new List<string> { "Base" }, isPrototype, false, "", "", out _, kind, isOperator, isConstructor, new Dictionary<string, int>(), new Dictionary<string, TemplateInfo>(), "", false, out _, out _, info, "");
		return line;
	}

	/// <summary>
	/// Wraps one header in an empty brace body and converts it at index 0 as a method header. The
	/// default empty type name converts it outside any type.
	/// </summary>
	private static string ConvertHeader(string header, string typeName = "")
	{
		return ConvertHeader(new List<string> { header, "{", "}" }, 0, LineKind.MethodHeader, typeName, out _, out _);
	}

	[Fact]
	public void TypeHeaderGetsAccessAndBaseTypes()
	{
		// With false as the second argument, a bare "class Forward" is classified as a declaration
		// rather than a class header.
		Assert.Equal(LineKind.ClassHeader, LineClassifier.Classify("class A : public B, private C<int>", true, "", new List<string>(), 0, false, ""));
		Assert.Equal(LineKind.StructureHeader, LineClassifier.Classify("struct S", true, "", new List<string>(), 0, false, ""));
		Assert.Equal(LineKind.MethodHeaderDeclaration, LineClassifier.Classify("class Forward", false, "", new List<string>(), 0, false, ""));

		string line = "class A : public B, private ns::C<int>";
		// hasNoBases comes back false because this header has a base list.
		LineClassifier.ParseTypeHeader(line, LineKind.ClassHeader, out bool isStruct, out bool hasNoBases, out string keyword, out string name);
		Assert.Equal(new object[] { false, false, "class", "A" }, new object[] { isStruct, hasNoBases, keyword, name });
		// ConvertTypeName adds Public and keeps the keyword as written. The base list is then cut
		// off by ExtractBaseTypes, leaving "Public class A".
		LineConverter.ConvertTypeName(ref line, name, 0, keyword, false, "", hasNoBases);
		List<BaseTypeInfo> bases = new List<BaseTypeInfo>();
		LineConverter.ExtractBaseTypes(ref line, false, bases, out _);
		Assert.Equal("Public class A", line);
		// Each base keeps its qualifier in both C++ and VB form, with its template arguments
		// converted apart from the name. For example, ns::C<int> gives name C(Of Integer),
		// qualifiers "ns::" and "ns.", and arguments Integer.
		Assert.Equal("B", bases[0].Name);
		Assert.Equal("C(Of Integer)", bases[1].Name);
		Assert.Equal(new[] { "ns::", "ns.", "Integer" }, new[] { bases[1].OriginalQualifier, bases[1].ConvertedQualifier, bases[1].TemplateArguments });

		string nested = "struct Inner final";
		// Private is passed as the access, and ConvertTypeModifiers then turns final into
		// NotInheritable.
		LineConverter.ConvertTypeName(ref nested, "Inner", 0, "struct", false, VbKeywords.Private, true);
		// The test swaps the keyword itself before converting the modifiers.
		nested = nested.Replace("struct", VbKeywords.Class);
		LineConverter.ConvertTypeModifiers(ref nested);
		Assert.Equal("Private NotInheritable Class Inner", nested);

		// A System:: qualified name counts as an interface base, and a plain "Base" does not.
		Assert.True(LineClassifier.IsInterfaceBase("System::IComparable", ""));
		Assert.False(LineClassifier.IsInterfaceBase("Base", ""));
	}

	[Fact]
	public void AbstractTypesAndValueTypesAreRecognizedByTheScan()
	{
		// The scan sees Shape's pure virtual method and Point declared as a value struct, and the
		// checks below depend on both.
		Prepare("class Shape", "{", "public:", "virtual double Area() = 0;", "};", "public value struct Point", "{", "int x;", "};");
		string line = "class Shape";
		// MustInherit is added because the scan recorded a pure virtual method in Shape.
		LineConverter.ConvertTypeName(ref line, "Shape", 0, "class", false, "", true);
		Assert.Equal("Public MustInherit class Shape", line);
		Assert.True(NamingHelper.IsValueTypeName("Point"));
		Assert.False(NamingHelper.IsValueTypeName("Shape"));

		string vb = "";
		// Runs a full conversion inside TestEnvironment.OnUiThread. With a virtual destructor,
		// Shape is expected to implement System.IDisposable and its pure method to become
		// MustOverride, while Square gets Inherits Shape.
		TestEnvironment.OnUiThread(() => vb = CPlusToVBConverter.LanguageConverterAsync.Convert("class Shape\n{\npublic:\n\tvirtual ~Shape() {}\n\tvirtual double area() = 0;\n};\nclass Square : public Shape\n{\npublic:\n\tdouble area() override { return 1; }\n};\n", true, "", ""));
		Assert.StartsWith("Public MustInherit Class Shape\r\n\tImplements System.IDisposable", vb);
		Assert.Contains("\tPublic MustOverride Function area() As Double\r\nEnd Class\r\nPublic Class Square\r\n\tInherits Shape", vb);
	}

	[Fact]
	public void MethodSignaturesGetVbParametersAndReturnTypes()
	{
		// A return type of int gives Function with As Integer, and void gives Sub.
		Assert.Equal("Function f(ByVal a As Integer) As Integer", ConvertHeader("int f(int a)"));
		// Array parameters lose their sizes and keep one pair of parentheses per dimension, so int
		// p2[2][3] gives p2()().
		Assert.Equal("Sub g(ByVal p1() As Integer, ByVal p2()() As Integer)", ConvertHeader("void g(int p1[], int p2[2][3])"));
		// A default value makes the parameter Optional; a char default becomes the VB literal
		// "x"c, and NULL becomes Nothing.
		Assert.Equal("Sub h(Optional ByVal i As Integer = 0, Optional ByVal c As Char = \"x\"c, Optional ByVal p As Foo = Nothing)", ConvertHeader("void h(int i = 0, char c = 'x', Foo* p = NULL)"));
		// A non-const reference and a pointer to a plain type become ByRef, const char* becomes
		// String, and const int& stays ByVal. A void* return gives As Object.
		Assert.Equal("Function k(ByRef r As Integer, ByVal s As String, ByVal v As Integer, ByRef out As Double) As Object", ConvertHeader("void* k(int& r, const char* s, const int& v, double* out)"));
		Assert.Equal("Shared Function Max(ByVal list As List(Of String)) As Long", ConvertHeader("Shared long long Max(const std::vector<std::string>& list)"));
		// argc and argv of main collapse into one args() As String parameter.
		Assert.Equal("Function Main(ByVal args() As String) As Integer", ConvertHeader("int main(int argc, char* argv[])"));
		// Inside type Shape, "final override" becomes Overrides NotOverridable.
		Assert.Equal("Overrides NotOverridable Sub Draw()", ConvertHeader("virtual void Draw() final override", "Shape"));
		// At this stage the expected text still has virtual and "= 0"; RemovePureSpecifier below
		// strips the "= 0" from a converted header.
		Assert.Equal("virtual Function Area() As Double = 0", ConvertHeader("virtual double Area() const = 0", "Shape"));
		// A header returning a const reference, with a trailing const, is still a method header
		// inside type Person.
		Assert.Equal(LineKind.MethodHeader, LineClassifier.Classify("const std::string& getLabel() const", true, "Person", new List<string>(), 0, false, ""));

		string pure = "Public MustOverride Sub A() = 0";
		LineConverter.RemovePureSpecifier(ref pure);
		Assert.Equal("Public MustOverride Sub A()", pure);
		string header = "Private Overridable Overridable Function f() As Integer";
		// FinishMethodHeader is expected to remove both Overridable words and leave Private
		// Function.
		StatementConverter.FinishMethodHeader(ref header, "f", BlockKind.FunctionBlock);
		Assert.Equal("Private Function f() As Integer", header);
	}

	[Fact]
	public void ConstructorsInitializeInTheirBodyAndDestructorsDispose()
	{
		List<string> lines = Prepare("class Test", "{", "int m_a;", "Foo m_obj;", "int* m_p;", "std::vector<double> m_v;", "Test(int v) : Base(v), m_a(v), m_obj(1, 2), m_p(NULL), m_v(v, 0.5)", "{", "}", "~Test()", "{", "}", "};");
		// Index 6 is the constructor header. Its initializer list leaves the header and becomes
		// statements inserted into the body that starts at index 7.
		string header = ConvertHeader(lines, 6, LineKind.MethodHeader, "Test", out bool isConstructor, out _);
		Assert.True(isConstructor);
		Assert.Equal("Sub New(ByVal v As Integer)", header);
		// The body grows from 2 to 7 lines: MyBase.New comes first, then one Me. assignment per
		// member in order. m_obj(1, 2) becomes New Foo(1, 2), and the vector's (count, value) form
		// becomes VectorHelper.InitializedList.
		Assert.Equal(new[] { "{", "\tMyBase.New(v);", "\tMe.m_a = v;", "\tMe.m_obj = New Foo(1, 2);", "\tMe.m_p = NULL;", "\tMe.m_v = VectorHelper.InitializedList(Of Double)(v, 0.5);", "}" }, lines.GetRange(7, 7).ToArray());

		// The five inserted statements moved the destructor header from index 9 to 14, and it
		// becomes Public Sub Dispose.
		Assert.Equal("Public Sub Dispose()", ConvertHeader(lines, 14, LineKind.MethodHeader, "Test", out _, out bool isDestructor));
		Assert.True(isDestructor);
	}

	[Fact]
	public void PrototypesAreMatchedWithImplementationsOutsideTheirType()
	{
		// Index 2 holds the TestTwo() prototype, implemented outside the class at index 5, and
		// index 3 holds a prototype with no implementation.
		List<string> lines = Prepare("class TestTwo", "{", "TestTwo();", "void Missing();", "};", "TestTwo::TestTwo()", "{", "}");
		LineKind kind = LineKind.MethodHeaderDeclaration;
		string prototype = "TestTwo()";
		int index = 2;
		int insertIndex = 2;
		// The prototype has an implementation outside its type, so alreadyHandled is set and
		// notFound is not.
		LineConverter.ProcessMethodDeclaration(ref prototype, ref kind, true, lines, ref index, new StringBuilder(), ref insertIndex, false, "TestTwo", "", "", "", out bool alreadyHandled, out _, out _, out bool notFound, out _, new List<string>(), out _, null);
		Assert.True(alreadyHandled);
		Assert.False(notFound);
		string missing = "void Missing()";
		index = 3;
		// Missing() has no implementation anywhere, so notFound is set instead.
		LineConverter.ProcessMethodDeclaration(ref missing, ref kind, true, lines, ref index, new StringBuilder(), ref insertIndex, false, "TestTwo", "", "", "", out alreadyHandled, out _, out _, out notFound, out _, new List<string>(), out _, null);
		Assert.False(alreadyHandled);
		Assert.True(notFound);
		// A header qualified as Type::Method counts as an implementation outside its type.
		Assert.True(OrphanedMethods.IsImplementationOutsideType(LineKind.MethodHeader, "TestTwo::TestTwo()"));
	}

	[Fact]
	public void ImplementationsOutsideTheirTypeMoveIntoIt()
	{
		List<string> lines = Prepare("class A", "{", "void f();", "};", "void A::f()", "{", "}");
		ProcessImplementation(lines);
		// The text holds marker comments after the out-of-type method and after the prototype that
		// was not found. FinalPass is expected to move the marked method, with the comment above
		// it, into the class indented by one tab. It should strip every marker and leave the
		// unfound prototype as the plain comment "'Sub g()".
		string converted = "Public Class A\r\nEnd Class\r\n\r\n' f does it\r\nPublic Sub f() 'Dorbevo Orphaned Method Implementationf\r\nEnd Sub\r\n'Sub g()Dorbevo Method Implementation Not FoundA-g";
		string result = Converter.FinalPass(converted, new HashSet<string>(), "");
		Assert.StartsWith("Public Class A\r\n\t' f does it\r\n\tPublic Sub f()\r\n\tEnd Sub\r\nEnd Class", result);
		Assert.EndsWith("\r\n'Sub g()", result.Trim());
		Assert.DoesNotContain("Dorbevo", result);
	}

	/// <summary>
	/// Runs ProcessMethodDeclaration on the implementation at index 4 with the flag before the type
	/// name set to true; all its outputs are discarded.
	/// </summary>
	private static void ProcessImplementation(List<string> lines)
	{
		LineKind kind = LineKind.MethodHeader;
		string line = lines[4];
		int index = 4;
		int insertIndex = 4;
		LineConverter.ProcessMethodDeclaration(ref line, ref kind, true, lines, ref index, new StringBuilder(), ref insertIndex, true, "", "", "", "", out _, out _, out _, out _, out _, new List<string>(), out _, null);
	}

	[Fact]
	public void FieldsAndLocalsAreDeclaredTheVbWay()
	{
		// A C++ size counts elements, while the VB bound is the last index, so x1[2] gives x1(1).
		Assert.Equal("x1(1) As Integer", Field("int x1[2]"));
		// A two-dimensional field becomes a jagged array whose rows are created in the
		// initializer; [2][3] gives two rows of New Integer(2) {}, bound 2 for three elements.
		Assert.Equal("x2()() As Integer = {New Integer(2) {}, New Integer(2) {}}", Field("int x2[2][3]"));
		Assert.Equal("Const c As Integer = 1", Field("const int c = 1"));
		// A class-typed field gets As New, plus empty parentheses because
		// OmitParenthesesOnDefaultConstructorCalls is false; a pointer field gets only As.
		Assert.Equal("m_obj1 As New Foo()", Field("Foo m_obj1"));
		Assert.Equal("m_pointer As Foo", Field("Foo *m_pointer"));
		Assert.Equal("Shared count As UInteger", Field("static unsigned int count"));

		// A declaration list gets one Dim, and each declarator keeps its own As clause and
		// initializer.
		Assert.Equal("Dim a As Integer, b As Integer = 2", Local("int a, b = 2"));
		// Both the constructor-call form and the copy form give Dim ... As New InternalFoo(1).
		Assert.Equal("Dim y As New InternalFoo(1)", Local("InternalFoo y(1)"));
		Assert.Equal("Dim z As New InternalFoo(1)", Local("InternalFoo z = InternalFoo(1)"));
		// ConvertCharArraysToStrings makes a char array a String, and a brace list ending in '\0'
		// becomes the matching string literal.
		Assert.Equal("Dim name As String", Local("char name[20]"));
		Assert.Equal("Dim c1 As String = \"sample\"", Local("char c1[] = {'s', 'a', 'm', 'p', 'l', 'e', '\\0'}"));
		// auto gives Dim with no As clause.
		Assert.Equal("Dim f = Foo()", Local("auto f = Foo()"));
		// new Foo(3) assigned to a pointer becomes As New Foo(3).
		Assert.Equal("Dim p As New Foo(3)", Local("Foo* p = new Foo(3)"));
		string vector = "std::vector<int> v1 = {1,2,3}";
		// The vector type is turned into List(Of Integer) before the local step, and the braced
		// list becomes a From initializer with a space after each comma.
		Templates.ConvertTemplateSyntax(ref vector, false);
		Assert.Equal("Dim v1 As New List(Of Integer)() From {1, 2, 3}", Local(vector));
		// Nested brace pairs become the key/value entries of a Dictionary From initializer.
		Assert.Equal("Dim m As New Dictionary(Of String, String)() From {{\"a\", \"b\"}}", Local("std::unordered_map<std::string, std::string> m = { {\"a\", \"b\"} }"));
		string catchVariable = "const std::exception& e";
		int insertIndex = 0;
		// A const reference to std::exception, as written in a catch clause, becomes Dim e As
		// Exception.
		StatementConverter.ConvertLocalDeclaration(ref catchVariable, new List<string>(), 0, ref insertIndex, new Converter.ConverterInfo(), false, out string declaredType);
		Assert.Equal("Dim e As Exception", catchVariable);

		// IsLocalDeclaration tells the pointer declaration "Foo* p" from the product "a * b" and
		// rejects an assignment of a call. Its out flags mark a pointer to member and an rvalue
		// reference.
		Assert.True(LineSearch.IsLocalDeclaration("Foo* p", out _, out _));
		Assert.False(LineSearch.IsLocalDeclaration("a * b", out _, out _));
		Assert.False(LineSearch.IsLocalDeclaration("x = f(y)", out _, out _));
		Assert.True(LineSearch.IsLocalDeclaration("int Foo::*member = &Foo::x", out bool isMemberPointer, out _) && isMemberPointer);
		Assert.True(LineSearch.IsLocalDeclaration("Foo&& r = Make()", out _, out bool isRValue) && isRValue);
	}

	/// <summary>
	/// Runs the field step and then the initializer step on one declaration, with no surrounding
	/// lines.
	/// </summary>
	private static string Field(string declaration)
	{
		int insertIndex = 0;
		StatementConverter.ConvertFieldDeclaration(ref declaration, new List<string>(), 0, ref insertIndex, "", "", out _, "", false, out _);
		StatementConverter.ConvertInitializers(ref declaration, new List<string>(), 0, false);
		return declaration;
	}

	/// <summary>
	/// Runs the local step and then the initializer step on one declaration, with no surrounding
	/// lines.
	/// </summary>
	private static string Local(string declaration)
	{
		int insertIndex = 0;
		StatementConverter.ConvertLocalDeclaration(ref declaration, new List<string>(), 0, ref insertIndex, new Converter.ConverterInfo(), true, out _);
		StatementConverter.ConvertInitializers(ref declaration, new List<string>(), 0, false);
		return declaration;
	}

	[Fact]
	public void InitializersOfArraysAndStructuresAreConverted()
	{
		// With an initializer, the sizes are dropped and each inner brace list becomes a row such
		// as New Integer() {1, 2, 3}.
		Assert.Equal("Dim w2()() As Integer = {New Integer() {1, 2, 3}, New Integer() {4, 5, 6}}", Local("int w2[2][3] = {{1,2,3}, {4,5,6}}"));
		// The bound 3 is dropped, and the list alone sets the contents.
		Assert.Equal("Dim y1() As Integer = {1, 2, 3}", Local("int y1[3] = {1,2,3}"));
		// The scan records struct Pt's fields x and y, so the positional {1, 2} maps to With {.x =
		// 1, .y = 2} in field order.
		Prepare("struct Pt", "{", "int x;", "int y;", "};");
		Assert.Equal("Dim p As New Pt() With {.x = 1, .y = 2}", Local("Pt p = {1, 2}"));
	}

	[Fact]
	public void EnumsBecomeVbEnums()
	{
		string header = "Public enum class Color : unsigned char";
		// enum class with an unsigned char base gives Enum Color As Byte, and the name comes back
		// through out.
		StatementConverter.ConvertEnumHeader(ref header, out string name);
		Assert.Equal("Public Enum Color As Byte", header);
		Assert.Equal("Color", name);

		StringBuilder output = new StringBuilder();
		string comment = "primary";
		// Several members on one line come out one per line with the line's indentation. The
		// comment passed by ref is appended to the last member only.
		StatementConverter.ConvertEnumMember("\tRed, Green = 2, Blue", new Converter.ConverterInfo(), output, false, "", ref comment, out bool handled);
		Assert.True(handled);
		Assert.Equal("\tRed\r\n\tGreen = 2\r\n\tBlue 'primary", output.ToString());
	}

	[Fact]
	public void OperatorsIndexersAndConversionsBecomeVbMembers()
	{
		// Operators keep the word operator with VB spelling: == becomes =, % becomes Mod, and a
		// bool result gives As Boolean. operator = instead becomes a Function named CopyFrom.
		Assert.Equal("operator +(ByVal other As OpTest) As OpTest", ConvertHeader("OpTest operator+(OpTest other)", "OpTest"));
		Assert.Equal("operator =(ByVal other As OpTest) As Boolean", ConvertHeader("bool operator ==(const OpTest& other) const", "OpTest"));
		Assert.Equal("operator Mod(ByVal other As OpTest) As OpTest", ConvertHeader("OpTest operator %(OpTest other)", "OpTest"));
		Assert.Equal("Function CopyFrom(ByVal other As OpTest) As OpTest", ConvertHeader("OpTest operator =(OpTest other)", "OpTest"));

		List<string> lines = new List<string> { "int& operator[](int i)", "{", "\treturn z[i];", "}" };
		// operator[] becomes Property Item with its int parameter, and the int& return gives As
		// Integer.
		string indexer = ConvertHeader(lines, 0, LineKind.MethodHeader, "test", out _, out _);
		Assert.Equal("Property Item(ByVal i As Integer) As Integer", indexer);
		// ConvertIndexer adds Default and turns the 4-line body into 10 lines of get and set
		// blocks. The setter assigns value to what the getter returns, so "return z[i];" gives
		// "z[i] = value;".
		StatementConverter.ConvertIndexer(ref indexer, lines, 0, false, true);
		Assert.Equal("Default Property Item(ByVal i As Integer) As Integer", indexer);
		Assert.Equal(new[] { "{", "\tget", "\t{", "\t\treturn z[i];", "\t}", "\tset", "\t{", "\t\tz[i] = value;", "\t}", "}" }, lines.GetRange(1, 10).ToArray());

		string conversion = "explicit operator bool() const";
		Assert.True(LineClassifier.IsFunctionPointer(conversion));
		Assert.True(LineClassifier.IsConversionOperator(conversion, out string target));
		int insertIndex = 0;
		StatementConverter.ConvertConversionOperator(ref conversion, ref target, new Converter.ConverterInfo(), new List<string> { conversion }, 0, ref insertIndex, new StringBuilder(), "");
		// explicit gives a Narrowing Operator CType with an ImpliedObject parameter, and bool
		// gives As Boolean.
		Assert.Equal("Narrowing Operator CType(ByVal ImpliedObject As ) As Boolean", conversion);

		// With a count of 1, "+" needs the implied object parameter; with 2 it does not.
		Assert.True(LineClassifier.NeedsImpliedObjectParameter("+", 1));
		Assert.False(LineClassifier.NeedsImpliedObjectParameter("+", 2));
		// Mod counts as an overloadable VB operator, and ++ does not.
		Assert.True(NamingHelper.IsOverloadableOperator("Mod"));
		Assert.False(NamingHelper.IsOverloadableOperator("++"));
	}

	[Fact]
	public void PropertiesAndDelegatesAreGenerated()
	{
		List<string> lines = new List<string> { "int __declspec(property(get=get_Size, put=set_Size)) Size" };
		string line = lines[0];
		// A __declspec(property) line is not taken as a prototype.
		LineConverter.ConvertMethodSignature(ref line, LineKind.DeclspecProperty, true, lines, 0, "X", out _, out string methodName, out bool isPrototype, out _, false, out _, out _, out _);
		Assert.False(isPrototype);
		// The method name without its first three characters is passed as the property name. The
		// header becomes "int getSize()", and get and set blocks that call get_Size and set_Size
		// are inserted after it.
		StatementConverter.ConvertDeclspecProperty(ref line, methodName, methodName.Substring(3), lines, 0, "", "X", new StringBuilder());
		Assert.Equal("int getSize()", line);
		Assert.Equal(new[] { "{", "\tget", "\t{", "\t\treturn get_Size();", "\t}", "\tset", "\t{", "\t\tset_Size(value);", "\t}", "}" }, lines.GetRange(1, 10).ToArray());

		List<string> statements = new List<string> { "\tint (*handler)(double, char c) = &f;" };
		string pointer = "\tint (*handler)(double, char c) = &f";
		int insertIndex = 0;
		Assert.True(LineClassifier.IsFunctionPointer(pointer));
		// The function pointer becomes a Delegate named after the variable plus "Delegate", and
		// the unnamed parameter gets the name UnnamedParameter. A declaration using the delegate
		// type is inserted into the statements after index 0.
		LineConverter.ConvertFunctionPointer(ref pointer, statements, ref insertIndex, true, false, false, "");
		Assert.Equal("\tDelegate Function handlerDelegate(ByVal UnnamedParameter As Double, ByVal c As Char) As Integer", pointer);
		Assert.Equal("\thandlerDelegate handler = &f;", statements[1]);
	}

	[Fact]
	public void TypedefsAndUsingDirectivesBecomeAliasesAndImports()
	{
		List<string> lines = new List<string> { "typedef unsigned long int ULONG;", "typedef struct", "{", "int a;", "} Pair, *PPair;" };
		string typedef = lines[0];
		LineConverter.ConvertTypedef(ref typedef, lines, 0, "", out bool handled);
		Assert.True(handled);
		string use = "ULONG x = y.ULONG";
		// The alias is replaced as a type, while the member access y.ULONG is left alone.
		LineConverter.ReplaceAliases(ref use, TypeScope.Current.TypeAliases);
		Assert.Equal("UInteger x = y.ULONG", use);
		string structure = lines[1];
		// The anonymous typedef struct becomes "struct Pair" at index 2, and the closing line "};"
		// is now at index 5. PPair is recorded as an alias of Pair.
		LineConverter.ConvertTypedef(ref structure, lines, 1, "", out handled);
		Assert.True(handled);
		Assert.Equal("struct Pair", lines[2]);
		Assert.Equal("};", lines[5]);
		Assert.Equal("Pair", TypeScope.Current.TypeAliases["PPair"]);

		StringBuilder header = new StringBuilder();
		string templateDeclaration = "";
		// #include <vector> leaves an empty line. After the three directives, the header holds two
		// Imports lines, with System::IO written as System.IO.
		Assert.Equal("", Directive("#include <vector>", header, ref templateDeclaration, out bool emitAsIs));
		Assert.Equal("using std;", Directive("using namespace std;", header, ref templateDeclaration, out _));
		Directive("using namespace System::IO;", header, ref templateDeclaration, out _);
		Assert.Equal("Imports System.Collections.Generic\r\nImports System.IO", header.ToString());
		Assert.False(emitAsIs);
		templateDeclaration = "(Of T)";
		// A templated alias under a pending (Of T) is emitted as is and uses up the template
		// declaration, which comes back empty.
		Directive("using Vec = std::vector<T>;", header, ref templateDeclaration, out emitAsIs);
		Assert.True(emitAsIs);
		Assert.Equal("", templateDeclaration);
	}

	/// <summary>
	/// Every directive here must be recognized and must stop further conversion of its line; the
	/// converted line is returned.
	/// </summary>
	private static string Directive(string line, StringBuilder header, ref string templateDeclaration, out bool emitAsIs)
	{
		int deferred = 0;
		Assert.True(LineConverter.ConvertUsingOrInclude(ref line, new List<string>(), header, "", out emitAsIs, out bool continueConversion, ref deferred, ref templateDeclaration, null));
		Assert.False(continueConversion);
		return line;
	}

	[Fact]
	public void TemplatesBecomeGenerics()
	{
		string declaration = "std::map<std::string, std::vector<int*>> index = make_shared<Foo>(1)";
		// map gives Dictionary and vector gives List, the pointer on int* is dropped, and
		// make_shared<Foo>(1) becomes New Foo(1).
		Templates.ConvertTemplateSyntax(ref declaration, false);
		Assert.Equal("Dictionary(Of String, List(Of Integer)) index = New Foo(1)", declaration);
		string comparison = "if (a < b && c > d) x = y<z>(w);";
		// "a < b && c > d" stays as comparisons, while y<z>(w) becomes a generic call.
		Templates.ConvertTemplateSyntax(ref comparison, false);
		Assert.Equal("if (a < b && c > d) x = y(Of z)(w);", comparison);
		string cast = "x = static_cast<int>(y)";
		// static_cast<int> is left unchanged by this step.
		Templates.ConvertTemplateSyntax(ref cast, false);
		Assert.Equal("x = static_cast<int>(y)", cast);

		Assert.True(LineClassifier.IsTemplateLine("template <typename T, class U>"));
		// typename and class parameters both give Of names, and the requires clause comes back as
		// the constraint. AppendTemplateConstraint turns derived_from<U, Base> into "U As Base".
		LineClassifier.ParseTemplateLine("template <typename T, class U> requires std::derived_from<U, Base>", out string generic, out List<string> parameters, out string constraint);
		Assert.Equal("(Of T, U)", generic);
		Assert.Equal(new[] { "T", "U" }, parameters.ToArray());
		string header = "Public Class A (Of T, U)";
		LineConverter.AppendTemplateConstraint(ref header, constraint);
		Assert.Equal("Public Class A (Of T, U As Base)", header);
	}

	[Fact]
	public void LinesAreClassifiedAndModifiersConverted()
	{
		// An access label is matched even with a space before the colon and returned in VB case; a
		// plain identifier with a colon is a goto label instead.
		Assert.True(LineClassifier.IsAccessLabel("protected :", out string access) && access == "Protected");
		Assert.False(LineClassifier.IsAccessLabel("label:", out _));
		Assert.True(LineClassifier.IsGotoLabel("label:"));
		// A static member definition outside its class is classified as a declaration, and
		// HandleForwardDeclaration reduces the line to its indentation.
		Assert.Equal(LineKind.MethodHeaderDeclaration, LineClassifier.Classify("int X::count = 5", false, "", new List<string>(), 0, false, ""));
		string definition = "\tint X::count = 5";
		Assert.True(LineConverter.HandleForwardDeclaration(ref definition, new List<string> { definition }, 0));
		Assert.Equal("\t", definition);
		// With the sixth argument true, a declarator list such as "a, *b" is a field declaration.
		Assert.Equal(LineKind.FieldDeclaration, LineClassifier.Classify("a, *b", false, "", new List<string>(), 0, true, ""));
		Assert.Equal(LineKind.AbstractMethodHeader, LineClassifier.Classify("virtual void A() = 0", false, "X", new List<string>(), 0, false, ""));
		Assert.Equal("A::B", LineClassifier.GetNamespaceName("namespace A::B"));
		// With CombineNestedNamespaces on, namespace B merges into A::B, and the inner header line
		// is marked "ignore". The constructor turns the option off again for the next test.
		Options.LanguageOptions.CombineNestedNamespaces = true;
		List<string> namespaces = new List<string> { "namespace A", "{", "namespace B", "{", "}", "}" };
		string outer = namespaces[0];
		string name = "A";
		NamingHelper.ConvertNestedNamespace(ref outer, namespaces, 0, ref name);
		Assert.Equal(new[] { "namespace A::B", "A::B", "ignore" }, new[] { outer, name, namespaces[2] });

		string line = "\tstatic constexpr volatile int WINAPI x = 1";
		// constexpr becomes const, and volatile and WINAPI are removed.
		LineConverter.ConvertModifiers(ref line, false);
		Assert.Equal("\tstatic const int x = 1", line);
		string specification = "void f() const throw(std::bad_alloc) override";
		// The throw(...) specification is removed, while const and override stay.
		StatementConverter.ConvertExceptionSpecifications(ref specification);
		Assert.Equal("void f() const override", specification);

		string attributed = "<Obsolete> Sub g()";
		// The access modifier goes after a leading attribute.
		LineConverter.AddAccessModifier(ref attributed, "Public", "Class", false);
		Assert.Equal("<Obsolete> Public Sub g()", attributed);

		string attributes = "[DllImport(\"a.dll\", SetLastError = true)] [[nodiscard]] [returnvalue: MarshalAs(UnmanagedType::Bool)] int f()";
		// Bracketed attributes are taken out of the line: DllImport comes back in VB form with :=
		// and True, and [[nodiscard]] is dropped. The returnvalue attribute comes back separately
		// in remainder, with :: written as a dot.
		StatementConverter.ExtractAttributes(ref attributes, out string attributeText, out string remainder, out bool found);
		Assert.True(found);
		Assert.Equal("int f()", attributes);
		Assert.Equal("<DllImport(\"a.dll\", SetLastError:=True)>", attributeText);
		Assert.Equal("<MarshalAs(UnmanagedType.Bool)>", remainder);
	}

	[Fact]
	public void ReturnValuesAndEmbeddedAssignmentsAreRewritten()
	{
		string value = "*this";
		// *this returns as Me, and below nullptr returns as Nothing.
		Assert.True(new ReturnValueConverter("Foo", false, true, true).TryConvert(ref value, false));
		Assert.Equal("Me", value);
		value = "nullptr";
		Assert.True(new ReturnValueConverter("Foo", true, false, false).TryConvert(ref value, false));
		Assert.Equal("Nothing", value);

		List<string> lines = new List<string> { "\tif ((n = Read()) != 0)", "\t{", "\t}" };
		// An assignment inside an if condition moves to its own line before the if, keeping the
		// indentation, and the condition then tests the variable.
		LineClassifier.SplitEmbeddedAssignments(lines[0], lines, 0, ConditionKind.IfBlock, out bool split);
		Assert.True(split);
		Assert.Equal(new[] { "\tn = Read();", "\tif (n != 0)" }, lines.GetRange(0, 2).ToArray());
	}
}
