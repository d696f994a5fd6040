using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Small helpers: colours from hex and the reading of the plain text data under Resources.
/// </summary>
public static class Util
{
    public static Color FromHex(string hex)
    {
        return new Color(Convert.ToInt32(hex.Substring(0, 2), 16) / 255f,
            Convert.ToInt32(hex.Substring(2, 2), 16) / 255f, Convert.ToInt32(hex.Substring(4, 2), 16) / 255f, 1);
    }

    /// <summary>
    /// The non-empty, non-comment lines of Resources text `path` (none when it is absent).
    /// </summary>
    public static IEnumerable<string> ReadLines(string path)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        return asset == null ? new string[0] : asset.text.Split('\n').Select(l => l.Trim())
            .Where(l => l.Length > 0 && !l.StartsWith("#"));
    }

    /// <summary>
    /// KEY=VALUE lines of Resources text `path`.
    /// </summary>
    public static Dictionary<string, string> ReadPairs(string path)
    {
        return ReadLines(path).Where(l => l.Contains('='))
            .ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
    }
}
