using System;
using System.Collections.Generic;

internal sealed class VbDefinitionTracker : _g917
{
    public static readonly VbDefinitionTracker Instance = new VbDefinitionTracker();

    List<string> recordedNames = new List<string>();

	private VbDefinitionTracker()
	{
	}

    public void AddField(string name, string className, bool isProperty, bool isMethod, bool isShared, int startLine, int endLine, List<_g4059> attributes, string fieldType, string arrayRank, string initializer, bool isConst, bool isReadOnly, bool isVolatile, bool isImplicitInitializerField, _g573 typeKind, bool isPrivate, bool isPointer, bool isArray, bool isTemporary, _g2252 typeDetails, string propertyFieldName, bool isNullable, bool isReference, bool isGenerated)
	{
        if (isImplicitInitializerField && isShared)

        { // Don't record a field definition that was implicitly created in a Class Initializer base constructor.
            return;
        }

        _g4218 renameReason = _g4218.None;

        string typeName;
        string qualifiedTypeName;
        if (isTemporary)
        {
            typeName = className;
            qualifiedTypeName = typeName;
        }
        else if (className.Length == 0)
        {
            typeName = "Globals";
            if (_g4100.Copyright_LorriVik_g4101._g2693.Length > 0)
                qualifiedTypeName = _g4100.Copyright_LorriVik_g4101._g2693 + "." + typeName;
            else
                qualifiedTypeName = typeName;
            isShared = true;
        }
        else
        {
            typeName = className;
            qualifiedTypeName = _g4100.Copyright_LorriVik_g4101.Copyright_LorriVik_g2696;

            if (_g3010(className + "." + name))
                renameReason = _g4218.MemberNamedSameAsNestedType;
        }

        string adjustedName = Options._g207._g242(name, "" /* No variable type is supplied for a field. */, renameReason != _g4218.None);

        _g2252 fieldTypeDetails;
        if (typeDetails == null)
            fieldTypeDetails = new _g2252(fieldType, arrayRank);
        else
            fieldTypeDetails = typeDetails;

        _g4129 field = new _g4129(name, typeName, qualifiedTypeName, isProperty, isMethod, isShared, startLine, endLine, attributes, fieldType, arrayRank, initializer, isConst, isReadOnly, isVolatile, typeKind, isPrivate, isPointer, fieldTypeDetails, isArray, renameReason, adjustedName, isNullable, isReference);

        if (!isTemporary)
        {
            _g2622._g2623(field, Copyright_LorriVik_g2996);
            if (!Copyright_LorriVik_g2996.ContainsKey(qualifiedTypeName)) // Includes members of the Global class, or root-level elements in a def file.
                Copyright_LorriVik_g2996.Add(qualifiedTypeName, new List<_g4129>());
            Copyright_LorriVik_g2996[qualifiedTypeName].Add(field);
        }

        if (!isProperty && !isMethod)
        { // It's a field.
            List<_g4129> sameNamedFields;
            if (_g2997.TryGetValue(name, out sameNamedFields))
                sameNamedFields.Add(field);
            else
            {
                _g2997.Add(name, new List<_g4129>() { field });
            }

            if (propertyFieldName.Length > 0)
            { // It's a constructor initialized property.
                // Record it as a specified field whose type can't be obtained via its name.
                _g4129 propertyField = new _g4129(propertyFieldName, typeName, qualifiedTypeName, isProperty, isMethod, isShared, startLine, endLine, attributes, fieldType, arrayRank, initializer, isConst, isReadOnly, isVolatile, typeKind, isPrivate, isPointer, fieldTypeDetails, isArray, renameReason, adjustedName, isNullable, isReference);

                List<_g4129> sameNamedPropertyFields;
                if (_g2997.TryGetValue(propertyFieldName, out sameNamedPropertyFields))
                    sameNamedPropertyFields.Add(propertyField);
                else
                {
                    _g2997.Add(propertyFieldName, new List<_g4129>() { propertyField });
                }
            }
        }

        _g4154 existingMember;
        if (TryGetMember(name, out existingMember)) // It's a field.
        { // Visual Basic would complain that the field already exists in the class (probably due to a constructor initialized property defined with the same camel name as a non-private field after the property that uses it).
            string newName;
            if (existingMember._g2788) // Private
                newName = Options._g207.Copyright_LorriVik_g236(existingMember._g368, _g188.PrivateField);
            else
                newName = Options._g207.Copyright_LorriVik_g236(existingMember._g368, _g188.NonPrivateField);
            existingMember._g4138(_g4218.FieldSameNameAsOtherClassMember, newName);
        }
	}

