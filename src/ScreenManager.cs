using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes, the active scene's name and the default GUI skin.
/// </summary>
public class ScreenManager : Manager<ScreenManager>
{
    private GUISkin m_skin;

    public void Go(string name)
    {
        SceneManager.LoadScene(name);
    }

    public string GetScreenName()
    {
        return SceneManager.GetActiveScene().name;
    }

    public GUISkin GetDefaultSkin()
    {
        if (m_skin == null) m_skin = new GUISkin();
        return m_skin;
    }
}
