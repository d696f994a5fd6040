using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/** The Poopy class handles the movement, animation and state management of the player object */
public class Poopy : MonoBehaviour 
{
	#region ENUMS/CONSTANTS
	
	/** Types of animations */
	public enum Animation 
	{
		Wobble, 	// Poopy is wobbly boy
		Animate, 	// run and jump
		Auto,		// run
		None		// doesn't move at all
	}
	
	/** Gravitational constant affecting all physics based objects @constant */
	public const float GRAVITY                      = -16f;
	
	/** Jump constant affecting the vertical displacement of the player @constant*/
	public const float JUMP_FORCE                   = 10f;
	
	/** Standard duration of the message and death animations */
	public const float STANDARD_DURATION            = 70;
	
	/** How long the slash attack lasts */
	public const float SLASH_DURATION               = 40f;
	
	/** Maximum number of jumps */
	public const int   JUMPS_LIMIT                  = 2;
	
	#endregion
	
	#region VARIABLES ACCESSED BY PREFAB
	/** The game ball, the orange and blue one! @note Accessed by prefab */
	public GameObject Ball;
	
	/** Button for the super strike attack @note Accessed by prefab */
	public GameObject SuperStrikeButton;
	
	/** Graphical representation of the player 2DSprite  @note Accessed by prefab */
	public SpriteRenderer PoopySprite;	
	
	/** Graphical representation of the death sprite @note Accessed by prefab */
	public SpriteRenderer DeadPoopySprite;
	
	/** Sprite rendered behind the player during super strike @note Accessed by prefab */
	public SpriteRenderer SuperStrikeSprite;

	/** Script of the background base @note Accessed by prefab */
	public Base PlayerBase;

	/** Child Transform containing the score message @note Accessed by prefab */
	public GameObject Message;

	/** The Rigidbody2D component of the player @note Accessed by prefab */
	public Rigidbody2D PhysicalPoopy;
	
	/** The Collider2D component of the player @note Accessed by prefab */
	public Collider2D BodyCollider2D;
	
	/** Triggered when the player is colliding with an obstacle at the bottom @note Accessed by prefab */
	public CollisionDetector FootCollider;
	
	/** Triggered when the player is colliding with an obstacle at the top @note Accessed by prefab */
	public CollisionDetector HeadCollider;

	/** The current animation of the poopy @note Accessed by prefab */
	public Animation AnimationType = Animation.Wobble;
	
	/** Array of sprites containing the walking animation @note Accessed by prefab */
	public Sprite[] MoveAnimation;
	
	/** Array of sprites containing the dying animation @note Accessed by prefab */
	public Sprite[] DeadAnimation;
	
	/** Array of sprites containing the jump animation @note Accessed by prefab */
	public Sprite[] JumpAnimation;
	
	/** Array of sprites containing the slash animation @note Accessed by prefab */
	public Sprite[] SlashAnimation;
	
	/** Array of sprites containing the super strike animation @note Accessed by prefab */
	public Sprite[] SuperStrikeAnimation;

	/** Array of sprites containing the super strike ray animation @note Accessed by prefab */
	public Sprite[] SuperStrikeRayAnimation;

	/** Flag containing whether the player is colliding with an obstacle @note Accessed by prefab */
	public bool BodyInCollision                     = false;
	#endregion
	
	#region VARIABLES NOT ACCESSED BY PREFAB
	/** Duration of the physical fall of the player */
	private float m_fFallDuration                   = 50f;

	/** Flag accounting whether the poopy is currently on the right or left side of the base */
	private bool m_bRightSide                       = true;
	
	/** Death animation timer, lasts the duration of the death animation */
	private float m_fDieTimer                       = STANDARD_DURATION;

	/** Flag which represents whether the player is currently invulnerable */
	private bool m_bInvincible                      = false;

	/** Duration of the invulnerability */
	private float m_fInvincibleCounter              = 0;

	/** Meters of the invulnerability */
	private float m_fInvincibleMeter				= 0f;
	
	/** Animation multiplier for player animation speed */
	private float m_fAnimationMultiplier            = 1f;
	
	/** Animation multiplier for jump animation speed */
	private float m_fJumpAnimationMultiplier        = 1f;
	
	/** Animation multiplier for death animation speed */
	private float m_fDieAnimationMultiplier         = 1f;
	
	/** Animation multiplier for slash animation speed */
	private float m_fSlashAnimationMultiplier       = 1f;

	/** Animation multiplier for super strike animation speed */
	private float m_fSuperStrikeAnimationMultiplier = 1f;
	
	/** How long the slash lasts */
	private float m_fSlashTimer                     = SLASH_DURATION;

	/** How long the super strike lasts */
	private float m_fSuperStrikeTimer              = SLASH_DURATION;

	/** How many coins the player gets upon collision */
	private int m_nCoinValue                        = ConstantManager.COIN_VALUE;
	
	/** General purpose timer which counts frames since the game started */
	private int m_nTimer;
	
	/** Jump counter, counts how many times the player has jumped since the game began */
	private int m_nJumps							= 0;
	