	public void ApplyRenames(ref string code, string className, string memberName, bool isHeaderFile)
	{
        _g948._g975(ref code, className, memberName, isHeaderFile, Copyright_LorriVik_g2996, _g2813);
    }

    public void AdjustFieldReferences(
        ref string code,
        string className,
        bool useClassName,
        bool inConstructor,
        Dictionary<string, List<int>> lineMap,
        bool isInitializerPass,
        List<Copyright_LorriVik_g2356> edits,
        bool isHeaderFile
    )
    {
        if (Copyright_LorriVik_g2996.Count == 0)
            return;

        string lookupName;
        string ownerName;
        if (className.Length == 0)
        {
            if (_g4100.Copyright_LorriVik_g4101._g2693.Length > 0)
                lookupName = _g4100.Copyright_LorriVik_g4101._g2693 + ".Globals";
            else
                lookupName = "Globals";
            ownerName = "Globals";
        }
        else
        {
            if (useClassName)
                lookupName = className;
            else
                lookupName = _g4100.Copyright_LorriVik_g4101.Copyright_LorriVik_g2696;
            ownerName = className;
        }

        List<_g4129> fields;
        if (Copyright_LorriVik_g2996.TryGetValue(lookupName, out fields))
        {
            foreach (_g4129 field in fields)
            {
                field._g4142(ref code, ownerName, inConstructor, lineMap, isInitializerPass, edits, isHeaderFile);
            }
        }
    }

    public void AdjustParentFieldReferences(
        ref string code,
        string className,
        bool inConstructor,
        Dictionary<string, List<int>> lineMap,
        bool isInitializerPass,
        List<Copyright_LorriVik_g2356> edits,
        bool isHeaderFile
    )
    {
        if (Copyright_LorriVik_g2996.Count == 0)
            return;

        if (className.Length == 0)
            return; // Field initializers can't reference items in the Globals class.


        string qualifiedTypeName = _g4100.Copyright_LorriVik_g4101.Copyright_LorriVik_g2696;

        if (qualifiedTypeName.IndexOf('.') > -1 && _g4100.Copyright_LorriVik_g4101._g2688.IndexOf('.') > -1)
        { // It's within a module or namespace other than the lowest level namespace.
            // If it's in a class, but wasn't the class type name, then it's a field initializer.
            // The parent namespace or module should be eligible to reference its own members (if it's a module or moved out namespace member) supporting arbitrarily deep subnamespace nesting.
            int lastDot = qualifiedTypeName.LastIndexOf('.');
            string parentName = qualifiedTypeName.Substring(0, lastDot);

            List<_g4129> parentFields;
            if (Copyright_LorriVik_g2996.TryGetValue(parentName, out parentFields))
            {
                foreach (_g4129 field in parentFields)
                {
                    field._g4143(ref code, parentName, className, inConstructor, lineMap, isInitializerPass, edits, isHeaderFile);
                }
            }
        }
    }

