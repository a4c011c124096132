using System;
using System.Collections.Generic;

namespace CppToCSharp
{
    internal sealed class ClassData : ElvaLin_g2771
    {
        public ClassData(string name, string scopeName, _g217 kind, ElvaLin_g611 category, List<ElvaLin_g361> members, List<string> templateParameters) : base(name, scopeName, kind, templateParameters, category, members) { }

        public void CheckOperator(string declaration)
        {
            string FuncName = _g613.ElvaLin_g676(declaration);
            if (FuncName == "operator ()")
            {
                _g2785 = true;
            }
            else if (FuncName == "operator =")
            {
                ElvaLin_g2786 = true;
            }
            else if (FuncName == "operator !")
            {
                _g2782 = true;
            }
            else if (FuncName == "operator ->")
            {
                _g2784 = true;
                ElvaLin_g4181._g4077._g927();
            }
            else if (FuncName == "operator *")
            {
                int i = _g2838._g2849(declaration, "operator *");

                int OpenParenthesisIndex = declaration.IndexOf('(', i);
                if (OpenParenthesisIndex > -1 && _g169._g175(declaration, OpenParenthesisIndex).Length == 0)
                {
                    _g2783 = true;
                    ElvaLin_g4181._g4077._g927();
                }
            }
        }
    }
}