	/** Duration of the blinking animation of the player 
		def: Control variable for the Wobble animation 
		@note Related to the invulnerability animation 
	*/
	private int m_nRedFlashDuration                 = 0;
	
	/** Duration of the score display on screen (when press start) */
	private float m_fMessageTimer                   = 0f;

	/** Duration of the score display */
	private float m_fMessageDuration                = STANDARD_DURATION;
	
	/** Flag containing whether the score is currently displayed (as opposed to hidden) */
	private bool m_bMessageShow                     = false;
	private bool m_bTutorialMessageShow                     = false;
	
	/** Renderer of the score display node */
	private MeshRenderer MessageRenderer;
	
	/** Death animation state variable. If the player is dying at the moment */
	private bool m_bDying                           = false;
	
	/** Counter for the death animation frames */
	private float m_fDieSpriteIndex                 = 0f;
	
	/** Current sprite being animated */
	private int m_nCurrentSpriteIndex               = 0;
	
	/** Current sprite index */
	private float m_fSpriteIndex                    = 0f;
	
	/** Stepping animation counter, mostly used during the walking animation 
		def: How long until the next step is taken	
	*/
	private float m_fStepIndex                      = 0f;
	
	/** Whether the poopy is currently jumping */
	private bool m_bJumping                         = false;
	
	/** Whether the poopy is currently slashing */
	private bool m_bSlashing                        = false;

	/** Whether the poopy is currently super striking */
	private bool m_bSuperStriking                   = false;
	
	/** Whether the slash is currently active */
	private bool m_bSlashActive                     = false;

	/** Whether the super strike is currently active */
	private bool m_bSuperStrikeActive              	= false;
	
	/** Whether the super strike background is currently opaque */
	private bool m_bFadeSuperBackground             = false;

	/** Whether the player has pressed down the SuperStrikeButton */
	private bool m_bButtonWasDown                   = false;
	
	/** Counter for the returning animation of the SuperStrikeButton after deactivating */
	private float m_fSuperButtonTimer               = 0;
	
	/** Text to show when performing a super strike */
	private string m_sSuperStrikeMessage            = "Super!";
	
	/** Duration of the hold part of the slash animation */
	private float m_fSlashHoldTimer                 = 0;

	/** Duration of the hold part of the super strike animation */
	private float m_fSuperStrikeHoldTimer           = 0;

	//Delay before the super button is reactivated
	private static int SUPER_BUTTON_DELAY			= 100;
	
	private static float MESSAGE_SHOW_SCALE			= 0.2f;
	private static float MESSAGE_HIDE_SCALE			= 0.01f;
	
	/** Factor which multiplies the slash animation change over time */
	private float m_fSlashMultiplier                = 1f;

	/** Factor which multiplies the super strike animation change over time */
	private float m_fSuperStrikeMultiplier          = 1f;

	/** Positions of the super strike background and the super strike button */
	private static Vector3 INITIAL_SUPER_BACKGROUND_POS;
	private static Vector3 FINAL_SUPER_BACKGROUND_POS;
	private static Vector3 SUPER_BUTTON_ENABLED_POS;
	private static Vector3 SUPER_BUTTON_DISABLED_POS;
	private bool m_bSuperStrikeEnabled = true;
	#endregion

	public void Awake()
	{
		if (SkinManager.HasVar("ANIMATION"))
		{
			// Enum.Parse throws on a skin value that does not exactly match a name in Animation
			// (Wobble, Animate, Auto, None).
			AnimationType = (Animation)Enum.Parse(typeof(Animation), SkinManager.GetVar("ANIMATION"));
		}
		if (SkinManager.HasVar("ANIMATION_SPEED"))
		{
			// The invariant culture makes a skin value like "1.5" parse the same on every device
			// locale. The int.Parse calls below use the current culture instead.
			m_fAnimationMultiplier = float.Parse(SkinManager.GetVar("ANIMATION_SPEED"), NumberStyles.Float,
				CultureInfo.InvariantCulture);
		}
		if (SkinManager.HasVar("DIE_ANIMATION_SPEED"))
		{
			m_fDieAnimationMultiplier = float.Parse(SkinManager.GetVar("DIE_ANIMATION_SPEED"), NumberStyles.Float,
				CultureInfo.InvariantCulture);
		}

		if (SkinManager.HasVar("JUMP_ANIMATION_SPEED"))
		{
			m_fJumpAnimationMultiplier = float.Parse(SkinManager.GetVar("JUMP_ANIMATION_SPEED"), NumberStyles.Float,
				CultureInfo.InvariantCulture);
		}

		if (SkinManager.HasVar("SLASH_ANIMATION_SPEED"))
		{
			m_fSlashAnimationMultiplier = float.Parse(SkinManager.GetVar("SLASH_ANIMATION_SPEED"), NumberStyles.Float,
				CultureInfo.InvariantCulture);
		}

		if (SkinManager.HasVar("SUPER_STRIKE_ANIMATION_SPEED"))
		{
			m_fSuperStrikeAnimationMultiplier = float.Parse(SkinManager.GetVar("SUPER_STRIKE_ANIMATION_SPEED"), NumberStyles.Float,
				                             CultureInfo.InvariantCulture);
		}

		if(SkinManager.HasVar("COIN_VALUE"))
		{
			m_nCoinValue = int.Parse(SkinManager.GetVar("COIN_VALUE"));
		}

		if(SkinManager.HasVar("SUPER_BUTTON_DELAY"))
		{
			// SUPER_BUTTON_DELAY is static, so a skin override stays in effect for every later
			// instance until another skin sets it again.
			SUPER_BUTTON_DELAY = int.Parse(SkinManager.GetVar("SUPER_BUTTON_DELAY"));
		}

		DeadAnimation = SkinManager.GetAllSprites("anim_die").ToArray();
		MoveAnimation = SkinManager.GetAllSprites("anim_walk").ToArray();
		JumpAnimation = SkinManager.GetAllSprites("anim_jump").ToArray();
		SlashAnimation = SkinManager.GetAllSprites("anim_slash").ToArray();
		SuperStrikeAnimation = SkinManager.GetAllSprites("anim_super").ToArray();
		SuperStrikeRayAnimation = SkinManager.GetAllSprites("anim_ray").ToArray();
		SuperStrikeButton.GetComponent<SpriteRenderer>().sprite = SkinManager.GetTexture("super_button").ToSprite();

		// MoveAnimation must hold at least one sprite, or this index throws; m_nCurrentSpriteIndex
		// is still 0 here.
		PoopySprite.sprite = MoveAnimation[m_nCurrentSpriteIndex];

		m_sSuperStrikeMessage = "Super!";
		if (SkinManager.HasVar("SUPER_HIT_TEXT"))
		{
			m_sSuperStrikeMessage = SkinManager.GetVar("SUPER_HIT_TEXT");
		}

		MainLogic.StartMoving = false;
	}