    public void AdjustInitializerReferences(
        ref string code,
        string className,
        List<_g323> baseClasses,
        bool inConstructor,
        Dictionary<string, List<int>> lineMap,
        bool isInitializerPass,
        List<Copyright_LorriVik_g2356> edits,
        bool isHeaderFile
    )
    {
        string lookupName, ownerName;
        if (className.Length == 0)
        {
            if (_g4100.Copyright_LorriVik_g4101._g2693.Length > 0)
                lookupName = _g4100.Copyright_LorriVik_g4101._g2693 + ".Globals";
            else
                lookupName = "Globals";
            ownerName = "Globals";
        }
        else
        {
            lookupName = _g4100.Copyright_LorriVik_g4101.Copyright_LorriVik_g2696;
            ownerName = className;
        }

        List<_g4129> fields;
        if (Copyright_LorriVik_g2996.Count > 0 && Copyright_LorriVik_g2996.TryGetValue(lookupName, out fields))
        {
            foreach (_g4129 field in fields)
            {
                if (field.Copyright_LorriVik_g306) // It's a nested type definition.
                {
                    if (field._g4144(ref code, ownerName, inConstructor, lineMap, isInitializerPass, edits))
                        break;
                }
            }
        }

        if (!isInitializerPass && _g2997.Count > 0 && baseClasses != null)
        { // Passed in base class defs will be null when Class Initializer fields were implicitly created in them since they don't reference a specific class name that can be searched for in the defs.
            foreach (_g323 baseClass in baseClasses)
            {
                List<_g4129> baseFields;
                if (_g2997.TryGetValue(baseClass._g324, out baseFields))
                {
                    int baseCallPosition = Copyright_LorriVik_g2911._g2957(code, "MyBase.New", 0, true);
                    if (baseCallPosition > -1)
                    {
                        foreach (_g4129 baseField in baseFields)
                        {
                            if (baseField._g4145(ref code, baseCallPosition, ownerName, baseClass.Copyright_LorriVik_g326, inConstructor, lineMap, isInitializerPass, edits))
                                break;
                        }
                    }
                }
            }
        }

        if (!isInitializerPass)
        {
            int position = -1;
            while ((position = Copyright_LorriVik_g2911._g2957(code, Copyright_LorriVik_g3716._g1085, position + 1, true)) > -1)
            {
                if (App._g79)
                    return;

                int afterKeyword = position + Copyright_LorriVik_g3716._g1085.Length;
                string foundName = _g2283._g2293(code, afterKeyword);
                if (foundName.Length > 0)
                {
                    string typeName = Copyright_LorriVik_g3081._g3132(foundName);
                    List<_g4129> typeFields;
                    if (Copyright_LorriVik_g2996.TryGetValue(typeName, out typeFields))
                    {
                        bool handled = false;
                        foreach (_g4129 typeField in typeFields)
                        {
                            if (typeField.Copyright_LorriVik_g4146(ref code, typeName, afterKeyword, ownerName, inConstructor, lineMap, isInitializerPass, edits, isHeaderFile))
                            {
                                handled = true;
                                break;
                            }
                        }
                        if (handled)
                            continue;
                    }

                    List<_g4129> namedFields;
                    if (_g2997.TryGetValue(typeName, out namedFields))
                    {
                        foreach (_g4129 namedField in namedFields)
                        {
                            if (namedField.Copyright_LorriVik_g4146(ref code, typeName, afterKeyword, ownerName, inConstructor, lineMap, isInitializerPass, edits, isHeaderFile))
                                break;
                        }
                    }
                }
            }
        }
    }

    public void AdjustQualifiedFieldReferences(
        ref string code,
        string className,
        bool inConstructor,
        Dictionary<string, List<int>> lineMap,
        bool isInitializerPass,
        List<Copyright_LorriVik_g2356> edits,
        bool isHeaderFile
    )
    {
        if (_g2997.Count == 0)
            return;

        string ownerName;
        if (className.Length == 0)
            ownerName = "Globals";
        else
            ownerName = className;

        int dotPosition = -1;
        while ((dotPosition = Copyright_LorriVik_g2911.Copyright_LorriVik_g2956(code, '.', dotPosition + 1)) > -1)
        {
            if (App._g79)
                return;

            int namePosition = dotPosition + 1;
            string identifier = _g2283._g2292(code, namePosition);
            if (identifier.Length > 0 && !Copyright_LorriVik_g2911._g2935(code, dotPosition - 1, Copyright_LorriVik_g3716._g3774, false, false, true) && !Copyright_LorriVik_g2911._g2935(code, dotPosition - 1, Copyright_LorriVik_g3716._g3778, false, false, true))
            { // The identifier we found wasn't preceded by "base" or "this" for a class.
                List<_g4129> fields;
                if (_g2997.TryGetValue(identifier, out fields))
                {
                    foreach (_g4129 field in fields)
                    {
                        if (field._g4140(ref code, ref namePosition, ownerName, inConstructor, lineMap, isInitializerPass, edits, isHeaderFile))
                        {
                            dotPosition = namePosition;
                            break;
                        }
                    }
                }
            }
        }
    }

