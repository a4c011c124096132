/*
 * Tests how C++ statements become VB statements: loops, switch, operators, the conditional
 * operator, literals, casts, object creation, container members, lambdas, variable arguments, and
 * the final pass's clean-up. Most tests run already-normalized lines through Convert, which runs
 * the main pass and then the final pass as a snippet and keeps only the trimmed code lines. Two
 * tests run the full converter on a complete program, because whether a name is a class of the
 * code changes the output. Outputs are compared as \n-joined lines, so indentation and comments do
 * not matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CPlusPlusToVBConverter.NET;
using Xunit;

public class StatementTests
{
	public StatementTests()
	{
		TestEnvironment.Use();
	}

	/// <summary>
	/// Statements (already normalized: braces on their own lines) through the main and the final pass.
	/// </summary>
	private static string Convert(string statements)
	{
		// The returned locals are discarded. Only the call's effect on SnippetTracker before the
		// new conversion is wanted.
		SnippetTracker.TakeInferredLocals();
		App.IsSnippet = true;
		// CRLF is reduced to \n, so verbatim test strings give the same input whatever line breaks
		// the file was saved with.
		string main = Converter.MainPass(statements.Replace("\r\n", "\n"), false, false, true, false, "", null, null, null);
		return Lines(Converter.FinalPass(main, null, "", true));
	}

	/// <summary>
	/// The code lines of the VB text, trimmed (comment lines and blank lines left out).
	/// </summary>
	private static string Lines(string vb)
	{
		// Lines starting with an apostrophe are VB comments and are left out, along with blank
		// lines.
		return string.Join("\n", TextHelper.SplitLines(vb).Select(line => line.Trim()).Where(line => line.Length > 0 && !line.StartsWith("'")));
	}

	[Fact]
	public void ForLoopsBecomeForNextOrWhileLoops()
	{
		string vb = Convert(@"for (i = 1; i < 9; i ++)
{
	code;
}
for (int j=9; j>0; j-=2)
	code;
for (k = n; k >= 0; --k)
	code;
for (i = 9, j = 1; i > 0 && j < 9; i--, j++)
{
	if (x)
		continue;
	code;
}
for (;;)
{
	if (done)
		break;
}
for (i = 0; i < 10; i++)
{
	i += 2;
}
for (Foo f : FooList)
{
}");
		// VB's To bound is inclusive, so i < 9 gives To 8. j -= 2 with j > 0 gives To 1 Step -2,
		// and --k with k >= 0 gives To 0 Step -1.
		Assert.Contains("For i = 1 To 8\ncode\nNext i", vb);
		Assert.Matches(@"For j As \w+ = 9 To 1 Step -2\ncode\nNext j", vb);
		Assert.Contains("For k = n To 0 Step -1\ncode\nNext k", vb);
		// Two counters cannot form a For...Next, so the loop becomes a While with the
		// initializations before it. Both increments are repeated before Continue While and at the
		// end of the body.
		Assert.Contains("i = 9\nj = 1\nWhile i > 0 AndAlso j < 9\nIf x Then\ni -= 1\nj += 1\nContinue While\nEnd If\ncode\ni -= 1\nj += 1\nEnd While", vb);
		Assert.Contains("While True\nIf done Then\nExit While\nEnd If\nEnd While", vb);
		// The body changes the counter with i += 2, so this loop stays a While instead of a For.
		Assert.Contains("i = 0\nWhile i < 10\ni += 2\ni += 1\nEnd While", vb);
		Assert.Contains("For Each f As Foo In FooList\nNext f", vb);
	}

	[Fact]
	public void WhileAndDoWhileLoopsEndWithTheirOwnStatements()
	{
		string vb = Convert(@"while (x < y)
{
	break;
}
do
{
	continue;
} while (x < y);
do
	x++;
while (x < 10);
do
{
	c = get();
} while ((c = next()) != EOF && n++ < 10);");
		Assert.Contains("While x < y\nExit While\nEnd While", vb);
		Assert.Contains("Do\nContinue Do\nLoop While x < y", vb);
		Assert.Contains("Do\nx += 1\nLoop While x < 10", vb);
		// The assignment inside the condition runs as its own statement. The condition is stored
		// in a temporary flag before n is incremented, which keeps C++'s post-increment order. EOF
		// becomes -1, and get and next are bracketed because they are VB keywords.
		Assert.Contains("Dim ConverterTempFlag1 As Boolean\nDo\nc = [get]()\nc = [next]()\nConverterTempFlag1 = (c) <> -1 AndAlso n < 10\nn += 1\nLoop While ConverterTempFlag1", vb);
	}

	[Fact]
	public void SwitchBecomesSelectCase()
	{
		string vb = Convert(@"switch(SomeSwitch)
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
  z();
  switch (SomeOtherSwitch)
  {
  case 11:
    u();
    break;
  }
  break;
}
switch (n)
{
default:
	d();
	break;
case 1:
	if (a)
		break;
	a();
	break;
}
switch (m)
{
case 1:
	x();
	break;
default:
	break;
}");
		// Fall-through labels merge into Case 2, 3, 4, the break statements disappear, and the
		// nested switch becomes a nested Select Case.
		Assert.Contains("Select Case SomeSwitch\nCase 1\nx()\nCase 2, 3, 4\ny()\nCase Else\nz()\nSelect Case SomeOtherSwitch\nCase 11\nu()\nEnd Select\nEnd Select", vb);
		// A default written first moves to Case Else at the end, and a break inside an if becomes
		// Exit Select.
		Assert.Contains("Select Case n\nCase 1\nIf a Then\nExit Select\nEnd If\na()\nCase Else\nd()\nEnd Select", vb);
		// A default that holds only a break produces no Case Else.
		Assert.Contains("Select Case m\nCase 1\nx()\nEnd Select", vb);

		List<string> lines = new List<string> { "\tdone:" };
		string label = lines[0];
		Statements.ConvertLabel(ref label, lines, 0);
		string inserted = lines[1];
		// After the call, the line ConvertLabel added after the label must be classed as a brace
		// line and come back from ClassifyBraceLine as the label text "\tdone:".
		StatementConverter.ClassifyBraceLine(ref inserted, false, new Stack<Block>(), out bool isBraceLine, out _, out _, out _, out _, out _, out _, out _, out _, out _);
		Assert.True(isBraceLine);
		Assert.Equal("\tdone:", inserted);
	}

	[Fact]
	public void OperatorsAndComparisonsBecomeVbOperators()
	{
		string vb = Convert(@"if (a && !b || c != NULL)
{
	x = a % b;
	y = (flags & MASK) | 0x1F ^ ~z;
	p->next->value = this->count;
	s = ""n = "" + n + 1;
	t = a + b + ""x"";
	v[i][j] = w;
	i++;
	--j;
	k = j++ + 2;
	flags |= 4;
	a = b = c;
	a = 1, b = 2;
	if (ptr == nullptr)
		return;
}
else if (x == y)
	y = 1;
else
	y = 2;");
		// NULL compared with != becomes IsNot Nothing. &, | and ^ become And, Or and Xor, ~
		// becomes Not, and 0x1F becomes &H1F. -> and this-> become a dot and Me.
		Assert.Contains("If a AndAlso Not b OrElse c IsNot Nothing Then\nx = a Mod b\ny = (flags And MASK) Or &H1F Xor Not z\np.next.value = Me.count", vb);
		// Once a string literal starts the chain, every + becomes &, but a + b + "x" keeps a + b.
		// k = j++ + 2 splits into k = j + 2 and then j += 1. a = b = c becomes b = c then a = b,
		// and the comma expression becomes two statements.
		Assert.Contains("s = \"n = \" & n & 1\nt = a + b & \"x\"\nv(i)(j) = w\ni += 1\nj -= 1\nk = j + 2\nj += 1\nflags = flags Or 4\nb = c\na = b\na = 1\nb = 2", vb);
		Assert.Contains("If ptr Is Nothing Then\nReturn\nEnd If\nElseIf x = y Then\ny = 1\nElse\ny = 2\nEnd If", vb);
	}

	[Fact]
	public void ConditionalOperatorBecomesIfFunction()
	{
		string vb = Convert(@"s1 = b1 ? s2 : s3;
s1 = b1 ? (b2 ? s2 : s3) : s4;
s1 = b1 ? b2 ? s2 : s3 : s4;
return a > b ? a : c ? d : e;");
		// Nested conditional operators become nested If calls, and a parenthesized nested one
		// keeps its parentheses.
		Assert.Equal("s1 = If(b1, s2, s3)\ns1 = If(b1, (If(b2, s2, s3)), s4)\ns1 = If(b1, If(b2, s2, s3), s4)\nReturn If(a > b, a, If(c, d, e))", vb);
	}

	[Fact]
	public void LiteralsCastsAndObjectsTakeVbForms()
	{
		string vb = Convert(@"c = 'a' + '\n' + '\\' + '""';
s = L""He said \""hi\""\t\\"" ""more"";
e = 0x7FFFFFFF + 017 + 10UL + 2.f + 1e-5;
y = (unsigned char)c + (Foo*)ptr + static_cast<double>(i);
z = dynamic_cast<Derived*>(base);
v = *(arr + 3) + (*p).x;
f(*p);
n = sizeof(arr) / sizeof(arr[0]) + sizeof(short);
q = new Foo(1, 2);
a = new Foo[n];
delete q;
obj.~Foo();
m = std::min(a, b) + sqrt(INT_MAX) + round(x);
r = (*this)[3];
(void)unused;
throw;
throw std::runtime_error(""bad"");");
		// Char literals take the c suffix, and \n becomes ControlChars.Lf, which brings in Imports
		// Microsoft.VisualBasic. The L prefix is dropped and adjacent literals are joined. 017
		// becomes octal &O17 and 2.f becomes 2.0F. sizeof(arr) / sizeof(arr[0]) becomes
		// arr.Length, and sizeof(short) becomes 2. new Foo[n] becomes New Foo(n - 1){} because a
		// VB array is declared by its upper bound. delete sets the variable to Nothing and the
		// destructor call becomes Dispose. round gets AwayFromZero, matching C++ rounding of
		// halves, where Math.Round would otherwise round to even. The (void)unused line yields
		// nothing.
		Assert.Equal(string.Join("\n",
			"Imports Microsoft.VisualBasic",
			"c = \"a\"c & ControlChars.Lf & \"\\\"c & \"\"\"\"c",
			"s = \"He said \"\"hi\"\"\" & ControlChars.Tab & \"\\more\"",
			"e = &H7FFFFFFF + &O17 + 10UL + 2.0F + 1E-5",
			"y = CByte(c) + CType(ptr, Foo) + CDbl(i)",
			"z = TryCast(base, Derived)",
			"v = arr(3) + p.x",
			"f(p)",
			"n = arr.Length + 2",
			"q = New Foo(1, 2)",
			"a = New Foo(n - 1){}",
			"q = Nothing",
			"obj.Dispose()",
			"m = Math.Min(a, b) + Math.Sqrt(Integer.MaxValue) + Math.Round(x, MidpointRounding.AwayFromZero)",
			"r = Me.Item(3)",
			"Throw",
			"Throw New Exception(\"bad\")"), vb);
	}

	[Fact]
	public void ATemporaryObjectOfAClassOfTheCodeIsCreatedWithNew()
	{
		// Vec2 is a class of this code, so its temporaries get New. &q passed to a Vec2* parameter
		// becomes plain q, and int(q.x) becomes CInt.
		string cpp = "#include <vector>\nclass Vec2\n{\npublic:\n\tdouble x, y;\n\tVec2(double x, double y) : x(x), y(y) {}\n\tVec2 scaled(double k) const { return Vec2(x * k, y * k); }\n};\ndouble norm(Vec2* v) { return v->x; }\ndouble first(Vec2 v[]) { return v[0].x; }\ndouble twice(Vec2 w[]) { return first(w); }\nint main()\n{\n\tstd::vector<Vec2> list;\n\tlist.push_back(Vec2(1, 2));\n\tVec2 q(0, 0);\n\tdouble n = norm(&q);\n\treturn int(q.x);\n}\n";
		string vb = "";
		// Runs the complete conversion on the UI thread, as a snippet with empty file name and
		// folder.
		TestEnvironment.OnUiThread(() => vb = CPlusToVBConverter.LanguageConverterAsync.Convert(cpp, true, "", ""));

		Assert.Contains("Return New Vec2(x * k, y * k)", vb);
		Assert.Contains("list.Add(New Vec2(1, 2))", vb);
		Assert.Contains("Dim q As New Vec2(0, 0)", vb);
		Assert.Contains("Dim n As Double = norm(q)", vb);
		Assert.Contains("Return first(w)", vb);
		Assert.Contains("Return CInt(q.x)", vb);
	}

	[Fact]
	public void ContainerMembersLambdasAndVariableArgumentsTakeVbForms()
	{
		string vb = Convert(@"std::vector<int> v;
std::map<std::string, int> m;
v.push_back(1);
n = v.size();
has = m.count(""a"");
m.insert(std::make_pair(""a"", 1));
std::out_of_range err(""x"");
w = err.what();
e = m.empty();
auto twice = [](int x) { return x * 2; };
auto same = [](const auto& s) { return s; };
auto log = [&](int k) { total += k; count++; };
va_start(x);
y = va_arg(x, int);");
		// Option Infer On appears because lambdas are declared without a type. A lambda with two
		// statements becomes a multi-line Sub. m.empty() becomes m.Count = 0. va_start sets x to
		// 0, and each va_arg reads args(x) and then increments x.
		Assert.Equal(string.Join("\n",
			"Option Infer On",
			"Imports System.Collections.Generic",
			"Dim v As New List(Of Integer)()",
			"Dim m As New Dictionary(Of String, Integer)()",
			"v.Add(1)",
			"n = v.Count",
			"has = m.ContainsKey(\"a\")",
			"m.Add(\"a\", 1)",
			"Dim err As New ArgumentOutOfRangeException(\"x\")",
			"w = err.Message",
			"e = m.Count = 0",
			"Dim twice = Function(x As Integer) x * 2",
			"Dim same = Function(s) s",
			"Dim log = Sub(k As Integer)",
			"total += k",
			"count += 1",
			"End Sub",
			"x = 0",
			"y = CInt(args(x))",
			"x += 1"), vb);
	}

	[Fact]
	public void FinalPassCleansUpTheVbLines()
	{
		// Both options are static, so their values are saved here and restored in finally for the
		// other tests.
		bool singleLineIf = Options.VBOptions.SingleLineIfStatements;
		bool shortCircuit = Options.VBOptions.ConvertToShortCircuit;
		Options.VBOptions.SingleLineIfStatements = true;
		Options.VBOptions.ConvertToShortCircuit = true;
		try
		{
			// The recorded line is a Dim without an As type, and the assertion below expects
			// Option Infer On at the top of the output.
			SnippetTracker.Record("Dim f = Foo()");
			string vb = Converter.FinalPass(@"Sub F()
	If (p = Nothing) Then
		p = Nothing ' reset
	End If
	If a And b Then
		i++
		flags |= 3
	End If
	If (flags And MASK) <> 0 Or z Then
		x = CType(CInt(y), Integer)
		s = CStr(""abc"")
	End If
	If Not q Is Nothing Then
		x = a
			+ b
	End If
	If ++i > 5 Then
		c = [get](v[2])
	End If


	While ((a))
		Return (x)
	End While
End Sub
Shared Operator &(ByVal a As T, ByVal b As T) As T
	Return a | b % c
End Operator", null, "", true);
			Assert.StartsWith("Option Infer On", vb);
			// A one-statement If becomes a single-line If, and And and Or become AndAlso and
			// OrElse, as both options are on. CType(CInt(y), Integer) collapses to CInt(y), and
			// CStr around a literal goes. Not q Is Nothing becomes q IsNot Nothing, and the
			// continued "+ b" joins its line. ++i in a condition is hoisted before the If.
			// Brackets become parentheses and redundant parentheses go. In the operator, &, | and
			// % become And, Or and Mod.
			Assert.Equal(string.Join("\n",
				"Option Infer On",
				"Sub F()",
				"If p Is Nothing Then p = Nothing ' reset",
				"If a AndAlso b Then",
				"i += 1",
				"flags = flags Or 3",
				"End If",
				"If (flags And MASK) <> 0 OrElse z Then",
				"x = CInt(y)",
				"s = \"abc\"",
				"End If",
				"If q IsNot Nothing Then",
				"x = a + b",
				"End If",
				"i += 1",
				"If i > 5 Then",
				"c = [get](v(2))",
				"End If",
				"While a",
				"Return x",
				"End While",
				"End Sub",
				"Shared Operator And(ByVal a As T, ByVal b As T) As T",
				"Return a Or b Mod c",
				"End Operator"), string.Join("\n", TextHelper.SplitLines(vb).Select(line => line.Trim()).Where(line => line.Length > 0)));
			// The two blank lines in a row must not survive as a run of empty lines.
			Assert.DoesNotContain("\r\n\r\n\r\n", vb);
		}
		finally
		{
			Options.VBOptions.SingleLineIfStatements = singleLineIf;
			Options.VBOptions.ConvertToShortCircuit = shortCircuit;
		}
	}
}