	/**	Initial setup for the Player class */
	public void Start() 
	{
		// Set the gravity of the physics engine
		Physics2D.gravity = new Vector2(GRAVITY, 0);
		
		// Store the rigidbody and collider
		PhysicalPoopy = this.GetComponent<Rigidbody2D>();
		BodyCollider2D = this.GetComponent<Collider2D>();
		
		// Setup the message renderer and start hidden
		MessageRenderer = Message.GetComponent<MeshRenderer>();
		Message.GetComponent<TextMesh>().text = string.Empty;
		MessageRenderer.sortingOrder = 25;
		HideMessage();
		
		// Check if save me is requested and end the game again if so
		if(MainLogic.ShowSaveMe)
		{
			// A pending save-me means this scene was reloaded from the coin screen. Ending the
			// game again reopens the continue popup, and the flag is cleared so this only happens
			// once. The death animation has already played before the coin screen.
			m_fDieTimer = 0;
			LoseGame();
			MainLogic.ShowSaveMe = false;
		}

		// Enable invincibility through inspector or debug settings
		if (DebugManager.Get<bool>("GodMode") || ConstantManager.GOD_MODE) 
		{
			SetInvincible(true);
		}

		// Setup the death animation
		// A save-me replay stays dead under its popup; otherwise SetDead(false) unblocks input and
		// shows the living sprite. Resetting the frame counter makes a later death start from its
		// first frame.
		SetDead(m_bDying);
		m_fDieSpriteIndex = 0;

		// Calculate the new position of the superstrike effect
		INITIAL_SUPER_BACKGROUND_POS = MainLogic.GetInstance().SuperStrikeBackground.transform.position;
		// The super strike backdrop slides 34.5 units up from its scene position while it fades.
		FINAL_SUPER_BACKGROUND_POS = INITIAL_SUPER_BACKGROUND_POS + new Vector3(0,34.5f,0);

		SUPER_BUTTON_ENABLED_POS = SuperStrikeButton.transform.position;
		// When disabled, the super button is parked 4 units to the left of its scene position.
		SUPER_BUTTON_DISABLED_POS = SUPER_BUTTON_ENABLED_POS + new Vector3(-4,0,0);
	}
	
