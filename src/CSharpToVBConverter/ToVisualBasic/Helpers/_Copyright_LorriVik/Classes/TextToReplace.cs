/*
 * Finds the positions in a text where names should be replaced, collects them into one list sorted
 * by position, and then rewrites the text. Each TextToReplace holds one find/replace rule, and
 * AddReplaceLocations has two modes. With an empty FindWithArgs it searches for TextToFind
 * directly. Otherwise it searches for a qualifier, optionally followed by a parenthesised section,
 * then a member separator, and records where TextToFind sits after that separator.
 * FindAllAndReplace runs every rule over the same text before editing it. SwitchFirstSearchStr
 * must run before FindAllAndReplace for its requalified strings to take effect.
 */
using System;
using System.Collections.Generic;

namespace Copyright_LorriVik
{
    class TextToReplace
    {
        /// <summary>
        /// Used only in direct mode. When true, a hit counts only if '(' immediately follows it;
        /// when false, it counts only if anything other than '(' follows, or if the text ends.
        /// </summary>
        private readonly bool MatchCallsOnly;

        public string TextToFind { get; private set; }
        public string ReplaceWith { get; private set; }
        public string FindWithArgs { get; private set; }
        public string FindMinusArgs { get; private set; }

        public bool HasArgs { get; private set; }

