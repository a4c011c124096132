// SKELETON (not to be committed as is): signatures from the call sites; bodies are placeholders to be replaced.
using System;
using System.Collections.Generic;
using System.Text;
using CPlusPlusToVBConverter.NET;
using ConverterInfo = Converter.ConverterInfo;

internal sealed class TypeScope
{
	public static TypeScope Current = new TypeScope();
	/// <summary>A deep copy (SourceLayout.ConvertConditionalDirective saves it when a #if opens and starts each branch from a copy).</summary>
	public TypeScope Clone { get { return (TypeScope)MemberwiseClone(); } } // SKELETON (added by helper B: helper A provides the deep copy)
	public string TypeName() { return ""; } // SKELETON
	public string SimpleTypeName { get { return ""; } } // SKELETON
	public int TypeDepth { get { return 0; } } // SKELETON
	public string NamespaceName { get { return ""; } } // SKELETON
	public int NamespaceDepth { get { return 0; } } // SKELETON
	public string CurrentNamespace() { return ""; } // SKELETON
	public void EnterNamespace(string name) {  } // SKELETON
	public void ExitNamespace() {  } // SKELETON
	public void RegisterType(string name, List<string> templateParameters, TypeKind kind, List<BaseTypeInfo> baseTypes, List<string> interfaces, bool isStruct, bool hasNoBaseTypes) {  } // SKELETON
	public void ExitType() {  } // SKELETON
	public void SetBaseTypes(List<BaseTypeInfo> baseTypes) {  } // SKELETON
	public List<string> BaseTypeNames { get { return new List<string>(); } } // SKELETON
	public void SetTemplateParameters(List<string> templateParameters) {  } // SKELETON
	/// <summary>The kind of the enclosing type as a VB keyword ("Class", "Structure", "Interface"), or "" outside types.</summary>
	public string AccessContext { get { return ""; } } // SKELETON
	public Dictionary<string, string> TypeAliases { get; } = new Dictionary<string, string>(); // SKELETON
	public Dictionary<string, string> MemberAliases { get; } = new Dictionary<string, string>(); // SKELETON
	public HashSet<string> KnownMethods { get { return new HashSet<string>(); } } // SKELETON
	public Dictionary<string, int> Overloads { get { return new Dictionary<string, int>(); } } // SKELETON
	public string SourceLocation { get { return ""; } } // SKELETON
	public void AddDeferredLine(string line) {  } // SKELETON
	public bool ContainsDeferredLine(string line) { return false; } // SKELETON
	public void Reset() {  } // SKELETON
	public void ResetMethod() {  } // SKELETON
}

internal sealed class BaseTypeInfo
{
	public string Name = "";
	public string OriginalQualifier = "";
	public string ConvertedQualifier = "";
	public string TemplateArguments = "";
}

internal sealed class TypeInfo
{
	public bool ImplementsDispose;
	public bool HasDestructor;
	public bool IsException;
	public bool IsAbstractOnly;
}

internal sealed class InheritanceInfo
{
}

internal sealed class TemplateInfo
{
}

internal sealed class RenameTracker
{
	public void Apply(ref string line) {  } // SKELETON
	public string GetImports(StringBuilder header) { return ""; } // SKELETON
}

internal enum RenameReason
{
	None
}

internal sealed class MemberRegistry
{
	public static MemberRegistry Current = new MemberRegistry();
	public HashSet<string> BaseClassNames { get { return new HashSet<string>(); } } // SKELETON
	public TypeInfo CurrentTypeInfo { get { return default(TypeInfo); } } // SKELETON
	public bool QualifyInheritedMembers { get { return false; } } // SKELETON
	public TypeInfo FindType(string name, int templateParameterCount) { return default(TypeInfo); } // SKELETON
	public bool HidesInheritedMember(string methodName, string sourceLocation, HashSet<string> knownMethods, out bool overridesBase, out bool isOverload) { overridesBase = false; isOverload = false; return false; } // SKELETON
	public void MakeUniqueName(ref string name) {  } // SKELETON
	public void QualifyFields(ref string line, string typeName, bool isBaseType, bool isDeclaration, Dictionary<string, List<int>> identifierUsage, bool firstPass, bool isStaticMethod) {  } // SKELETON
	public void QualifyStaticFields(ref string line, string typeName, bool isDeclaration, Dictionary<string, List<int>> identifierUsage, bool firstPass, bool isStaticMethod) {  } // SKELETON
	public void QualifyBaseFields(ref string line, string typeName, List<string> baseTypeNames, bool isDeclaration, Dictionary<string, List<int>> identifierUsage, bool firstPass, bool isStaticMethod) {  } // SKELETON
	public void QualifyGlobalFields(ref string line, string typeName, bool isDeclaration, Dictionary<string, List<int>> identifierUsage, bool firstPass, bool isStaticMethod) {  } // SKELETON
	public void QualifyMethods(ref string line, string typeName, bool isBaseType, bool isDeclaration, bool firstPass, bool isStaticMethod) {  } // SKELETON
	public void QualifyStaticMethods(ref string line, string typeName, bool isDeclaration, bool firstPass, bool isStaticMethod) {  } // SKELETON
	public void QualifyGlobalMethods(ref string line, string typeName, bool isDeclaration, bool firstPass, bool isStaticMethod) {  } // SKELETON
	public void QualifyDelegateCalls(ref string line, bool isLocalDeclaration, bool firstPass) {  } // SKELETON
	public void QualifyImpliedObject(ref string line, string impliedObjectName, string typeName, bool isLocalDeclaration) {  } // SKELETON
	public void RecordRename(string name, bool isParameter, RenameReason reason) {  } // SKELETON
	public bool TryGetRename(out string newName, out RenameReason reason) { newName = ""; reason = default(RenameReason); return false; } // SKELETON
	public void SetBlockDepth(int depth) {  } // SKELETON
}

internal static class LocalVariables
{
	/// <summary>Registers a local variable or parameter of the current method (at the current block depth) and returns the name to use for it: when it clashes with a member, the renamed name, with the rename recorded in info.Renames and a note added.</summary>
	public static string Add(string name, string typeName, bool isParameter, ConverterInfo info) { return name; } // SKELETON
	public static void ClearAll() {  } // SKELETON
	public static void ClearTypeScope() {  } // SKELETON
	public static void StartLine() {  } // SKELETON
}

internal static class SymbolScanner
{
	public static bool IsDotNet(string source) { return false; } // SKELETON
	public static void StoreNames(string source, LookupScope kind, bool statementsOnly, bool preserveComments, string fileName) {  } // SKELETON
}
