using System.Collections.Generic;

internal sealed class MemberRegistry : _g917
{
	private readonly List<string> _recordedNames = new List<string>();

	private MemberRegistry()
	{
	}

	public void AddMethod(string name, string typeName, bool option2, bool option3, bool isShared, int parameterCount, int option6, List<_g4033> parameters, string typeText, string option9, string option10, bool option11, bool option12, bool option13, bool option14, Copyright_LorriVik_g611 kind, bool option16, bool option17, bool option18, bool keepTypeNameAsKey, Copyright_LorriVik_g2266 signature, string aliasName, bool option22, bool option23)
	{
		if (option14 && isShared)
			return;
		_g4180 conflict = _g4180.None;
		string ownerName, scopeKey;
		if (keepTypeNameAsKey)
		{
			ownerName = typeName;
			scopeKey = ownerName;
		}
		else if (typeName.Length == 0)
		{
			ownerName = "Globals";
			if (Copyright_LorriVik_g4076._g4077._g2653.Length > 0)
				scopeKey = Copyright_LorriVik_g4076._g4077._g2653 + "." + ownerName;
			else
				scopeKey = ownerName;
			isShared = true;
		}
		else
		{
			ownerName = typeName;
			scopeKey = Copyright_LorriVik_g4076._g4077.Copyright_LorriVik_g2656;
			if (_g2964(typeName + "." + name))
				conflict = _g4180.MemberNamedSameAsNestedType;
		}
		string convertedName = Options._g237._g272(name, "", conflict != _g4180.None);
		Copyright_LorriVik_g2266 info;
		if (signature == null)
			info = new Copyright_LorriVik_g2266(typeText, option9);
		else
			info = signature;
		_g4094 method = new _g4094(name, ownerName, scopeKey, option2, option3, isShared, parameterCount, option6, parameters, typeText, option9, option10, option11, option12, option13, kind, option16, option17, info, option18, conflict, convertedName, option22, option23);
		if (!keepTypeNameAsKey)
		{
			_g2583._g2584(method, _g2950);
			if (!_g2950.ContainsKey(scopeKey))
				_g2950.Add(scopeKey, new List<_g4094>());
			_g2950[scopeKey].Add(method);
		}
		_g4117 field;
		if (!option2 && !option3)
		{
			if (aliasName.Length > 0)
			{
				_g4094 aliasMethod = new _g4094(aliasName, ownerName, scopeKey, option2, option3, isShared, parameterCount, option6, parameters, typeText, option9, option10, option11, option12, option13, kind, option16, option17, info, option18, conflict, convertedName, option22, option23);
				if (!_g2950.ContainsKey(scopeKey))
					_g2950.Add(scopeKey, new List<_g4094>());
				_g2950[scopeKey].Add(aliasMethod);
				List<_g4094> aliasList;
				if (Copyright_LorriVik_g2951.TryGetValue(aliasName, out aliasList))
					aliasList.Add(aliasMethod);
				else
					Copyright_LorriVik_g2951.Add(aliasName, new List<_g4094>() { aliasMethod });
			}
			else
			{
				List<_g4094> nameList;
				if (Copyright_LorriVik_g2951.TryGetValue(name, out nameList))
					nameList.Add(method);
				else
					Copyright_LorriVik_g2951.Add(name, new List<_g4094>() { method });
			}
		}
		if (HasField(name, out field))
		{
			string newName = Options._g237.Copyright_LorriVik_g266(field.Copyright_LorriVik_g406, _g218.Field);
			field._g4100(_g4180.FieldSameNameAsOtherClassMember, newName);
			return;
		}
		if (!option14 && HasMethod(name, parameterCount))
			method._g4100(_g4180.SameSignatureMethods, Options._g237.Copyright_LorriVik_g266(method.Copyright_LorriVik_g406, _g218.None));
	}

	private bool HasMethod(string name, int parameterCount)
	{
		string currentType = Copyright_LorriVik_g4076._g4077.Copyright_LorriVik_g2656;
		if (_g2950.ContainsKey(currentType))
		{
			List<_g4094> methods = _g2950[currentType];
			for (int i = 0; i < methods.Count; i++)
			{
				if (!methods[i]._g345 && methods[i]._g349 == parameterCount && _g2860._g2888(methods[i].Copyright_LorriVik_g406, name))
					return true;
			}
		}
		return false;
	}