	public void Animate(float speed) 
	{
		// While super striking, this branch returns early, so walking, slashing and the button
		// logic are all paused.
		if (m_bSuperStriking) 
		{
			if (!SuperStrikeSprite.gameObject.activeSelf) 
			{
				SuperStrikeSprite.transform.gameObject.SetActive(true);
				MainLogic.GetInstance().SuperStrikeBackground.gameObject.SetActive(true);
				MainLogic.GetInstance().SuperStrikeBackground.transform.position = INITIAL_SUPER_BACKGROUND_POS;
				MainLogic.GetInstance().SuperStrikeBackground.color = Color.clear;
				AnimationManager.GetInstance().StartAnimation(MainLogic.GetInstance().SuperStrikeBackground.gameObject, FINAL_SUPER_BACKGROUND_POS, SLASH_DURATION);
				m_bFadeSuperBackground = false;
			}
			if (!m_bFadeSuperBackground) 
			{
				// The flag is tested before the increment, so the backdrop fades in by 0.1 per
				// call and flips to fading out one call after alpha reaches 1. From 0 that is
				// about 10 calls up, then 0.05 per call down.
				m_bFadeSuperBackground = MainLogic.GetInstance().SuperStrikeBackground.color.a >= 1f;
				MainLogic.GetInstance().SuperStrikeBackground.color = new Color(1, 1, 1, MainLogic.GetInstance().SuperStrikeBackground.color.a + 0.1f);
			}else{
				MainLogic.GetInstance().SuperStrikeBackground.color = new Color(1, 1, 1, MainLogic.GetInstance().SuperStrikeBackground.color.a - 0.05f);
			}

			m_fSpriteIndex += m_fSuperStrikeMultiplier * speed * m_fSuperStrikeAnimationMultiplier;
			
			if(m_fSpriteIndex >= 0 && m_fSpriteIndex < SuperStrikeAnimation.Length)
			{
				if((int)m_fSpriteIndex != m_nCurrentSpriteIndex)
				{
					m_nCurrentSpriteIndex = (int)m_fSpriteIndex;
				}
				// The hold of 4 ticks is re-armed every frame while the clip plays, so the
				// countdown only starts once the last frame is reached.
				m_fSuperStrikeHoldTimer = 4;
			}else if(m_fSpriteIndex >= SuperStrikeAnimation.Length)
			{
				// Clamp01 caps each tick at 1, so one slow frame cannot eat the whole hold. At 60
				// fps one frame is about 1 tick.
				m_fSuperStrikeHoldTimer -= Mathf.Clamp01(Time.smoothDeltaTime * 60);
				
				m_nCurrentSpriteIndex = SuperStrikeAnimation.Length -1;
				if(m_fSuperStrikeHoldTimer < 0)
				{
					// A negative multiplier plays the clip backwards; once below 0 it stays
					// clamped on the first frame until the strike timer ends.
					m_fSuperStrikeMultiplier = -1;
				}
			}else if(m_fSpriteIndex < 0)
			{
				m_nCurrentSpriteIndex = 0;
			}
			
			PoopySprite.sprite = SuperStrikeAnimation[m_nCurrentSpriteIndex];
			// SuperStrikeRayAnimation is indexed with the body frame, so it needs at least as many
			// sprites as SuperStrikeAnimation.
			SuperStrikeSprite.sprite = SuperStrikeRayAnimation[m_nCurrentSpriteIndex];
			return;
		}
		else if (SuperStrikeSprite.gameObject.activeSelf) 
		{
			SuperStrikeSprite.transform.gameObject.SetActive(false);
			MainLogic.GetInstance().SuperStrikeBackground.gameObject.SetActive(false);
		}

		// A super strike needs the press to begin on the button's collider. The release that fires
		// it may happen anywhere on screen.
		if(!m_bButtonWasDown && Input.GetMouseButtonDown(0) && m_bSuperStrikeEnabled)
		{
			Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit2D hit = Physics2D.GetRayIntersection(ray,Mathf.Infinity);

			if(hit.collider != null && hit.collider == SuperStrikeButton.collider2D)
			{
				m_bButtonWasDown = true;
			}
		}else if(m_bButtonWasDown && Input.GetMouseButtonUp(0))
		{
			SetSuperStriking(true);

			MainLogic.GetInstance().Message.ShowCheer(m_sSuperStrikeMessage);
			m_bButtonWasDown = false;
			m_bSuperStrikeEnabled = false;
			AnimationManager.GetInstance().StartAnimation(SuperStrikeButton,SUPER_BUTTON_DISABLED_POS, 20);
			
			// The button stays disabled for this many ticks. At the default of 100, that is about
			// 1.7 seconds at 60 fps.
			m_fSuperButtonTimer = SUPER_BUTTON_DELAY;
		}

		if(m_fSuperButtonTimer > 0)
		{
			m_fSuperButtonTimer -= Mathf.Clamp01(Time.smoothDeltaTime * 60);
		}else if(!m_bSuperStrikeEnabled){
			m_bSuperStrikeEnabled = true;
			AnimationManager.GetInstance().StartAnimation(SuperStrikeButton,
			                                              SUPER_BUTTON_ENABLED_POS,
			                                              SuperStrikeButton.transform.localScale, 
			                                              SuperStrikeButton.transform.rotation,
			                                              SLASH_DURATION,
			                                              AnimationManager.AnimationType.ElasticEaseO);
		}

		if(m_bSuperStrikeEnabled)
		{
			// The button pulses between 1.3 and 1.5 scale, with JUMP_FORCE (10) used as the
			// angular frequency in radians per second.
			SuperStrikeButton.transform.localScale = Vector3.one * 1.4f + Vector3.one * 0.1f * Mathf.Sin(JUMP_FORCE *Time.time);
		}

		if(m_bSlashing)
		{
			// This uses the same play, hold 4 ticks, then reverse pattern as the super strike, but
			// with the slash clip.
			m_fSpriteIndex += m_fSlashMultiplier * speed * m_fSlashAnimationMultiplier;

			if(m_fSpriteIndex >= 0 && m_fSpriteIndex < SlashAnimation.Length)
			{
				if((int)m_fSpriteIndex != m_nCurrentSpriteIndex)
				{
					m_nCurrentSpriteIndex = (int)m_fSpriteIndex;
					PoopySprite.sprite = SlashAnimation[m_nCurrentSpriteIndex];
				}
				m_fSlashHoldTimer = 4;
			}else if(m_fSpriteIndex >= SlashAnimation.Length)
			{
				m_fSlashHoldTimer -= Mathf.Clamp01(Time.smoothDeltaTime * 60);

				m_nCurrentSpriteIndex = SlashAnimation.Length -1;
				PoopySprite.sprite = SlashAnimation[m_nCurrentSpriteIndex];
				if(m_fSlashHoldTimer < 0)
				{
					m_fSlashMultiplier = -1;
				}
			}else if(m_fSpriteIndex < 0)
			{
				m_nCurrentSpriteIndex = 0;
				PoopySprite.sprite = SlashAnimation[m_nCurrentSpriteIndex];
			}

			// Returning here freezes the walk cycle and step sounds while slashing.
			return;
		}
		this.m_fStepIndex += speed;
		
		// At the speed of 0.1 passed from Update, the step sound plays about every 12 calls.
		if (this.m_fStepIndex > 1.1f) 
		{
			SoundManager.GetInstance().PlaySound("scroll");
			this.m_fStepIndex = 0;
		}
		
		this.m_fSpriteIndex += speed * m_fAnimationMultiplier;
		if (this.m_fSpriteIndex >= MoveAnimation.Length) 
		{
			this.m_fSpriteIndex = 0;
		}
		if ((int)this.m_fSpriteIndex != this.m_nCurrentSpriteIndex) 
		{
			this.m_nCurrentSpriteIndex = (int)this.m_fSpriteIndex;
			// The clamp guards against a fractional index rounding up to Length when the walk
			// wraps.
			PoopySprite.sprite = MoveAnimation[Mathf.Clamp(m_nCurrentSpriteIndex,0,MoveAnimation.Length-1)];
		}
	}
	
