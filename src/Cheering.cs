/*
 * Shows one pop-up message at a time, as a TextMesh plus a shadow copy, and drops any call made
 * while a message is up. ShowCheer sets the text, snaps it to a tiny scale and, when asked to
 * animate, hands an elastic grow to AnimationManager. The callback of that animation starts the
 * timers. Update then holds the text, fades both meshes out and clears the showing flag. It also
 * spawns random fireworks while the fireworks flag is set. Taunts take the same path but fade for
 * longer.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class Cheering : MonoBehaviour
{
    public TextMesh MainText;
    public TextMesh MainTextShadow;
    public GameObject Fireworks;
    private float m_fCounter;
    private float m_fPersistCounter;
    private float m_fFireworksCounter;
    private bool m_bFireworks;

    private bool m_bTaunt;

    private bool m_bIsShowing;
    private Vector3 m_StartScale = Vector3.one*0.01f;
    private Vector3 m_EndScale = Vector3.one*0.13f;

    private const int ANIMATION_DURATION = 30;

    private AnimationManager.AnimationData m_AnimationData;

    // Use this for initialization
    private void Start()
    {
        // Resets the text, colour and scale through the normal path with animate off. Only the
        // fade in Update clears m_bIsShowing, and that fade is started only by the animation
        // callback, so the next line clears the flag by hand.
        ShowCheer(string.Empty, Color.clear, false, false, false);

        m_bIsShowing = false;
    }

    // Update is called once per frame
    private void Update()
    {
        if (m_bFireworks)
        {
            // The counter drops 200 units per second and resets to 15, which gives one firework
            // about every 0.075 s. The first one spawns on the first frame because the counter
            // starts at 0.
            m_fFireworksCounter -= 200f*Time.smoothDeltaTime;

            if (m_fFireworksCounter < 0)
            {
                m_fFireworksCounter = 15;

                // The integer overloads of Random.Range exclude the maximum, so x is a whole
                // number in -3..2 and y a whole number in -5..4.
                float xcoord = UnityEngine.Random.Range(-3, 3);
                float ycoord = UnityEngine.Random.Range(-5, 5);

                var position = new Vector3(xcoord, ycoord, -10);

                Instantiate(Fireworks).transform.position = position;
            }
        }

        // Both timers drop 60 units per second. For example, a cheer sets persist to 30 and fade
        // to 30, so it holds about 0.5 s and then its alpha falls from 1 to 0 over another 0.5 s.
        // A taunt sets fade to 90, so its alpha starts at 3 and stays at 1 or above for about the
        // first second.
        if (m_fPersistCounter > 0)
        {
            m_fPersistCounter -= 60f*Time.smoothDeltaTime;
            if (m_fPersistCounter <= 0)
            {
                m_fPersistCounter = 0;
            }
        }
        else if (m_fCounter > 0)
        {
            m_fCounter -= 60f*Time.smoothDeltaTime;
            if (m_fCounter <= 0)
            {
                m_fCounter = 0;

                m_bFireworks = false;
                m_bIsShowing = false;
            }

            float alpha = m_fCounter/ANIMATION_DURATION;

            MainText.color = new Color(MainText.color.r, MainText.color.g, MainText.color.b, alpha);
            MainTextShadow.color = new Color(MainTextShadow.color.r, MainTextShadow.color.g, MainTextShadow.color.b,
                                             alpha);
        }
    }


    public void ShowTaunt(string message)
    {
        ShowTaunt(message, Color.white);
    }

    public void ShowTaunt(string message, Color color)
    {
        // A taunt dropped because another message is showing leaves the flag as it was.
        m_bTaunt = m_bTaunt || !m_bIsShowing;
        ShowCheer(message, color, true, false, false);
    }


    public void ShowCheer(string message)
    {
        ShowCheer(message, Color.white);
    }

    public void ShowCheer(string message, Color color)
    {
        ShowCheer(message, color, true, true, false);
    }

    public void ShowCheer(string message, Color color, bool animate, bool particles, bool fireworks)
    {
        if (m_bIsShowing)
        {
            return;
        }

        m_bIsShowing = true;

        m_fCounter = 0;
        m_fPersistCounter = 0;

        m_bFireworks = fireworks;

        MainText.text = MainTextShadow.text = message;

        MainText.color = color;
        MainTextShadow.color = new Color(MainTextShadow.color.r, MainTextShadow.color.g, MainTextShadow.color.b, 1);

        MainText.transform.localScale = m_StartScale;

        if (particles)
        {
            Instantiate(Fireworks).transform.position = MainText.transform.position;
        }

        if (animate)
        {
            // The target scale is 0.13, or half that when there are no particles. The callback
            // runs when the 30-step grow ends.
            m_AnimationData =
                AnimationManager.GetInstance().StartAnimation(MainText.gameObject,
                                                              MainText.transform.position, m_EndScale * (particles ? 1 : 0.5f),
                                                              MainText.transform.rotation, ANIMATION_DURATION,
                                                              AnimationManager.AnimationType.ElasticEaseO,
                                                              delegate
                                                                  {
                                                                      // Taunts fade from 90 instead of 30. Clearing
                                                                      // m_bTaunt here makes the next message fade
                                                                      // normally.
                                                                      m_fCounter = (m_bTaunt ? 3 : 1)*ANIMATION_DURATION;
                                                                      m_fPersistCounter = ANIMATION_DURATION;
                                                                      m_bTaunt = false;
                                                                  });
        }
    }
}
