/*
 * Keeps one source-text entry per helper class type, each with a flag saying whether the converted
 * code needs that helper. The static constructor fills the table with five entries before any
 * member runs, and conversion code then calls MarkUsed for each helper it relies on. Afterwards
 * the used helpers are either appended to the converted code by AppendUsedClasses, which also
 * clears their flags, or written one file each by WriteUsedClassFiles, which leaves the flags set
 * until ResetAll.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal static class HelperClassRegistry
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
            // Normalizes line breaks in two passes: CRLF becomes CR, then every CR becomes CRLF,
            // so "a\r\nb\rc" turns into "a\r\nb\r\nc"; a lone LF is left as it is.
            this.ClassText = classText.Replace("\r\n", "\r").Replace("\r", "\r\n");
        }

        public void MarkUsed()
        {
            this.IsUsed = true;
        }

        public void Reset()
        {
            this.IsUsed = false;
        }
    }

    static HelperClassRegistry()
    {
        helperClasses = new Dictionary<HelperClassType, HelperClassEntry>();
        InitializeHelperClasses();
    }

    private static readonly Dictionary<HelperClassType, HelperClassEntry> helperClasses;
    private static void InitializeHelperClasses()
    {
        // Clearing first lets the method run again without Dictionary.Add throwing on keys that
        // are already present.
        helperClasses.Clear();
        // Each file name is a fixed prefix, the helper's class name and the target file extension.
        helperClasses.Add(HelperClassType.ArrayHelper, new HelperClassEntry(HelperClasses.ArrayHelperClassName, "Lumora" + HelperClasses.ArrayHelperClassName + App.TargetFileExtension, HelperClasses.ArrayHelperClassText));
        helperClasses.Add(HelperClassType.VectorHelper, new HelperClassEntry(HelperClasses.VectorHelperClassName, "Lumora" + HelperClasses.VectorHelperClassName + App.TargetFileExtension, HelperClasses.VectorHelperText));
        helperClasses.Add(HelperClassType.RandomNumbersHelper, new HelperClassEntry(HelperClasses.RandomNumberClassName, "Lumora" + HelperClasses.RandomNumberClassName + App.TargetFileExtension, HelperClasses.RandomNumberClassText));
        helperClasses.Add(HelperClassType.StringFunctionsHelper, new HelperClassEntry(HelperClasses.StringFunctionsClassName, "Lumora" + HelperClasses.StringFunctionsClassName + App.TargetFileExtension, HelperClasses.StringFunctionsClassText));
        helperClasses.Add(HelperClassType.ConsoleInput, new HelperClassEntry(HelperClasses.ConsoleInputClassName, "Lumora" + HelperClasses.ConsoleInputClassName + App.TargetFileExtension, HelperClasses.ConsoleInputClassText));
    }

    public static void MarkUsed(HelperClassType helperType)
    {
        // Types with no entry are ignored instead of raising a KeyNotFoundException.
        if (helperClasses.ContainsKey(helperType))
        {
            helperClasses[helperType].MarkUsed();
        }
    }

    public static bool IsUsed(HelperClassType helperType)
    {
        return helperClasses.ContainsKey(helperType) && helperClasses[helperType].IsUsed;
    }

    public static void ResetAll()
    {
        foreach (var pair in helperClasses)
        {
            pair.Value.Reset();
        }
    }

    /// <summary>
    /// Used helpers are appended in the dictionary's enumeration order, each after a blank line and
    /// a comment line naming the product; resetting the flag keeps a second call from appending the
    /// same class twice.
    /// </summary>
    public static void AppendUsedClasses(ref string code)
    {
        foreach (var pair in helperClasses)
        {
            if (pair.Value.IsUsed)
            {
                string helperText = "\r\n\r\n" + Comments.VbMarker + " Helper class added by " + App.ProductName + ":";
                helperText += "\r\n\r\n" + pair.Value.ClassText;
                code += helperText;
                pair.Value.Reset();
            }
        }
    }

    public static void WriteUsedClassFiles(string folderPath)
    {
        // Only one kind of trailing separator is stripped: a path ending in backslashes loses all
        // of them, so "out\\" becomes "out", and forward slashes are trimmed only when no
        // backslash ends the path.
        if (StringHelper.EndsWithChar(folderPath, '\\'))
        {
            folderPath = folderPath.TrimEnd('\\');
        }
        else if (StringHelper.EndsWithChar(folderPath, '/'))
        {
            folderPath = folderPath.TrimEnd('/');
        }
        foreach (var pair in helperClasses)
        {
            if (pair.Value.IsUsed)
            {
                string filePath = folderPath + Path.DirectorySeparatorChar + pair.Value.FileName;
                string text = pair.Value.ClassText;
                // Each written file ends with a CRLF even when the class text does not.
                if (!StringHelper.EndsWithOrdinal(text, "\r\n"))
                {
                    text += "\r\n";
                }
                // Whether the file starts with a UTF-8 byte order mark follows
                // FileHelper.EmitUtf8Identifier.
                FileHelper.WriteFile(filePath, text, new UTF8Encoding(FileHelper.EmitUtf8Identifier));
            }
        }
    }

    /// <summary>
    /// True as soon as one entry is flagged; it stays true after WriteUsedClassFiles because that
    /// method clears no flags.
    /// </summary>
    public static bool AnyUsed
    {
        get
        {
            foreach (var pair in helperClasses)
            {
                if (pair.Value.IsUsed)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