	public void Update () 
	{
		// While any popup is open, the body is made kinematic and all logic is skipped. This also
		// stops the save-me popup below from being reopened every frame.
		if (PopupManager.IsShowing()) 
		{
			PhysicalPoopy.isKinematic = true;
			return;
		}

		// The speed is a fixed amount per frame, so animation speed depends on the frame rate.
		Animate(0.1f);
		PhysicalPoopy.isKinematic = false;

		if(!MainLogic.StartMoving && FootCollider.InCollision())
		{
			MainLogic.StartMoving = true;
		}

		if(Input.touches.Length > 0)
		{
			foreach(UnityEngine.Touch touch in Input.touches)
			{
				// Only one touch starts a slash per frame: the first one sets m_bSlashing, which
				// blocks the rest.
				if(touch.phase == TouchPhase.Began && !m_bSlashing)
				{
					// The outer thirds of the screen are targets and the middle third is ignored.
					// Tapping the side the player is on only slashes; tapping the other side
					// slashes and jumps across.
					if(touch.position.x < Screen.width*0.33f)
					{
						if(!m_bRightSide)
						{
							SetSlashing(true);
						}else{
							SetSlashing(true);
							SetJumping(JUMP_FORCE);
						}
					}else if(touch.position.x > Screen.width*0.66f)
					{
						if(m_bRightSide)
						{
							SetSlashing(true);
						}else{
							SetSlashing(true);
							SetJumping(JUMP_FORCE);
						}
					}
				}
			}
		}
		
		// The death animation is overlapped over the actual sprite of the player
		if (this.m_bDying) 
		{
			if (this.m_fDieTimer > 0) 
			{
				// Both the timer and the frame counter advance by the skin's die speed. The timer
				// is forced to 0 once the last frame is reached, so a short clip ends early.
				this.m_fDieTimer -= m_fDieAnimationMultiplier;
				DeadPoopySprite.sprite = DeadAnimation[(int)this.m_fDieSpriteIndex];
				if ((int)this.m_fDieSpriteIndex < DeadAnimation.Length - 1) 
				{
					this.m_fDieSpriteIndex += m_fDieAnimationMultiplier;
				}else{
					this.m_fDieTimer = 0;
				}
			}
			else if(MainLogic.ChallengeData != null && MainLogic.ChallengeData.Index == 0)
			{		
				// In the first challenge (Index 0), finishing the death lowers the height every
				// frame instead of offering a continue.
				MainLogic.CurrentHeight--;
			}else{
				// This is reached again on every frame after death; only the popup check at the
				// top of Update keeps it from stacking popups.
				ShowSavemePopup();
			}
		}
		
		// Message timer behaviour
		if (m_fMessageTimer < m_fMessageDuration)
		{
			m_fMessageTimer += Mathf.Clamp01(Time.smoothDeltaTime * 60);
			
			float start;
			float difference;
			AnimationManager.AnimationType type;
			
			if (this.m_bMessageShow) 
			{
				// Showing grows the message from 0.01 to 0.2 with an elastic ease; hiding shrinks
				// it back with a back ease over the same duration.
				start = MESSAGE_HIDE_SCALE;
				difference = MESSAGE_SHOW_SCALE - MESSAGE_HIDE_SCALE;
				type = AnimationManager.AnimationType.ElasticEaseO;
			}else
			{
				start = MESSAGE_SHOW_SCALE;
				difference = MESSAGE_HIDE_SCALE - MESSAGE_SHOW_SCALE;
				type = AnimationManager.AnimationType.BackEaseI;
			}
			
			float scale = AnimationManager.Tween(m_fMessageTimer, 
			                                   start,
			                                   difference, 
			                                   m_fMessageDuration, 
			                                   type);
			
			Message.transform.localScale = new Vector3(scale, scale, 1);
		}
		else if (this.m_bMessageShow && ! m_bTutorialMessageShow) 
		{
			//Hide the message if show
			HideMessage();
		}
		else
		{
			//Disable the message if hidden
			MessageRenderer.enabled = false;
		}

		if (m_bInvincible) 
		{
			this.m_fInvincibleCounter -= Mathf.Clamp01(Time.smoothDeltaTime * 60);
			// Invincibility ends on whichever runs out first: 600 ticks of time or 12 units of
			// scrolled distance.
			this.m_fInvincibleMeter -= RollingBackground.Speed.y;
			this.PoopySprite.color = new Color(this.PoopySprite.color.r, this.PoopySprite.color.g, 
				                                this.PoopySprite.color.b, Mathf.PingPong (Time.time, 1f));

			if (this.m_fInvincibleCounter < 0 || this.m_fInvincibleMeter < 0) 
			{
				// In god mode this re-arms invincibility instead of ending it.
				SetInvincible(DebugManager.Get<bool>("GodMode") || ConstantManager.GOD_MODE);
			}
		}
		
		float pos_x = -2;
		float offset = 1.75f;
		float sideDistance = 2f;
		
		this.transform.rotation = Quaternion.identity;
		// A negative y scale mirrors the sprite on the left side. The z scale of 0 is kept as is.
		this.transform.localScale = 1f * new Vector3(1f, 
		                                             (this.m_bRightSide?1:-1), 
		                                             0);
		// The position is rewritten every frame: x is fixed at -2, and y is -0.25 on the right
		// side or 3.75 on the left.
		this.transform.position = new Vector3(pos_x, (this.m_bRightSide) ? offset - sideDistance : offset + sideDistance, 0);
		if (m_bSlashing) 
		{
			m_fSlashTimer -= Mathf.Clamp01(Time.smoothDeltaTime * 60);
		}
		
		if (m_fSlashTimer <= 0) 
		{
			m_fSlashTimer = SLASH_DURATION;
			SetSlashing(false);
			
			if (m_bJumping) 
			{
				// The jump ends with the slash: the pose snaps to the last jump frame rather than
				// restarting the jump clip.
				m_fSpriteIndex = m_nCurrentSpriteIndex = (JumpAnimation.Length - 1);
				m_bJumping = false;
			}
		}

		if (m_bSuperStriking) 
		{
			m_fSuperStrikeTimer -= Mathf.Clamp01(Time.smoothDeltaTime * 60);
		}
		
		if (m_fSuperStrikeTimer <= 0) 
		{
			m_fSuperStrikeTimer = SLASH_DURATION;
			SetSuperStriking(false);
		}

		if(this.transform.position.x < -15 && !m_bDying)
		{
			SoundManager.GetInstance().PlaySound("collision");
			Handheld.Vibrate();
			PhysicalPoopy.isKinematic = true;
			MainLogic.StartMoving = false;
			LoseGame();
		}
	}

