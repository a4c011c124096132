// SKELETON (not to be committed as is): signatures from the call sites; bodies are placeholders to be replaced.
using System;
using System.Collections.Generic;
using System.Text;
using CPlusPlusToVBConverter.NET;
using ConverterInfo = Converter.ConverterInfo;

internal static partial class LineConverter
{
	public static bool ConvertSpecialStatement(ref string line, bool insideMethod, List<string> lines, int index) { return false; } // SKELETON
	public static bool ConvertLock(ref string line, List<string> lines, int index) { return false; } // SKELETON
	public static void ConvertCharacterLiterals(ref string line, bool insideAttribute) {  } // SKELETON
	public static void ConvertNumericLiterals(ref string line) {  } // SKELETON
	public static bool IsRemovedStatement(string line, List<string> lines, int index) { return false; } // SKELETON
	public static void ConvertNewExpressions(ref string line) {  } // SKELETON
	public static void ConvertDeleteStatements(ref string line) {  } // SKELETON
	public static void ConvertSizeof(ref string line) {  } // SKELETON
	public static void ConvertThis(ref string line) {  } // SKELETON
	public static void ConvertStaticLocals(ref string line, StringBuilder output, ref bool staticLocalsEmitted, out bool handled) { handled = false; } // SKELETON
	public static void ConvertScopeOperator(ref string line) {  } // SKELETON
	public static void QualifyMembers(ref string line, List<string> baseTypeNames, bool isStaticMethod, string qualifier, bool isDeclaration) {  } // SKELETON
	public static void QualifyStaticMembers(ref string line, bool isStaticMethod) {  } // SKELETON
	public static void ConvertComparisons(ref string line) {  } // SKELETON
	public static void ConvertDestructorCalls(ref string line, bool hasDestructor) {  } // SKELETON
	public static void ConvertConditions(ref string line) {  } // SKELETON
	public static void ConvertCasts(ref string line) {  } // SKELETON
	public static void ConvertArrays(ref string line) {  } // SKELETON
	public static void ConvertStatementEnd(ref string line) {  } // SKELETON
	public static bool ConvertThrow(ref string line) { return false; } // SKELETON
	public static void ConvertRemaining(ref string line) {  } // SKELETON
	public static bool IsStandaloneBlock(ref string line, List<string> lines, int index) { return false; } // SKELETON
}

internal static partial class StatementConverter
{
	public static void ConvertAddressOf(ref string line) {  } // SKELETON
	public static void ConvertDereference(ref string line) {  } // SKELETON
	public static void ConvertEqualityOperators(ref string line) {  } // SKELETON
	public static void ConvertRemainingSyntax(ref string line, LineKind kind, StringBuilder output, List<string> lines, ref int insertIndex, ConverterInfo info) {  } // SKELETON
	public static void ConvertForHeader(ref string line, List<string> lines, int index, ref int insertIndex, StringBuilder output, ConverterInfo info, int depth, bool hasBody, out string loopVariable, out bool isWhileLoop, out string increment, out bool needsBodyInsertion, out string replacementLine) { loopVariable = ""; isWhileLoop = false; increment = ""; needsBodyInsertion = false; replacementLine = ""; } // SKELETON
	public static void ConvertForToWhile(ref string line, StringBuilder output, int depth, out string increment) { increment = ""; } // SKELETON
	public static void ClassifyBraceLine(ref string line, bool insideEnum, Stack<Block> blocks, out bool isBraceLine, out bool isTry, out bool isGet, out bool isSet, out bool isElse, out bool isDo, out bool isOpeningBrace, out bool isClosingBrace, out bool isBreak, out bool isContinue) { isBraceLine = false; isTry = false; isGet = false; isSet = false; isElse = false; isDo = false; isOpeningBrace = false; isClosingBrace = false; isBreak = false; isContinue = false; } // SKELETON
	public static void FixTabs(ref string line) {  } // SKELETON
}

internal static class LineAdjustments
{
	public static bool NeedsOptionInfer { get { return false; } } // SKELETON
	public static void PrepareLine(ref string line) {  } // SKELETON
	public static bool HasAccessModifier(string line) { return false; } // SKELETON
	public static void ConvertDoWhileEnd(ref string line, bool braceOnSameLine, string closingStatement, StringBuilder result) {  } // SKELETON
	public static void ConvertSwitchHeader(ref string line) {  } // SKELETON
	public static void CloseOpenCase(List<string> lines, int index) {  } // SKELETON
	public static bool IsEmptyDefaultCase(List<string> lines, int index) { return false; } // SKELETON
	public static void ConvertStatementSyntax(ref string line, List<string> lines, int index, StringBuilder output, ConverterInfo info) {  } // SKELETON
	public static void ConvertAssignments(ref string line) {  } // SKELETON
	public static void ConvertOperators(ref string line) {  } // SKELETON
	public static void SplitDeclarations(ref string line, ref List<string> declarations, bool isField) {  } // SKELETON
	public static void ExpandDeclarations(ref string line, string originalLine, List<string> declarations, bool isLocal, List<string> lines, ref int insertIndex) {  } // SKELETON
	public static void ConvertStringConcatenation(ref string line) {  } // SKELETON
	public static void RestoreSpecialTokens(ref string line) {  } // SKELETON
	public static void FinishLine(ref string line) {  } // SKELETON
	public static void ConvertIncrementStatements(ref string line) {  } // SKELETON
	public static void ConvertCompoundAssignments(ref string line, bool insideExpression) {  } // SKELETON
	public static void ConvertNothingComparisons(ref string line) {  } // SKELETON
	public static void ConvertLogicalOperators(ref string line) {  } // SKELETON
	public static void ConvertBitwiseOperators(ref string line) {  } // SKELETON
	public static void SimplifyParentheses(ref string line) {  } // SKELETON
	public static void ConvertToShortCircuit(ref string line) {  } // SKELETON
	public static void MergeWithNextLine(string line, List<string> lines, int index, ref int lineNumber, ref string lineComment, out string storedComment) { storedComment = ""; } // SKELETON
	public static void FixSpacing(ref string line) {  } // SKELETON
}

