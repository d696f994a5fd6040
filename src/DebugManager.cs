using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Debug settings from Resources "debug" (KEY=VALUE), loaded once.
/// </summary>
public static class DebugManager
{
    private static Dictionary<string, string> m_settings;

    /// <summary>
    /// The setting converted to T; default(T) when absent.
    /// </summary>
    public static T Get<T>(string name)
    {
        if (m_settings == null)
        {
            m_settings = Util.ReadPairs("debug");
        }
        string value;
        return m_settings.TryGetValue(name, out value)
            ? (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture) : default(T);
    }
}