	/** This function is called when a contact ends between an obstacle and the Player physical body 
		and should restore the state of the player (BodyInCollision) 
		def: Collision = True When a player with BodyCollider2D collides with anything
	*/
	public void OnTriggerExit2D(Collider2D other) 
	{
		BodyInCollision = false;
		if (other.transform.parent == null) 
		{
			return;
		}
	}
	
	/** This function is called when the player collides with any GameObject */
	public void OnTriggerEnter2D(Collider2D other) 
	{
		BodyInCollision = true;
		
		if (other.gameObject == null) 
		{
			SoundManager.GetInstance().PlaySound("slow");
			return;
		}
		if (m_bDying) 
		{
			return;
		}
		if (other.transform.parent == null) 
		{
			return;
		}
	}
	
	/** This function ends the game */
	public void LoseGame() 
	{
		SetDead(true);
		Handheld.Vibrate ();

		// In a challenge, distance is counted from the challenge's starting point; only positive
		// distances are added to LastDistance.
		int trackedDistance = Mathf.FloorToInt(MainLogic.ChallengeData == null ? MainLogic.CurrentHeight : MainLogic.CurrentHeight - MainLogic.ChallengeData.StartingPoint);

		if(trackedDistance > 0)
		{
			UserManager.LastDistance += trackedDistance;
		}
		UserManager.DistanceToAdd = UserManager.LastDistance >0;
		AchievementManager.GetInstance().Track("GAMES_PLAYED",1,AchievementManager.TargetType.Increment);
		UserManager.CoinsToAdd = false;

		// The death timer is only at 0 here when the death animation has already played, as on the
		// save-me replay from Start. In that case the popup opens at once, after the colliders are
		// refreshed.
		if(m_fDieTimer <=0)
		{
			ResetColliders();
			SetColliders(true);
			ShowSavemePopup();
		}

		AchievementManager.GetInstance().Track("SCROLLED_DISTANCE", (int)MainLogic.CurrentHeight, AchievementManager.TargetType.IfLarger);
	}
	
