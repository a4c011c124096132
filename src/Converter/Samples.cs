namespace ctovb
{
	public static class Samples
	{
		public static string DisplayedName(Sample sample)
		{

			switch (sample)
			{
				case Sample.Arrays:
					return "Arrays";
				case Sample.Collections:
					return "Collections";
				case Sample.ConditionalOperator:
					return "Conditional Operator";
				case Sample.ConstructorsAndDestructors:
					return "Constructors && Destructors";
				case Sample.DeclspecProperties:
					return "Declspec Properties";
				case Sample.DefaultParameterValues:
					return "Default Parameter Values";
				case Sample.DefinesSample:
					return "Defines";
				case Sample.ForLoops:
					return "For Loops";
				case Sample.Indexers:
					return "Indexers";
				case Sample.Inheritance:
					return "Inheritance";
				case Sample.OperatorOverloading:
					return "Operator Overloading";
				case Sample.PureVirtualMethods:
					return "Pure Virtual Methods";
				case Sample.Switch:
					return "Switch";
				case Sample.TypeDefSamples:
					return "TypeDef";
				case Sample.WhileLoops:
					return "While Loops";
				default:
					return "";
			}
		}

		public static void GetSourceAndTarget(Sample sample, out string source, out string target)
		{
			switch (sample)
			{
				case Sample.Arrays:
					source = ArraysSource();
					target = ArraysTarget();

					break;
				case Sample.Collections:
					source = CollectionsSource();
					target = CollectionsTarget();

					break;
				case Sample.ConditionalOperator:
					source = ConditionalOperatorSource();
					target = ConditionalOperatorTarget();

					break;
				case Sample.ConstructorsAndDestructors:
					source = ConstructorsAndDestructorsSource();
					target = ConstructorsAndDestructorsTarget();

					break;
				case Sample.DeclspecProperties:
					source = DeclspecPropertiesSource();
					target = DeclspecPropertiesTarget();

					break;
				case Sample.DefaultParameterValues:
					source = DefaultParameterValuesSource();
					target = DefaultParameterValuesTarget();

					break;
				case Sample.DefinesSample:
					source = DefinesSource();
					target = DefinesTarget();

					break;
				case Sample.ForLoops:
					source = ForLoopsSource();
					target = ForLoopsTarget();

					break;
				case Sample.Indexers:
					source = IndexersSource();
					target = IndexersTarget();

					break;
				case Sample.Inheritance:
					source = InheritanceSource();
					target = InheritanceTarget();

					break;
				case Sample.OperatorOverloading:
					source = OperatorOverloadingSource();
					target = OperatorOverloadingTarget();

					break;
				case Sample.PureVirtualMethods:
					source = PureVirtualMethodsSource();
					target = PureVirtualMethodsTarget();

					break;
				case Sample.Switch:
					source = SwitchSource();
					target = SwitchTarget();

					break;
				case Sample.TypeDefSamples:
					source = TypeDefSource();
					target = TypeDefTarget();

					break;
				case Sample.WhileLoops:
					source = WhileLoopsSource();
					target = WhileLoopsTarget();

					break;
				default:
					source = "";
					target = "";

					break;
			}
		}

		private static string PureVirtualMethodsSource()
		{
			return @"class PureVirtualMethods
{
public:
	virtual void A()=0;
	virtual void B() = 0;
};";
		}

		private static string PureVirtualMethodsTarget()
		{
			return @"Public Interface PureVirtualMethods
	Sub A()
	Sub B()
End Interface";
		}

		private static string ConditionalOperatorSource()
		{
			return @"public void ConditionalTernary()
{
  s1 = b1 ? s2 : s3;
  s1 = b1 ? (b2 ? s2 : s3) : s4;
  s1 = b1 ? b2 ? s2 : s3 : s4;
  s1 = b1 ? s2 : s3;
}";
		}

		private static string ConditionalOperatorTarget()
		{
			return @"Public Sub ConditionalTernary()
  s1 = If(b1, s2, s3)
  s1 = If(b1, (If(b2, s2, s3)), s4)
  s1 = If(b1, If(b2, s2, s3), s4)
  s1 = If(b1, s2, s3)
End Sub";
		}

		private static string SwitchSource()
		{
			return @"switch(OuterSwitch)
{
case 1:
	x();
	break;
case 2:
case 3:
case 4:
	y();
	break;
default:
	switch (NestedSwitch)
	{
	case 11:
		u();
		break;
	case 22:
		v();
		break;
	}
	break;
}";
		}

		private static string SwitchTarget()
		{
			return @"Select Case OuterSwitch
Case 1
	x()
Case 2, 3, 4
	y()
Case Else
	Select Case NestedSwitch
	Case 11
		u()
	Case 22
		v()
	End Select
End Select";
		}

		private static string DefinesSource()
		{
			return @"#define BLANK_TEXT
#define XX YY
#define TEST_STRING ""abc""
#define FOO 5
#define PI 3.14159
#define NEWLINE '\n'
#define MAX_TEST(y, z)y>z?y:z
void Defines()
{
	XX;
	x = PI * 3;
	x = s + NEWLINE;
	int i = MAX_TEST(2, 3);

	#if defined(XX)
		// ...
	#elif defined(FOO)
		// ...
	#elif defined(MAX_TEST)
		// ...
	#endif
}

#define CONCAT(x,y) x##y
void Concat()
{
	y = CONCAT(A, B);
}

#define STRINGIZE(s) #s
void Stringize()
{
	y = STRINGIZE(test);
}

#define CHARIZE(a) #@a
void Charize()
{
	x = CHARIZE(c);
}

#define VARIADIC(a, ...) SomeFunction(a, __VA_ARGS__)
void Variadic()
{
	VARIADIC(x, y, z);
}

#define FOO AAA

#ifdef FOO
	// ...
#elif defined(FOOBAR)
	// ...
#elif ! defined(FOO)
	// ...
#endif

// don't need parentheses for the 'defined' arg:
#if defined FOOBAR
	// ...
#elif ! defined FOOBAR
	// ...
#endif

#undef FOO

#ifndef FOO
	// ...
#endif

// testing specific values of the replacement-style defines:
#if FOO == AAA
	// ...
#elif FOO == BBB
	// ...
#endif";
		}

		private static string DefinesTarget()
		{
			return @"Imports Microsoft.VisualBasic

#Const BLANK_TEXT = True
' C++ TO VB CONVERTER NOTE: The following #define macro was replaced in-line:
' ORIGINAL LINE: #define XX YY
#Const XX = True
#Const TEST_STRING = True
#Const FOO = True
#Const PI = True
' C++ TO VB CONVERTER NOTE: The following #define macro was replaced in-line:
' ORIGINAL LINE: #define NEWLINE ControlChars.Lf
#Const NEWLINE = True
' C++ TO VB CONVERTER NOTE: The following #define macro was replaced in-line:
' ORIGINAL LINE: #define MAX_TEST(y, z)y>z?y:z
#Const MAX_TEST = True
Private Sub Defines()
	YY
	x = DefineConstants.PI * 3
	x = s & ControlChars.Lf
	Dim i As Integer = If(2>3, 2, 3)

	#If XX Then
		' ...
	#ElseIf FOO Then
		' ...
	#ElseIf MAX_TEST Then
		' ...
	#End If
End Sub

' C++ TO VB CONVERTER NOTE: The following #define macro was replaced in-line:
' ORIGINAL LINE: #define CONCAT(x,y) x##y
#Const CONCAT = True
Private Sub Concat()
	y = AB
End Sub

' C++ TO VB CONVERTER NOTE: The following #define macro was replaced in-line:
' ORIGINAL LINE: #define STRINGIZE(s) #s
#Const STRINGIZE = True
Private Sub Stringize()
	y = ""test""
End Sub

' C++ TO VB CONVERTER NOTE: The following #define macro was replaced in-line:
' ORIGINAL LINE: #define CHARIZE(a) #@a
#Const CHARIZE = True
Private Sub Charize()
	x = ""c""c
End Sub

' C++ TO VB CONVERTER NOTE: The following #define macro was replaced in-line:
' ORIGINAL LINE: #define VARIADIC(a, ...) SomeFunction(a, __VA_ARGS__)
#Const VARIADIC = True
Private Sub Variadic()
	SomeFunction(x, y, z)
End Sub

' C++ TO VB CONVERTER NOTE: The following #define macro was replaced in-line:
' ORIGINAL LINE: #define FOO AAA
#Const FOO = True

#If FOO Then
	' ...
#ElseIf FOOBAR Then
	' ...
#ElseIf Not FOO Then
	' ...
#End If

' don't need parentheses for the 'defined' arg:
#If FOOBAR Then
	' ...
#ElseIf Not FOOBAR Then
	' ...
#End If

#Const FOO = Nothing

#If Not FOO Then
	' ...
#End If

' testing specific values of the replacement-style defines:
#If FOO = AAA Then
	' ...
#ElseIf FOO = BBB Then
	' ...
#End If

Friend Module DefineConstants
	Public Const TEST_STRING As String = ""abc""
	Public Const FOO As Integer = 5
	Public Const PI As Double = 3.14159
End Module";
		}

		private static string ArraysSource()
		{
			return @"class Arrays
{
	int x1[2];
	int x2[2][3];

	void LocalArrays(int p1[], int p2[2], int p3[][2], int p4[2][3])
	{
		char c1[] = {'s', 'a', 'm', 'p', 'l', 'e', '\0'};
		char c2[7] = {'s', 'a', 'm', 'p', 'l', 'e', '\0'};
		char c3[] = ""sample string"";
		char c4[14] = ""sample string"";
		char *c5 = ""sample string"";

		int x1[3];
		int y1[3] = {1,2,3};
		int z1[] = {1,2};

		int w1[2][3];
		int w2[2][3] = {{1,2,3}, {4,5,6}};
		int w3[][3] = {{1,2,3}, {4,5,6}};
	}
};";
		}

		private static string ArraysTarget()
		{
			return @"Public Class Arrays
	Private x1(1) As Integer
	Private x2()() As Integer = {
		New Integer(2){},
		New Integer(2){}
	}

	Private Sub LocalArrays(ByVal p1() As Integer, ByVal p2() As Integer, ByVal p3()() As Integer, ByVal p4()() As Integer)
		Const c1 As String = ""sample""
		Const c2 As String = ""sample""
		Const c3 As String = ""sample string""
		Const c4 As String = ""sample string""
		Dim c5 As String = ""sample string""

		Dim x1(2) As Integer
		Dim y1() As Integer = {1, 2, 3}
		Dim z1() As Integer = {1, 2}

		Dim w1()() As Integer = {
			New Integer(2){},
			New Integer(2){}
		}
		Dim w2()() As Integer = {
			New Integer() {1, 2, 3},
			New Integer() {4, 5, 6}
		}
		Dim w3()() As Integer = {
			New Integer() {1, 2, 3},
			New Integer() {4, 5, 6}
		}
	End Sub
End Class";
		}

		private static string InheritanceSource()
		{
			return @"class DerivedClass : public BaseClass
{
public:
	virtual void MethodOverrideOne() override
	{
	}
	virtual void MethodOverrideTwo() final override
	{
	}
};";
		}

		private static string InheritanceTarget()
		{
			return @"Public Class DerivedClass
	Inherits BaseClass

	Public Overrides Sub MethodOverrideOne()
	End Sub
	Public Overrides NotOverridable Sub MethodOverrideTwo()
	End Sub
End Class";
		}

		private static string CollectionsSource()
		{
			return @"#include <string>
#include <unordered_map>
#include <vector>

class CollectionsDemo
{
private:
	void VectorsAndMaps()
	{
		std::vector<int> myList = std::vector<int>();
		myList.push_back(1);
		int i = 1;
		myList[0] = i;
		i = myList[0];

		std::unordered_map<std::wstring, int> myDictionary = std::unordered_map<std::wstring, int>();
		std::wstring s = L""test"";
		myDictionary.insert(std::make_pair(s, 1));
		myDictionary[s] = 2;
		int j = myDictionary[s];
		j = myDictionary.size();
		bool b = myDictionary.empty();
		myDictionary.erase(s);
	}

	void VectorAndMapInitialization()
	{
		std::vector<int> v1 = { 1, 2, 3 };
		vector<int> v2 = {}; // no elements

		std::unordered_map<string, string> map1 = { {""Key1"", ""Value1""}, {""Key2"", ""Value2""} };
		unordered_map<string, string> map2 = {}; // no elements
	}
};";
		}

		private static string CollectionsTarget()
		{
			return @"Imports System.Collections.Generic

Public Class CollectionsDemo
	Private Sub VectorsAndMaps()
		Dim myList As New List(Of Integer)()
		myList.Add(1)
		Dim i As Integer = 1
		myList(0) = i
		i = myList(0)

		Dim myDictionary As New Dictionary(Of String, Integer)()
		Dim s As String = ""test""
		myDictionary.Add(s, 1)
		myDictionary(s) = 2
		Dim j As Integer = myDictionary(s)
		j = myDictionary.Count
		Dim b As Boolean = myDictionary.Count = 0
		myDictionary.Remove(s)
	End Sub

	Private Sub VectorAndMapInitialization()
		Dim v1 As New List(Of Integer)() From { 1, 2, 3 }
		Dim v2 As New List(Of Integer)() ' no elements

		Dim map1 As New Dictionary(Of String, String)() From {
			{""Key1"", ""Value1""},
			{""Key2"", ""Value2""}
		}
		Dim map2 As New Dictionary(Of String, String)() ' no elements
	End Sub
End Class";
		}

		private static string DefaultParameterValuesSource()
		{
			return @"class Sample
{
public:
	Sample(int i = 0)
	{
	}

	void Method1(int i = 0)
	{
	}

	void Method2(int i = 0, int j = 1)
	{
	}

	void Method3(int i, int j = 1, int k = 2)
	{
	}
};";
		}

		private static string DefaultParameterValuesTarget()
		{
			return @"Public Class Sample
	Public Sub New(Optional ByVal i As Integer = 0)
	End Sub

	Public Sub Method1(Optional ByVal i As Integer = 0)
	End Sub

	Public Sub Method2(Optional ByVal i As Integer = 0, Optional ByVal j As Integer = 1)
	End Sub

	Public Sub Method3(ByVal i As Integer, Optional ByVal j As Integer = 1, Optional ByVal k As Integer = 2)
	End Sub
End Class";
		}

		private static string ConstructorsAndDestructorsSource()
		{
			return @"class ClassOne
{
public:
	ClassOne()
	{
	}
	~ClassOne()
	{
	}
};
class ClassTwo
{
public:
	ClassTwo();
	~ClassTwo();
};

ClassTwo::ClassTwo()
{
}
ClassTwo::~ClassTwo()
{
}

// member initialization syntax:
class MemberInit
{
	int m_val1;
	int m_val2;
	Foo m_obj1;
	Foo *m_pointer;
	const int _constant;

	MemberInit(int value1) : m_val1(value1), m_val2(2)
	{
	}

	MemberInit() : m_obj1(1,2), m_val1(1), m_val2(2)
	{
	}

	MemberInit() : m_pointer(NULL), _constant( 1 )
	{
	}
};

// calling constructors
class ExternalFoo
{
	class InternalFoo
	{
		int m_value;
	public:
		InternalFoo(int x): m_value(x)
		{
		}
	};
	void CallInternalFoo()
	{
		// short version:
		InternalFoo y(1);
		// long version:
		InternalFoo z = InternalFoo(1);

		// multiple variables declared, some using constructor, some not:
		InternalFoo u(1), v, w(2), x = f(g);
	}
};";
		}

		private static string ConstructorsAndDestructorsTarget()
		{
			return @"Public Class ClassOne
	Implements System.IDisposable

	Public Sub New()
	End Sub
	Public Sub Dispose() Implements IDisposable.Dispose
	End Sub
End Class
Public Class ClassTwo
	Implements System.IDisposable

	Public Sub New()
	End Sub

	Public Sub Dispose() Implements IDisposable.Dispose
	End Sub
End Class

' member initialization syntax:
Public Class MemberInit
	Private m_val1 As Integer
	Private m_val2 As Integer
	Private m_obj1 As New Foo()
	Private m_pointer As Foo
	Private ReadOnly _constant As Integer

	Private Sub New(ByVal value1 As Integer)
		Me.m_val1 = value1
		Me.m_val2 = 2
	End Sub

	Private Sub New()
		Me.m_obj1 = New Foo(1,2)
		Me.m_val1 = 1
		Me.m_val2 = 2
	End Sub

	Private Sub New()
		Me.m_pointer = Nothing
		Me._constant = 1
	End Sub
End Class

' calling constructors
Public Class ExternalFoo
	Private Class InternalFoo
		Private m_value As Integer
		Public Sub New(ByVal x As Integer)
			Me.m_value = x
		End Sub
	End Class
	Private Sub CallInternalFoo()
		' short version:
		Dim y As New InternalFoo(1)
		' long version:
		Dim z As New InternalFoo(1)

		' multiple variables declared, some using constructor, some not:
		Dim u As New InternalFoo(1)
		Dim v As New InternalFoo()
		Dim w As New InternalFoo(2)
		Dim x As InternalFoo = f(g)
	End Sub
End Class";
		}

		private static string TypeDefSource()
		{
			return @"typedef unsigned long int ULONG;
class TypeDef
{
	ULONG thisfield;
	void Method(ULONG thisparam)
	{
		ULONG thislocal;
	}
};

// typedef used in a redundant manner:
typedef struct SomeStruct
{
	int a;
	int b;
};
typedef enum SomeEnum:int
{
	a, b, c
};";
		}

		private static string TypeDefTarget()
		{
			return @"Public Class TypeDef
	Private thisfield As UInteger
	Private Sub Method(ByVal thisparam As UInteger)
		Dim thislocal As UInteger
	End Sub
End Class

' typedef used in a redundant manner:
Public Class SomeStruct
	Public a As Integer
	Public b As Integer
End Class
Public Enum SomeEnum As Integer
	a
	b
	c
End Enum";
		}

		private static string OperatorOverloadingSource()
		{
			return @"class OpSample
{
public:
	// operator declarations:
	OpSample operator+(OpSample other_instance);
	OpSample operator-(OpSample other_instance);
	OpSample operator*(OpSample other_instance);
	OpSample operator/(OpSample other_instance);
	bool operator ==(OpSample other_instance);
	OpSample operator %(OpSample other_instance);
	OpSample operator ^(OpSample other_instance);
	bool operator &(OpSample other_instance);
	bool operator |(OpSample other_instance);
	OpSample operator <<(OpSample other_instance);
	OpSample operator >>(OpSample other_instance);
	bool operator >(OpSample other_instance);
	bool operator <(OpSample other_instance);
	bool operator !=(OpSample other_instance);
	bool operator >=(OpSample other_instance);
	bool operator <=(OpSample other_instance);
	OpSample operator ~();
	bool operator !();
	double operator()(int a);
	OpSample operator->();
	OpSample operator*();
	OpSample operator ++();
	OpSample operator --();
	OpSample operator,(OpSample other_instance);
	void *operator new(size_t size);
	void operator delete(void *p);
	OpSample operator +=(OpSample other_instance);
	OpSample operator -=(OpSample other_instance);
	OpSample operator *=(OpSample other_instance);
	OpSample operator /=(OpSample other_instance);
	bool operator &&(OpSample other_instance);
	bool operator ||(OpSample other_instance);
	OpSample operator ^=(OpSample other_instance);
	OpSample operator %=(OpSample other_instance);
	OpSample operator &=(OpSample other_instance);
	OpSample operator |=(OpSample other_instance);

	// the copy assignment operator is a special case:
	OpSample operator =(OpSample other_instance);
};

// operator implementations:
OpSample OpSample::operator+(OpSample other){}
OpSample OpSample::operator-(OpSample other){}
OpSample OpSample::operator*(OpSample other){}
OpSample OpSample::operator/(OpSample other){}
bool OpSample::operator ==(OpSample other){}
OpSample OpSample::operator %(OpSample other){}
OpSample OpSample::operator ^(OpSample other){}
bool OpSample::operator &(OpSample other){}
bool OpSample::operator |(OpSample other){}
OpSample OpSample::operator <<(OpSample other){}
OpSample OpSample::operator >>(OpSample other){}
bool OpSample::operator >(OpSample other){}
bool OpSample::operator <(OpSample other){}
bool OpSample::operator !=(OpSample other){}
bool OpSample::operator >=(OpSample other){}
bool OpSample::operator <=(OpSample other){}
OpSample OpSample::operator ~(){}
bool OpSample::operator !(){}
OpSample OpSample::operator->(){}
OpSample OpSample::operator*(){}
OpSample OpSample::operator ++(){}
OpSample OpSample::operator --(){}
OpSample OpSample::operator,(OpSample other){}
double OpSample::operator()(int a){}
void *OpSample::operator new(size_t size){}
void OpSample::operator delete(void *p){}
OpSample OpSample::operator +=(OpSample other){}
OpSample OpSample::operator -=(OpSample other){}
OpSample OpSample::operator *=(OpSample other){}
OpSample OpSample::operator /=(OpSample other){}
bool OpSample::operator &&(OpSample other){}
bool OpSample::operator ||(OpSample other){}
OpSample OpSample::operator ^=(OpSample other){}
OpSample OpSample::operator %=(OpSample other){}
OpSample OpSample::operator &=(OpSample other){}
OpSample OpSample::operator |=(OpSample other){}
OpSample OpSample::operator =(OpSample other){}";
		}

		private static string OperatorOverloadingTarget()
		{
			return @"Public Class OpSample
	' operator declarations:

	' operator implementations:
	Public Shared Operator +(ByVal ImpliedObject As OpSample, ByVal other As OpSample) As OpSample
	End Operator

	Public Shared Operator -(ByVal ImpliedObject As OpSample, ByVal other As OpSample) As OpSample
	End Operator

	Public Shared Operator *(ByVal ImpliedObject As OpSample, ByVal other As OpSample) As OpSample
	End Operator

	Public Shared Operator /(ByVal ImpliedObject As OpSample, ByVal other As OpSample) As OpSample
	End Operator

	Public Shared Operator =(ByVal ImpliedObject As OpSample, ByVal other As OpSample) As Boolean
	End Operator

	Public Shared Operator Mod (ByVal ImpliedObject As OpSample, ByVal other As OpSample) As OpSample
	End Operator

	Public Shared Operator Xor (ByVal ImpliedObject As OpSample, ByVal other As OpSample) As OpSample
	End Operator

	Public Shared Operator And (ByVal ImpliedObject As OpSample, ByVal other As OpSample) As Boolean
	End Operator

	Public Shared Operator Or (ByVal ImpliedObject As OpSample, ByVal other As OpSample) As Boolean
	End Operator

	Public Shared Operator <<(ByVal ImpliedObject As OpSample, ByVal other As OpSample) As OpSample
	End Operator

	Public Shared Operator >>(ByVal ImpliedObject As OpSample, ByVal other As OpSample) As OpSample
	End Operator

	Public Shared Operator >(ByVal ImpliedObject As OpSample, ByVal other As OpSample) As Boolean
	End Operator

	Public Shared Operator <(ByVal ImpliedObject As OpSample, ByVal other As OpSample) As Boolean
	End Operator

	Public Shared Operator <>(ByVal ImpliedObject As OpSample, ByVal other As OpSample) As Boolean
	End Operator

	Public Shared Operator >=(ByVal ImpliedObject As OpSample, ByVal other As OpSample) As Boolean
	End Operator

	Public Shared Operator <=(ByVal ImpliedObject As OpSample, ByVal other As OpSample) As Boolean
	End Operator

	Public Shared Operator Not(ByVal ImpliedObject As OpSample) As OpSample
	End Operator

	Public Shared Operator Not(ByVal ImpliedObject As OpSample) As Boolean
	End Operator

	Public functorMethod(ByVal a As Integer) As Double
	End Operator

	Public Function Dereference() As OpSample
	End Function

	Public Function Indirection() As OpSample
	End Function

' C++ TO VB CONVERTER TASK: The ++ operator cannot be overloaded in VB:
	Public Shared Operator ++() As OpSample
	End Operator

' C++ TO VB CONVERTER TASK: The -- operator cannot be overloaded in VB:
	Public Shared Operator --() As OpSample
	End Operator

' C++ TO VB CONVERTER TASK: The , operator cannot be overloaded in VB:
	Public Shared Operator ,(ByVal other As OpSample) As OpSample
	End Operator

' C++ TO VB CONVERTER TASK: The New operator cannot be overloaded in VB:
	Public Shared Operator New(ByVal size As UInteger) As Object
	End Operator

' C++ TO VB CONVERTER TASK: The delete operator cannot be overloaded in VB:
	Public Shared Sub Operator delete(ByVal p As Object)
	End Operator

' C++ TO VB CONVERTER TASK: The += operator cannot be overloaded in VB:
	Public Shared Operator +=(ByVal other As OpSample) As OpSample
	End Operator

' C++ TO VB CONVERTER TASK: The -= operator cannot be overloaded in VB:
	Public Shared Operator -=(ByVal other As OpSample) As OpSample
	End Operator

' C++ TO VB CONVERTER TASK: The *= operator cannot be overloaded in VB:
	Public Shared Operator *=(ByVal other As OpSample) As OpSample
	End Operator

' C++ TO VB CONVERTER TASK: The /= operator cannot be overloaded in VB:
	Public Shared Operator /=(ByVal other As OpSample) As OpSample
	End Operator

' C++ TO VB CONVERTER TASK: The && operator cannot be overloaded in VB:
	Public Shared Operator AndAlso (ByVal other As OpSample) As Boolean
	End Operator

' C++ TO VB CONVERTER TASK: The || operator cannot be overloaded in VB:
	Public Shared Operator OrElse (ByVal other As OpSample) As Boolean
	End Operator

' C++ TO VB CONVERTER TASK: The ^= operator cannot be overloaded in VB:
	Public Shared Operator ^=(ByVal other As OpSample) As OpSample
	End Operator

' C++ TO VB CONVERTER TASK: The %= operator cannot be overloaded in VB:
	Public Shared Operator Mod =(ByVal other As OpSample) As OpSample
	End Operator

' C++ TO VB CONVERTER TASK: The &= operator cannot be overloaded in VB:
	Public Shared Operator &=(ByVal other As OpSample) As OpSample
	End Operator

' C++ TO VB CONVERTER TASK: The |= operator cannot be overloaded in VB:
	Public Shared Operator |=(ByVal other As OpSample) As OpSample
	End Operator

	' the copy assignment operator is a special case:
' C++ TO VB CONVERTER NOTE: This 'CopyFrom' method was converted from the original copy assignment operator:
' ORIGINAL LINE: OpSample operator =(OpSample other)
	Public Function CopyFrom(ByVal other As OpSample) As OpSample
	End Function
End Class";
		}

		private static string DeclspecPropertiesSource()
		{
			return @"class X
{
public:
   int __declspec(property(get=get_Size, put=set_Size)) Size;

   int get_Size()
   {
      return size_;
   }
   void set_Size(int size)
   {
      size_ = size;
   }

private:
   int size_;
};

struct S {
   int i;
   void putprop(int j) { 
      i = j;
   }
   int getprop() {
      return i;
   }

   __declspec(property(get = getprop, put = putprop)) int the_prop;
};";
		}

		private static string DeclspecPropertiesTarget()
		{
			return @"Public Class X

   Public Property Size() As Integer
	   Get
		  Return size_
	   End Get
	   Set(ByVal value As Integer)
		  size_ = value
	   End Set
   End Property

   Private size_ As Integer
End Class

Public Class S
   Public i As Integer
   Public Property the_prop() As Integer
	   Set(ByVal value As Integer)
		  i = value
	   End Set
	   Get
		  Return i
	   End Get
   End Property

End Class";
		}

		private static string IndexersSource()
		{
			return @"class indexers
{
public:
	// default indexer via operator overload:
	int z[10];
	int operator[](int i)
	{
		return z[i];
	}

	// writable indexer:
	int &operator[](int i)
	{
		return z[i];
	}

	// default indexer via operator overload with separate declaration and implementation:
	int operator[](int i);
};

int indexers::operator[](int i)
{
	return z[i];
}";
		}

		private static string IndexersTarget()
		{
			return @"Public Class indexers
	' default indexer via operator overload:
	Public z(9) As Integer
	Default Public ReadOnly Property Item(ByVal i As Integer) As Integer
		Get
			Return z(i)
		End Get
	End Property

	' writable indexer:
	Default Public Property Item(ByVal i As Integer) As Integer
		Get
			Return z(i)
		End Get
		Set
			z(i) = Value
		End Set
	End Property

	' default indexer via operator overload with separate declaration and implementation:
	Default Public ReadOnly Property Item(ByVal i As Integer) As Integer
		Get
			Return z(i)
		End Get
	End Property
End Class";
		}

		private static string WhileLoopsSource()
		{
			return @"while (x < y)
{
	// ...
	break;
}

do
{
	// ...
	continue;
	// ...
} while (x < y);";
		}

		private static string WhileLoopsTarget()
		{
			return @"Do While x < y
	' ...
	Exit Do
Loop

Do
	' ...
	Continue Do
	' ...
Loop While x < y";
		}

		private static string ForLoopsSource()
		{
			return @"void ForLoops()
{
	for (Foo f : FooList)
	{
		code;
	}

	for (int j = 1; j < 9; j ++)
	{
		code;
	}

	for (int j=9; j>0; j-=2)
		code;

	// complex formats - these will convert to VB 'Do While' loops:
	for (int j = 9, k = 1; j == k + 1 || j != k; j--, k++)
	{
		code;
	}

	for (i = 9, j = 1; i > 0 && j < 9; i--, j++)
	{
		code;
	}
}";
		}

		private static string ForLoopsTarget()
		{
			return @"Private Sub ForLoops()
	For Each f As Foo In FooList
		code
	Next f

	For j As Integer = 1 To 8
		code
	Next j

	For j As Integer = 9 To 1 Step -2
		code
	Next j

	' complex formats - these will convert to VB 'Do While' loops:
	Dim j As Integer = 9
	Dim k As Integer = 1
	Do While j = k + 1 OrElse j <> k
		code
		j -= 1
		k += 1
	Loop

	i = 9
	j = 1
	Do While i > 0 AndAlso j < 9
		code
		i -= 1
		j += 1
	Loop
End Sub";
		}
	}
}
