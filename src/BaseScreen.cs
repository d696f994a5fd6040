using UnityEngine;

/// <summary>
/// Base of the screens: shows m_strLabel, localised, as the screen's title.
/// </summary>
public class BaseScreen : MonoBehaviour
{
    protected string m_strLabel;

    public virtual void Awake()
    {
        new GameObject("Title").AddComponent<TextMesh>().text = m_strLabel.L();
    }
}
