// SKELETON (not to be committed as is): signatures from the call sites; bodies are placeholders to be replaced.
using System;
using System.Collections.Generic;
using System.Text;
using CPlusPlusToVBConverter.NET;
using ConverterInfo = Converter.ConverterInfo;

internal static class StringFunctions
{
	public static void ConvertStringCalls(ref string line) {  } // SKELETON
	public static void ConvertStringComparisons(ref string line) {  } // SKELETON
	public static void ConvertStringDeclarations(ref string line, bool isLocalDeclaration) {  } // SKELETON
	public static void ConvertStringMembers(ref string line) {  } // SKELETON
}

internal static class ConversionNotes
{
	public static void Add(NoteKind kind) {  } // SKELETON
	public static void Add(NoteKind kind, string detail) {  } // SKELETON
	public static void Add(CommentNoteType type, string text) {  } // SKELETON (called by MemberRegistry.RecordRename, for helper C to provide)
	public static void AppendTo(StringBuilder output) {  } // SKELETON
	public static void AppendToList(List<string> lines) {  } // SKELETON
	public static void ResetLine() {  } // SKELETON
	public static void AppendError(StringBuilder output, bool isFragment, Exception exception) {  } // SKELETON
	public static void AppendFinalPassError(StringBuilder output) {  } // SKELETON
}
