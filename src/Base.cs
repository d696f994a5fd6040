using System;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Obstacle whose sprite sequence shows its damage. Reaching the last sprite ends the game and
/// rewinds the sprite counter to zero.
/// </summary>
public class Base : MonoBehaviour
{
    private SpriteRenderer m_spriteRenderer;
    private Sprite[] m_arrHealthSprites;
    private int m_nCurrentSprite = 0;

    // Use this for initialization
    public void Awake()
    {
        float fOffset = 0f;
        float fScale = 1f;

        // Skin vars are parsed under the invariant culture, the same on every device locale; a
        // malformed value throws and Awake stops.
        if (SkinManager.HasVar("BASE_OFFSET"))
            fOffset = float.Parse(SkinManager.GetVar("BASE_OFFSET"), CultureInfo.InvariantCulture);
        if (SkinManager.HasVar("BASE_SCALE"))
            fScale = float.Parse(SkinManager.GetVar("BASE_SCALE"), CultureInfo.InvariantCulture);

        // The skin offset moves only X from its base of 1; Z = 9 places the base behind the nearer
        // scene objects.
        transform.position = new Vector3(1f+ fOffset, 1.8f, 9f);
        transform.localScale = new Vector3(fScale, fScale, fScale);

        m_spriteRenderer = GetComponent<SpriteRenderer>();
        // Sprite 0 is undamaged and the last sprite means destroyed; with a single sprite the very
        // first draw already ends the game.
        m_arrHealthSprites = SkinManager.GetAllSprites("slash_obstacle").ToArray();

        // Draw first sprite (the one with no damage)
        DrawSprite();
    }

    private void DrawSprite()
    {        
        // Drawn before the game-over check, so the destroyed sprite is shown while the counter is
        // reset.
        m_spriteRenderer.sprite = m_arrHealthSprites[m_nCurrentSprite];

        // Game Over
        if (m_nCurrentSprite == m_arrHealthSprites.Length - 1)
        {
            m_nCurrentSprite = 0;
            // The counter is already back at 0, so the next DecreaseLife draws sprite 1 and not
            // past the end of the array.
            MainLogic.PoopyScript.LoseGame();
        }
    }

    public void DecreaseLife()
    {
        // No bounds check of its own: it relies on DrawSprite resetting the counter when it
        // reaches the last sprite.
        m_nCurrentSprite++;
        DrawSprite();
    }

    /// <summary>
    /// Resets the sprite.
    /// </summary>
    public void ResetSprite()
    {
        m_nCurrentSprite = 0;
        DrawSprite();
    }
}
