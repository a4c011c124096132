using System;
using System.Collections.Generic;

    internal sealed class ClassData : TypeInfo
    {
        public ClassData(string name, string scopeName, TypeKind kind, TypeCategory category, List<BaseTypeInfo> members, List<string> templateParameters) : base(name, scopeName, kind, templateParameters, category, members) { }

        /// <summary>
        /// Notes the operator a member declaration declares: operator() makes functor calls go through Invoke, operator-> and a unary operator* make a smart pointer.
        /// </summary>
        public void CheckOperator(string declaration)
        {
            string FuncName = DeclarationText.GetFunctionName(declaration);
            if (FuncName == "operator ()")
            {
                HasCallOperator = true;
            }
            else if (FuncName == "operator =")
            {
                HasAssignmentOperator = true;
            }
            else if (FuncName == "operator !")
            {
                HasNotOperator = true;
            }
            else if (FuncName == "operator ->")
            {
                HasArrowOperator = true;
                MemberRegistry.Instance.MarkSmartPointerType();
            }
            else if (FuncName == "operator *")
            {
                int i = StringHelper.IndexOfOrdinal(declaration, "operator *");

                int OpenParenthesisIndex = declaration.IndexOf('(', i);
                if (OpenParenthesisIndex > -1 && Brackets.GetParenthesizedText(declaration, OpenParenthesisIndex).Length == 0)
                {
                    HasIndirectionOperator = true;
                    MemberRegistry.Instance.MarkSmartPointerType();
                }
            }
        }
    }