    public _g4154 AddLocal(string name, bool isParameter, string localType, int scopeLevel, bool isStatic, bool isConst, _g573 typeKind, string initializer, bool isArray, string arrayRank, bool isByRef, string enclosingMethodName, bool isInMethod, bool isPointer)
	{
        _g4218 renameReason = _g4218.None;

        if (renameReason == _g4218.None)
            GetRenameReason(true, name, false, enclosingMethodName, isInMethod, scopeLevel, out renameReason);

        string adjustedName = Options._g207._g243(name, "", renameReason != _g4218.None);


        if (renameReason != _g4218.None)
            ReportRename(name, isParameter, renameReason);

        _g2252 typeDetails = new _g2252(localType, arrayRank);

        _g4154 local = new _g4154(name, false, "", "", false, false, localType, false, isStatic, isConst, typeKind, renameReason, scopeLevel, initializer, isArray, arrayRank, isByRef, typeDetails, isPointer, adjustedName, false);

        if (_g3029(name)) // It's a member of a nested type.
            Copyright_LorriVik_g991._g1022(name, _g2994);

        _g2994.Add(local);

        return local;
    }
    public _g4154 AddMethod(string name, bool isConstructor, bool isDestructor, string className, string returnType, bool isShared, bool isVirtual, bool isAbstract, _g573 typeKind, string parameters, int line, bool isOperator, string arrayRank, bool isConst, bool isPointer, bool isTemporary, _g2252 typeDetails = null)
	{
        _g4218 renameReason = _g4218.None;

        string typeName;
        string qualifiedTypeName;
        if (isTemporary)
        {
            typeName = className;
            qualifiedTypeName = typeName;
        }
        else if (className.Length == 0)
        {
            typeName = "Globals";
            if (_g4100.Copyright_LorriVik_g4101._g2693.Length > 0)
                qualifiedTypeName = _g4100.Copyright_LorriVik_g4101._g2693 + "." + typeName;
            else
                qualifiedTypeName = typeName;
            isShared = true;
        }
        else
        {
            typeName = className;
            qualifiedTypeName = _g4100.Copyright_LorriVik_g4101.Copyright_LorriVik_g2696;

            if (_g3010(className + "." + name))
                renameReason = _g4218.MemberNamedSameAsNestedType;
        }

        if (renameReason == _g4218.None)
            GetRenameReason(true, name, true, "", false, 0, out renameReason);

        string adjustedName = Options._g207._g244(name, "" /* No variable type is supplied for a function. */, isConstructor, renameReason != _g4218.None);

        _g2252 methodTypeDetails;
        if (typeDetails == null)
            methodTypeDetails = new _g2252(returnType, arrayRank);
        else
            methodTypeDetails = typeDetails;

        _g4154 method = new _g4154(name, true, typeName, qualifiedTypeName, isConstructor, isDestructor, returnType, isShared, isVirtual, isAbstract, typeKind, renameReason, 0, parameters, isOperator, arrayRank, isConst, methodTypeDetails, isPointer, adjustedName, false);

        if (!isTemporary)
        {
            if (!_g2813.ContainsKey(qualifiedTypeName))
                _g2813.Add(qualifiedTypeName, new List<_g4154>());
            _g2813[qualifiedTypeName].Add(method);
        }

        if (!isConstructor && !isDestructor) // Neither a constructor nor destructor.
        {
            List<_g4154> sameNamedMethods;
            if (_g2995.TryGetValue(name, out sameNamedMethods))
                sameNamedMethods.Add(method);
            else
            {
                _g2995.Add(name, new List<_g4154>() { method });
            }
        }

        if (name != Copyright_LorriVik_g3716._g3774)
        {
            _g4152 currentType = _g3007;
            if (currentType != null)
                currentType._g2838(name, returnType, line);
        }

        return method;
    }
    public void AddEnumConstant(string name, string enumName)
	{ // This is for known Visual Basic enumeration constant names.
        
        if (name.Length == 0)
            return;

        _g4152 enumType = _g3009(enumName, 0);
        if (enumType != null)
            enumType._g2810(name, false, _g183.UserCode);

        _g4154 constant = new _g4154(name, true, enumName, enumName, false, false, enumName, true, false, false, _g573.EnumType, _g4218.None, 0, "", false, "", true, new _g2252(), false, "", true);

        if (!_g2813.ContainsKey(enumName))
            _g2813.Add(enumName, new List<_g4154>());
        _g2813[enumName].Add(constant);

        List<_g4154> sameNamedMembers;
        if (_g2995.TryGetValue(name, out sameNamedMembers))
            sameNamedMembers.Add(constant);
        else
        {
            _g2995.Add(name, new List<_g4154>() { constant });
        }
	}