	/** Buys a continue with coins and revives the player */
	private void CollisionSaved()
	{
		PopupManager.PopupCallback func = delegate 
		{
			MainLogic.Reset = false;
			MainLogic.ShowSaveMe = true;
			ScreenManager.GetInstance().Go("CoinCarousel");
		};
		
		// If the coins are short, the popup's callbacks either end the game or go to the coin
		// screen. ShowSaveMe then makes the reloaded scene call LoseGame again.
		if(UserManager.CheckCanBuyWithPopup(ConstantManager.COINS_SAVEME,
		                                    new PopupManager.PopupCallback(this.CollisionFailed),
		                                    new PopupManager.PopupCallback(func),
		                                    true))
		{				
			UserManager.Buy(ConstantManager.COINS_SAVEME);
			AchievementManager.GetInstance().Track("SAVE_ME",1,AchievementManager.TargetType.Increment);
			OverlayManager.GetInstance().SetVisible(true, "PurchaseOverlay");
			SetDead (false);
			this.m_fDieTimer = Poopy.STANDARD_DURATION;
			this.m_fDieSpriteIndex = 0;
			// The body is made kinematic around the move so the teleport is not treated as
			// physical motion. x is set to the value of JUMP_FORCE (10).
			this.PhysicalPoopy.isKinematic = true;
			this.transform.position = new Vector3(Poopy.JUMP_FORCE, this.transform.position.y, this.transform.position.z);
			this.PhysicalPoopy.isKinematic = false;
		}
		
		MainLogic.WaitingForPayment = false;
		PlayerBase.ResetSprite();
	}

	/** Shows an interstitial and the game over popup offering a continue */
	private void ShowSavemePopup()
	{
		// Restores normal time in case it was slowed when death happened.
		Time.timeScale = 1;

		MarketingManager marketing = MarketingManager.GetInstance();
		List<MarketingManager.MarketingAdType> adTypes = new List<MarketingManager.MarketingAdType>();
		adTypes.Add(MarketingManager.MarketingAdType.Mobilecore);
		marketing.ShowInterstitial(null, adTypes);

		// Labels and callbacks pair up by index: "NO" runs the first callback, and the coin price
		// runs CollisionSaved.
		if(MainLogic.ChallengeData == null)
		PopupManager.Show ("TXT_TITLE_POPUP_GAME_OVER",
		                   new object[]{
			string.Empty,
			LocalizationExtension.NL("$c|"+ConstantManager.COINS_SAVEME),
			"TXT_POPUP_CONTINUE"
		},
		                   new string[]{
			"NO",
			LocalizationExtension.NL("$c|"+ConstantManager.COINS_SAVEME)
		} ,
		                   new PopupManager.PopupCallback[]{
			CollisionFailed,
			CollisionSaved
		}, 0, MainLogic.WaitingForPayment ? PopupManager.PopupType.Unfoldable : PopupManager.PopupType.Narrow);
		else
			PopupManager.Show ("TXT_TITLE_POPUP_GAME_OVER",
			                   new object[]{
				string.Empty,
				LocalizationExtension.NL("$c|"+ConstantManager.COINS_SAVEME),
				"TXT_POPUP_CONTINUE"
			},
			                   new string[]{
				"NO",
				LocalizationExtension.NL("$c|"+ConstantManager.COINS_SAVEME)
			} ,
			                   new PopupManager.PopupCallback[]{
				delegate {ScreenManager.GetInstance().Go("EndGameScreen");},
				CollisionSaved
			}, 0, MainLogic.WaitingForPayment ? PopupManager.PopupType.Unfoldable : PopupManager.PopupType.Narrow);
	}
	
	/** Stores the results and goes to the end game screen */
	private void CollisionFailed()
	{
		UserManager.LastScore = (int)MainLogic.Score;
		// Coins are only marked for adding at the end of a challenge run.
		UserManager.CoinsToAdd = MainLogic.ChallengeData != null;
		MainLogic.WaitingForPayment = false;
		ScreenManager.GetInstance().Go("EndGameScreen");
	}
	
	/** 
		@brief This function sets the player invincibility state 

		def: How long invincibility lasts is determined by the variable m_fInvincibleMeter and m_fInvincibleCounter which
		are decreased over time
	*/
	private void SetInvincible(bool enabled) 
	{
		m_bInvincible = enabled;
		if (m_bInvincible) 
		{
			// 600 ticks is about 10 seconds at 60 fps; 12 is measured in the units of
			// RollingBackground.Speed.y.
			m_fInvincibleCounter = 600;
			m_fInvincibleMeter = 12f;
		}else
		{
			PoopySprite.color = new Color(PoopySprite.color.r, PoopySprite.color.g, 
				                               PoopySprite.color.b, 1);
		}
	}
	
