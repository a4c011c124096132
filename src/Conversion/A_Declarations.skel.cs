// SKELETON (not to be committed as is): signatures from the call sites; bodies are placeholders to be replaced.
using System;
using System.Collections.Generic;
using System.Text;
using CPlusPlusToVBConverter.NET;
using ConverterInfo = Converter.ConverterInfo;

internal static class LineClassifier
{
	public static LineKind Classify(string line, bool hasBody, string typeName, List<string> lines, int index, bool afterTypeClose, string attributeText) { return LineKind.Other; } // SKELETON
	public static bool IsUnsupportedDeclaration(string line) { return false; } // SKELETON
	public static bool IsTemplateLine(string line) { return false; } // SKELETON
	public static void ParseTemplateLine(string line, out string declaration, out List<string> parameters, out string constraint) { declaration = ""; parameters = new List<string>(); constraint = ""; } // SKELETON
	public static bool IsTypedef(string line) { return false; } // SKELETON
	public static bool IsIgnorable(string line) { return false; } // SKELETON
	public static bool IsUsingNamespace(string line, out string access) { access = ""; return false; } // SKELETON
	public static bool IsFunctionPointer(string line) { return false; } // SKELETON
	public static void SplitEmbeddedAssignments(string line, List<string> lines, int index, ConditionKind kind, out bool split) { split = false; } // SKELETON
	public static bool IsGotoLabel(string line) { return false; } // SKELETON
	public static void TrackDeclaration(string line) {  } // SKELETON
	public static bool IsMethodKind(LineKind kind) { return false; } // SKELETON
	public static string GetNamespaceName(string line) { return ""; } // SKELETON
	public static bool IsDeletedFunction(string line) { return false; } // SKELETON
	public static bool IsDuplicateImplementation(string line, List<string> lines, int index) { return false; } // SKELETON
	public static bool IsConversionOperator(string line, out string target) { target = ""; return false; } // SKELETON
	public static bool IsIndexerOperator(string line) { return false; } // SKELETON
	public static int CountTemplateParameters(string line) { return 0; } // SKELETON
	public static bool NeedsImpliedObjectParameter(string operatorSymbol, int parameterCount) { return false; } // SKELETON
	public static void ParseTypeHeader(string line, LineKind kind, out bool isStructKeyword, out bool hasNoBaseTypes, out string typeKeyword, out string typeName) { isStructKeyword = false; hasNoBaseTypes = false; typeKeyword = ""; typeName = ""; } // SKELETON
	public static void RemoveTemplateBases(List<BaseTypeInfo> baseTypes, List<string> templateParameters) {  } // SKELETON
	public static bool IsInterfaceBase(string qualifier, string templateArguments) { return false; } // SKELETON
}

