/// <summary>
/// ClassData is a type record whose CheckOperator sets operator flags from the function name in a
/// member declaration. It tests call, assignment, not, arrow and star operators in turn and stops
/// at the first match. The arrow operator, and a star operator with an empty parameter list (unary
/// dereference rather than multiplication), also call MemberRegistry.Current.MarkSmartPointerType.
/// </summary>
class ClassData:TypeInfo
{
    public ClassData(string name, string key, TypeKind kind, TypeCategory category, System.Collections.Generic.List<BaseTypeInfo> baseTypes, System.Collections.Generic.List<string> templateParameters):base(name, key, kind, templateParameters, category, baseTypes)
    {
    }
    public void CheckOperator(string declaration)
    {
        string functionName = DeclarationText.GetFunctionName(declaration);
        if(functionName == "operator ()")
        {
            HasCallOperator = true;
            return;
        }
        if(functionName == "operator =")
        {
            HasAssignmentOperator = true;
            return;
        }
        if(functionName == "operator !")
        {
            HasNotOperator = true;
            return;
        }
        if(functionName == "operator ->")
        {
            HasArrowOperator = true;
            MemberRegistry.Current.MarkSmartPointerType();
            return;
        }
        if(functionName == "operator *")
        {
            int operatorIndex = StringHelper.IndexOfOrdinal(declaration, "operator *");
            int openParen = declaration.IndexOf('(', operatorIndex);
            if(openParen > -1 && Brackets.GetParenthesizedText(declaration, openParen).Length ==  0)
            {
                HasIndirectionOperator = true;
                MemberRegistry.Current.MarkSmartPointerType();
            }
        }
    }
}
