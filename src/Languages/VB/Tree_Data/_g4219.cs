/*
 * Records method, field, enum constant and local variable definitions in shared lookup tables,
 * then rewrites references to them inside code strings. The Add methods file each class member
 * under its qualified scope name (MethodsByScope, MemberVariables), and also under its bare name
 * in MethodsByName or VariablesByName when it is neither private nor protected. Locals go into the
 * Locals list. Scope names come from TypeScope.Current, and members with an empty class name are
 * filed under a "Globals" scope. The Rename methods pick a scope list or scan the text for names,
 * then pass the code by reference to each recorded definition, which edits it in place. A scope's
 * definitions must therefore be added before the Rename passes run over it, and Reset empties the
 * recorded names and calls ResetTables.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Singleton holding the definition tables inherited from DefinitionTables. The private constructor
/// leaves Current as the only instance, so every caller reads and writes the same tables.
/// </summary>
internal sealed class MemberRegistry : DefinitionTables
{
    /// <summary>
    /// Shared instance used by all callers; its state lasts until Reset is called.
    /// </summary>
    public static readonly MemberRegistry Current = new MemberRegistry();

    /// <summary>
    /// Names passed to RecordName, in call order; duplicates are kept, and Reset empties the list.
    /// </summary>
    List<string> recordedNames = new List<string>();

	private MemberRegistry()
	{
	}

    /// <summary>
    /// Builds one FunctionData for a declared method and files it by scope, and by name when
    /// visible. If a field with the same name already exists in the current scope, that field is
    /// marked for renaming. The method itself never receives a conflict rename here; renameReason
    /// can only become MemberNamedSameAsNestedType.
    /// </summary>
    public void AddMethod(string name, string className, bool isPrivate, bool isProtected, bool isShared, int parameterCount, int requiredParameterCount, List<ParameterData> parameters, string returnTypeName, string returnTemplateArguments, string returnArraySuffix, bool returnIsConst, bool hasReturnType, bool isVariadic, bool isImplicitlyCreated, TypeCategory returnCategory, bool returnIsPointer, bool returnIsReference, bool resolveGenericArguments, bool keepTypeNameAsKey, TemplateContext context, string aliasName, bool isVirtual, bool isPureVirtual, bool isGenerated)
	{
        // Nothing is recorded in this case: no table entry is made and no field rename is
        // triggered.
        if (isImplicitlyCreated && isShared)

        { // Don't record a method definition that was implicitly created in a Class Initializer base constructor.
            return;
        }

        // Stays None unless the class branch below finds a nested type with the method's name.
        RenameReason renameReason = RenameReason.None;

        string typeName;
        string qualifiedTypeName;
        // With keepTypeNameAsKey the class name is used as given for both names, and the method is
        // kept out of MethodsByScope further down.
        if (keepTypeNameAsKey)
        {
            typeName = className;
            qualifiedTypeName = typeName;
        }
        else if (className.Length == 0)
        {
            // Members with no class go to a Globals scope inside the current namespace, for
            // example namespace "App.Core" gives the key "App.Core.Globals". They are always
            // treated as shared.
            typeName = "Globals";
            if (TypeScope.Current.NamespaceName.Length > 0)
                qualifiedTypeName = TypeScope.Current.NamespaceName + "." + typeName;
            else
                qualifiedTypeName = typeName;
            isShared = true;
        }
        else
        {
            typeName = className;
            // The scope key comes from TypeScope.Current, not from className, so the current scope
            // must already be the class being declared when this is called.
            qualifiedTypeName = TypeScope.Current.QualifiedTypeName;

            // Example: a method "Node" in class "Outer", when the type "Outer.Node" is known, gets
            // MemberNamedSameAsNestedType.
            if (IsKnownType(className + "." + name))
                renameReason = RenameReason.MemberNamedSameAsNestedType;
        }

        // The last argument is true only when a rename reason was found above.
        string adjustedName = Options.LanguageOptions._g242(name, "" /* No variable type is supplied for a function. */, renameReason != RenameReason.None);

        // A context supplied by the caller is reused; otherwise one is built from the return type
        // name and its template arguments.
        TemplateContext templateContext;
        if (context == null)
            templateContext = new TemplateContext(returnTypeName, returnTemplateArguments);
        else
            templateContext = context;

        FunctionData method = new FunctionData(name, typeName, qualifiedTypeName, isPrivate, isProtected, isShared, parameterCount, requiredParameterCount, parameters, returnTypeName, returnTemplateArguments, returnArraySuffix, returnIsConst, hasReturnType, isVariadic, returnCategory, returnIsPointer, returnIsReference, templateContext, resolveGenericArguments, renameReason, adjustedName, isVirtual, isPureVirtual);

        if (!keepTypeNameAsKey)
        {
            // Called with the new method and the scope table before the method is appended to its
            // scope list.
            _g2622._g2623(method, MethodsByScope);
            if (!MethodsByScope.ContainsKey(qualifiedTypeName)) // Includes members of the Global class, or root-level elements in a def file.
                MethodsByScope.Add(qualifiedTypeName, new List<FunctionData>());
            // One list per scope key, so overloads and every other method of a class share a list,
            // in declaration order.
            MethodsByScope[qualifiedTypeName].Add(method);
        }

        // Only methods that are neither private nor protected are filed by bare name. The
        // name-based scans in RenameQualifiedMethodReferences and RenameConstructorCalls can
        // therefore only find these; private and protected methods are reachable only through
        // their scope list.
        if (!isPrivate && !isProtected)
        { // Neither private nor protected.
            List<FunctionData> sameNamedMethods;
            // The key is the unadjusted name, and one list gathers same-named methods from every
            // class.
            if (MethodsByName.TryGetValue(name, out sameNamedMethods))
                sameNamedMethods.Add(method);
            else
            {
                MethodsByName.Add(name, new List<FunctionData>() { method });
            }

            // The alias copy shares every setting with the original, including the adjusted name
            // and rename reason. It is filed only by name and never put into MethodsByScope.
            if (aliasName.Length > 0)
            { // It also goes by an alias name.
                // Record it under that name as well.
                FunctionData aliasMethod = new FunctionData(aliasName, typeName, qualifiedTypeName, isPrivate, isProtected, isShared, parameterCount, requiredParameterCount, parameters, returnTypeName, returnTemplateArguments, returnArraySuffix, returnIsConst, hasReturnType, isVariadic, returnCategory, returnIsPointer, returnIsReference, templateContext, resolveGenericArguments, renameReason, adjustedName, isVirtual, isPureVirtual);

                List<FunctionData> sameNamedAliasMethods;
                if (MethodsByName.TryGetValue(aliasName, out sameNamedAliasMethods))
                    sameNamedAliasMethods.Add(aliasMethod);
                else
                {
                    MethodsByName.Add(aliasName, new List<FunctionData>() { aliasMethod });
                }
            }
        }

        // Checks the fields of the current TypeScope scope only.
        VariableData existingField;
        if (HasField(name, out existingField)) // It's a field.
        { // Visual Basic would complain that the field already exists in the class.
            string newName;
            // The conflict name for the existing field depends on whether that field is private.
            if (existingField.IsPrivate) // Private
                newName = Options.LanguageOptions.GetConflictName(existingField.Name, IdentifierKind.PrivateField);
            else
                newName = Options.LanguageOptions.GetConflictName(existingField.Name, IdentifierKind.NonPrivateField);
            // The field, not the method, takes the new name, so a method added after a same-named
            // field leaves the method's name as it is.
            existingField.SetRename(RenameReason.FieldSameNameAsOtherClassMember, newName);
        }
	}

	/// <summary>
	/// Forwards the code together with the scope-keyed method and field tables to _g948._g975,
	/// which may rewrite the code.
	/// </summary>
	public void ApplyRenames(ref string code, string className, string memberName, bool isHeaderFile)
	{
        _g948._g975(ref code, className, memberName, isHeaderFile, MethodsByScope, MemberVariables);
    }

    /// <summary>
    /// Rewrites references in the code to the methods recorded for one scope: the current type, the
    /// given class name, or the Globals scope.
    /// </summary>
    public void RenameMethodReferences(
        ref string code,
        string className,
        bool useClassName,
        bool isDeclaration,
        Dictionary<string, List<int>> noCopyParameters,
        bool smartPointerOnly,
        List<Copyright_LorriVik_g2356> renamedReferences,
        bool isStaticContext
    )
    {
        // Nothing has been recorded by scope yet, so there is nothing to match.
        if (MethodsByScope.Count == 0)
            return;

        string lookupName;
        string ownerName;
        // Same key construction as AddMethod uses for class-less members, so Globals methods
        // recorded in the current namespace are found.
        if (className.Length == 0)
        {
            if (TypeScope.Current.NamespaceName.Length > 0)
                lookupName = TypeScope.Current.NamespaceName + ".Globals";
            else
                lookupName = "Globals";
            ownerName = "Globals";
        }
        else
        {
            // With useClassName the class name itself is the key, which matches only scopes
            // recorded under exactly that string.
            if (useClassName)
                lookupName = className;
            else
                lookupName = TypeScope.Current.QualifiedTypeName;
            ownerName = className;
        }

        List<FunctionData> methods;
        if (MethodsByScope.TryGetValue(lookupName, out methods))
        {
            // Every method of the scope gets a pass over the code; unlike the constructor pass,
            // there is no early stop.
            foreach (FunctionData method in methods)
            {
                method.ProcessClassLevelCalls(ref code, ownerName, isDeclaration, noCopyParameters, smartPointerOnly, renamedReferences, isStaticContext);
            }
        }
    }

    /// <summary>
    /// Lets code inside a nested scope reach methods of its enclosing scope, one level up from the
    /// current qualified type name.
    /// </summary>
    public void RenameOuterMethodReferences(
        ref string code,
        string className,
        bool isDeclaration,
        Dictionary<string, List<int>> noCopyParameters,
        bool smartPointerOnly,
        List<Copyright_LorriVik_g2356> renamedReferences,
        bool isStaticContext
    )
    {
        // Nothing has been recorded by scope yet, so there is nothing to match.
        if (MethodsByScope.Count == 0)
            return;

        if (className.Length == 0)
            return; // Field initializers can't reference items in the Globals class.


        string qualifiedTypeName = TypeScope.Current.QualifiedTypeName;

        // Requires a dot in both the qualified type name and the type path. Example: "Outer.Inner"
        // gives the parent key "Outer". A name without a dot has no parent to look in.
        if (qualifiedTypeName.IndexOf('.') > -1 && TypeScope.Current.TypePath.IndexOf('.') > -1)
        { // It's within a module or namespace other than the lowest level namespace.
            // If it's in a class, but wasn't the class type name, then it's a field initializer.
            // The parent namespace or module should be eligible to reference its own members (if it's a module or moved out namespace member) supporting arbitrarily deep subnamespace nesting.
            int lastDot = qualifiedTypeName.LastIndexOf('.');
            string parentName = qualifiedTypeName.Substring(0, lastDot);

            List<FunctionData> outerMethods;
            if (MethodsByScope.TryGetValue(parentName, out outerMethods))
            {
                foreach (FunctionData method in outerMethods)
                {
                    // Each outer method receives both the parent scope name and the current class
                    // name.
                    method.ProcessCalls(ref code, parentName, className, isDeclaration, noCopyParameters, smartPointerOnly, renamedReferences, isStaticContext);
                }
            }
        }
    }

    /// <summary>
    /// Runs up to three passes. The first handles constructors of the current scope. The second
    /// handles a MyBase.New call against the base types, and the third handles each New expression
    /// in the text. The last two are skipped when smartPointerOnly is set.
    /// </summary>
    public void RenameConstructorCalls(
        ref string code,
        string className,
        List<BaseTypeInfo> baseTypes,
        bool isDeclaration,
        Dictionary<string, List<int>> noCopyParameters,
        bool smartPointerOnly,
        List<Copyright_LorriVik_g2356> renamedReferences,
        bool isStaticContext
    )
    {
        // Scope key and owner are chosen the same way as in RenameMethodReferences, but without a
        // useClassName option.
        string lookupName, ownerName;
        if (className.Length == 0)
        {
            if (TypeScope.Current.NamespaceName.Length > 0)
                lookupName = TypeScope.Current.NamespaceName + ".Globals";
            else
                lookupName = "Globals";
            ownerName = "Globals";
        }
        else
        {
            lookupName = TypeScope.Current.QualifiedTypeName;
            ownerName = className;
        }

        List<FunctionData> methods;
        // Only constructors are tried, and the first one that reports the call as handled ends the
        // loop, so at most one constructor rewrites it.
        if (MethodsByScope.Count > 0 && MethodsByScope.TryGetValue(lookupName, out methods))
        {
            foreach (FunctionData method in methods)
            {
                if (method.IsConstructor) // It's a constructor.
                {
                    if (method.ProcessConstructorCall(ref code, ownerName, isDeclaration, noCopyParameters, smartPointerOnly, renamedReferences))
                        break;
                }
            }
        }

        // Base types are looked up in MethodsByName by their plain Name, so only visible methods
        // recorded under the base type's name can match.
        if (!smartPointerOnly && MethodsByName.Count > 0 && baseTypes != null)
        { // Passed in base class defs will be null when Class Initializer fields were implicitly created in them since they don't reference a specific class name that can be searched for in the defs.
            foreach (BaseTypeInfo baseType in baseTypes)
            {
                List<FunctionData> baseMethods;
                if (MethodsByName.TryGetValue(baseType.Name, out baseMethods))
                {
                    // Only the first MyBase.New token, searched from the start of the code, is
                    // offered to the base methods. The position is not searched again after a
                    // rewrite.
                    int baseCallPosition = TextHelper.IndexOfToken(code, "MyBase.New", 0, true);
                    if (baseCallPosition > -1)
                    {
                        foreach (FunctionData baseMethod in baseMethods)
                        {
                            // baseType.Key is passed alongside the owner, and the first base
                            // method that reports success ends that base type's loop.
                            if (baseMethod.ProcessBaseConstructorCall(ref code, baseCallPosition, ownerName, baseType.Key, isDeclaration, noCopyParameters, smartPointerOnly, renamedReferences))
                                break;
                        }
                    }
                }
            }
        }

        if (!smartPointerOnly)
        {
            // Starts at -1 so that the first search begins at index 0.
            int position = -1;
            // Each search resumes one character past the last New found, in the code as it stands
            // after any rewrite made on the previous round.
            while ((position = TextHelper.IndexOfToken(code, VbKeywords.New, position + 1, true)) > -1)
            {
                // Returning here leaves any rewrites already made in the code.
                if (App.CancelRequested)
                    return;

                int afterKeyword = position + VbKeywords.New.Length;
                // Reads the possibly qualified type name that follows New; if no name follows, the
                // match is skipped.
                string foundName = Identifiers.ReadQualifiedIdentifier(code, afterKeyword);
                if (foundName.Length > 0)
                {
                    // The name read after New is passed through _g3132 before it is used as a key.
                    string typeName = Copyright_LorriVik_g3081._g3132(foundName);
                    List<FunctionData> typeMethods;
                    // Methods recorded for that type's scope are tried first. If one handles the
                    // call, the name-based lookup below is skipped for this New.
                    if (MethodsByScope.TryGetValue(typeName, out typeMethods))
                    {
                        bool handled = false;
                        foreach (FunctionData typeMethod in typeMethods)
                        {
                            if (typeMethod.ProcessNamedCall(ref code, typeName, afterKeyword, ownerName, isDeclaration, noCopyParameters, smartPointerOnly, renamedReferences, isStaticContext))
                            {
                                handled = true;
                                break;
                            }
                        }
                        if (handled)
                            continue;
                    }

                    List<FunctionData> namedMethods;
                    // Otherwise visible methods recorded under that bare name are tried, and the
                    // first success stops the loop.
                    if (MethodsByName.TryGetValue(typeName, out namedMethods))
                    {
                        foreach (FunctionData namedMethod in namedMethods)
                        {
                            if (namedMethod.ProcessNamedCall(ref code, typeName, afterKeyword, ownerName, isDeclaration, noCopyParameters, smartPointerOnly, renamedReferences, isStaticContext))
                                break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scans every dot in the code and offers the identifier after it to the visible methods
    /// recorded under that name.
    /// </summary>
    public void RenameQualifiedMethodReferences(
        ref string code,
        string className,
        bool isDeclaration,
        Dictionary<string, List<int>> noCopyParameters,
        bool smartPointerOnly,
        List<Copyright_LorriVik_g2356> renamedReferences,
        bool isStaticContext
    )
    {
        if (MethodsByName.Count == 0)
            return;

        string ownerName;
        if (className.Length == 0)
            ownerName = "Globals";
        else
            ownerName = className;

        int dotPosition = -1;
        // IndexOfTokenExact is given a single character, so each '.' outside whatever the helper
        // skips is visited in turn.
        while ((dotPosition = TextHelper.IndexOfTokenExact(code, '.', dotPosition + 1)) > -1)
        {
            if (App.CancelRequested)
                return;

            int namePosition = dotPosition + 1;
            string identifier = Identifiers.ReadIdentifier(code, namePosition);
            // Dots that follow Me or MyBase are left out of this scan.
            if (identifier.Length > 0 && !TextHelper.EndsWithTokenAt(code, dotPosition - 1, VbKeywords.Me, false, false, true) && !TextHelper.EndsWithTokenAt(code, dotPosition - 1, VbKeywords.MyBase, false, false, true))
            { // The identifier we found wasn't preceded by "base" or "this" for a class.
                List<FunctionData> methods;
                if (MethodsByName.TryGetValue(identifier, out methods))
                {
                    foreach (FunctionData method in methods)
                    {
                        // A successful call can move namePosition. dotPosition is set to it so
                        // that the next search starts after the processed call. Example: a dot at
                        // 10 whose call reports 25 makes the next search begin at 26.
                        if (method.ProcessFunctionCall(ref code, ref namePosition, ownerName, isDeclaration, noCopyParameters, smartPointerOnly, renamedReferences, isStaticContext))
                        {
                            dotPosition = namePosition;
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Records a local or parameter. Any conflict with the enclosing method, another local, a field
    /// or a method type parameter is detected first and noted, and the new local then replaces any
    /// earlier one of the same name.
    /// </summary>
    public VariableData AddLocalVariable(string name, bool isParameter, string typeText, int scopeLevel, bool isPointer, bool isReference, TypeCategory category, string arraySuffix, bool isConstType, string templateArguments, bool isConst, string enclosingMethodName, bool checkEnclosingMethod, bool resolveGenericArguments)
	{
        // Starts as None, so the conflict check below always runs.
        RenameReason renameReason = RenameReason.None;

        if (renameReason == RenameReason.None)
            DetectConflict(true, name, false, enclosingMethodName, checkEnclosingMethod, scopeLevel, out renameReason);

        // The adjusted name is flagged when any conflict reason was found.
        string adjustedName = Options.LanguageOptions._g243(name, "", renameReason != RenameReason.None);


        // A found conflict adds a conversion note right away, unlike AddField, which records no
        // note.
        if (renameReason != RenameReason.None)
            RecordRename(name, isParameter, renameReason);

        TemplateContext context = new TemplateContext(typeText, templateArguments);

        // Built as a non-field with empty owner names, at the given scope level.
        VariableData local = new VariableData(name, false, "", "", false, false, typeText, false, isPointer, isReference, category, renameReason, scopeLevel, arraySuffix, isConstType, templateArguments, isConst, context, resolveGenericArguments, adjustedName, false);

        // A redeclared name is passed to RemoveLocal before the new entry is appended, so lookups
        // by name meet the latest declaration.
        if (HasLocalDefinition(name)) // A local of that name is already defined.
            Copyright_LorriVik_g991.RemoveLocal(name, Locals);

        Locals.Add(local);

        return local;
    }
    /// <summary>
    /// Builds a field definition with the same scope resolution as AddMethod, then checks it
    /// against existing members and type parameters. The field is filed by scope and, when visible,
    /// by name, and also added to the current type's member list.
    /// </summary>
    public VariableData AddField(string name, bool isPrivate, bool isProtected, string className, string typeText, bool isShared, bool isPointer, bool isReference, TypeCategory category, string arraySuffix, int arrayRank, bool isConstType, string templateArguments, bool isConst, bool resolveGenericArguments, bool keepTypeNameAsKey, TemplateContext context = null)
	{
        RenameReason renameReason = RenameReason.None;

        string typeName;
        string qualifiedTypeName;
        // With keepTypeNameAsKey the field is not filed under MemberVariables below.
        if (keepTypeNameAsKey)
        {
            typeName = className;
            qualifiedTypeName = typeName;
        }
        else if (className.Length == 0)
        {
            typeName = "Globals";
            if (TypeScope.Current.NamespaceName.Length > 0)
                qualifiedTypeName = TypeScope.Current.NamespaceName + "." + typeName;
            else
                qualifiedTypeName = typeName;
            // Fields with no class are treated as shared Globals members.
            isShared = true;
        }
        else
        {
            typeName = className;
            qualifiedTypeName = TypeScope.Current.QualifiedTypeName;

            if (IsKnownType(className + "." + name))
                renameReason = RenameReason.MemberNamedSameAsNestedType;
        }

        // Runs only when no nested-type conflict was found, with field rules and scope level 0.
        if (renameReason == RenameReason.None)
            DetectConflict(true, name, true, "", false, 0, out renameReason);

        // Unlike the method and local versions, the field's privacy is also passed in.
        string adjustedName = Options.LanguageOptions._g244(name, "" /* No variable type is supplied for a field. */, isPrivate, renameReason != RenameReason.None);

        TemplateContext templateContext;
        // A context supplied by the caller is reused; otherwise one is built from the type text
        // and template arguments.
        if (context == null)
            templateContext = new TemplateContext(typeText, templateArguments);
        else
            templateContext = context;

        VariableData field = new VariableData(name, true, typeName, qualifiedTypeName, isPrivate, isProtected, typeText, isShared, isPointer, isReference, category, renameReason, 0, arraySuffix, isConstType, templateArguments, isConst, templateContext, resolveGenericArguments, adjustedName, false);

        if (!keepTypeNameAsKey)
        {
            if (!MemberVariables.ContainsKey(qualifiedTypeName))
                MemberVariables.Add(qualifiedTypeName, new List<VariableData>());
            MemberVariables[qualifiedTypeName].Add(field);
        }

        // Only fields that are neither private nor protected are visible to
        // RenameQualifiedFieldReferences.
        if (!isPrivate && !isProtected) // Neither private nor protected.
        {
            List<VariableData> sameNamedFields;
            if (VariablesByName.TryGetValue(name, out sameNamedFields))
                sameNamedFields.Add(field);
            else
            {
                VariablesByName.Add(name, new List<VariableData>() { field });
            }
        }

        // A field named Me is kept out of the current type's member list. arrayRank is used only
        // in this call.
        if (name != VbKeywords.Me)
        {
            ClassData currentType = CurrentTypeInfo;
            if (currentType != null)
                currentType.AddMemberVariable(name, typeText, arrayRank);
        }

        return field;
    }
    /// <summary>
    /// Files the constant both under the enum's name as a scope key and under its own bare name,
    /// whatever its visibility.
    /// </summary>
    public void AddEnumConstant(string name, string enumName)
	{ // This is for known Visual Basic enumeration constant names.
        
        // An empty name records nothing.
        if (name.Length == 0)
            return;

        // If _g3009 finds a type for the enum name, the constant is also passed to it through
        // _g2810.
        ClassData enumType = _g3009(enumName, 0);
        if (enumType != null)
            enumType._g2810(name, false, CodeOrigin.UserCode);

        // The constant is a shared, const field of enum category whose owner and qualified owner
        // are both the enum name, with no rename.
        VariableData constant = new VariableData(name, true, enumName, enumName, false, false, enumName, true, false, false, TypeCategory.EnumType, RenameReason.None, 0, "", false, "", true, new TemplateContext(), false, "", true);

        // The enum name is used as given, not joined to the current TypeScope namespace.
        if (!MemberVariables.ContainsKey(enumName))
            MemberVariables.Add(enumName, new List<VariableData>());
        MemberVariables[enumName].Add(constant);

        List<VariableData> sameNamedMembers;
        if (VariablesByName.TryGetValue(name, out sameNamedMembers))
            sameNamedMembers.Add(constant);
        else
        {
            VariablesByName.Add(name, new List<VariableData>() { constant });
        }
	}

    /// <summary>
    /// Clears the recorded names, then the inherited tables through ResetTables.
    /// </summary>
    public void Reset()
    {
        recordedNames.Clear();
        ResetTables();
    }

    /// <summary>
    /// Passes the scope level and Locals to RemoveLocalsFromLevel.
    /// </summary>
    public void RemoveLocals(int scopeLevel)
    {
        Copyright_LorriVik_g991.RemoveLocalsFromLevel(scopeLevel, Locals);
    }

    /// <summary>
    /// Drops every local and parameter but leaves class-level definitions in place.
    /// </summary>
    public void ClearLocals()
    {
        Locals.Clear();
    }

    public void RecordName(string name)
    {
        recordedNames.Add(name);
    }

    /// <summary>
    /// Field counterpart of RenameMethodReferences: it picks the same scope key and asks each field
    /// in that scope to rewrite its references.
    /// </summary>
    public void RenameFieldReferences(ref string code, string className, bool useClassName, bool isDeclaration, bool smartPointerOnly, List<Copyright_LorriVik_g2356> renamedReferences, bool isStaticContext)
	{
        // Nothing has been recorded by scope yet, so there is nothing to match.
        if (MemberVariables.Count == 0)
            return;

        string lookupName;
        string ownerName;
        if (className.Length == 0)
        {
            if (TypeScope.Current.NamespaceName.Length > 0)
                lookupName = TypeScope.Current.NamespaceName + ".Globals";
            else
                lookupName = "Globals";
            ownerName = "Globals";
        }
        else
        {
            if (useClassName)
                lookupName = className;
            else
                lookupName = TypeScope.Current.QualifiedTypeName;
            ownerName = className;
        }

        List<VariableData> fields;
        if (MemberVariables.TryGetValue(lookupName, out fields))
        {
            foreach (VariableData field in fields)
            {
                field.ProcessClassLevelReferences(ref code, ownerName, isDeclaration, smartPointerOnly, renamedReferences, isStaticContext);
            }
        }
    }

    /// <summary>
    /// Field counterpart of RenameOuterMethodReferences, one scope level up.
    /// </summary>
    public void RenameOuterFieldReferences(ref string code, string className, bool isDeclaration, bool smartPointerOnly, List<Copyright_LorriVik_g2356> renamedReferences, bool isStaticContext)
	{
        if (MemberVariables.Count == 0)
            return;

        // An empty class name means Globals code, which has no outer scope to search.
        if (className.Length == 0)
            return;

        string qualifiedTypeName = TypeScope.Current.QualifiedTypeName;

        // Example: "Outer.Inner" gives the parent key "Outer". Without a dot in both names nothing
        // is done.
        if (qualifiedTypeName.IndexOf('.') > -1 && TypeScope.Current.TypePath.IndexOf('.') > -1)
        { // It's within a module or namespace other than the lowest level namespace.
            int lastDot = qualifiedTypeName.LastIndexOf('.');
            string parentName = qualifiedTypeName.Substring(0, lastDot);

            List<VariableData> outerFields;
            if (MemberVariables.TryGetValue(parentName, out outerFields))
            {
                foreach (VariableData field in outerFields)
                {
                    field.ProcessOuterReferences(ref code, parentName, className, isDeclaration, smartPointerOnly, renamedReferences, isStaticContext);
                }
            }
        }
    }

    /// <summary>
    /// Every local is tried in the order it was added, with no filtering by scope level.
    /// </summary>
    public void RenameLocalReferences(ref string code, bool isDeclaration, bool smartPointerOnly, List<Copyright_LorriVik_g2356> renamedReferences)
	{
        foreach (VariableData local in Locals)
        {
            local.ProcessLocalReferences(ref code, isDeclaration, smartPointerOnly, renamedReferences);
        }
    }

    /// <summary>
    /// Field counterpart of RenameQualifiedMethodReferences; it walks dots and matches the
    /// following identifier against visible fields and enum constants.
    /// </summary>
    public void RenameQualifiedFieldReferences(ref string code, string className, bool isDeclaration, bool smartPointerOnly, List<Copyright_LorriVik_g2356> renamedReferences, bool isStaticContext)
	{
        // Nothing has been recorded by name yet, so there is nothing to match.
        if (VariablesByName.Count == 0)
            return;

        string ownerName;
        if (className.Length == 0)
            ownerName = "Globals";
        else
            ownerName = className;

        int dotPosition = -1;
        while ((dotPosition = TextHelper.IndexOfTokenExact(code, '.', dotPosition + 1)) > -1)
        {
            if (App.CancelRequested)
                return;

            int namePosition = dotPosition + 1;
            string identifier = Identifiers.ReadIdentifier(code, namePosition);
            // Dots after Me or MyBase are skipped, as in the method scan.
            if (identifier.Length > 0 && !TextHelper.EndsWithTokenAt(code, dotPosition - 1, VbKeywords.Me, false, false, true) && !TextHelper.EndsWithTokenAt(code, dotPosition - 1, VbKeywords.MyBase, false, false, true))
            { // The identifier we found wasn't preceded by "base" or "this" for a class.
                List<VariableData> fields;
                if (VariablesByName.TryGetValue(identifier, out fields))
                {
                    foreach (VariableData field in fields)
                    {
                        // The first field that reports success moves the scan past the rewritten
                        // reference.
                        if (field.ProcessQualifiedReference(ref code, ref namePosition, ownerName, isDeclaration, smartPointerOnly, renamedReferences, isStaticContext))
                        {
                            dotPosition = namePosition;
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Searches only the methods recorded for the current TypeScope scope. Constructors are
    /// ignored, and names are compared through _g2932.
    /// </summary>
    public bool HasMethod(string name)
	{
        string qualifiedTypeName = TypeScope.Current.QualifiedTypeName;

        if (MethodsByScope.ContainsKey(qualifiedTypeName))
        {
            List<FunctionData> methods = MethodsByScope[qualifiedTypeName];
            for (int index = 0; index < methods.Count; index++)
            {
                if (!methods[index].IsConstructor && TextHelper._g2932(methods[index].Name, name))
                    return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Returns the first matching field of the current scope so its caller can rename it; the out
    /// value is null when none matches.
    /// </summary>
    private bool HasField(string name, out VariableData field)
	{
        string qualifiedTypeName = TypeScope.Current.QualifiedTypeName;

        if (MemberVariables.ContainsKey(qualifiedTypeName))
        {
            List<VariableData> fields = MemberVariables[qualifiedTypeName];
            for (int index = 0; index < fields.Count; index++)
            {
                if (TextHelper._g2932(fields[index].Name, name))
                {
                    field = fields[index];
                    return true;
                }
            }
        }

        field = null;
        return false;
    }
    /// <summary>
    /// Same search as the overload above, without returning the field.
    /// </summary>
    public bool HasField(string name)
    {
        string qualifiedTypeName = TypeScope.Current.QualifiedTypeName;

        if (MemberVariables.ContainsKey(qualifiedTypeName))
        {
            List<VariableData> fields = MemberVariables[qualifiedTypeName];
            for (int index = 0; index < fields.Count; index++)
            {
                if (TextHelper._g2932(fields[index].Name, name))
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Strings that are not identifiers return false before any local is checked.
    /// </summary>
    public bool HasLocal(string name)
    {
        if (!Identifiers.IsIdentifier(name))
            return false;

        for (int index = 0; index < Locals.Count; index++)
        {
            if (TextHelper._g2932(Locals[index].Name, name))
                return true;
        }

        return false;
    }
    /// <summary>
    /// Like HasLocal, but matches only locals at scope level 0.
    /// </summary>
    public bool HasTopLevelLocal(string name)
	{
        if (!Identifiers.IsIdentifier(name))
            return false;

        for (int index = 0; index < Locals.Count; index++)
        {
            if (Locals[index].Level == 0 && TextHelper._g2932(Locals[index].Name, name))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Forwards to _g3059 unchanged.
    /// </summary>
    public void SplitName(string fullName, out string qualifier, out string typeName, out string memberName)
    {
        _g3059(fullName, out qualifier, out typeName, out memberName);
    }

    /// <summary>
    /// Checks direct base types only, by their Key, and skips interfaces. A match needs a method
    /// that is neither private nor shared. Names are compared with ==, so this check is exact and
    /// ordinal, unlike the _g2932 checks elsewhere.
    /// </summary>
    public bool HasInheritedMethod(List<BaseTypeInfo> baseTypes, string name)
    {
        foreach (BaseTypeInfo baseType in baseTypes)
        {
            if (!baseType.IsInterface)
            {
                List<FunctionData> methods = null;
                if (MethodsByScope.ContainsKey(baseType.Key))
                {
                    methods = MethodsByScope[baseType.Key];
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
    /// Adds one conversion note for the rename reason. Any "@" is removed from the name shown. None
    /// and unlisted reasons add nothing.
    /// </summary>
    public void RecordRename(string name, bool isParameter, RenameReason reason)
    {
        switch (reason)
        {
            case RenameReason.SameNameAsType:
                if (isParameter)
                {
                    ConversionNotes.Add(CommentNoteType.Note, "The parameter " + name.Replace("@", "") + " was renamed since it may cause conflicts with calls to static members of the user-defined type with this name:");
                }
                else
                {
                    ConversionNotes.Add(CommentNoteType.Note, "The variable " + name.Replace("@", "") + " was renamed since it may cause conflicts with calls to static members of the user-defined type with this name:");
                }
                break;

            case RenameReason.FieldSameNameAsOtherClassMember:
                ConversionNotes.Add(CommentNoteType.Note, "The field " + name.Replace("@", "") + " was renamed since Visual Basic does not allow fields to have the same name as other class members:");
                break;

            case RenameReason.SameNameAsEnclosingMethod:
                if (isParameter)
                {
                    ConversionNotes.Add(CommentNoteType.Note, "The parameter " + name.Replace("@", "") + " was renamed since Visual Basic will not allow parameters with the same name as their enclosing function or property:");
                }
                else
                {
                    ConversionNotes.Add(CommentNoteType.Note, "The local variable " + name.Replace("@", "") + " was renamed since Visual Basic will not allow local variables with the same name as their enclosing function or property:");
                }
                break;

            case RenameReason.SameNameOtherLocal:
                ConversionNotes.Add(CommentNoteType.Note, "The variable " + name.Replace("@", "") + " was renamed since Visual Basic will not allow local variables with the same name as parameters or other local variables:");
                break;

            case RenameReason.LocalSameNameAsClassMember:
                ConversionNotes.Add(CommentNoteType.Note, "The variable " + name.Replace("@", "") + " was renamed since Visual Basic does not handle local variables named the same as class members well:");
                break;

            case RenameReason.SameNameLocalAsMethodGenericTypeParameter:
                if (isParameter)
                {
                    ConversionNotes.Add(CommentNoteType.Note, "The parameter " + name.Replace("@", "") + " was renamed since Visual Basic does not allow parameters with the same name as method-level generic type parameters:");
                }
                else
                {
                    ConversionNotes.Add(CommentNoteType.Note, "The variable " + name.Replace("@", "") + " was renamed since Visual Basic does not allow local variables with the same name as method-level generic type parameters:");
                }
                break;

            case RenameReason.SameNameFieldAsClassGenericTypeParameter:
                ConversionNotes.Add(CommentNoteType.Note, "The field " + name.Replace("@", "") + " was renamed since Visual Basic does not allow fields with the same name as class-level generic type parameters:");
                break;

            case RenameReason.MemberNamedSameAsNestedType:
                // This reason adds a note of a fixed kind that carries no name.
                ConversionNotes.Add(NoteKind.MemberNamedSameAsNestedType_CPlusSource);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Sets at most one reason, checked in a fixed order. For fields, a same-named field or method
    /// comes before a class type parameter. For locals, the order is the enclosing method name,
    /// then another local (except at top scope), then a field, then a method type parameter.
    /// </summary>
    private void DetectConflict(bool checkConflicts, string name, bool isField, string enclosingMethodName, bool checkEnclosingMethod, int scopeLevel, out RenameReason reason)
    {
        reason = RenameReason.None;

        // Both callers shown pass true.
        if (checkConflicts)
        { // Check for other members with the same name to ensure that Visual Basic won't complain about the renamed member name.
            
            if (isField)
            { // It's a class member.
                // A match here takes priority, and in that case the class type parameters are not
                // checked.
                if (HasField(name) || HasMethod(name))
                    reason = RenameReason.FieldSameNameAsOtherClassMember;

                else if (TypeScope.Current.TemplateParameters != null)
                {
                    foreach (string classTypeParameter in TypeScope.Current.TemplateParameters)
                    {
                        if (TextHelper._g2932(name, classTypeParameter))
                        {
                            reason = RenameReason.SameNameFieldAsClassGenericTypeParameter;
                            break;
                        }
                    }
                }
            }

            // Checked separately, so a field call never reaches the local rules.
            if (!isField)
            { // It's a local.

                bool isTopScope = scopeLevel == 0;

                // The enclosing method name is compared through _g2933, a different helper from
                // the one used for the other checks.
                if (checkEnclosingMethod && TextHelper._g2933(name, enclosingMethodName))
                    reason = RenameReason.SameNameAsEnclosingMethod;

                else if (!isTopScope && HasLocal(name))
                    reason = RenameReason.SameNameOtherLocal;

                else if (HasField(name))
                {
                    if (!isTopScope)
                        reason = RenameReason.LocalSameNameAsClassMember;
                }
                else if (TypeScope.Current.MethodTemplateParameters != null)
                {
                    foreach (string methodTypeParameter in TypeScope.Current.MethodTemplateParameters)
                    {
                        if (TextHelper._g2932(name, methodTypeParameter))
                        {
                            reason = RenameReason.SameNameLocalAsMethodGenericTypeParameter;
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Looks the local up through _g3033. It returns true only when the local has a non-empty
    /// NewName, though reason is set from the local even when false is returned.
    /// </summary>
    public bool TryGetLocalRename(string name, out string newName, out RenameReason reason)
    {
        VariableData local = _g3033(name);
        if (local != null)
        {
            reason = local.RenameReason;
            newName = local.NewName;
            return (newName.Length > 0);
        }

        reason = RenameReason.None;
        newName = "";
        return false;
    }
    /// <summary>
    /// Reports the rename of the method returned by _g3040. When there is no method or it has no
    /// new name, it returns empty values and false.
    /// </summary>
    public bool TryGetRename(out string newName, out RenameReason reason)
    {
        FunctionData method = _g3040;
        if (method != null && method.NewName.Length > 0)
        {
            newName = method.NewName;
            reason = method.RenameReason;
            return true;
        }

        newName = "";
        reason = RenameReason.None;
        return false;
    }
}