internal static partial class LineConverter
{
	public const string CallOperatorName = "Invoke";
	public static void TrackSourceFileMarker(string line, Stack<string> sourceFiles, out bool isMarker) { isMarker = false; } // SKELETON
	public static void HandleSpecialLine(string line, bool insideMethod, bool insideInterface, bool insideEnum, int index, List<string> pendingDirectives, out bool skip, out bool passThrough) { skip = false; passThrough = false; } // SKELETON
	public static bool ConvertUsingOrInclude(ref string line, List<string> pendingDirectives, StringBuilder headerOutput, string lineComment, out bool emitAsIs, out bool continueConversion, ref int deferredLineCount, ref string templateDeclaration, List<string> includedFiles) { emitAsIs = false; continueConversion = false; return false; } // SKELETON
	public static void FlushDirectives(List<string> pendingDirectives, StringBuilder output, bool inGlobalsModule, ref int deferredLineCount) {  } // SKELETON
	public static void ConvertTypedef(ref string line, List<string> lines, int index, string currentNamespace, out bool handled) { handled = false; } // SKELETON
	public static void MoveAttributesToNextLine(ref string line, ref string attributeText, List<string> lines, int index) {  } // SKELETON
	public static void ConvertModifiers(ref string line, bool insideMethod) {  } // SKELETON
	public static bool HandleForwardDeclaration(ref string line, List<string> lines, int index) { return false; } // SKELETON
	public static void ReplaceAliases(ref string line, Dictionary<string, string> aliases) {  } // SKELETON
	public static void PrepareMethodHeader(ref string line, ref LineKind kind, List<string> lines, int index) {  } // SKELETON
	public static void ProcessMethodDeclaration(ref string line, ref LineKind kind, bool convertPrototypes, List<string> lines, ref int index, StringBuilder output, ref int insertIndex, bool hasBody, string typeName, string enclosingTypeName, string attributeText, string namespaceLastSegment, out bool alreadyHandled, out bool stopProcessing, out string methodName, out bool implementationNotFound, out bool isExternalDeclaration, List<string> linesToInsert, out bool needsEndIf, List<string> includedFiles) { alreadyHandled = false; stopProcessing = false; methodName = ""; implementationNotFound = false; isExternalDeclaration = false; needsEndIf = false; } // SKELETON
	public static void ConvertFunctionPointer(ref string line, List<string> lines, ref int insertIndex, bool insideMethod, bool isTypedef, bool isField, string access) {  } // SKELETON
	public static void ConvertMethodSignature(ref string line, LineKind kind, bool convertPrototypes, List<string> lines, int index, string typeName, out bool stopProcessing, out string methodName, out bool isPrototype, out bool isConstructor, bool implementationNotFound, out bool callsBaseDispose, out bool isInline, out bool isDestructor) { stopProcessing = false; methodName = ""; isPrototype = false; isConstructor = false; callsBaseDispose = false; isInline = false; isDestructor = false; } // SKELETON
	public static void MarkMethodStart(List<string> lines, int index) {  } // SKELETON
	public static void RemovePureSpecifier(ref string line) {  } // SKELETON
	public static void AddAccessModifier(ref string line, string access, string accessContext, bool isDelegate) {  } // SKELETON
	public static void AppendTemplateConstraint(ref string line, string constraint) {  } // SKELETON
	public static void RemoveUnconvertedModifiers(ref string line, string typeKeyword, string typeName, out bool hadUnconvertedModifiers) { hadUnconvertedModifiers = false; } // SKELETON
	public static void ConvertTypeName(ref string line, string typeName, int templateParameterCount, string typeKeyword, bool hasAccessModifier, string defaultAccess, bool hasNoBaseTypes) {  } // SKELETON
	public static void ExtractBaseTypes(ref string line, bool isStruct, List<BaseTypeInfo> baseTypes, out InheritanceInfo inheritanceInfo) { inheritanceInfo = default(InheritanceInfo); } // SKELETON
	public static void ConvertTypeModifiers(ref string line) {  } // SKELETON
}

internal static partial class StatementConverter
{
	public static void ConvertExceptionSpecifications(ref string line) {  } // SKELETON
	public static void ExtractAttributes(ref string line, out string attributeText, out string attributeRemainder, out bool found) { attributeText = ""; attributeRemainder = ""; found = false; } // SKELETON
	public static void ConvertEnumHeader(ref string line, out string enumName) { enumName = ""; } // SKELETON
	public static void ConvertEnumMember(string line, ConverterInfo info, StringBuilder output, bool attributeFound, string attributeText, ref string lineComment, out bool handled) { handled = false; } // SKELETON
	public static void ConvertFieldDeclaration(ref string line, List<string> lines, int index, ref int insertIndex, string typeName, string enclosingTypeName, out string declaredType, string access, bool isConstant, out string fieldTypeName) { declaredType = ""; fieldTypeName = ""; } // SKELETON
	public static void ConvertInitializers(ref string line, List<string> lines, int index, bool isConstant) {  } // SKELETON
	public static void ConvertLocalDeclaration(ref string line, List<string> lines, int index, ref int insertIndex, ConverterInfo info, bool isStatement, out string declaredType) { declaredType = ""; } // SKELETON
	public static void ConvertConversionOperator(ref string line, ref string target, ConverterInfo info, List<string> lines, int index, ref int insertIndex, StringBuilder output, string access) {  } // SKELETON
	public static void ConvertDeclspecProperty(ref string line, string methodName, string propertyName, List<string> lines, int index, string currentNamespace, string typeName, StringBuilder output) {  } // SKELETON
	public static void ConvertIndexer(ref string line, List<string> lines, int index, bool isPrototype, bool returnsReference) {  } // SKELETON
	public static void ConvertParameters(ref string line, List<string> lines, ref int index, ref int insertIndex, StringBuilder output, string methodName, bool isIndexer, out bool needsStaticLocals, List<string> extraLines, string typeName, List<string> baseTypeNames, bool isPrototype, bool isStatic, string attributeRemainder, string templateDeclaration, out bool returnsByReference, LineKind kind, bool isOperator, bool isConstructor, Dictionary<string, int> overloads, Dictionary<string, TemplateInfo> templateInfos, string defaultAccess, bool isDelegate, out bool signatureAdjusted, out ReturnTypeInfo returnTypeInfo, ConverterInfo info, string parameterPrefix) { needsStaticLocals = false; returnsByReference = false; signatureAdjusted = false; returnTypeInfo = default(ReturnTypeInfo); } // SKELETON
	public static void FinishMethodHeader(ref string line, string methodName, BlockKind blockKind) {  } // SKELETON
}

