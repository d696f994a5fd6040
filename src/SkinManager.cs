using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The shipped skin: variables and colour sets from Resources "skin" (loaded once, on first use),
/// and its images under Resources "skin/".
/// </summary>
public static class SkinManager
{
    private static Dictionary<string, string> m_vars;
    private static bool m_bLoaded;

    private static void Load()
    {
        if (m_vars == null)
        {
            m_bLoaded = Resources.Load<TextAsset>("skin") != null;
            m_vars = Util.ReadPairs("skin");
        }
    }

    public static bool IsLoaded()
    {
        Load();
        return m_bLoaded;
    }

    public static bool HasVar(string name)
    {
        return GetVar(name) != null;
    }

    /// <summary>
    /// The variable's value; null when it is absent or empty.
    /// </summary>
    public static string GetVar(string name)
    {
        Load();
        string value;
        return m_vars.TryGetValue(name, out value) && value.Length > 0 ? value : null;
    }

    public static Color[] GetColors(string name)
    {
        return GetVar(name).Split(',').Select(c => Util.FromHex(c.Trim())).ToArray();
    }

    public static Texture2D GetTexture(string name)
    {
        return Resources.Load<Texture2D>("skin/" + name);
    }

    /// <summary>
    /// The frames skin/NAME_0, NAME_1 ... in order, up to the first missing one.
    /// </summary>
    public static List<Sprite> GetAllSprites(string name)
    {
        List<Sprite> sprites = new List<Sprite>();
        for (Texture2D tex; (tex = GetTexture(name + "_" + sprites.Count)) != null; )
        {
            sprites.Add(tex.ToSprite());
        }
        return sprites;
    }
}