	public void ApplyMemberRenames(ref string code, string typeName, string text, bool option3)
	{
		_g999._g1009(ref code, typeName, text, option3, _g2950, _g2775);
	}

	public void RenameMethodReferences(ref string code, string typeName, bool useTypeName, bool option3, Dictionary<string, List<int>> positions, bool option5, bool option6)
	{
		if (_g2950.Count == 0)
			return;
		string scopeKey, ownerName;
		if (typeName.Length == 0)
		{
			if (Copyright_LorriVik_g4076._g4077._g2653.Length > 0)
				scopeKey = Copyright_LorriVik_g4076._g4077._g2653 + ".Globals";
			else
				scopeKey = "Globals";
			ownerName = "Globals";
		}
		else
		{
			if (useTypeName)
				scopeKey = typeName;
			else
				scopeKey = Copyright_LorriVik_g4076._g4077.Copyright_LorriVik_g2656;
			ownerName = typeName;
		}
		List<_g4094> methods;
		if (_g2950.TryGetValue(scopeKey, out methods))
		{
			foreach (_g4094 method in methods)
				method._g4104(ref code, ownerName, option3, positions, option5, option6);
		}
	}

	public void RenameOuterMethodReferences(ref string code, string typeName, bool option2, Dictionary<string, List<int>> positions, bool option4, bool option5)
	{
		if (_g2950.Count == 0)
			return;
		if (typeName.Length == 0)
			return;
		string currentType = Copyright_LorriVik_g4076._g4077.Copyright_LorriVik_g2656;
		if (currentType.IndexOf('.') > -1 && Copyright_LorriVik_g4076._g4077._g2648.IndexOf('.') > -1)
		{
			int dot = currentType.LastIndexOf('.');
			string outerType = currentType.Substring(0, dot);
			List<_g4094> methods;
			if (_g2950.TryGetValue(outerType, out methods))
			{
				foreach (_g4094 method in methods)
					method._g4105(ref code, outerType, typeName, option2, positions, option4, option5);
			}
		}
	}