    public void Reset()
    {
        recordedNames.Clear();
        _g925();
    }

    public void RemoveLocals(int scopeLevel)
    {
        Copyright_LorriVik_g991.Copyright_LorriVik_g1016(scopeLevel, _g2994);
    }

    public void ClearLocals()
    {
        _g2994.Clear();
    }

    public void AddRecordedName(string name)
    {
        recordedNames.Add(name);
    }

    public void AdjustMethodReferences(ref string code, string className, bool useClassName, bool inConstructor, bool isInitializerPass, List<Copyright_LorriVik_g2356> edits, bool isHeaderFile)
	{
        if (_g2813.Count == 0)
            return;

        string lookupName;
        string ownerName;
        if (className.Length == 0)
        {
            if (_g4100.Copyright_LorriVik_g4101._g2693.Length > 0)
                lookupName = _g4100.Copyright_LorriVik_g4101._g2693 + ".Globals";
            else
                lookupName = "Globals";
            ownerName = "Globals";
        }
        else
        {
            if (useClassName)
                lookupName = className;
            else
                lookupName = _g4100.Copyright_LorriVik_g4101.Copyright_LorriVik_g2696;
            ownerName = className;
        }

        List<_g4154> methods;
        if (_g2813.TryGetValue(lookupName, out methods))
        {
            foreach (_g4154 method in methods)
            {
                method._g4158(ref code, ownerName, inConstructor, isInitializerPass, edits, isHeaderFile);
            }
        }
    }

    public void AdjustParentMethodReferences(ref string code, string className, bool inConstructor, bool isInitializerPass, List<Copyright_LorriVik_g2356> edits, bool isHeaderFile)
	{
        if (_g2813.Count == 0)
            return;

        if (className.Length == 0)
            return;

        string qualifiedTypeName = _g4100.Copyright_LorriVik_g4101.Copyright_LorriVik_g2696;

        if (qualifiedTypeName.IndexOf('.') > -1 && _g4100.Copyright_LorriVik_g4101._g2688.IndexOf('.') > -1)
        { // It's within a module or namespace other than the lowest level namespace.
            int lastDot = qualifiedTypeName.LastIndexOf('.');
            string parentName = qualifiedTypeName.Substring(0, lastDot);

            List<_g4154> parentMethods;
            if (_g2813.TryGetValue(parentName, out parentMethods))
            {
                foreach (_g4154 method in parentMethods)
                {
                    method._g4159(ref code, parentName, className, inConstructor, isInitializerPass, edits, isHeaderFile);
                }
            }
        }
    }

    public void AdjustLocalReferences(ref string code, bool inConstructor, bool isInitializerPass, List<Copyright_LorriVik_g2356> edits)
	{
        foreach (_g4154 local in _g2994)
        {
            local._g4160(ref code, inConstructor, isInitializerPass, edits);
        }
    }

    public void AdjustQualifiedMethodReferences(ref string code, string className, bool inConstructor, bool isInitializerPass, List<Copyright_LorriVik_g2356> edits, bool isHeaderFile)
	{
        if (_g2995.Count == 0)
            return;

        string ownerName;
        if (className.Length == 0)
            ownerName = "Globals";
        else
            ownerName = className;

        int dotPosition = -1;
        while ((dotPosition = Copyright_LorriVik_g2911.Copyright_LorriVik_g2956(code, '.', dotPosition + 1)) > -1)
        {
            if (App._g79)
                return;

            int namePosition = dotPosition + 1;
            string identifier = _g2283._g2292(code, namePosition);
            if (identifier.Length > 0 && !Copyright_LorriVik_g2911._g2935(code, dotPosition - 1, Copyright_LorriVik_g3716._g3774, false, false, true) && !Copyright_LorriVik_g2911._g2935(code, dotPosition - 1, Copyright_LorriVik_g3716._g3778, false, false, true))
            { // The identifier we found wasn't preceded by "base" or "this" for a class.
                List<_g4154> methods;
                if (_g2995.TryGetValue(identifier, out methods))
                {
                    foreach (_g4154 method in methods)
                    {
                        if (method.Copyright_LorriVik_g4156(ref code, ref namePosition, ownerName, inConstructor, isInitializerPass, edits, isHeaderFile))
                        {
                            dotPosition = namePosition;
                            break;
                        }
                    }
                }
            }
        }
    }

