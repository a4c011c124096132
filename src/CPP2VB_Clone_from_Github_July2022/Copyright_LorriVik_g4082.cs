/// <summary>
/// Class type info that records which C++ operators a class declares. CheckOperator matches a
/// declaration's function name exactly and sets one flag per operator; "-&gt;" and a parameterless
/// "*" also call MemberRegistry.Instance.MarkSmartPointerType.
/// </summary>
internal class ClassData : TypeInfo
{
	public ClassData(string name, string key, TypeKind kind, TypeCategory category, System.Collections.Generic.List<BaseTypeInfo> baseTypes, System.Collections.Generic.List<string> templateParameters) : base(name, key, kind, templateParameters, category, baseTypes)
	{}

	public void CheckOperator(string declaration)
	{
		string funcName = DeclarationText.GetFunctionName(declaration);
		if (funcName == "operator ()")
		{
			HasCallOperator = true;
			return;
		}
		if (funcName == "operator =")
		{
			HasAssignmentOperator = true;
			return;
		}
		if (funcName == "operator !")
		{
			HasNotOperator = true;
			return;
		}
		if (funcName == "operator ->")
		{
			HasArrowOperator = true;
			MemberRegistry.Instance.MarkSmartPointerType();
			return;
		}
		// "operator *" counts as indirection only when its parameter list is empty, since a member
		// "*" with a parameter is binary multiplication.
		if (funcName == "operator *")
		{
			int operatorIndex = StringHelper.IndexOfOrdinal(declaration, "operator *");
			int parenPos = declaration.IndexOf('(', operatorIndex);
			if (parenPos > -1 && Brackets.GetParenthesizedText(declaration, parenPos).Length == 0)
			{
				HasIndirectionOperator = true;
				MemberRegistry.Instance.MarkSmartPointerType();
			}
		}
	}
}