	public void RenameConstructorCalls(ref string code, string typeName, List<Copyright_LorriVik_g361> baseTypes, bool option3, Dictionary<string, List<int>> positions, bool option5, bool option6)
	{
		string scopeKey, ownerName;
		if (typeName.Length == 0)
		{
			if (Copyright_LorriVik_g4076._g4077._g2653.Length > 0)
				scopeKey = Copyright_LorriVik_g4076._g4077._g2653 + ".Globals";
			else
				scopeKey = "Globals";
			ownerName = "Globals";
		}
		else
		{
			scopeKey = Copyright_LorriVik_g4076._g4077.Copyright_LorriVik_g2656;
			ownerName = typeName;
		}
		if (_g2950.Count > 0)
		{
			int mePos = _g2860._g2914(code, "Me.New", 0, true);
			List<_g4094> methods;
			if (mePos > -1 && _g2950.TryGetValue(scopeKey, out methods))
			{
				foreach (_g4094 method in methods)
				{
					if (method._g345 && method.Copyright_LorriVik_g4106(ref code, mePos, ownerName, option3, positions, option5))
						break;
				}
			}
		}
		if (!option5 && Copyright_LorriVik_g2951.Count > 0 && baseTypes != null)
		{
			int basePos = _g2860._g2914(code, "MyBase.New", 0, true);
			if (basePos > -1)
			{
				foreach (Copyright_LorriVik_g361 baseType in baseTypes)
				{
					List<_g4094> baseMethods;
					if (Copyright_LorriVik_g2951.TryGetValue(baseType._g362, out baseMethods))
					{
						foreach (_g4094 baseMethod in baseMethods)
						{
							if (baseMethod._g345 && baseMethod._g4107(ref code, basePos, ownerName, baseType._g364, option3, positions, option5))
								break;
						}
					}
				}
			}
		}
		if (!option5)
		{
			int pos = -1;
			while ((pos = _g2860._g2914(code, Copyright_LorriVik_g3666._g1102, pos + 1, true)) > -1)
			{
				if (App._g77) return;
				int start = pos + Copyright_LorriVik_g3666._g1102.Length;
				string identifier = _g2308._g2318(code, start);
				if (identifier.Length > 0)
				{
					string convertedName = null;
					foreach (string key in _g2950.Keys)
					{
						bool? inScope = null;
						bool found = false;
						foreach (_g4094 candidate in _g2950[key])
						{
							if (candidate._g345 && (!candidate._g2749 || key == Copyright_LorriVik_g4076._g4077.Copyright_LorriVik_g2656))
							{
								if (convertedName == null)
									convertedName = _g3038.Copyright_LorriVik_g3086(identifier);
								if (convertedName == candidate.Copyright_LorriVik_g406)
								{
									if (inScope == null)
										inScope = _g3349._g3465(identifier, key);
									if (inScope.Value && candidate._g4108(ref code, convertedName, start, ownerName, option3, positions, option5, option6))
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

	public void RenameQualifiedMethodReferences(ref string code, string typeName, bool option2, Dictionary<string, List<int>> positions, bool option4, bool option5)
	{
		if (Copyright_LorriVik_g2951.Count == 0)
			return;
		string ownerName;
		if (typeName.Length == 0)
			ownerName = "Globals";
		else
			ownerName = typeName;
		int dotPos = -1;
		while ((dotPos = _g2860._g2913(code, '.', dotPos + 1)) > -1)
		{
			if (App._g77) return;
			int start = dotPos + 1;
			string identifier = _g2308._g2317(code, start);
			List<_g4094> methods;
			if (identifier.Length != 0 && Copyright_LorriVik_g2951.TryGetValue(identifier, out methods))
			{
				foreach (_g4094 method in methods)
				{
					if (method._g2752 != Copyright_LorriVik_g4076._g4077.Copyright_LorriVik_g2656 && method._g4102(ref code, ref start, ownerName, option2, positions, option4, option5))
					{
						dotPos = start;
						break;
					}
				}
			}
		}
	}

	public _g4117 AddLocalVariable(string name, bool isParameter, string typeText, int level, bool option4, bool option5, Copyright_LorriVik_g611 kind, string option7, bool option8, string option9, bool option10, string enclosingMethodName, bool checkEnclosingMethod, bool option13)
	{
		_g4180 conflict = _g4180.None;
		if (conflict == _g4180.None)
			DetectConflict(true, name, false, enclosingMethodName, checkEnclosingMethod, level, out conflict);
		string convertedName = Options._g237._g273(name, "", conflict != _g4180.None);
		if (conflict != _g4180.None)
			AddRenameNote(name, isParameter, conflict);
		Copyright_LorriVik_g2266 info = new Copyright_LorriVik_g2266(typeText, option9);
		_g4117 local = new _g4117(name, false, "", "", false, false, typeText, false, option4, option5, kind, conflict, level, option7, option8, option9, option10, info, option13, convertedName);
		if (_g2983(name))
			_g1022._g1052(name, _g2948);
		_g2948.Add(local);
		return local;
	}

	public _g4117 AddField(string name, bool option1, bool option2, string typeName, string typeText, bool isShared, bool option6, bool option7, Copyright_LorriVik_g611 kind, string option9, int option10, bool option11, string option12, bool option13, bool option14, bool keepTypeNameAsKey, Copyright_LorriVik_g2266 signature = null)
	{
		_g4180 conflict = _g4180.None;
		string ownerName, scopeKey;
		if (keepTypeNameAsKey)
		{
			ownerName = typeName;
			scopeKey = ownerName;
		}
		else if (typeName.Length == 0)
		{
			ownerName = "Globals";
			if (Copyright_LorriVik_g4076._g4077._g2653.Length > 0)
				scopeKey = Copyright_LorriVik_g4076._g4077._g2653 + "." + ownerName;
			else
				scopeKey = ownerName;
			isShared = true;
		}
		else
		{
			ownerName = typeName;
			scopeKey = Copyright_LorriVik_g4076._g4077.Copyright_LorriVik_g2656;
			if (_g2964(typeName + "." + name))
				conflict = _g4180.MemberNamedSameAsNestedType;
		}
		if (conflict == _g4180.None)
			DetectConflict(true, name, true, "", false, 0, out conflict);
		string convertedName = Options._g237._g274(name, "", conflict != _g4180.None);
		Copyright_LorriVik_g2266 info;
		if (signature == null)
			info = new Copyright_LorriVik_g2266(typeText, option12);
		else
			info = signature;
		_g4117 field = new _g4117(name, true, ownerName, scopeKey, option1, option2, typeText, isShared, option6, option7, kind, conflict, 0, option9, option11, option12, option13, info, option14, convertedName);
		if (!keepTypeNameAsKey)
		{
			if (!_g2775.ContainsKey(scopeKey))
				_g2775.Add(scopeKey, new List<_g4117>());
			_g2775[scopeKey].Add(field);
		}
		if (!option1 && !option2)
		{
			List<_g4117> fields;
			if (_g2949.TryGetValue(name, out fields))
				fields.Add(field);
			else
				_g2949.Add(name, new List<_g4117>() { field });
		}
		if (name != Copyright_LorriVik_g3666._g3729)
		{
			_g4115 typeRegistry = Copyright_LorriVik_g2961;
			if (typeRegistry != null)
				typeRegistry._g2797(name, typeText, option10);
		}
		return field;
	}

	public void AddEnumMember(string name, string enumName, string fullEnumName)
	{
		if (name.Length == 0)
			return;
		_g4115 enumType = _g2963(fullEnumName, 0);
		if (enumType != null)
			enumType._g2770(name, false, _g214.UserCode, false);
		_g4117 member = new _g4117(name, true, enumName, fullEnumName, false, false, fullEnumName, true, false, false, Copyright_LorriVik_g611.EnumType, _g4180.None, 0, "", false, "", true, new Copyright_LorriVik_g2266(), false, "");
		if (!_g2775.ContainsKey(fullEnumName))
			_g2775.Add(fullEnumName, new List<_g4117>());
		_g2775[fullEnumName].Add(member);
		List<_g4117> members;
		if (_g2949.TryGetValue(name, out members))
			members.Add(member);
		else
			_g2949.Add(name, new List<_g4117>() { member });
	}

	public void Reset()
	{
		_recordedNames.Clear();
		_g925();
	}

	public void RemoveLocalsAtLevel(int level)
	{
		_g1022.Copyright_LorriVik_g1046(level, _g2948);
	}

	public void ClearLocals()
	{
		_g2948.Clear();
	}

	public void RecordName(string name)
	{
		_recordedNames.Add(name);
	}

	public void RenameFieldReferences(ref string code, string typeName, bool useTypeName, bool option3, bool option4, bool option5)
	{
		if (_g2775.Count == 0)
			return;
		string scopeKey, ownerName;
		if (typeName.Length == 0)
		{
			if (Copyright_LorriVik_g4076._g4077._g2653.Length > 0)
				scopeKey = Copyright_LorriVik_g4076._g4077._g2653 + ".Globals";
			else
				scopeKey = "Globals";
			ownerName = "Globals";
		}
		else
		{
			if (useTypeName)
				scopeKey = typeName;
			else
				scopeKey = Copyright_LorriVik_g4076._g4077.Copyright_LorriVik_g2656;
			ownerName = typeName;
		}
		List<_g4117> fields;
		if (_g2775.TryGetValue(scopeKey, out fields))
		{
			foreach (_g4117 field in fields)
				field._g4120(ref code, ownerName, option3, option4, option5);
		}
	}

	public void RenameOuterFieldReferences(ref string code, string typeName, bool option2, bool option3, bool option4)
	{
		if (_g2775.Count == 0)
			return;
		if (typeName.Length == 0)
			return;
		string currentType = Copyright_LorriVik_g4076._g4077.Copyright_LorriVik_g2656;
		if (currentType.IndexOf('.') > -1 && Copyright_LorriVik_g4076._g4077._g2648.IndexOf('.') > -1)
		{
			int dot = currentType.LastIndexOf('.');
			string outerType = currentType.Substring(0, dot);
			List<_g4117> fields;
			if (_g2775.TryGetValue(outerType, out fields))
			{
				foreach (_g4117 field in fields)
					field.Copyright_LorriVik_g4121(ref code, outerType, typeName, option2, option3, option4);
			}
		}
	}

	public void RenameLocalReferences(ref string code, bool option1, bool option2)
	{
		foreach (_g4117 local in _g2948)
			local._g4122(ref code, option1, option2);
	}

	public void RenameQualifiedFieldReferences(ref string code, string typeName, bool option2, bool option3, bool option4)
	{
		if (_g2949.Count == 0)
			return;
		string ownerName;
		if (typeName.Length == 0)
			ownerName = "Globals";
		else
			ownerName = typeName;
		int dotPos = -1;
		while ((dotPos = _g2860._g2913(code, '.', dotPos + 1)) > -1)
		{
			if (App._g77) return;
			int start = dotPos + 1;
			string identifier = _g2308._g2317(code, start);
			List<_g4117> fields;
			if (identifier.Length != 0 && _g2949.TryGetValue(identifier, out fields))
			{
				foreach (_g4117 field in fields)
				{
					if (field._g2752 != Copyright_LorriVik_g4076._g4077.Copyright_LorriVik_g2656 && field._g4118(ref code, ref start, ownerName, option2, option3, option4))
					{
						dotPos = start;
						break;
					}
				}
			}
		}
	}

	public bool HasMethod(string name)
	{
		string currentType = Copyright_LorriVik_g4076._g4077.Copyright_LorriVik_g2656;
		if (_g2950.ContainsKey(currentType))
		{
			List<_g4094> methods = _g2950[currentType];
			for (int i = 0; i < methods.Count; i++)
			{
				if (!methods[i]._g345 && _g2860._g2888(methods[i].Copyright_LorriVik_g406, name))
					return true;
			}
		}
		return false;
	}

	private bool HasField(string name, out _g4117 field)
	{
		string currentType = Copyright_LorriVik_g4076._g4077.Copyright_LorriVik_g2656;
		if (_g2775.ContainsKey(currentType))
		{
			List<_g4117> fields = _g2775[currentType];
			for (int i = 0; i < fields.Count; i++)
			{
				if (_g2860._g2888(fields[i].Copyright_LorriVik_g406, name))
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
		string currentType = Copyright_LorriVik_g4076._g4077.Copyright_LorriVik_g2656;
		if (_g2775.ContainsKey(currentType))
		{
			List<_g4117> fields = _g2775[currentType];
			for (int i = 0; i < fields.Count; i++)
			{
				if (_g2860._g2888(fields[i].Copyright_LorriVik_g406, name))
					return true;
			}
		}
		return false;
	}

	public bool HasLocal(string name)
	{
		if (!_g2308._g2313(name))
			return false;
		for (int index = 0; index < _g2948.Count; index++)
		{
			if (_g2860._g2888(_g2948[index].Copyright_LorriVik_g406, name))
				return true;
		}
		return false;
	}

	public bool HasTopLevelLocal(string name)
	{
		if (!_g2308._g2313(name))
			return false;
		for (int index = 0; index < _g2948.Count; index++)
		{
			if (_g2948[index]._g2802 == 0 && _g2860._g2888(_g2948[index].Copyright_LorriVik_g406, name))
				return true;
		}
		return false;
	}

	public void SplitName(string fullName, out string first, out string second, out string third)
	{
		Copyright_LorriVik_g3016(fullName, out first, out second, out third);
	}

	public bool HasInheritedMethod(List<Copyright_LorriVik_g361> baseTypes, string name)
	{
		foreach (Copyright_LorriVik_g361 baseType in baseTypes)
		{
			if (!baseType._g367)
			{
				List<_g4094> methods = null;
				if (_g2950.ContainsKey(baseType._g364))
				{
					methods = _g2950[baseType._g364];
					for (int index = 0; index < methods.Count; index++)
					{
						if (!methods[index]._g2749 && !methods[index]._g347 && methods[index].Copyright_LorriVik_g406 == name)
							return true;
					}
				}
			}
		}
		return false;
	}

	public void AddRenameNote(string name, bool isParameter, _g4180 conflict)
	{
		switch (conflict)
		{
			case _g4180.None:
				break;

			case _g4180.SameNameAsType:
				if (isParameter)
					_g2437._g2460(Copyright_LorriVik_g2436.Note, "The parameter " + name.Replace("@", "") + " was renamed since it may cause conflicts with calls to static members of the user-defined type with this name:");
				else
					_g2437._g2460(Copyright_LorriVik_g2436.Note, "The variable " + name.Replace("@", "") + " was renamed since it may cause conflicts with calls to static members of the user-defined type with this name:");
				break;

			case _g4180.FieldSameNameAsOtherClassMember:
				_g2437._g2460(Copyright_LorriVik_g2436.Note, "The field " + name.Replace("@", "") + " was renamed since Visual Basic does not allow fields to have the same case-insensitive name as other class members:");
				break;

			case _g4180.SameNameAsEnclosingMethod:
				if (isParameter)
					_g2437._g2460(Copyright_LorriVik_g2436.Note, "The parameter " + name.Replace("@", "") + " was renamed since Visual Basic will not allow parameters with the same case-insensitive name as their enclosing function or property:");
				else
					_g2437._g2460(Copyright_LorriVik_g2436.Note, "The local variable " + name.Replace("@", "") + " was renamed since Visual Basic will not allow local variables with the same case-insensitive name as their enclosing function or property:");
				break;

			case _g4180.SameNameOtherLocal:
				_g2437._g2460(Copyright_LorriVik_g2436.Note, "The variable " + name.Replace("@", "") + " was renamed since Visual Basic will not allow local variables with the same case-insensitive name as parameters or other local variables:");
				break;

			case _g4180.SameNameLocalAsMethodGenericTypeParameter:
				if (isParameter)
					_g2437._g2460(Copyright_LorriVik_g2436.Note, "The parameter " + name.Replace("@", "") + " was renamed since Visual Basic does not allow parameters with the same case-insensitive name as method-level generic type parameters:");
				else
					_g2437._g2460(Copyright_LorriVik_g2436.Note, "The variable " + name.Replace("@", "") + " was renamed since Visual Basic does not allow local variables with the same case-insensitive name as method-level generic type parameters:");
				break;

			case _g4180.SameNameFieldAsClassGenericTypeParameter:
				_g2437._g2460(Copyright_LorriVik_g2436.Note, "The field " + name.Replace("@", "") + " was renamed since Visual Basic does not allow fields with the same case-insensitive name as class-level generic type parameters:");
				break;

			case _g4180.MemberNamedSameAsNestedType:
				_g2437._g2460(_g369.MemberNamedSameAsNestedType);
				break;

			case _g4180.SameSignatureMethods:
				_g2437._g2460(Copyright_LorriVik_g2436.Note, "The method " + name.Replace("@", "") + " was renamed since Visual Basic does not allow methods with the same case-insensitive signature:");
				break;
		}
	}

	private void DetectConflict(bool check, string name, bool isField, string enclosingMethodName, bool checkEnclosingMethod, int level, out _g4180 conflict)
	{
		conflict = _g4180.None;
		if (check)
		{
			if (isField)
			{
				if (HasField(name) || HasMethod(name))
				{
					conflict = _g4180.FieldSameNameAsOtherClassMember;
					return;
				}
				List<string> typeParameters = Copyright_LorriVik_g4076._g4077._g2637;
				if (typeParameters != null)
				{
					foreach (string typeParameter in typeParameters)
					{
						if (_g2860._g2888(name, typeParameter))
						{
							conflict = _g4180.SameNameFieldAsClassGenericTypeParameter;
							return;
						}
					}
				}
			}
			if (!isField)
			{
				bool isTopLevel = level == 0;
				if (checkEnclosingMethod && _g2860._g2889(name, enclosingMethodName))
				{
					conflict = _g4180.SameNameAsEnclosingMethod;
					return;
				}
				else if (!isTopLevel && HasLocal(name))
				{
					conflict = _g4180.SameNameOtherLocal;
					return;
				}
				if (Copyright_LorriVik_g4076._g4077._g2627 != null)
				{
					foreach (string methodTypeParameter in Copyright_LorriVik_g4076._g4077._g2627)
					{
						if (_g2860._g2888(name, methodTypeParameter))
						{
							conflict = _g4180.SameNameLocalAsMethodGenericTypeParameter;
							return;
						}
					}
				}
			}
		}
	}

	public static readonly MemberRegistry Instance = new MemberRegistry();
}