internal static class Statements
{
	public static bool IsIf(string line) { return false; } // SKELETON
	public static bool IsElseIf(string line) { return false; } // SKELETON
	public static bool IsFor(string line) { return false; } // SKELETON
	public static bool IsWhile(string line, out bool isWhile, out bool isDoWhileEnd) { isWhile = false; isDoWhileEnd = false; return false; } // SKELETON
	public static void AddBraces(List<string> lines, int index) {  } // SKELETON
	public static void CheckInlineStatement(ref string line, out bool isInline) { isInline = false; } // SKELETON
	public static bool HasFallThrough(string line, List<string> lines, int index) { return false; } // SKELETON
	public static void ConvertLabel(ref string line, List<string> lines, int index) {  } // SKELETON
}

internal static class BlockScanner
{
	public static bool IsFollowedByBlock(string line, List<string> lines, int index) { return false; } // SKELETON
	public static int FindClosingBrace(List<string> lines, int openIndex) { return -1; } // SKELETON
	public static bool FindLine(List<string> lines, string text, int start, bool trim, bool matchStart, out int foundIndex, string stopText, bool searchBackwards) { foundIndex = -1; return false; } // SKELETON
	public static void CollectBlockLines(List<string> lines, string token, int start, bool includeNested, bool skipComments, List<string> found) {  } // SKELETON
	public static void CommentOutBlock(ref string line, List<string> lines, int index) {  } // SKELETON
}

internal static class Expressions
{
	public static void FinalCleanup(ref string line) {  } // SKELETON
	public static void ApplyReplacements(ref string line, Dictionary<string, string> replacements, Dictionary<string, TemplateInfo> templateInfos, HashSet<string> deferredTypeLines) {  } // SKELETON
	public static void ConvertComplexAssignment(ref string line, List<string> lines, ref int insertIndex, bool isLocalDeclaration, out bool rewritten) { rewritten = false; } // SKELETON
	public static void ConvertIncrement(ref string line) {  } // SKELETON
	public static void ConvertDecrement(ref string line) {  } // SKELETON
	public static void ConvertCompoundAssignment(ref string line) {  } // SKELETON
	public static void ConvertStringLiterals(ref string line) {  } // SKELETON
	public static void ConvertMemberAccess(ref string line) {  } // SKELETON
	public static void ConvertCalls(ref string line) {  } // SKELETON
	public static void ConvertIndexers(ref string line) {  } // SKELETON
	public static bool TryConvertStandaloneCall(ref string line, StringBuilder output) { return false; } // SKELETON
}

internal static class ExpressionFixer
{
	public static void JoinMultiLineExpression(ref string line, List<string> lines, int index) {  } // SKELETON
	public static void ConvertTernary(ref string line) {  } // SKELETON
	public static void FinalizeLine(ref string line) {  } // SKELETON
}

internal static class StatementRewriter
{
	public static void TryRewrite(ref string line, StringBuilder output, List<string> lines, int index, bool closesDoWhile, out bool rewritten) { rewritten = false; } // SKELETON
}

internal static class ExpressionRewriter
{
	public static void TryRewrite(ref string line, StringBuilder output, List<string> lines, int index, bool closesDoWhile, out bool rewritten) { rewritten = false; } // SKELETON
}

internal static class ArrayHandling
{
	public static void ConvertArrayAccess(ref string line, Dictionary<string, List<int>> identifierUsage) {  } // SKELETON
	public static void ReplaceSelfReferences(ref string line, string selfName) {  } // SKELETON
}

internal static class TypeConversions
{
	public static void Simplify(ref string line) {  } // SKELETON
}

internal static class Pointers
{
	public static void ConvertArrows(ref string line) {  } // SKELETON
}

internal static class LoopHelper
{
	public static void ConvertEmptyLoop(ref string line, List<string> lines, int index) {  } // SKELETON
	public static void InsertEmptyBody(ref string line, List<string> lines, int index, bool needsBody) {  } // SKELETON
}

internal static class LoopScanner
{
	public static int FindLoopEnd(List<string> lines, int doIndex) { return -1; } // SKELETON
}

internal static class OutputCleanup
{
	public static void Clean(ref string text) {  } // SKELETON
}

internal static class SnippetTracker
{
	public static void Record(string line) {  } // SKELETON
}

internal static class TimingLog
{
	public static bool IsEnabled { get { return false; } } // SKELETON
	public static void LogLine(string line, string pass, string filePath, bool isTotal) {  } // SKELETON
	public static void LogTotal(string filePath, int milliseconds, string pass) {  } // SKELETON
}

internal static partial class LineSearch
{
	public static bool JoinContinuedLine(string line, List<string> lines, ref int index, string lineComment) { return false; } // SKELETON
	public static void ConvertAssignmentsInConditions(ref string line) { } // SKELETON
}