	/** 
		@brief This function disables and enables 2d colliders in order to force collision recalculation, thus re-detecting any foot collisions.
	*/
	private void ResetColliders() 
	{
		BoxCollider2D[] components = base.GetComponents<BoxCollider2D>();
		foreach (BoxCollider2D c in components) 
		{
			// Toggling twice leaves each collider as it was but forces the physics engine to
			// re-detect contacts.
			c.enabled = !c.enabled;
			c.enabled = !c.enabled;
		}
	}
	
	/** @param enabled Flag whether to enable or disable colliders on this game object */
	private void SetColliders(bool enabled) 
	{
		BoxCollider2D[] components = base.GetComponents<BoxCollider2D>();
		foreach (BoxCollider2D c in components) 
		{
			c.enabled = enabled;
		}
	}
	
	/** @brief This function sets the poopy to its deadState */
	private void SetDead(bool dead) 
	{
		if (dead == true) 
		{
			// Input is blocked for the whole time the player is dead; 0 lifts the block.
			MainLogic.BlockInput(700000);
		}else
		{
			MainLogic.BlockInput(0);
		}
		m_bDying = dead;
		this.PoopySprite.enabled = !dead;
		this.DeadPoopySprite.enabled = dead;
		// DeadAnimation must hold at least one sprite, or this throws even when reviving.
		DeadPoopySprite.sprite = DeadAnimation[0];
	}
	
	/** @brief This function sets the state of the player to superstrike (different from dying) */
	public void SetSuperStriking(bool striking) 
	{
		if (striking == true) 
		{
			// This restarts the clip from frame 0 and plays forwards every time, even when already
			// striking.
			m_bSuperStriking = m_bSuperStrikeActive = true;
			m_fSuperStrikeMultiplier = 1;
			m_fSpriteIndex = 0;
			m_nCurrentSpriteIndex = 0;
			SoundManager.GetInstance().PlaySound("slow");
		}
		else if (!striking && m_bSuperStriking) 
		{
			m_bSuperStriking = m_bSuperStrikeActive = false;
		}
	}

	/** @brief This function sets the slashing state of the player */
	public void SetSlashing(bool slashing) 
	{
		if (slashing == true) 
		{
			m_bSlashing = m_bSlashActive = true;
			m_fSlashMultiplier = 1;
			m_fSpriteIndex = 0;
			m_nCurrentSpriteIndex = 0;
			SoundManager.GetInstance().PlaySound("slash");
		}
		else if (!slashing && m_bSlashing) 
		{
			m_bSlashing = m_bSlashActive = false;
		}
	}
	
	/** @brief This function switches the poopy to the other side and starts the jump */
	public void SetJumping(float force) 
	{
		// The side flips on every call, even during a jump. A jump under way is not counted,
		// sounded or restarted again.
		m_bRightSide = !m_bRightSide;
		
		if(!m_bJumping)
		{
			m_bJumping = true;  
			m_nJumps++;
			m_fSpriteIndex = 0f;
			m_nCurrentSpriteIndex = 0;
			SoundManager.GetInstance().PlaySound("jump");
		}
	}
	
	/** @param text Text which shows when the game is started */
	public void ShowMessage(string text) 
	{
		ShowMessage(text,1);
	}
	
	/** @brief Text is shown multiplied by a multiplier 
		@param multiplier Scale of message
	*/
	public void ShowMessage(string text, int multiplier) 
	{
		m_bMessageShow = true;
		if(MainLogic.ChallengeData != null && MainLogic.ChallengeData.Index == 0)
		{
			m_bTutorialMessageShow = true;
		}

		// The multiplier stretches the grow time; for example, 2 gives 140 ticks instead of 70.
		m_fMessageDuration = STANDARD_DURATION * multiplier;
		m_fMessageTimer = 0;
		// The text is rotated to match the sideways world set up by the x-axis gravity.
		Message.transform.rotation = Quaternion.Euler(0, 0, -90);
		Message.transform.localScale = new Vector3(MESSAGE_HIDE_SCALE, MESSAGE_HIDE_SCALE, 1);
		Message.GetComponent<TextMesh>().text = text;
		MessageRenderer.enabled = true;
	}
	
	/** @brief Resets the message state and hides it */
	public void HideMessage() 
	{
		m_bMessageShow = false;
		m_bTutorialMessageShow = false;
		m_fMessageDuration = STANDARD_DURATION;
		m_fMessageTimer = 0f;
		// The scale is left at the shown size and the timer is reset, so Update then animates the
		// shrink from 0.2 down to 0.01.
		Message.transform.localScale = new Vector3(MESSAGE_SHOW_SCALE, MESSAGE_SHOW_SCALE, 1);
	}
	
	/** @return Death state of the player */
	public bool IsDying() 
	{
		return m_bDying;
	}

	/** @return Whether the slash attack is active */
	public bool IsSlashing()
	{
		return m_bSlashing && m_bSlashActive;
	}

	/** @return Whether the super strike attack is active */
	public bool IsSuperStriking()
	{
		return m_bSuperStriking && m_bSuperStrikeActive;
	}

	/** @brief Increases the player score */
	public void ConsumeSlash() 
	{
		MainLogic.Score += 1f;
	}
	
	/** @return The right/left state of the player */
	public bool RightSided()
	{
		return m_bRightSide;
	}
}