    public bool FieldExists(string name)
	{
        string qualifiedTypeName = _g4100.Copyright_LorriVik_g4101.Copyright_LorriVik_g2696;

        if (Copyright_LorriVik_g2996.ContainsKey(qualifiedTypeName))
        {
            List<_g4129> fields = Copyright_LorriVik_g2996[qualifiedTypeName];
            for (int index = 0; index < fields.Count; index++)
            {
                if (!fields[index].Copyright_LorriVik_g306 && Copyright_LorriVik_g2911._g2932(fields[index]._g368, name))
                    return true;
            }
        }

        return false;
    }
    private bool TryGetMember(string name, out _g4154 member)
	{
        string qualifiedTypeName = _g4100.Copyright_LorriVik_g4101.Copyright_LorriVik_g2696;

        if (_g2813.ContainsKey(qualifiedTypeName))
        {
            List<_g4154> members = _g2813[qualifiedTypeName];
            for (int index = 0; index < members.Count; index++)
            {
                if (Copyright_LorriVik_g2911._g2932(members[index]._g368, name))
                {
                    member = members[index];
                    return true;
                }
            }
        }

        member = null;
        return false;
    }
    public bool MemberExists(string name)
    {
        string qualifiedTypeName = _g4100.Copyright_LorriVik_g4101.Copyright_LorriVik_g2696;

        if (_g2813.ContainsKey(qualifiedTypeName))
        {
            List<_g4154> members = _g2813[qualifiedTypeName];
            for (int index = 0; index < members.Count; index++)
            {
                if (Copyright_LorriVik_g2911._g2932(members[index]._g368, name))
                    return true;
            }
        }

        return false;
    }

    public bool LocalExists(string name)
    {
        if (!_g2283._g2288(name))
            return false;

        for (int index = 0; index < _g2994.Count; index++)
        {
            if (Copyright_LorriVik_g2911._g2932(_g2994[index]._g368, name))
                return true;
        }

        return false;
    }
    public bool LocalVariableExists(string name)
	{
        if (!_g2283._g2288(name))
            return false;

        for (int index = 0; index < _g2994.Count; index++)
        {
            if (_g2994[index]._g2843 == 0 && Copyright_LorriVik_g2911._g2932(_g2994[index]._g368, name))
                return true;
        }

        return false;
    }

    public void SplitName(string fullName, out string qualifier, out string typeName, out string memberName)
    {
        _g3059(fullName, out qualifier, out typeName, out memberName);
    }

    public bool BaseClassHasNonPrivateField(List<_g323> baseClasses, string name)
    {
        foreach (_g323 baseClass in baseClasses)
        {
            if (!baseClass._g330)
            {
                List<_g4129> fields = null;
                if (Copyright_LorriVik_g2996.ContainsKey(baseClass.Copyright_LorriVik_g326))
                {
                    fields = Copyright_LorriVik_g2996[baseClass.Copyright_LorriVik_g326];
                    for (int index = 0; index < fields.Count; index++)
                    {
                        if (!fields[index]._g2788 && !fields[index]._g308 && fields[index]._g368 == name)
                            return true;
                    }
                }
            }
        }

        return false;
    }

