using System.Collections.Generic;

/// <summary>
/// Texts: L gives the text of a key from Resources "locale" (the key itself when absent); NL a
/// text shown as it is, with "$c|N" shown as N after a coin sign.
/// </summary>
public static class LocalizationExtension
{
    private static Dictionary<string, string> m_texts;

    public static string L(this string key)
    {
        if (m_texts == null)
        {
            m_texts = Util.ReadPairs("locale");
        }
        string text;
        return m_texts.TryGetValue(key, out text) ? text : key;
    }

    public static string NL(string text)
    {
        return text.StartsWith("$c|") ? "¢" + text.Substring(3) : text;
    }
}
