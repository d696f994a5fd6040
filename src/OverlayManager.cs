using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The overlays kept across scenes, found by name once and cached, since a hidden one can't be
/// found again.
/// </summary>
public class OverlayManager : Manager<OverlayManager>
{
    private Dictionary<string, GameObject> m_overlays = new Dictionary<string, GameObject>();

    public GameObject GetOverlay(string name)
    {
        if (!m_overlays.ContainsKey(name)) m_overlays[name] = GameObject.Find(name);
        return m_overlays[name];
    }

    public void SetVisible(bool visible, string name)
    {
        GetOverlay(name).SetActive(visible);
    }
}
