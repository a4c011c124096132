/*
 * Keeps the converter's tables of methods, fields and locals and uses them to rename and rewrite
 * references in converted VB lines. AddMethod and AddField register a member under a scope key.
 * That key is the current qualified type name, "Globals" or "Namespace.Globals" for free members,
 * or the given type name when keepTypeNameAsKey is set. Public members are also registered under
 * their bare name. While registering, they check for names that VB's case-insensitive rules would
 * make clash and give such members a conflict name. The Rename methods then walk these tables:
 * scope-keyed lists for unqualified, outer-type and constructor references, name-keyed lists for
 * references after a dot, and Locals for local variables. All state sits in the inherited tables
 * plus _recordedNames, shared through the single Instance; Reset clears it, and SetBlockDepth or
 * ClearLocals trim the locals as blocks close.
 */
using System.Collections.Generic;

/// <summary>
/// Only one instance exists, because the constructor is private and Instance is created once when
/// the type initializes.
/// </summary>
internal sealed class MemberRegistry : DefinitionTables
{
	/// <summary>
	/// Holds names handed out by RecordName and MakeUniqueName, so MakeUniqueName never returns the
	/// same name twice; Reset empties it.
	/// </summary>
	private readonly List<string> _recordedNames = new List<string>();

	private MemberRegistry()
	{
	}

	/// <summary>
	/// Registers a method and settles its renaming. Example: an empty ownerTypeName inside
	/// namespace Geo gives owner "Globals", key "Geo.Globals" and a forced Shared flag. If
	/// keepTypeNameAsKey is set, the given type name is used as the key unchanged.
	/// </summary>
	public void AddMethod(string name, string ownerTypeName, bool isPrivate, bool isProtected, bool isShared, int parameterCount, int requiredParameterCount, List<ParameterData> parameters, string returnTypeName, string returnTemplateArguments, string returnArraySuffix, bool returnIsConst, bool hasReturnType, bool isVariadic, bool isImplicitlyCreated, TypeCategory returnCategory, bool returnIsPointer, bool returnIsReference, bool resolveGenericArguments, bool keepTypeNameAsKey, TemplateContext context, string aliasName, bool isVirtual, bool isPureVirtual)
	{
		// Implicitly created Shared methods are not registered in any table.
		if (isImplicitlyCreated && isShared)
			return;
		RenameReason conflict = RenameReason.None;
		string ownerName, scopeKey;
		if (keepTypeNameAsKey)
		{
			ownerName = ownerTypeName;
			scopeKey = ownerName;
		}
		else if (ownerTypeName.Length == 0)
		{
			ownerName = "Globals";
			if (TypeScope.Current.NamespaceName.Length > 0)
				scopeKey = TypeScope.Current.NamespaceName + "." + ownerName;
			else
				scopeKey = ownerName;
			isShared = true;
		}
		else
		{
			ownerName = ownerTypeName;
			scopeKey = TypeScope.Current.QualifiedTypeName;
			// A member called like a nested type of its owner (Owner.name is a known type) is
			// renamed, whatever its other clashes.
			if (IsKnownType(ownerTypeName + "." + name))
				conflict = RenameReason.MemberNamedSameAsNestedType;
		}
		// The conflict name is only computed when there is a conflict; otherwise the empty string
		// means no rename.
		string convertedName = conflict != RenameReason.None ? Options.LanguageOptions.GetConflictName(name) : "";
		TemplateContext templateContext;
		if (context == null)
			templateContext = new TemplateContext(returnTypeName, returnTemplateArguments);
		else
			templateContext = context;
		// This runs before the new method is added to the scope list, so the method cannot match
		// itself. Implicitly created methods never count as duplicates.
		bool hasSameSignature = !isImplicitlyCreated && HasMethod(name, parameterCount, parameters);
		FunctionData method = new FunctionData(name, ownerName, scopeKey, isPrivate, isProtected, isShared, parameterCount, requiredParameterCount, parameters, returnTypeName, returnTemplateArguments, returnArraySuffix, returnIsConst, hasReturnType, isVariadic, returnCategory, returnIsPointer, returnIsReference, templateContext, resolveGenericArguments, conflict, convertedName, isVirtual, isPureVirtual);
		// With keepTypeNameAsKey the method stays out of the scope table, so
		// RenameMethodReferences and HasMethod cannot find it there.
		if (!keepTypeNameAsKey)
		{
			if (!MethodsByScope.ContainsKey(scopeKey))
				MethodsByScope.Add(scopeKey, new List<FunctionData>());
			MethodsByScope[scopeKey].Add(method);
		}
		VariableData field;
		// Private and protected methods stay out of MethodsByName, so qualified-reference renaming
		// and the MyBase.New lookup never reach them.
		if (!isPrivate && !isProtected)
		{
			// With an alias, a second FunctionData under the alias is added to the scope list,
			// even when keepTypeNameAsKey is set. Only the alias, not the original name, goes into
			// MethodsByName.
			if (aliasName.Length > 0)
			{
				FunctionData aliasMethod = new FunctionData(aliasName, ownerName, scopeKey, isPrivate, isProtected, isShared, parameterCount, requiredParameterCount, parameters, returnTypeName, returnTemplateArguments, returnArraySuffix, returnIsConst, hasReturnType, isVariadic, returnCategory, returnIsPointer, returnIsReference, templateContext, resolveGenericArguments, conflict, convertedName, isVirtual, isPureVirtual);
				if (!MethodsByScope.ContainsKey(scopeKey))
					MethodsByScope.Add(scopeKey, new List<FunctionData>());
				MethodsByScope[scopeKey].Add(aliasMethod);
				List<FunctionData> aliasList;
				if (MethodsByName.TryGetValue(aliasName, out aliasList))
					aliasList.Add(aliasMethod);
				else
					MethodsByName.Add(aliasName, new List<FunctionData>() { aliasMethod });
			}
			else
			{
				List<FunctionData> nameList;
				if (MethodsByName.TryGetValue(name, out nameList))
					nameList.Add(method);
				else
					MethodsByName.Add(name, new List<FunctionData>() { method });
			}
		}
		// A case-insensitive field clash renames the field, not the method. The return also skips
		// the same-signature rename below.
		if (HasField(name, out field))
		{
			string newName = Options.LanguageOptions.GetConflictName(field.Name);
			field.SetRename(RenameReason.FieldSameNameAsOtherClassMember, newName);
			return;
		}
		// Only the later declaration is renamed. Example: Area() registered, then area() with zero
		// parameters; the second gets the conflict name and the first keeps its own.
		if (hasSameSignature)
			method.SetRename(RenameReason.SameSignatureMethods, Options.LanguageOptions.GetConflictName(method.Name));
	}