internal sealed class ReturnTypeInfo
{
	public string TypeName = "";
	public bool IsPointer;
	public bool IsReference;
}

internal sealed class ReturnValueConverter
{
	public ReturnValueConverter(string typeName, bool isPointer, bool isReference, bool returnsByReference) { } // SKELETON
	public bool TryConvert(ref string expression, bool isLambda) { return false; } // SKELETON
}

internal static class TypeNames
{
	public static void ConvertBuiltInTypes(ref string line, bool isMethodHeader, string currentNamespace, string typeName) {  } // SKELETON
}

internal static class NamingHelper
{
	public static void ConvertNestedNamespace(ref string line, List<string> lines, int index, ref string namespaceName) {  } // SKELETON
	public static bool IsOverloadableOperator(string operatorSymbol) { return false; } // SKELETON
	public static bool IsValueTypeName(string typeName) { return false; } // SKELETON
}

internal static class Templates
{
	public static void ConvertTemplateSyntax(ref string line, bool isDeclaration) {  } // SKELETON
	public static void ConvertGenericMethod(ref string line, ref string methodName, int templateParameterCount) {  } // SKELETON
	public static void RegisterGenericType(string name, List<string> templateParameters) {  } // SKELETON
	public static void RegisterBaseTypes(List<string> baseTypeNames) {  } // SKELETON
}

internal static class Preparation
{
	public static void CollectDeclarations(List<string> lines) {  } // SKELETON
	public static void CollectMethods(List<string> lines) {  } // SKELETON
	public static void ConvertTypes(ref string line, bool isFieldDeclaration) {  } // SKELETON
}

internal static class OrphanedMethods
{
	public static bool HasPending { get { return false; } } // SKELETON
	public static void Prepare() {  } // SKELETON
	public static void AppendPending(List<string> lines, ref int index, HashSet<string> duplicatedClasses) {  } // SKELETON
	public static bool HandleMethodImplementationsOutsideTypeDeclarations(ref string line, List<string> lines, ref int index, out bool isDuplicateOrOrphaned) { isDuplicateOrOrphaned = false; return false; } // SKELETON
	public static bool IsImplementationOutsideType(LineKind kind, string line) { return false; } // SKELETON
	public static bool RelocateImplementation(ref string line, ref string lineComment, List<string> lines, int index) { return false; } // SKELETON
}

internal static class DeferredLines
{
	public static void Prepare(ref string line, List<string> lines, int index, ref int insertIndex, ConverterInfo info, StringBuilder result) {  } // SKELETON
	public static bool TryAppend(ref string line, StringBuilder output, ConverterInfo info) { return false; } // SKELETON
}

internal static partial class LineSearch
{
	public static bool IsLocalDeclaration(string line, out bool isDataMemberPointer, out bool isRValueReference) { isDataMemberPointer = false; isRValueReference = false; return false; } // SKELETON
}