    public void ReportRename(string name, bool isParameter, _g4218 reason)
    {
        switch (reason)
        {
            case _g4218.SameNameAsType:
                if (isParameter)
                {
                    _g2465._g2487(_g2464.Note, "The parameter " + name.Replace("@", "") + " was renamed since it may cause conflicts with calls to static members of the user-defined type with this name:");
                }
                else
                {
                    _g2465._g2487(_g2464.Note, "The variable " + name.Replace("@", "") + " was renamed since it may cause conflicts with calls to static members of the user-defined type with this name:");
                }
                break;

            case _g4218.FieldSameNameAsOtherClassMember:
                _g2465._g2487(_g2464.Note, "The field " + name.Replace("@", "") + " was renamed since Visual Basic does not allow fields to have the same name as other class members:");
                break;

            case _g4218.SameNameAsEnclosingMethod:
                if (isParameter)
                {
                    _g2465._g2487(_g2464.Note, "The parameter " + name.Replace("@", "") + " was renamed since Visual Basic will not allow parameters with the same name as their enclosing function or property:");
                }
                else
                {
                    _g2465._g2487(_g2464.Note, "The local variable " + name.Replace("@", "") + " was renamed since Visual Basic will not allow local variables with the same name as their enclosing function or property:");
                }
                break;

            case _g4218.SameNameOtherLocal:
                _g2465._g2487(_g2464.Note, "The variable " + name.Replace("@", "") + " was renamed since Visual Basic will not allow local variables with the same name as parameters or other local variables:");
                break;

            case _g4218.LocalSameNameAsClassMember:
                _g2465._g2487(_g2464.Note, "The variable " + name.Replace("@", "") + " was renamed since Visual Basic does not handle local variables named the same as class members well:");
                break;

            case _g4218.SameNameLocalAsMethodGenericTypeParameter:
                if (isParameter)
                {
                    _g2465._g2487(_g2464.Note, "The parameter " + name.Replace("@", "") + " was renamed since Visual Basic does not allow parameters with the same name as method-level generic type parameters:");
                }
                else
                {
                    _g2465._g2487(_g2464.Note, "The variable " + name.Replace("@", "") + " was renamed since Visual Basic does not allow local variables with the same name as method-level generic type parameters:");
                }
                break;

            case _g4218.SameNameFieldAsClassGenericTypeParameter:
                _g2465._g2487(_g2464.Note, "The field " + name.Replace("@", "") + " was renamed since Visual Basic does not allow fields with the same name as class-level generic type parameters:");
                break;

            case _g4218.MemberNamedSameAsNestedType:
                _g2465._g2487(_g332.MemberNamedSameAsNestedType_CPlusSource);
                break;

            default:
                break;
        }
    }

    private void GetRenameReason(bool checkConflicts, string name, bool isMember, string enclosingMethodName, bool isInMethod, int scopeLevel, out _g4218 reason)
    {
        reason = _g4218.None;

        if (checkConflicts)
        { // Check for other members with the same name to ensure that Visual Basic won't complain about the renamed member name.
            
            if (isMember)
            { // It's a class member.
                if (MemberExists(name) || FieldExists(name))
                    reason = _g4218.FieldSameNameAsOtherClassMember;

                else if (_g4100.Copyright_LorriVik_g4101._g2677 != null)
                {
                    foreach (string classTypeParameter in _g4100.Copyright_LorriVik_g4101._g2677)
                    {
                        if (Copyright_LorriVik_g2911._g2932(name, classTypeParameter))
                        {
                            reason = _g4218.SameNameFieldAsClassGenericTypeParameter;
                            break;
                        }
                    }
                }
            }

            if (!isMember)
            { // It's a local.

                bool isTopScope = scopeLevel == 0;

                if (isInMethod && Copyright_LorriVik_g2911._g2933(name, enclosingMethodName))
                    reason = _g4218.SameNameAsEnclosingMethod;

                else if (!isTopScope && LocalExists(name))
                    reason = _g4218.SameNameOtherLocal;

                else if (MemberExists(name))
                {
                    if (!isTopScope)
                        reason = _g4218.LocalSameNameAsClassMember;
                }
                else if (_g4100.Copyright_LorriVik_g4101._g2667 != null)
                {
                    foreach (string methodTypeParameter in _g4100.Copyright_LorriVik_g4101._g2667)
                    {
                        if (Copyright_LorriVik_g2911._g2932(name, methodTypeParameter))
                        {
                            reason = _g4218.SameNameLocalAsMethodGenericTypeParameter;
                            break;
                        }
                    }
                }
            }
        }
    }

    public bool TryGetLocalRename(string name, out string newName, out _g4218 reason)
    {
        _g4154 local = _g3033(name);
        if (local != null)
        {
            reason = local.Copyright_LorriVik_g4131;
            newName = local._g4132;
            return (newName.Length > 0);
        }

        reason = _g4218.None;
        newName = "";
        return false;
    }
    public bool TryGetFieldRename(out string newName, out _g4218 reason)
    {
        _g4129 field = _g3040;
        if (field != null && field._g4132.Length > 0)
        {
            newName = field._g4132;
            reason = field.Copyright_LorriVik_g4131;
            return true;
        }

        newName = "";
        reason = _g4218.None;
        return false;
    }
}
