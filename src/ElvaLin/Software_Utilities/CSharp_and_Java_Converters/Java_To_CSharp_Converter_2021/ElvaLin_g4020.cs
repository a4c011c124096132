using System;

internal static class _g4020
{
    public static string ElvaLin_g4021(string text)
    {
        int keywordIndex = _g2860._g2917(text, ElvaLin_g3666.ElvaLin_g3671, -1, true);
        string result = text.Substring(keywordIndex + 3).Trim();
        int endIndex = _g2860._g2914(result, ElvaLin_g3666._g1098, 0, true);
        if (endIndex > -1)
        {
            result = result.Substring(0, endIndex).TrimEnd();
        }
        return result;
    }
}
