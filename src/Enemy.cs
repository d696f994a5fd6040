/*
 * Drives one enemy along world y in the direction that MovesRight gives. Once it touches a Base it
 * flees the other way five times faster. While the player overlaps its trigger, each slash costs a
 * hit point and knocks it back; at zero hit points it dies. A super strike kills it outright when
 * it travels on the player's side. Dying switches the frame loop to the die sprites and destroys
 * the object after the last one.
 */
using System.Globalization;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public bool MovesRight = true;
    public float Speed = 0.03f;
    public int Type = 1;
    public float Scale = 1f;
    public int HitPoints = 3;

    private float m_fSpriteIndex;
    private int m_nCurrentSpriteIndex;
    private SpriteRenderer m_spriteRenderer;
    private bool m_bDying;
    private bool m_bTakingHit;
    private bool m_bTakingSuperHit;
    private float m_fAnimationMultiplier = 1f;
    private float m_fDieAnimationMultiplier = 1f;

    private bool m_bRunAway;
    private Sprite[] m_arrMoveAnimation;
    private Sprite[] m_arrDieAnimation;
    private Vector3 m_BouncePosition = new Vector3(0, 3, 0);
    private Poopy m_poopyScript;

    public void Awake()
    {
    }

    // Update is called once per frame
    public void Update()
    {
        // The enemy freezes entirely while a popup is shown.
        if (PopupManager.IsShowing())
            return;

        // Movement is per frame, not per second. With Speed 0.03 and MovesRight set, y grows by
        // 0.03 each frame; when running away it falls by 0.15 each frame. Movement pauses while
        // dying, while bouncing from a hit and during any super strike.
        if (!m_bDying && !m_bTakingHit && !MainLogic.PoopyScript.IsSuperStriking())
        {
            transform.position = new Vector3(transform.position.x,
                                                 m_bRunAway
                                                     ? transform.position.y + (MovesRight ? -1 : 1)*Speed*5
                                                     : transform.position.y + (MovesRight ? 1 : -1)*Speed,
                                                 transform.position.z);
        }

        // Enemies spawn at y = ±10, so this removes them once they are well past the far edge.
        if (transform.position.y < -20 || transform.position.y > 20)
        {
            Destroy(gameObject);
        }

        // The x scale flips the sprite to face the direction of travel, and it flips again when
        // the enemy turns to run away.
        transform.localScale = new Vector3(m_bRunAway ? (MovesRight ? 1 : -1) : (MovesRight ? -1 : 1), 1, 1)*
                               Scale;

        Animate(Speed*6);


        // m_poopyScript is set only while the player overlaps this enemy's trigger, so slashes hit
        // only at close range; m_bTakingHit stops a single slash counting on every frame until the
        // bounce ends.
        if (m_poopyScript != null && m_poopyScript.IsSlashing() && !m_bDying && !m_bTakingHit)
        {
            HitPoints--;
            m_bTakingHit = true;
            SoundManager.GetInstance().PlaySound("collision", false);

            // Knocks the enemy 3 units back against its direction over 10 steps. The callback
            // clears m_bTakingHit, which re-enables movement and lets the next slash count.
            AnimationManager.GetInstance().StartAnimation(gameObject,
                                                          transform.position +
                                                          (MovesRight ? -1 : 1)*m_BouncePosition,
                                                          transform.localScale,
                                                          transform.rotation, 10,
                                                          AnimationManager.AnimationType.BounceEaseO,
                                                          delegate { m_bTakingHit = false; });

            if (HitPoints <= 0)
            {
                Die();

                m_poopyScript.ConsumeSlash();
            }
        }


        // The kill applies only when the player's side matches the enemy's direction.
        // m_bTakingSuperHit and m_bDying stop one strike from killing or paying out twice.
        if (MainLogic.PoopyScript.IsSuperStriking() && !m_bTakingSuperHit && !m_bDying)
        {
            if ((MainLogic.PoopyScript.RightSided() && MovesRight) || (!MainLogic.PoopyScript.RightSided() && !MovesRight))
            {
                m_bTakingSuperHit = true;
                Die();
                MainLogic.PoopyScript.ConsumeSlash();
            }
        }
    }

    public void Animate(float speed)
    {
        // Dying uses a fixed 0.3 frames per update times the die multiplier. With a multiplier of
        // 1, a 5-sprite die animation passes index 5 on the 17th update (0.3 × 17 = 5.1), and the
        // object is destroyed there.
        Sprite[] animation = m_bDying ? m_arrDieAnimation : m_arrMoveAnimation;
        speed = m_bDying ? 0.3f : speed;

        m_fSpriteIndex += speed*(m_bDying ? m_fDieAnimationMultiplier : m_fAnimationMultiplier);

        if (m_fSpriteIndex >= animation.Length)
        {
            if (m_bDying)
            {
                Destroy(gameObject);
            }

            m_fSpriteIndex = 0;
        }

        if ((int) m_fSpriteIndex != m_nCurrentSpriteIndex)
        {
            m_nCurrentSpriteIndex = (int) m_fSpriteIndex;
            // The sprite is swapped only when the whole-number index changes. The clamp keeps the
            // index inside the current array.
            m_spriteRenderer.sprite = animation[Mathf.Clamp(m_nCurrentSpriteIndex, 0, animation.Length - 1)];
        }
    }


    public void OnTriggerExit2D(Collider2D other)
    {
        // Exits are ignored while dying, so a dying enemy keeps its player reference.
        if (other.gameObject == null || m_bDying)
        {
            return;
        }

        Poopy poopyScript = other.gameObject.GetComponent<Poopy>();
        if (poopyScript != null)
        {
            m_poopyScript = null;
        }
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == null || m_bDying)
        {
            return;
        }

        // Reaching a Base costs it a life and turns the enemy around. Each Base entry calls
        // DecreaseLife again.
        Base baseScript = other.gameObject.GetComponent<Base>();
        if (baseScript != null)
        {
            baseScript.DecreaseLife();
            m_bRunAway = true;
        }

        Poopy poopyScript = other.gameObject.GetComponent<Poopy>();
        if (poopyScript != null)
        {
            m_poopyScript = poopyScript;
        }
    }

    public void Die()
    {
        // Every path that calls Die first checks !m_bDying, so each enemy adds coins once.
        // Resetting the index makes the die sprites start from the beginning.
        m_bDying = true;
        m_fSpriteIndex = 0;
        m_nCurrentSpriteIndex = 0;
        Animate(0);

        UserManager.AddCoins(ConstantManager.COIN_VALUE);
    }

    public void LoadSprites()
    {
        // Sprite names are built from Type, so Type must be set before this call.
        m_arrDieAnimation = SkinManager.GetAllSprites("enemy" + Type + "_die").ToArray();
        m_arrMoveAnimation = SkinManager.GetAllSprites("enemy" + Type + "_walk").ToArray();

        m_spriteRenderer = GetComponent<SpriteRenderer>();
        // Turns the object 270° about z; movement still runs along world y.
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, 270));

        if (SkinManager.HasVar("ENEMY_ANIMATION_SPEED"))
        {
            // The invariant culture reads a dotted skin value the same on every device locale;
            // a malformed value throws.
            m_fAnimationMultiplier = float.Parse(SkinManager.GetVar("ENEMY_ANIMATION_SPEED"), CultureInfo.InvariantCulture);
        }
        if (SkinManager.HasVar("ENEMY_DIE_ANIMATION_SPEED"))
        {
            m_fDieAnimationMultiplier = float.Parse(SkinManager.GetVar("ENEMY_DIE_ANIMATION_SPEED"), CultureInfo.InvariantCulture);
        }
    }
}
