/*
 * Extracts a declaration's type text: everything from three characters past the index _g2917
 * returns for As, trimmed and cut before any Implements token.
 */
using System;

internal static class AsClause
{
    public static string GetTypeText(string text)
    {
        int keywordIndex = TextHelper._g2917(text, VbKeywords.As, -1, true);
        string result = text.Substring(keywordIndex + 3).Trim();
        int endIndex = TextHelper.IndexOfToken(result, VbKeywords.Implements, 0, true);
        if (endIndex > -1)
        {
            result = result.Substring(0, endIndex).TrimEnd();
        }
        return result;
    }
}
