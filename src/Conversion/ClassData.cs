/*
 * Records which operators a class declares by checking one member declaration at a time and
 * setting the matching flag on this type description. Declarations of operator -> and of a
 * parameterless operator * also call MarkSmartPointerType on the shared MemberRegistry instance.
 */
using System;
using System.Collections.Generic;

    internal sealed class ClassData : TypeInfo
    {
        public ClassData(string name, string key, TypeKind kind, TypeCategory category, List<BaseTypeInfo> baseTypes, List<string> templateParameters) : base(name, key, kind, templateParameters, category, baseTypes) { }

        /// <summary>
        /// Notes the operator a member declaration declares: operator() makes functor calls go through Invoke, operator-> and a unary operator* make a smart pointer.
        /// </summary>
        public void CheckOperator(string declaration)
        {
            string functionName = DeclarationText.GetFunctionName(declaration);
            // Names are compared as exact strings, so a spelling without the space before the
            // symbol matches no branch.
            if (functionName == "operator ()")
            {
                HasCallOperator = true;
            }
            else if (functionName == "operator =")
            {
                HasAssignmentOperator = true;
            }
            else if (functionName == "operator !")
            {
                HasNotOperator = true;
            }
            else if (functionName == "operator ->")
            {
                HasArrowOperator = true;
                MemberRegistry.Instance.MarkSmartPointerType();
            }
            else if (functionName == "operator *")
            {
                // Operator * is only counted when its parentheses are empty, which separates unary
                // use from multiplication: "T& operator *()" sets the flag, while "X operator
                // *(const X& o)" yields "const X& o" and is skipped.
                int i = StringHelper.IndexOfOrdinal(declaration, "operator *");

                int openParenthesisIndex = declaration.IndexOf('(', i);
                if (openParenthesisIndex > -1 && Brackets.GetParenthesizedText(declaration, openParenthesisIndex).Length == 0)
                {
                    HasIndirectionOperator = true;
                    MemberRegistry.Instance.MarkSmartPointerType();
                }
            }
        }
    }
