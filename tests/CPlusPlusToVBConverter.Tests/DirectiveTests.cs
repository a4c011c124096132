/*
 * Checks two parts of how C++ preprocessor conditionals are handled. The first test compares
 * directive text with the VB text that SourceLayout.ConvertDirectiveText returns for it. The
 * second test drives ConvertConditionalDirective with two snapshot stacks and a ref ConverterInfo.
 * It expects #else to rewind the converter state to what it was at the #If, and #End If to pop the
 * snapshots while keeping the state of the last branch. TypeScope.Current is static, so the test
 * puts back the scope it found.
 */
using System.Collections.Generic;
using CPlusPlusToVBConverter.NET;
using Xunit;
using ConverterInfo = Converter.ConverterInfo;

public class DirectiveTests
{
	[Fact]
	public void ConditionalDirectivesGetTheirVbForm()
	{
		Assert.Equal("#If XX Then", SourceLayout.ConvertDirectiveText("#if defined(XX)"));
		Assert.Equal("#ElseIf Not FOO Then", SourceLayout.ConvertDirectiveText("#elif ! defined(FOO)"));
		Assert.Equal("#If FOOBAR Then", SourceLayout.ConvertDirectiveText("#if defined FOOBAR"));
		Assert.Equal("#If FOO = AAA Then", SourceLayout.ConvertDirectiveText("#if FOO == AAA"));
		// Worked case: defined(A) becomes A, || becomes OrElse, && becomes AndAlso, != becomes <>,
		// and 0x10 becomes &H10, while the parentheses stay.
		Assert.Equal("#If (A OrElse B) AndAlso V <> &H10 Then", SourceLayout.ConvertDirectiveText("#if (defined(A) || defined B) && V != 0x10"));
		Assert.Equal("#If Not X Then", SourceLayout.ConvertDirectiveText("#ifndef X"));
		Assert.Equal("#If False Then", SourceLayout.ConvertDirectiveText("#if 0"));
		Assert.Equal("#Else", SourceLayout.ConvertDirectiveText("#else"));
		Assert.Equal("#End If", SourceLayout.ConvertDirectiveText("#endif"));
	}

	[Fact]
	public void EachBranchStartsFromTheStateAtTheIf()
	{
		// The #If call pushes a snapshot onto each stack, and both must be empty again once #End
		// If is handled.
		Stack<ConverterInfo> savedInfos = new Stack<ConverterInfo>();
		Stack<TypeScope> savedScopes = new Stack<TypeScope>();
		ConverterInfo info = new ConverterInfo();
		info.Blocks.Push(new Block(BlockKind.ClassBlock, ""));
		TypeScope scopeAtIf = TypeScope.Current;

		SourceLayout.ConvertConditionalDirective("#If X Then", null, 0, savedInfos, ref info, savedScopes);
		info.Blocks.Push(new Block(BlockKind.SubBlock, ""));
		info.InsideMethod = true;
		// Lowercase C++ spelling is accepted here too, not only the VB "#If" form.
		SourceLayout.ConvertConditionalDirective("#else", null, 0, savedInfos, ref info, savedScopes);
		// The SubBlock and InsideMethod flag set in the first branch are gone, and the scope is a
		// different instance from the one at the #If.
		Assert.Single(info.Blocks);
		Assert.False(info.InsideMethod);
		Assert.NotSame(scopeAtIf, TypeScope.Current);
		info.Blocks.Push(new Block(BlockKind.FunctionBlock, ""));
		// Unlike #else, #End If keeps the FunctionBlock pushed in the last branch.
		SourceLayout.ConvertConditionalDirective("#End If", null, 0, savedInfos, ref info, savedScopes);
		Assert.Equal(BlockKind.FunctionBlock, info.Blocks.Peek().Kind);
		Assert.Empty(savedInfos);
		Assert.Empty(savedScopes);
		// Restores the static scope so later tests do not start inside this one's scope.
		TypeScope.Current = scopeAtIf;
	}
}