	/// <summary>
	/// Whether the current type already has a method that VB could not tell apart from this one: the same name but for case,
	/// and the same parameter types.
	/// </summary>
	private bool HasMethod(string name, int parameterCount, List<ParameterData> parameters)
	{
		// Looks in the list of TypeScope.Current, not in the scope key AddMethod computed, so for
		// free functions it searches whatever the current type key is.
		string currentType = TypeScope.Current.QualifiedTypeName;
		if (MethodsByScope.ContainsKey(currentType))
		{
			List<FunctionData> methods = MethodsByScope[currentType];
			for (int i = 0; i < methods.Count; i++)
			{
				// Constructors are ignored; the name comparison ignores case, and both the
				// parameter count and the per-position types must agree.
				if (!methods[i].IsConstructor && methods[i].ParameterCount == parameterCount && TextHelper.EqualsIgnoreCase(methods[i].Name, name) && HaveSameTypes(methods[i].Parameters, parameters))
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Compares the parameter types position by position, as TypeName + TemplateArguments +
	/// ArraySuffix. Example: "int" and "int[]" differ, so the result is false. Only positions
	/// present in both lists are compared, and a null list on either side counts as a match.
	/// </summary>
	private static bool HaveSameTypes(List<ParameterData> first, List<ParameterData> second)
	{
		if (first == null || second == null)
			return true;
		for (int i = 0; i < first.Count && i < second.Count; i++)
		{
			if (first[i].TypeName + first[i].TemplateArguments + first[i].ArraySuffix != second[i].TypeName + second[i].TemplateArguments + second[i].ArraySuffix)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Lets each method of one scope rewrite its calls in code. The scope is chosen as in
	/// AddMethod: the Globals key for an empty typeName, otherwise typeName itself when useTypeName
	/// is set, else the current qualified type.
	/// </summary>
	public void RenameMethodReferences(ref string code, string typeName, bool useTypeName, bool isDeclaration, Dictionary<string, List<int>> noCopyParameters, bool smartPointerOnly, bool isStaticContext)
	{
		// Returns early, leaving code unchanged, when no method has been registered under any
		// scope.
		if (MethodsByScope.Count == 0)
			return;
		string scopeKey, ownerName;
		if (typeName.Length == 0)
		{
			if (TypeScope.Current.NamespaceName.Length > 0)
				scopeKey = TypeScope.Current.NamespaceName + ".Globals";
			else
				scopeKey = "Globals";
			ownerName = "Globals";
		}
		else
		{
			if (useTypeName)
				scopeKey = typeName;
			else
				scopeKey = TypeScope.Current.QualifiedTypeName;
			ownerName = typeName;
		}
		List<FunctionData> methods;
		if (MethodsByScope.TryGetValue(scopeKey, out methods))
		{
			foreach (FunctionData method in methods)
				method.ProcessClassLevelCalls(ref code, ownerName, isDeclaration, noCopyParameters, smartPointerOnly, isStaticContext);
		}
	}

	/// <summary>
	/// Rewrites calls to members of the enclosing type from inside a nested type, or calls to
	/// global-module methods from a top-level type. Unlike RenameMethodReferences, an empty
	/// typeName does nothing here.
	/// </summary>
	public void RenameOuterMethodReferences(ref string code, string typeName, bool isDeclaration, Dictionary<string, List<int>> noCopyParameters, bool smartPointerOnly, bool isStaticContext)
	{
		if (MethodsByScope.Count == 0)
			return;
		if (typeName.Length == 0)
			return;
		string currentType = TypeScope.Current.QualifiedTypeName;
		// Both the qualified name and the type path must contain a dot. Example: current key
		// "Geo.Outer.Inner" gives outerType "Geo.Outer", whose methods are processed with that key
		// as their owner.
		if (currentType.IndexOf('.') > -1 && TypeScope.Current.TypePath.IndexOf('.') > -1)
		{
			int dot = currentType.LastIndexOf('.');
			string outerType = currentType.Substring(0, dot);
			List<FunctionData> methods;
			if (MethodsByScope.TryGetValue(outerType, out methods))
			{
				foreach (FunctionData method in methods)
					method.ProcessCalls(ref code, outerType, typeName, isDeclaration, noCopyParameters, smartPointerOnly, isStaticContext);
			}
		}
		else if (UsesGlobalsModule)
		{
			foreach (string globalsKey in GlobalsKeys)
			{
				List<FunctionData> globalMethods;
				if (MethodsByScope.TryGetValue(globalsKey, out globalMethods))
				{
					foreach (FunctionData method in globalMethods)
						method.ProcessCalls(ref code, globalsKey, typeName, isDeclaration, noCopyParameters, smartPointerOnly, isStaticContext);
				}
			}
		}
	}

	/// <summary>
	/// Runs three passes: the first Me.New against constructors of the current scope, the first
	/// MyBase.New against constructors of each base type, then every New X against constructors of
	/// all scopes. The last two passes are skipped when smartPointerOnly is set.
	/// </summary>
	public void RenameConstructorCalls(ref string code, string typeName, List<string> baseTypes, bool isDeclaration, Dictionary<string, List<int>> noCopyParameters, bool smartPointerOnly, bool isStaticContext)
	{
		string scopeKey, ownerName;
		if (typeName.Length == 0)
		{
			if (TypeScope.Current.NamespaceName.Length > 0)
				scopeKey = TypeScope.Current.NamespaceName + ".Globals";
			else
				scopeKey = "Globals";
			ownerName = "Globals";
		}
		else
		{
			scopeKey = TypeScope.Current.QualifiedTypeName;
			ownerName = typeName;
		}
		if (MethodsByScope.Count > 0)
		{
			// Only the first Me.New token is handled, and the first constructor whose
			// ProcessConstructorCall reports success ends the search.
			int mePos = TextHelper.IndexOfToken(code, "Me.New", 0, true);
			List<FunctionData> methods;
			if (mePos > -1 && MethodsByScope.TryGetValue(scopeKey, out methods))
			{
				foreach (FunctionData method in methods)
				{
					if (method.IsConstructor && method.ProcessConstructorCall(ref code, mePos, ownerName, isDeclaration, noCopyParameters, smartPointerOnly))
						break;
				}
			}
		}
		// Base constructors are found by bare name in MethodsByName, using the last segment of the
		// base type name, since a constructor carries its type's name. Private and protected base
		// constructors are therefore never matched.
		if (!smartPointerOnly && MethodsByName.Count > 0 && baseTypes != null)
		{
			int basePos = TextHelper.IndexOfToken(code, "MyBase.New", 0, true);
			if (basePos > -1)
			{
				foreach (string baseType in baseTypes)
				{
					List<FunctionData> baseMethods;
					if (MethodsByName.TryGetValue(Identifiers.GetLastSegment(baseType, -1), out baseMethods))
					{
						foreach (FunctionData baseMethod in baseMethods)
						{
							if (baseMethod.IsConstructor && baseMethod.ProcessBaseConstructorCall(ref code, basePos, ownerName, ResolveTypeKey(baseType), isDeclaration, noCopyParameters, smartPointerOnly))
								break;
						}
					}
				}
			}
		}
		if (!smartPointerOnly)
		{
			int pos = -1;
			// The search resumes one character past the last New found, so edits made by
			// ProcessNamedCall at or after that point are scanned again.
			while ((pos = TextHelper.IndexOfToken(code, "New", pos + 1, true)) > -1)
			{
				// On cancellation the method returns with code partly rewritten.
				if (App.CancelRequested) return;
				int start = pos + "New".Length;
				string identifier = CodeText.ReadQualifiedIdentifier(code, start);
				if (identifier.Length > 0)
				{
					string convertedName = null;
					// The first constructor that both matches and processes the call ends the
					// search over all scopes. Private constructors only qualify within their own
					// type.
					foreach (string key in MethodsByScope.Keys)
					{
						// Visibility of the identifier from this scope is computed lazily, once
						// per key, and only after a constructor's name has matched.
						bool? inScope = null;
						bool found = false;
						foreach (FunctionData candidate in MethodsByScope[key])
						{
							if (candidate.IsConstructor && (!candidate.IsPrivate || key == TypeScope.Current.QualifiedTypeName))
							{
								// convertedName holds the last segment of the identifier, computed
								// once per New token when the first constructor is seen. It is
								// compared with candidate names case-sensitively.
								if (convertedName == null)
									convertedName = Identifiers.GetLastSegment(identifier, -1);
								if (convertedName == candidate.Name)
								{
									if (inScope == null)
										inScope = IsTypeVisible(identifier, key);
									if (inScope.Value && candidate.ProcessNamedCall(ref code, convertedName, start, ownerName, isDeclaration, noCopyParameters, smartPointerOnly, isStaticContext))
									{
										found = true;
										break;
									}
								}
							}
						}
						if (found)
							break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Rewrites member calls written after a dot, such as obj.Method(...), using every public
	/// method with that name. Methods whose scope is the current type are skipped, because
	/// RenameMethodReferences handles those.
	/// </summary>
	public void RenameQualifiedMethodReferences(ref string code, string typeName, bool isDeclaration, Dictionary<string, List<int>> noCopyParameters, bool smartPointerOnly, bool isStaticContext)
	{
		if (MethodsByName.Count == 0)
			return;
		string ownerName;
		if (typeName.Length == 0)
			ownerName = "Globals";
		else
			ownerName = typeName;
		int dotPos = -1;
		// The search runs over "." tokens, and the identifier read just after each dot is looked
		// up by exact name.
		while ((dotPos = TextHelper.IndexOfToken(code, ".", dotPos + 1, false)) > -1)
		{
			if (App.CancelRequested) return;
			int start = dotPos + 1;
			string identifier = Identifiers.ReadIdentifier(code, start);
			List<FunctionData> methods;
			if (identifier.Length != 0 && MethodsByName.TryGetValue(identifier, out methods))
			{
				foreach (FunctionData method in methods)
				{
					if (method.ScopeKey != TypeScope.Current.QualifiedTypeName && method.ProcessFunctionCall(ref code, ref start, ownerName, isDeclaration, noCopyParameters, smartPointerOnly, isStaticContext))
					{
						// ProcessFunctionCall moves start by ref, so setting dotPos to it resumes
						// the scan after the rewritten call instead of inside it.
						dotPos = start;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Registers a local or parameter at the given block level. A detected conflict gets its
	/// conversion note at once and a conflict name. Any existing local definition of the name, as
	/// reported by HasLocalDefinition, is removed before the new one is appended.
	/// </summary>
	public VariableData AddLocalVariable(string name, bool isParameter, string typeText, int level, bool isPointer, bool isReference, TypeCategory category, string arraySuffix, bool isConstType, string templateArguments, bool isConst, string enclosingMethodName, bool checkEnclosingMethod, bool resolveGenericArguments)
	{
		RenameReason conflict = RenameReason.None;
		if (conflict == RenameReason.None)
			DetectConflict(true, name, false, enclosingMethodName, checkEnclosingMethod, level, out conflict);
		string convertedName = conflict != RenameReason.None ? Options.LanguageOptions.GetConflictName(name) : "";
		if (conflict != RenameReason.None)
			RecordRename(name, isParameter, conflict);
		TemplateContext context = new TemplateContext(typeText, templateArguments);
		VariableData local = new VariableData(name, false, "", "", false, false, typeText, false, isPointer, isReference, category, conflict, level, arraySuffix, isConstType, templateArguments, isConst, context, resolveGenericArguments, convertedName);
		if (HasLocalDefinition(name))
			RemoveLocal(name);
		Locals.Add(local);
		return local;
	}

	/// <summary>
	/// Registers a field with the same scope-key rules as AddMethod. It then checks field
	/// conflicts, adds the field to the tables and records it on the current TypeInfo. Unlike
	/// AddLocalVariable, no conversion note is recorded here.
	/// </summary>
	public VariableData AddField(string name, bool isPrivate, bool isProtected, string ownerTypeName, string typeText, bool isShared, bool isPointer, bool isReference, TypeCategory category, string arraySuffix, int arrayRank, bool isConstType, string templateArguments, bool isConst, bool resolveGenericArguments, bool keepTypeNameAsKey, TemplateContext context = null)
	{
		RenameReason conflict = RenameReason.None;
		string ownerName, scopeKey;
		if (keepTypeNameAsKey)
		{
			ownerName = ownerTypeName;
			scopeKey = ownerName;
		}
		else if (ownerTypeName.Length == 0)
		{
			ownerName = "Globals";
			if (TypeScope.Current.NamespaceName.Length > 0)
				scopeKey = TypeScope.Current.NamespaceName + "." + ownerName;
			else
				scopeKey = ownerName;
			isShared = true;
		}
		else
		{
			ownerName = ownerTypeName;
			scopeKey = TypeScope.Current.QualifiedTypeName;
			if (IsKnownType(ownerTypeName + "." + name))
				conflict = RenameReason.MemberNamedSameAsNestedType;
		}
		// The nested-type conflict takes precedence; DetectConflict only runs when no conflict was
		// found yet.
		if (conflict == RenameReason.None)
			DetectConflict(true, name, true, "", false, 0, out conflict);
		string convertedName = conflict != RenameReason.None ? Options.LanguageOptions.GetConflictName(name) : "";
		TemplateContext templateContext;
		if (context == null)
			templateContext = new TemplateContext(typeText, templateArguments);
		else
			templateContext = context;
		VariableData field = new VariableData(name, true, ownerName, scopeKey, isPrivate, isProtected, typeText, isShared, isPointer, isReference, category, conflict, 0, arraySuffix, isConstType, templateArguments, isConst, templateContext, resolveGenericArguments, convertedName);
		if (!keepTypeNameAsKey)
		{
			if (!VariablesByScope.ContainsKey(scopeKey))
				VariablesByScope.Add(scopeKey, new List<VariableData>());
			VariablesByScope[scopeKey].Add(field);
		}
		// Only public fields go into VariablesByName, which RenameQualifiedFieldReferences
		// searches.
		if (!isPrivate && !isProtected)
		{
			List<VariableData> fields;
			if (VariablesByName.TryGetValue(name, out fields))
				fields.Add(field);
			else
				VariablesByName.Add(name, new List<VariableData>() { field });
		}
		// A field named "Me" is kept out of the type's member list, and the type is only updated
		// when CurrentTypeInfo is not null.
		if (name != "Me")
		{
			TypeInfo typeRegistry = CurrentTypeInfo;
			if (typeRegistry != null)
				typeRegistry.AddMemberVariable(name, typeText, arrayRank);
		}
		return field;
	}

	/// <summary>
	/// Clears the recorded names first and then the inherited tables through ResetTables.
	/// </summary>
	public void Reset()
	{
		_recordedNames.Clear();
		ResetTables();
	}

	/// <summary>
	/// Drops the locals of the blocks that are closed when depth blocks are open (depth counts as info.Blocks does).
	/// </summary>
	public void SetBlockDepth(int depth)
	{
		RemoveLocalsFromLevel(LocalVariables.GetLocalLevel(depth));
	}

	public void ClearLocals()
	{
		Locals.Clear();
	}

	/// <summary>
	/// Appends without checking, so a name can appear more than once; Contains in MakeUniqueName
	/// still works with duplicates.
	/// </summary>
	public void RecordName(string name)
	{
		_recordedNames.Add(name);
	}

	/// <summary>
	/// Counterpart of RenameMethodReferences for fields: it picks the same scope key and lets each
	/// field of that scope rewrite its references.
	/// </summary>
	public void RenameFieldReferences(ref string code, string typeName, bool useTypeName, bool isDeclaration, bool smartPointerOnly, bool isStaticContext)
	{
		if (VariablesByScope.Count == 0)
			return;
		string scopeKey, ownerName;
		if (typeName.Length == 0)
		{
			if (TypeScope.Current.NamespaceName.Length > 0)
				scopeKey = TypeScope.Current.NamespaceName + ".Globals";
			else
				scopeKey = "Globals";
			ownerName = "Globals";
		}
		else
		{
			if (useTypeName)
				scopeKey = typeName;
			else
				scopeKey = TypeScope.Current.QualifiedTypeName;
			ownerName = typeName;
		}
		List<VariableData> fields;
		if (VariablesByScope.TryGetValue(scopeKey, out fields))
		{
			foreach (VariableData field in fields)
				field.ProcessClassLevelReferences(ref code, ownerName, isDeclaration, smartPointerOnly, isStaticContext);
		}
	}

	/// <summary>
	/// Counterpart of RenameOuterMethodReferences for fields, with the same nested-type and
	/// Globals-module branches.
	/// </summary>
	public void RenameOuterFieldReferences(ref string code, string typeName, bool isDeclaration, bool smartPointerOnly, bool isStaticContext)
	{
		if (VariablesByScope.Count == 0)
			return;
		if (typeName.Length == 0)
			return;
		string currentType = TypeScope.Current.QualifiedTypeName;
		if (currentType.IndexOf('.') > -1 && TypeScope.Current.TypePath.IndexOf('.') > -1)
		{
			int dot = currentType.LastIndexOf('.');
			string outerType = currentType.Substring(0, dot);
			List<VariableData> fields;
			if (VariablesByScope.TryGetValue(outerType, out fields))
			{
				foreach (VariableData field in fields)
					field.ProcessOuterReferences(ref code, outerType, typeName, isDeclaration, smartPointerOnly, isStaticContext);
			}
		}
		else if (UsesGlobalsModule)
		{
			foreach (string globalsKey in GlobalsKeys)
			{
				List<VariableData> globalFields;
				if (VariablesByScope.TryGetValue(globalsKey, out globalFields))
				{
					foreach (VariableData field in globalFields)
						field.ProcessOuterReferences(ref code, globalsKey, typeName, isDeclaration, smartPointerOnly, isStaticContext);
				}
			}
		}
	}

	/// <summary>
	/// Every local registered so far gets a chance to rewrite code, in the order the locals were
	/// added.
	/// </summary>
	public void RenameLocalReferences(ref string code, bool isDeclaration, bool smartPointerOnly)
	{
		foreach (VariableData local in Locals)
			local.ProcessLocalReferences(ref code, isDeclaration, smartPointerOnly);
	}

	/// <summary>
	/// Counterpart of RenameQualifiedMethodReferences for public fields. It skips fields of the
	/// current type, and when a reference is processed the moved start position becomes the next
	/// search point.
	/// </summary>
	public void RenameQualifiedFieldReferences(ref string code, string typeName, bool isDeclaration, bool smartPointerOnly, bool isStaticContext)
	{
		if (VariablesByName.Count == 0)
			return;
		string ownerName;
		if (typeName.Length == 0)
			ownerName = "Globals";
		else
			ownerName = typeName;
		int dotPos = -1;
		while ((dotPos = TextHelper.IndexOfToken(code, ".", dotPos + 1, false)) > -1)
		{
			if (App.CancelRequested) return;
			int start = dotPos + 1;
			string identifier = Identifiers.ReadIdentifier(code, start);
			List<VariableData> fields;
			if (identifier.Length != 0 && VariablesByName.TryGetValue(identifier, out fields))
			{
				foreach (VariableData field in fields)
				{
					if (field.ScopeKey != TypeScope.Current.QualifiedTypeName && field.ProcessQualifiedReference(ref code, ref start, ownerName, isDeclaration, smartPointerOnly, isStaticContext))
					{
						dotPos = start;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Name-only check over the non-constructor methods of the current type, ignoring case and
	/// parameters. DetectConflict uses it to flag fields that clash with methods.
	/// </summary>
	public bool HasMethod(string name)
	{
		string currentType = TypeScope.Current.QualifiedTypeName;
		if (MethodsByScope.ContainsKey(currentType))
		{
			List<FunctionData> methods = MethodsByScope[currentType];
			for (int i = 0; i < methods.Count; i++)
			{
				if (!methods[i].IsConstructor && TextHelper.EqualsIgnoreCase(methods[i].Name, name))
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same search as the public HasField, but it returns the matching field so AddMethod can give
	/// it a conflict name.
	/// </summary>
	private bool HasField(string name, out VariableData field)
	{
		string currentType = TypeScope.Current.QualifiedTypeName;
		if (VariablesByScope.ContainsKey(currentType))
		{
			List<VariableData> fields = VariablesByScope[currentType];
			for (int i = 0; i < fields.Count; i++)
			{
				if (TextHelper.EqualsIgnoreCase(fields[i].Name, name))
				{
					field = fields[i];
					return true;
				}
			}
		}
		field = null;
		return false;
	}

	public bool HasField(string name)
	{
		string currentType = TypeScope.Current.QualifiedTypeName;
		if (VariablesByScope.ContainsKey(currentType))
		{
			List<VariableData> fields = VariablesByScope[currentType];
			for (int i = 0; i < fields.Count; i++)
			{
				if (TextHelper.EqualsIgnoreCase(fields[i].Name, name))
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Names that are not identifiers are rejected before Locals is searched; the search ignores
	/// case and looks at all levels.
	/// </summary>
	public bool HasLocal(string name)
	{
		if (!Identifiers.IsIdentifier(name))
			return false;
		for (int index = 0; index < Locals.Count; index++)
		{
			if (TextHelper.EqualsIgnoreCase(Locals[index].Name, name))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Like HasLocal, but it only considers locals registered at level 0.
	/// </summary>
	public bool HasTopLevelLocal(string name)
	{
		if (!Identifiers.IsIdentifier(name))
			return false;
		for (int index = 0; index < Locals.Count; index++)
		{
			if (Locals[index].Level == 0 && TextHelper.EqualsIgnoreCase(Locals[index].Name, name))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Checks whether a non-interface base type declares a public or protected instance method with
	/// exactly this name, comparing case-sensitively. Each base type string is used directly as a
	/// MethodsByScope key.
	/// </summary>
	public bool HasInheritedMethod(List<string> baseTypes, string name)
	{
		foreach (string baseType in baseTypes)
		{
			if (!IsInterface(baseType))
			{
				List<FunctionData> methods = null;
				if (MethodsByScope.ContainsKey(baseType))
				{
					methods = MethodsByScope[baseType];
					for (int index = 0; index < methods.Count; index++)
					{
						if (!methods[index].IsPrivate && !methods[index].IsShared && methods[index].Name == name)
							return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Adds one conversion note explaining the rename of name. Any "@" is removed from the name in
	/// the message. RenameReason.None adds nothing, and MemberNamedSameAsNestedType uses a
	/// predefined note kind instead of a text.
	/// </summary>
	public void RecordRename(string name, bool isParameter, RenameReason conflict)
	{
		switch (conflict)
		{
			case RenameReason.None:
				break;

			case RenameReason.SameNameAsType:
				if (isParameter)
					ConversionNotes.Add(CommentNoteType.Note, "The parameter " + name.Replace("@", "") + " was renamed since it may cause conflicts with calls to static members of the user-defined type with this name:");
				else
					ConversionNotes.Add(CommentNoteType.Note, "The variable " + name.Replace("@", "") + " was renamed since it may cause conflicts with calls to static members of the user-defined type with this name:");
				break;

			case RenameReason.FieldSameNameAsOtherClassMember:
				ConversionNotes.Add(CommentNoteType.Note, "The field " + name.Replace("@", "") + " was renamed since Visual Basic does not allow fields to have the same case-insensitive name as other class members:");
				break;

			case RenameReason.SameNameAsEnclosingMethod:
				if (isParameter)
					ConversionNotes.Add(CommentNoteType.Note, "The parameter " + name.Replace("@", "") + " was renamed since Visual Basic will not allow parameters with the same case-insensitive name as their enclosing function or property:");
				else
					ConversionNotes.Add(CommentNoteType.Note, "The local variable " + name.Replace("@", "") + " was renamed since Visual Basic will not allow local variables with the same case-insensitive name as their enclosing function or property:");
				break;

			case RenameReason.SameNameOtherLocal:
				ConversionNotes.Add(CommentNoteType.Note, "The variable " + name.Replace("@", "") + " was renamed since Visual Basic will not allow local variables with the same case-insensitive name as parameters or other local variables:");
				break;

			case RenameReason.LocalSameNameAsClassMember:
				ConversionNotes.Add(CommentNoteType.Note, "The variable " + name.Replace("@", "") + " was renamed since Visual Basic does not handle local variables with the same case-insensitive name as class members well:");
				break;

			case RenameReason.SameNameLocalAsMethodGenericTypeParameter:
				if (isParameter)
					ConversionNotes.Add(CommentNoteType.Note, "The parameter " + name.Replace("@", "") + " was renamed since Visual Basic does not allow parameters with the same case-insensitive name as method-level generic type parameters:");
				else
					ConversionNotes.Add(CommentNoteType.Note, "The variable " + name.Replace("@", "") + " was renamed since Visual Basic does not allow local variables with the same case-insensitive name as method-level generic type parameters:");
				break;

			case RenameReason.SameNameFieldAsClassGenericTypeParameter:
				ConversionNotes.Add(CommentNoteType.Note, "The field " + name.Replace("@", "") + " was renamed since Visual Basic does not allow fields with the same case-insensitive name as class-level generic type parameters:");
				break;

			case RenameReason.MemberNamedSameAsNestedType:
				ConversionNotes.Add(NoteKind.MemberNamedSameAsNestedType);
				break;

			case RenameReason.SameSignatureMethods:
				ConversionNotes.Add(CommentNoteType.Note, "The method " + name.Replace("@", "") + " was renamed since Visual Basic does not allow methods with the same case-insensitive signature:");
				break;
		}
	}

	/// <summary>
	/// Returns the first clash it finds, with None when check is false or nothing clashes. Fields
	/// are checked for a same-name field or method of the current type, then class-level generic
	/// parameters. Locals are checked, in order, for the enclosing method's name, an existing local
	/// (unless level is 0), a member differing only by case, and method-level generic parameters.
	/// </summary>
	private void DetectConflict(bool check, string name, bool isField, string enclosingMethodName, bool checkEnclosingMethod, int level, out RenameReason conflict)
	{
		conflict = RenameReason.None;
		if (check)
		{
			if (isField)
			{
				if (HasField(name) || HasMethod(name))
				{
					conflict = RenameReason.FieldSameNameAsOtherClassMember;
					return;
				}
				List<string> typeParameters = TypeScope.Current.TemplateParameters;
				if (typeParameters != null)
				{
					foreach (string typeParameter in typeParameters)
					{
						if (TextHelper.EqualsIgnoreCase(name, typeParameter))
						{
							conflict = RenameReason.SameNameFieldAsClassGenericTypeParameter;
							return;
						}
					}
				}
			}
			if (!isField)
			{
				bool isTopLevel = level == 0;
				if (checkEnclosingMethod && TextHelper.EqualsIgnoreCase(name, enclosingMethodName))
				{
					conflict = RenameReason.SameNameAsEnclosingMethod;
					return;
				}
				else if (!isTopLevel && HasLocal(name))
				{
					conflict = RenameReason.SameNameOtherLocal;
					return;
				}
				else if (HidesMemberByCase(name))
				{
					conflict = RenameReason.LocalSameNameAsClassMember;
					return;
				}
				if (TypeScope.Current.MethodTemplateParameters != null)
				{
					foreach (string methodTypeParameter in TypeScope.Current.MethodTemplateParameters)
					{
						if (TextHelper.EqualsIgnoreCase(name, methodTypeParameter))
						{
							conflict = RenameReason.SameNameLocalAsMethodGenericTypeParameter;
							return;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Created when the type initializes; Current returns this same object.
	/// </summary>
	public static readonly MemberRegistry Instance = new MemberRegistry();

	public static MemberRegistry Current
	{
		get { return Instance; }
	}

	/// <summary>
	/// A type counts as an interface only if it is found by key and IsAbstractOnly is set; unknown
	/// types are not interfaces.
	/// </summary>
	private bool IsInterface(string typeKey)
	{
		TypeInfo type = FindTypeByKey(typeKey);
		return type != null && type.IsAbstractOnly;
	}

	/// <summary>
	/// Whether a member of the current type or of its base types has the name in VB's case-insensitive sense but not in C++'s.
	/// </summary>
	private bool HidesMemberByCase(string name)
	{
		// With no current type (global scope) no member can be hidden.
		string currentKey = TypeScope.Current.QualifiedTypeName;
		if (currentKey.Length == 0)
		{
			return false;
		}
		// The current type is searched before all of its base types. A member with exactly the
		// same name is not a clash: local "count" against field "Count" gives true, while "Count"
		// against "Count" gives false.
		List<string> keys = GetAllBaseTypeKeys(currentKey);
		keys.Insert(0, currentKey);
		foreach (string key in keys)
		{
			foreach (FunctionData method in GetMethods(key))
			{
				if (!method.IsConstructor && method.Name != name && TextHelper.EqualsIgnoreCase(method.Name, name))
				{
					return true;
				}
			}
			List<VariableData> fields;
			if (VariablesByScope.TryGetValue(key, out fields))
			{
				foreach (VariableData field in fields)
				{
					if (field.Name != name && TextHelper.EqualsIgnoreCase(field.Name, name))
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The keys of the known base types of the current type, all the way up: their members are converted like its own.
	/// </summary>
	public HashSet<string> BaseClassNames
	{
		// Builds a new set on each read, so changes made by the caller do not affect the tables.
		get { return new HashSet<string>(GetAllBaseTypeKeys(TypeScope.Current.QualifiedTypeName)); }
	}

	/// <summary>
	/// The new name of the method whose header is being converted (the C++ line in App.CurrentLine), when the symbol passes renamed it.
	/// </summary>
	public bool TryGetRename(out string newName, out RenameReason reason)
	{
		// Looks the method up from App.CurrentLine, so the result depends on which header line is
		// current.
		FunctionData method = FindDeclaredMethod(App.CurrentLine);
		if (method == null || method.NewName.Length == 0)
		{
			newName = "";
			reason = RenameReason.None;
			return false;
		}
		newName = method.NewName;
		reason = method.RenameReason;
		return true;
	}

	/// <summary>
	/// The method a C++ header declares (in the current type, or in the type its "Type::" qualifier names), best by its parameter count.
	/// </summary>
	private FunctionData FindDeclaredMethod(string header)
	{
		string name = DeclarationText.GetFunctionName(header);
		int open = DeclarationText.FindParameterListStart(header);
		if (name.Length == 0 || open < 0)
		{
			return null;
		}
		string parameters = Brackets.GetParenthesizedText(header, open).Trim();
		// Counts parameters from the text between the parentheses: "" or "void" gives 0, and "int
		// a, float b" gives 2 from the split on top-level commas.
		int parameterCount = parameters.Length == 0 || parameters == "void" ? 0 : TextHelper.SplitTopLevel(parameters, ',', false).Length;
		string key = TypeScope.Current.QualifiedTypeName;
		// Searches backwards from the opening parenthesis for the name, then takes everything
		// before it to look for a "Type::" qualifier.
		int nameIndex = header.LastIndexOf(name, open, System.StringComparison.Ordinal);
		string beforeName = nameIndex > 0 ? header.Substring(0, nameIndex).TrimEnd() : "";
		if (beforeName.EndsWith("::", System.StringComparison.Ordinal))
		{
			// Example: "int Geo::Shape::Area()" gives "int Geo::Shape::"; the text after the last
			// space is "Geo::Shape::", and dropping the trailing "::" leaves "Geo::Shape" for
			// ResolveTypeKey. A leading * or & from a return type like "int *Shape::" is trimmed
			// first.
			string qualifier = beforeName.Substring(beforeName.LastIndexOf(' ') + 1).TrimStart('*', '&');
			key = ResolveTypeKey(qualifier.Substring(0, qualifier.Length - 2));
		}
		FunctionData found = null;
		// An empty key, meaning no current type and no qualifier, falls back to the Globals scope.
		foreach (FunctionData method in GetMethods(key.Length > 0 ? key : GlobalsKey))
		{
			if (method.Name == name && !method.IsConstructor)
			{
				// A method with the same name and parameter count wins at once; otherwise the
				// first method with the same name is used, and constructors are never returned.
				if (method.ParameterCount == parameterCount)
				{
					return method;
				}
				if (found == null)
				{
					found = method;
				}
			}
		}
		return found;
	}

	/// <summary>
	/// Whether the method being declared (of the type with key sourceLocation) hides an inherited method of that name:
	/// overridesBase when an inherited one with its parameter count is virtual, isOverload when none has its parameter count.
	/// </summary>
	public bool HidesInheritedMember(string methodName, string sourceLocation, HashSet<string> knownMethods, out bool overridesBase, out bool isOverload)
	{
		overridesBase = false;
		isOverload = false;
		List<string> baseKeys = GetAllBaseTypeKeys(sourceLocation);
		// Returns false early when the method is not in knownMethods or when no base type has an
		// accessible instance method of that name.
		if (!knownMethods.Contains(methodName) || !HasInheritedMethod(baseKeys, methodName))
		{
			return false;
		}
		FunctionData declared = FindDeclaredMethod(App.CurrentLine);
		bool sameSignatureFound = false;
		foreach (string baseKey in baseKeys)
		{
			foreach (FunctionData method in GetMethods(baseKey))
			{
				// When the declared method cannot be found, any inherited method of that name
				// counts as having the same signature.
				if (method.Name == methodName && !method.IsPrivate && !method.IsShared && !IsInterface(baseKey) && (declared == null || declared.ParameterCount == method.ParameterCount))
				{
					sameSignatureFound = true;
					overridesBase |= method.IsVirtual;
				}
			}
		}
		// isOverload is true only when no inherited method of that name has the same parameter
		// count.
		isOverload = !sameSignatureFound;
		return true;
	}

	/// <summary>
	/// Makes a name the converter gives (a type it had to name) unique among those it gave: "AnonymousClass", then "AnonymousClass2", ...
	/// </summary>
	public void MakeUniqueName(ref string name)
	{
		// Both recorded names and known types count as taken, and the counter starts at 1, so the
		// first retry appends 2. The name finally chosen is recorded.
		string baseName = name;
		int counter = 1;
		while (_recordedNames.Contains(name) || IsKnownType(name))
		{
			counter++;
			name = baseName + counter.ToString();
		}
		RecordName(name);
	}

	/// <summary>
	/// Qualifies the unqualified instance members of the current type in the body of an operator that became a Shared
	/// VB operator: they are members of the object the operator was called on (impliedObjectName). Renamed members take their new name.
	/// </summary>
	public void QualifyImpliedObject(ref string line, string impliedObjectName, string typeName, bool isLocalDeclaration)
	{
		// Does nothing without a type name or outside a type; otherwise it handles the current
		// type's members first, then those of all base types.
		string currentKey = TypeScope.Current.QualifiedTypeName;
		if (typeName.Length == 0 || currentKey.Length == 0)
		{
			return;
		}
		List<string> keys = GetAllBaseTypeKeys(currentKey);
		keys.Insert(0, currentKey);
		foreach (string key in keys)
		{
			List<MemberDefinition> members = new List<MemberDefinition>(GetMethods(key));
			List<VariableData> fields;
			if (VariablesByScope.TryGetValue(key, out fields))
			{
				members.AddRange(fields);
			}
			foreach (MemberDefinition member in members)
			{
				FunctionData method = member as FunctionData;
				// Shared members and constructors are not qualified; they do not belong to the
				// implied object.
				if (member.IsShared || method != null && method.IsConstructor)
				{
					continue;
				}
				string newName = method != null ? method.NewName : ((VariableData)member).NewName;
				int position = -1;
				// Each whole-token use of the member name is checked. An unqualified use that is
				// in scope gets impliedObjectName as its qualifier, except for the name being
				// declared by a local declaration. A use already qualified by impliedObjectName
				// keeps its qualifier, and any other qualifier is left untouched.
				while ((position = TextHelper.IndexOfToken(line, member.Name, position + 1, true)) > -1)
				{
					int start;
					string qualifier = CodeText.ReadQualifier(line, position, out start);
					if (qualifier.Length == 0 && ReferenceParser.IsReferenceInScope(line, member.Name, position, VariableScope.ClassLevel, false, key, member.OwnerTypeName, member.ClassName, "", typeName, isLocalDeclaration, CodeOrigin.UserCode, false) && !(isLocalDeclaration && DeclarationText.DeclaredNameIndex(line) == position))
					{
						qualifier = impliedObjectName + ".";
					}
					else if (qualifier != impliedObjectName + ".")
					{
						continue;
					}
					string qualified = qualifier + (newName.Length > 0 ? newName : member.Name);
					// Replaces the text from the qualifier's start through the member name.
					// Example: with implied object "left", "x = value + 1" becomes "x = left.value
					// + 1". The position then moves to the end of the inserted text, so the search
					// resumes after it.
					line = StringHelper.Splice(line, start, position + member.Name.Length - start, qualified);
					position = start + qualified.Length - 1;
				}
			}
		}
	}
}
