/*
 * Builds a bar from two child sprites that share a "rect" texture: a white frame and a blue fill
 * whose width tracks value/max. When the value is above 98 the fill flashes between red and
 * yellow. EnergyMaxText flashes the same way whenever its renderer is enabled.
 */
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
    private int m_nMax = 100;
    private int m_nValue = 50;
    private SpriteRenderer m_background;
    private SpriteRenderer m_foreground;
    private Color m_objForegroundColor;
    private float m_fInitialWidth;
    public TextMesh EnergyMaxText;

    private int m_nMin;

    public void Awake()
    {
        m_background = new GameObject().AddComponent<SpriteRenderer>();
        m_foreground = new GameObject().AddComponent<SpriteRenderer>();
        var sprite = Resources.Load<Texture2D>("rect").ToSprite();
        m_background.sprite = sprite;
        m_foreground.sprite = sprite;

        m_background.color = Color.white;
        m_foreground.color = m_objForegroundColor = new Color(0.1f, 0.6f, 1);

        m_background.transform.position = m_foreground.transform.position = transform.position;
        m_background.transform.rotation = m_foreground.transform.rotation = transform.rotation;

        m_background.transform.parent = m_foreground.transform.parent = transform;

        // The text is drawn above the fill, and the fill above the frame.
        m_background.sortingOrder = 30;
        m_foreground.sortingOrder = 40;
        EnergyMaxText.renderer.sortingOrder = 50;

        EnergyMaxText.color = new Color(1,0.3f,0);
        EnergyMaxText.renderer.enabled = false;

        // The 165×30 frame leaves a margin around the 150×20 fill.
        m_background.transform.localScale = new Vector3(165, 30, 1);
        m_foreground.transform.localScale = new Vector3(150, 20, 1);
    }

    public void Update()
    {
        

        if (EnergyMaxText.renderer.enabled)
        {
            // (sin + 1) / 2 moves the green channel between 0 and 1 about 13 times a second, so
            // the colour swings between red and yellow.
            float g = (Mathf.Sin(80*Time.time) + 1)*0.5f;
            EnergyMaxText.color = new Color(1, g, 0);
        }
        

        if (m_nValue > 98)
        {
            float g = (Mathf.Sin(80 * Time.time) + 1) * 0.5f;
            m_foreground.color = new Color(1, g, 0);
        }
        else
        {
            m_foreground.color = m_objForegroundColor;
        }
    }

    public void SetValue(int value)
    {
        // Repeated values skip the rescale.
        if (m_nValue == value)
        {
            return;
        }

        m_nValue = value;

        // The full fill is 150 wide at m_nMax; for example, a value of 50 gives 75. The x position
        // is set to the frame's x every time.
        m_foreground.transform.localScale = new Vector3(150f*m_nValue/m_nMax,
                                                        m_foreground.transform.localScale.y, 1);

        m_foreground.transform.position = new Vector3(m_background.transform.position.x,
                                                      m_foreground.transform.position.y,
                                                      m_foreground.transform.position.z);
    }
}