        /// <summary>
        /// With an empty textToFindWithArgs, FindMinusArgs and HasArgs keep their defaults, which
        /// direct mode never reads.
        /// </summary>
        public TextToReplace(string textToFindWithArgs, string textToFind, string textToReplaceWith, bool matchCallsOnly)
        {
            FindWithArgs = textToFindWithArgs;
            TextToFind = textToFind;
            ReplaceWith = textToReplaceWith;
            MatchCallsOnly = matchCallsOnly;

            if (FindWithArgs.Length > 0)
            {
                if (FindWithArgs.EndsWithFast(')'))
                {
                    // For "Outer(x)", a section start of 5 gives FindMinusArgs "Outer" and HasArgs
                    // true.
                    int leftParenPos = FindWithArgs.GetSectionStart(FindWithArgs.Length - 1);

                    // A start of 0 or below leaves nothing before the section, so the string is
                    // kept whole and treated as having no arguments.
                    if (leftParenPos > 0)
                    {
                        FindMinusArgs = FindWithArgs.Substring(0, leftParenPos).TrimEnd();
                        HasArgs = true;
                    }
                    else
                    {
                        FindMinusArgs = FindWithArgs;
                        HasArgs = false;
                    }
                }
                else
                {
                    FindMinusArgs = FindWithArgs;
                    HasArgs = false;
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public void SetStrings(string findWithArgs, string findMinusArgs)
        {
            this.FindWithArgs = findWithArgs;
            this.FindMinusArgs = findMinusArgs;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public void SetStrings(string findWithArgs, string findMinusArgs, bool hasArgs)
        {
            this.FindWithArgs = findWithArgs;
            this.FindMinusArgs = findMinusArgs;
            this.HasArgs = hasArgs;
        }

        public void AddReplaceLocations(string text, SortedList<int, TextToReplace> replaceLocations)
        {
            if (this.FindWithArgs.Length == 0)
            {
                int posTextToFind = -1;
                // Each search restarts one character after the last hit, so overlapping
                // occurrences are also examined.
                while ((posTextToFind = text.IndexOf(TextToFind, posTextToFind + 1, true)) > -1)
                {
                    int posAfterTextToFind = posTextToFind + TextToFind.Length;

                    bool writeToList;

                    if (posAfterTextToFind < text.Length)
                    {
                        if (MatchCallsOnly)
                        {
                            writeToList = text[posAfterTextToFind] == '(';
                        }
                        else
                        {
                            writeToList = text[posAfterTextToFind] != '(' && !text.AreEqual(posTextToFind, TextToFind, false);
                        }
                    }
                    else
                    {
                        // No '(' can follow at the end of the text, so only non-call rules accept
                        // the hit there.
                        writeToList = !MatchCallsOnly;
                    }

                    // SortedList.Add throws on a duplicate key, so the first rule to claim a
                    // position keeps it.
                    if (writeToList && !replaceLocations.ContainsKey(posTextToFind))
                        replaceLocations.Add(posTextToFind, this);
                }

                return;
            }

            int posFindMinusArgs = -1;
            while ((posFindMinusArgs = text.IndexOf(FindMinusArgs, posFindMinusArgs + 1, true)) > -1)
            {
                int posAfterFindMinusArgs = posFindMinusArgs + FindMinusArgs.Length;

                // Nothing can follow the qualifier here, and no later hit can fit, so the search
                // stops.
                if (posAfterFindMinusArgs == text.Length)
                    break;

                int posSearch;

                if (HasArgs)
                {
                    // A qualifier that expects arguments must be followed directly by '(';
                    // otherwise this hit is skipped.
                    if (text.CharAtFast(posAfterFindMinusArgs) != '(')
                        continue;

                    int posLeftParen = text.IndexOf('(', posAfterFindMinusArgs);
                    int posRightParen = text.GetSectionEnd(posLeftParen);

                    // An unmatched parenthesis ends the whole search for this rule.
                    if (posRightParen == -1)
                        break;

                    posSearch = posRightParen + 1;
                }
                else
                {
                    posSearch = posAfterFindMinusArgs;
                }

                if (posSearch == text.Length)
                    break;

                int posToAdd;

                // In this mode "::" and "->" also count as separators. For "Outer::Inner" with
                // qualifier "Outer", posSearch is 5 and posToAdd is 7.
                if (App.CSharpToVisualBasicConverter)
                {
                    if (text[posSearch] == '.')
                    {
                        posToAdd = posSearch + 1;
                    }
                    else
                    {
                        string remainder = text.Substring(posSearch);

                        if (remainder.StartsWithFast("::") || remainder.StartsWithFast("->"))
                        {
                            posToAdd = posSearch + 2;
                        }
                        else
                        {
                            posToAdd = -1;

                        }
                    }
                }
                else
                {
                    if (text[posSearch] == '.')
                    {
                        posToAdd = posSearch + 1;
                    }
                    else
                    {
                        posToAdd = -1;
                    }
                }

                // The position recorded is that of TextToFind after the separator, so only the
                // member name is replaced and the qualifier is kept.
                if (posToAdd > -1)
                    if (text.AreEqual(posToAdd, TextToFind, false, false, true))
                        if (!replaceLocations.ContainsKey(posToAdd))
                            replaceLocations.Add(posToAdd, this);
            }
        }
    }


    static class TextToReplaceHelper
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
        public static void SwitchFirstSearchStr(string mainTypeName, string newMainTypeName, List<TextToReplace> nestedNameReplacementStrings)
        {
            // Only rules whose FindWithArgs equals mainTypeName exactly are changed. For example,
            // "Inner" with new name "Outer" becomes "Outer.Inner", and HasArgs is kept.
            foreach (TextToReplace ttr in nestedNameReplacementStrings)
                if (ttr.FindWithArgs == mainTypeName)
                    ttr.SetStrings(newMainTypeName + "." + ttr.FindWithArgs, newMainTypeName + "." + ttr.FindMinusArgs);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public static void FindAllAndReplace(ref string text, List<TextToReplace> replacementPairs)
        {
            if (replacementPairs.Count == 0)
                return;

            var replaceLocations = new SortedList<int, TextToReplace>();

            foreach (var replacementPair in replacementPairs)
            {
                replacementPair.AddReplaceLocations(text, replaceLocations);
            }

            // Going from the highest position down keeps the lower positions valid when a
            // replacement changes the text's length. For example, swapping a 3-character name at
            // 10 does not move a hit at 2.
            for (int index = replaceLocations.Count - 1; index > -1; --index)
            {
                // Replaces TextToFind.Length characters at the recorded position with that rule's
                // ReplaceWith.
                text = text.ReplaceChars(replaceLocations.Keys[index], replaceLocations.Values[index].TextToFind.Length, replaceLocations.Values[index].ReplaceWith);
            }
        }
    }
}
