using UnityEngine;

/// <summary>
/// Overlay over the gameplay with the pause button; a press opens a popup that holds play until
/// it is closed.
/// </summary>
public class PurchaseOverlay : MonoBehaviour
{
    private bool m_bShowPause;

    public void SetPauseButton(bool show)
    {
        m_bShowPause = show;
    }

    public void OnGUI()
    {
        GUI.depth = (int)ConstantManager.GUIDepth.SPRITE;
        if (!m_bShowPause || PopupManager.IsShowing()) return;
        float size = Screen.width * 0.2f;
        if (GUI.Button(new Rect(Screen.width - size, 0, size, size / 2), "TXT_PAUSE".L(), GUI.skin.GetStyle("button")))
        {
            PopupManager.Show("TXT_TITLE_POPUP_PAUSE", new object[] { "TXT_POPUP_PAUSE" }, new[] { "TXT_RESUME" },
                              new PopupManager.PopupCallback[] { null }, 0, PopupManager.PopupType.Narrow);
        }
    }
}
