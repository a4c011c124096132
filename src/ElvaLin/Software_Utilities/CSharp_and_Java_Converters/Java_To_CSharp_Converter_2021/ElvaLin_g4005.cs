using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal static class _g4005
{
    private sealed class HelperClassEntry
    {
        private readonly string className;
        public readonly string FileName;
        public readonly string ClassText;

        public bool IsUsed
        {
            get;
            private set;
        }

        public HelperClassEntry(string className, string fileName, string classText)
        {
            this.className = className;
            this.FileName = fileName;
            this.ClassText = classText;
        }

        public void MarkUsed()
        {
            this.IsUsed = true;
            if (App.ElvaLin_g21)
            {
                if (this.className.Length > 0)
                {
                    _g123.ElvaLin_g126(this.className);
                }
            }
        }

        public void Reset()
        {
            this.IsUsed = false;
        }
    }

    static _g4005()
    {
        helperClasses = new Dictionary<_g4004, HelperClassEntry>();
        InitializeHelperClasses();
    }

    private static readonly Dictionary<_g4004, HelperClassEntry> helperClasses;
    private static void InitializeHelperClasses()
    {
        helperClasses.Clear();
        helperClasses.Add(_g4004.ArrayHelper, new HelperClassEntry(HelperClasses.ArrayHelperClassName, "Lumora" + HelperClasses.ArrayHelperClassName + App._g109, HelperClasses.ArrayHelperClassText));
        helperClasses.Add(_g4004.VectorHelper, new HelperClassEntry(HelperClasses.VectorHelperClassName, "Lumora" + HelperClasses.VectorHelperClassName + App._g109, HelperClasses.VectorHelperText));
        helperClasses.Add(_g4004.RandomNumbersHelper, new HelperClassEntry(HelperClasses.RandomNumberClassName, "Lumora" + HelperClasses.RandomNumberClassName + App._g109, HelperClasses.RandomNumberClassText));
        helperClasses.Add(_g4004.StringFunctionsHelper, new HelperClassEntry(HelperClasses.StringFunctionsClassName, "Lumora" + HelperClasses.StringFunctionsClassName + App._g109, HelperClasses.StringFunctionsClassText));
        helperClasses.Add(_g4004.ConsoleInput, new HelperClassEntry(HelperClasses.ConsoleInputClassName, "Lumora" + HelperClasses.ConsoleInputClassName + App._g109, HelperClasses.ConsoleInputClassText));
        helperClasses.Add(_g4004.ElvaLin_g901, new HelperClassEntry(ElvaLin_g901._g908, ElvaLin_g901._g909, ""));
    }

    public static void _g4014(_g4004 helperType)
    {
        if (helperClasses.ContainsKey(helperType))
        {
            helperClasses[helperType].MarkUsed();
        }
    }

    public static bool _g4015(_g4004 helperType)
    {
        return helperClasses.ContainsKey(helperType) && helperClasses[helperType].IsUsed;
    }

    public static void ElvaLin_g4016()
    {
        foreach (var pair in helperClasses)
        {
            helperClasses[pair.Key].Reset();
        }
    }

    public static void _g4017(ref string code)
    {
        foreach (var pair in helperClasses)
        {
            if (helperClasses[pair.Key].IsUsed)
            {
                string helperText = "\r\n\r\n" + ElvaLin_g131._g133 + " Helper class added by " + App.ProductName + ":";
                if (pair.Key == _g4004.ElvaLin_g901)
                {
                    helperText += "\r\n\r\n" + ElvaLin_g901._g912;
                }
                else
                {
                    helperText += "\r\n\r\n" + helperClasses[pair.Key].ClassText;
                }
                code += helperText;
                helperClasses[pair.Key].Reset();
            }
        }
    }

    public static void _g4018(string folderPath)
    {
        if (_g2838._g2843(folderPath, '\\'))
        {
            folderPath = folderPath.TrimEnd('\\');
        }
        else if (_g2838._g2843(folderPath, '/'))
        {
            folderPath = folderPath.TrimEnd('/');
        }
        foreach (var pair in helperClasses)
        {
            if (helperClasses[pair.Key].IsUsed)
            {
                string filePath = folderPath + Path.DirectorySeparatorChar + helperClasses[pair.Key].FileName;
                string text = pair.Key == _g4004.ElvaLin_g901 ? ElvaLin_g901._g912 : helperClasses[pair.Key].ClassText;
                if (!_g2838.ElvaLin_g2846(text, "\r\n"))
                {
                    text += "\r\n";
                }
                _g1170._g1182(filePath, text, new UTF8Encoding(_g1170._g1178));
            }
        }
    }

    public static bool _g4019
    {
        get
        {
            foreach (var pair in helperClasses)
            {
                if (helperClasses[pair.Key].IsUsed)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
