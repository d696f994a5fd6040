using UnityEngine;

/// <summary>
/// Fits the active texts to their room: texts longer than MAX_CHARS get a smaller font.
/// </summary>
public static class TextManager
{
    private const int MAX_CHARS = 16;
    private const int DEFAULT_FONT_SIZE = 30;

    public static void ResizeTexts()
    {
        foreach (GUIText text in Object.FindObjectsOfType<GUIText>())
        {
            int length = text.text.Length;
            text.fontSize = length > MAX_CHARS ? DEFAULT_FONT_SIZE * MAX_CHARS / length : DEFAULT_FONT_SIZE;
        }
    }
}
