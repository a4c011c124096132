/*
 * Checks how ConversionNotes gathers notes for the line being converted and writes them out as VB
 * comments. The notes are static state, so each test starts with TestEnvironment.Use and ResetLine
 * and sees nothing left by another test. The tests expect a repeated note kind to be written once,
 * the ORIGINAL LINE comment to follow the notes, and writing the notes to empty them. They also
 * expect a line that fails to convert to be reported either at once or later by
 * AppendFinalPassError.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Xunit;

public class ConversionNotesTests
{
	public ConversionNotesTests()
	{
		TestEnvironment.Use();
		ConversionNotes.ResetLine();
	}

	[Fact]
	public void EachSeverityComesOutAsItsCommentOnceWithTheOriginalLineWhereTheTableSaysSo()
	{
		// ORIGINAL LINE quotes this text, and the expected output shows it without its leading
		// tab.
		App.CurrentLine = "\t#define XX YY";
		ConversionNotes.Add(NoteKind.MacroReplacedInLine);
		ConversionNotes.Add(NoteKind.OperatorCannotBeOverloaded, "++");
		ConversionNotes.Add(NoteKind.MethodThrowClause);
		ConversionNotes.Add(NoteKind.MacroReplacedInLine);
		StringBuilder output = new StringBuilder("Private Sub Defines()");
		ConversionNotes.AppendTo(output);
		// This second AppendTo adds nothing, so writing the notes also clears them.
		ConversionNotes.AppendTo(output);
		Assert.Equal("Private Sub Defines()\r\n" +
			"' C++ TO VB CONVERTER NOTE: The following #define macro was replaced in-line:\r\n" +
			"' C++ TO VB CONVERTER TASK: The ++ operator cannot be overloaded in VB:\r\n" +
			"' C++ TO VB CONVERTER WARNING: Throw clauses are not available in VB:\r\n" +
			"' ORIGINAL LINE: #define XX YY", output.ToString());

		ConversionNotes.Add(NoteKind.MultipleInheritance);
		List<string> directives = new List<string>();
		// AppendToList gives each comment its own list entry, and this note kind brings no
		// ORIGINAL LINE entry.
		ConversionNotes.AppendToList(directives);
		Assert.Equal(new[] { "' C++ TO VB CONVERTER TASK: Multiple inheritance is not available in VB:" }, directives);

		ConversionNotes.Add(NoteKind.MultipleInheritance);
		// ResetLine drops the pending note, so the next AppendTo writes nothing.
		ConversionNotes.ResetLine();
		output.Clear();
		ConversionNotes.AppendTo(output);
		Assert.Equal("", output.ToString());
	}

	[Fact]
	public void EveryNoteKindHasAText()
	{
		// The test has no assertion and passes as long as Add accepts every value of the enum.
		foreach (NoteKind kind in Enum.GetValues(typeof(NoteKind)))
		{
			ConversionNotes.Add(kind);
		}
		ConversionNotes.ResetLine();
	}

	[Fact]
	public void ALineThatCannotBeConvertedGetsATask()
	{
		App.CurrentLine = "int x = y;";
		StringBuilder output = new StringBuilder();
		// With true, the error is held back and nothing is written until AppendFinalPassError.
		ConversionNotes.AppendError(output, true, new InvalidOperationException());
		Assert.Equal("", output.ToString());
		ConversionNotes.AppendFinalPassError(output);
		Assert.Equal("' C++ TO VB CONVERTER TASK: The following line could not be converted:\r\n' ORIGINAL LINE: int x = y;", output.ToString());
		output.Clear();
		// With false, the same task and original line are written at once.
		ConversionNotes.AppendError(output, false, new InvalidOperationException());
		Assert.Equal("' C++ TO VB CONVERTER TASK: The following line could not be converted:\r\n' ORIGINAL LINE: int x = y;", output.ToString());
	}
}
