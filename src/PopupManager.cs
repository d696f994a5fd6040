/*
 * Show stores a popup's title, texts, buttons and callbacks on the single instance and marks it as
 * showing. OnGUI then draws them as stacked rows on each GUI pass until a button is pressed.
 */
using UnityEngine;

/// <summary>
/// One popup at a time, drawn with GUI over everything: a localised title, texts and a column of
/// buttons. A press closes the popup, then runs the callback of that button.
/// </summary>
public class PopupManager : Manager<PopupManager>
{
    public delegate void PopupCallback();

    public enum PopupType { Narrow, Unfoldable }

    private bool m_bShowing;
    private string m_strTitle;
    private object[] m_texts;
    private string[] m_buttons;
    private PopupCallback[] m_callbacks;
    private PopupType m_type;

    public static bool IsShowing()
    {
        return GetInstance().m_bShowing;
    }

    public static void Show(string title, object[] texts, string[] buttons, PopupCallback[] callbacks, int timer,
                            PopupType type)
    {
        PopupManager popup = GetInstance();
        popup.m_strTitle = title;
        popup.m_texts = texts;
        popup.m_buttons = buttons;
        popup.m_callbacks = callbacks;
        popup.m_type = type;
        // A new Show replaces any popup already showing.
        popup.m_bShowing = true;
    }

    public void OnGUI()
    {
        if (!m_bShowing) return;
        GUI.depth = (int)ConstantManager.GUIDepth.POPUP;
        GUIStyle label = GUI.skin.GetStyle("label");
        int row = 0;
        GUI.Label(RowRect(row++), m_strTitle.L(), label);
        foreach (object text in m_texts)
        {
            GUI.Label(RowRect(row++), text.ToString().L(), label);
        }
        for (int i = 0; i < m_buttons.Length; i++)
        {
            if (GUI.Button(RowRect(row++), m_buttons[i].L(), GUI.skin.GetStyle("button")))
            {
                // Showing is cleared before the callback runs, so a callback can open the next
                // popup. The return skips the remaining buttons on this pass. Callbacks are
                // indexed like buttons, so the callbacks array needs at least as many entries.
                m_bShowing = false;
                if (m_callbacks[i] != null) m_callbacks[i]();
                return;
            }
        }
    }

    private Rect RowRect(int row)
    {
        // At a 1000 by 800 screen, Narrow, with one text and two buttons: width 600, row height
        // 48, four rows, top (800 - 192) / 2 = 304, so row 0 sits at (200, 304).
        float width = Screen.width * (m_type == PopupType.Narrow ? 0.6f : 0.9f);
        float height = Screen.height * 0.06f;
        float top = (Screen.height - (1 + m_texts.Length + m_buttons.Length) * height) / 2;
        return new Rect((Screen.width - width) / 2, top + row * height, width, height);
    }
}
