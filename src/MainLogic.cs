/*
 * Runs one round. Start loads skin art, finds the player, sets height and score for a challenge or
 * a free game, splits the screen into two tap halves and shows the opening message. Each Update
 * eases the time scale, honours input blocking, raises the height and wins a challenge at its end
 * point. It then advances the tutorial or the score display. The static fields are shared state
 * read by other scripts, such as PoopyScript in Enemy. WinGame saves the score, completes the
 * challenge and changes screens, in that order.
 */
using System.Globalization;
using UnityEngine;

public class MainLogic : MonoBehaviour
{
    private const float WHEEL_MULT = 1f;
    private const float TOUCH_MULT = 0.02f;
    private const float TOUCH_EPS = 0.0001f;
    private const int STOP_DELAY = 5;
    public static float CurrentHeight;
    public static float MaxHeight;
    public static float Score;
    public TextMesh ScoreText;
    public TextMesh ScoreTextShadow;
    public TextMesh PressText;
    public SpriteRenderer PressButton;
    public SpriteRenderer Background;
    public SpriteRenderer SuperStrikeBackground;
    public Cheering Message;

    private static int BlockInputDuration;

    private const int TAP_COUNTER_LIMIT = 20;
    private const float STARTING_SPEED = 0.08f;

    private int m_nTouchCounter;

    private int m_nTapCounter;

    private static int AdjustCounter;
    public static float IncreasingYSpeed;
    public static Challenge ChallengeData;
    public static RollingBackground Roller;
    public static bool Reset = true;
    public static bool WaitingForPayment;
    public static bool ShowSaveMe;
    public static bool TouchInProgress;
    public static bool IsFalling;
    public static bool StartMoving;
    public static bool TutorialMode;
    public static float TargetTimeScale = 1;
    public static TextMesh FirstElementText;
    public  static int WaitingForKey = -1;
    public static GameObject PoopyObject;
    public static Poopy PoopyScript;
    private bool m_bWon;
    private PurchaseOverlay m_purchaseOverlay;

    private float[] m_arrPreviousSwipes = {0.1f, 0.2f};
    private Rect m_leftButtonRect, m_rightButtonRect;
    private Texture2D m_leftSprite, m_rightSprite;
    private GUIStyle m_buttonStyle;

    private static float SCORE_SCALE_MIN = 0.3f, SCORE_SCALE_MAX = 0.4f;

    private int m_nTutorialIndex;
    private float m_fKeyAlpha;
    private float m_fBouncingAlpha;
    private float m_fTargetAlpha;
    private static MainLogic instance;
    private string m_sStartGameMessage;
    private float m_fOldScore;
    private bool m_bAnimateScore;
    private float m_fScoreScale = SCORE_SCALE_MIN;
    private float m_fScoreInc = 0.02f;

    public void Awake()
    {
        // Set in Awake so other scripts can call GetInstance from their Start.
        instance = this;
    }

    public static MainLogic GetInstance()
    {
        return instance;
    }

    // Use this for initialization
    public void Start()
    {
        SoundManager.GetInstance().PlayMusic("applause");

        // GetInt returns 0 when the key is missing, so the tutorial runs until CompleteTutorial
        // stores 1.
        if (PlayerPrefs.GetInt("PLAYED_TUTORIAL") == 0)
        {
            TutorialMode = true;
            WaitingForKey = 0;
        }
        else
        {
            WaitingForKey = -1;
        }

        Background.sprite = SkinManager.GetTexture("simple_background").ToSprite();
        Background.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 270));

        SuperStrikeBackground.sprite = SkinManager.GetTexture("super_strike_background").ToSprite();
        SuperStrikeBackground.transform.rotation = Quaternion.Euler(0, 0, 270);

        Time.timeScale = 1;

        PoopyObject = GameObject.Find("Poopy");
        PoopyScript = PoopyObject.GetComponent<Poopy>();

        IsFalling = false;
        if (SkinManager.HasVar("COLLISION_OFFSET"))
        {
            // Shifts the player's Ball along x by the COLLISION_OFFSET skin value.
            PoopyScript.Ball.transform.position += new Vector3(float.Parse(SkinManager.GetVar("COLLISION_OFFSET"), CultureInfo.InvariantCulture), 0, 0);
        }
        
        Roller = GetComponent<RollingBackground>();

        m_purchaseOverlay = OverlayManager.GetInstance().GetOverlay("PurchaseOverlay").GetComponent<PurchaseOverlay>();

        OverlayManager.GetInstance().SetVisible(false, "ToolOverlay");
        OverlayManager.GetInstance().SetVisible(true, "PurchaseOverlay");

        bool showPause = true;

        if (ChallengeData != null)
        {
            // Reset lets a caller keep the height and score once by setting it false; it is set
            // back to true here.
            if (Reset)
            {
                CurrentHeight = ChallengeData.StartingPoint;
                Score = 0;
            }
                Reset = true;

            PlayerPrefs.SetInt("LASTCOLOR", ChallengeData.BackgroundColor);
            // BackgroundColor is an index into BK_COLORS and is also stored as LASTCOLOR.
            Camera.main.backgroundColor = ConstantManager.BK_COLORS[ChallengeData.BackgroundColor];

            // The purchase overlay is hidden for the challenge with Index 0. The "alltexts" file
            // forces it back on and removes the pause button.
            OverlayManager.GetInstance().SetVisible(ChallengeData.Index != 0, "PurchaseOverlay");

            if (ChallengeData.File.Equals("alltexts"))
            {
                showPause = false;
                OverlayManager.GetInstance().SetVisible(true, "PurchaseOverlay");
            }
        }
        else
        {
            Camera.main.backgroundColor = ConstantManager.BK_COLORS[0];
            CurrentHeight = 0;
            Score = 0f;
        }

        IncreasingYSpeed = STARTING_SPEED;

        UserManager.NewGame = true;
        WaitingForPayment = false;

        m_purchaseOverlay.SetPauseButton(showPause);

        // The screen splits into two full-height halves for the left and right taps handled in
        // OnGUI.
        m_leftButtonRect = new Rect(0f, 0f, Screen.width/2, Screen.height);
        m_rightButtonRect = new Rect(Screen.width/2, 0f, Screen.width/2, Screen.height);

        m_leftSprite = SkinManager.GetTexture("btn_jump");
        m_rightSprite = SkinManager.GetTexture("btn_attack");

        m_buttonStyle = ScreenManager.GetInstance().GetDefaultSkin().GetStyle("Title");

        PressText.text = string.Empty;
        PressButton.sprite = null;
        PressButton.transform.localScale = Vector2.one*0.5f;

        // Keeps the tutorial prompt above the score, which sits at 320.
        PressText.renderer.sortingOrder = PressButton.sortingOrder = 1000;

        TargetTimeScale = 1;

        ScoreText.text = ScoreTextShadow.text = string.Empty;
        ScoreText.renderer.sortingOrder = 320;
        ScoreTextShadow.renderer.sortingOrder = 319;

        m_sStartGameMessage = "Fight!";
        if (SkinManager.HasVar("START_GAME_TEXT"))
        {
            m_sStartGameMessage = SkinManager.GetVar("START_GAME_TEXT");
        }

        Message.ShowCheer(TutorialMode ? "Tutorial" : m_sStartGameMessage, ConstantManager.COLORS[0]);
    }

    public void OnDestroy()
    {
        // Hides the pause button when this object is destroyed.
        m_purchaseOverlay.SetPauseButton(false);
    }

    public void WinGame()
    {
        SoundManager.GetInstance().PlaySound("applause", false);
        // Free games count the height from 0 and challenges from StartingPoint. For example, a
        // start of 100 and a current height of 157.6 add 57 to LastDistance.
        int heightIncreased = Mathf.FloorToInt(ChallengeData == null
                                                   ? CurrentHeight
                                                   : CurrentHeight - ChallengeData.StartingPoint);
        if (heightIncreased > 0)
        {
            UserManager.LastDistance += heightIncreased;
        }
        UserManager.DistanceToAdd = UserManager.LastDistance > 0;

        var allTextsGame = "AllTextsScreen";

        SaveScore();

        if (ChallengeData != null)
        {
            ChallengeData.Complete(this);
        }

        // A round played from AllTextsScreen returns to that screen; every other round goes to
        // EndGameScreen.
        if (ScreenManager.GetInstance().GetScreenName() == allTextsGame)
        {
            ScreenManager.GetInstance().Go(allTextsGame);
        }
        else
        {
            ScreenManager.GetInstance().Go("EndGameScreen");
        }
    }

    public void SaveScore()
    {
        UserManager.CoinsToAdd = true;
        // A free game rewards the score. A challenge gives CompletedReward if already completed,
        // else Reward. WinGame calls this before ChallengeData.Complete.
        UserManager.LastReward = ChallengeData == null
                                     ? (int) Score
                                     : ChallengeData.Completed ? ChallengeData.CompletedReward : ChallengeData.Reward;

        UserManager.LastScore = (int) Score;

        if (ChallengeData != null && ChallengeData.Index == 0)
        {
            // The tutorial challenge pays its reward only while PLAYED_TUTORIAL is unset.
            UserManager.LastReward = PlayerPrefs.GetInt("PLAYED_TUTORIAL")!= 0 ? 0 : ChallengeData.Reward;
        }

        int max = PlayerPrefs.GetInt("MAX_SCORE", 0);
        if (max < UserManager.LastScore)
        {
            PlayerPrefs.SetInt("MAX_SCORE", UserManager.LastScore);
        }

        if (ChallengeData == null)
        {
            AchievementManager.GetInstance().Track("GAMES_PLAYED", 1, AchievementManager.TargetType.Increment);
        }

        if (Social.localUser.authenticated)
        {
            Social.ReportScore(UserManager.LastScore, "LEADERBOARD_ID_PLACEHOLDER", null);
        }

        // A zero score still updates MAX_SCORE and the leaderboard but skips the score
        // achievements and publishing.
        if (UserManager.LastScore == 0)
        {
            return;
        }

        AchievementManager.GetInstance().Track("SCORE_CURRENT", UserManager.LastScore, AchievementManager.TargetType.Overwrite);
        // Reads the old high score before the next line overwrites it. In the other order the
        // streak could never increase.
        if (AchievementManager.GetInstance().Get("SCORE_HIGH") < UserManager.LastScore)
        {
            AchievementManager.GetInstance().Track("SCORE_CONSECUTIVE_HIGH", 1, AchievementManager.TargetType.Increment);
        }
        AchievementManager.GetInstance().Track("SCORE_HIGH", UserManager.LastScore, AchievementManager.TargetType.IfLarger);
        if (AchievementManager.GetInstance().Get("PW_BOUGHT_GAME") <= 0)
        {
            AchievementManager.GetInstance().Track("SCORE_HIGH_NOPOWERUPS", UserManager.LastScore, AchievementManager.TargetType.IfLarger);
        }
        MultiplayerManager.GetInstance().PublishScore();
    }

    // Update is called once per frame
    public void Update()
    {
        if (PopupManager.IsShowing()) return;

        float delta = TargetTimeScale - Time.timeScale;
        // Closes a fifth of the gap each frame. Going from 1 towards 0.01, the scale runs 1 →
        // 0.802 → 0.644 and so on.
        Time.timeScale += delta/5;

        // Counts frames, and skips the height climb, the win check and the tutorial while it is
        // positive.
        if (BlockInputDuration > 0)
        {
            BlockInputDuration--;
            return;
        }
            // Adds 0.2 per 60 fps frame, which is about 12 per second. smoothDeltaTime follows
            // Time.timeScale, so slow motion slows the climb.
            CurrentHeight += Mathf.Clamp01(Time.smoothDeltaTime*60f)*0.2f;

        // A challenge round is won once the height reaches the challenge's end point.
        if (ChallengeData != null && !m_bWon && CurrentHeight >= ChallengeData.EndPoint)
        {
            m_bWon = true;
            WinGame();
        }

        UpdateKey();

        if (TutorialMode)
        {
            // m_nTutorialIndex makes each prompt show once, in order. At 0.2 per frame the first
            // appears after about 53 frames.
            if (CurrentHeight > 10.5f && m_nTutorialIndex == 0)
            {
                ShowKey("TAP HERE!", 7, 1);
                m_nTutorialIndex++;
            }
            if (CurrentHeight > 23 && m_nTutorialIndex == 1)
            {
                ShowKey("TAP HERE!", -3, 2);
                m_nTutorialIndex++;
            }
        }
        else
        {
            UpdateScore();
        }
    }

    void UpdateScore()
    {
        

        if (Score != m_fOldScore)
        {
            ScoreTextShadow.text = ScoreText.text = string.Empty + Score;

            // A cheer shows each time the whole-number score crosses a multiple of 10. For
            // example, 19 to 20 shows "Level 3". The cheer is dropped if another message is up.
            if ((int) Score /10 > (int) m_fOldScore/10)
            {
                Message.ShowCheer("Level " + ((int) Score/10+1), Color.yellow);
            }

            m_fOldScore = Score;
            m_bAnimateScore = true;
        }

        if (m_bAnimateScore)
        {
            // Grows 0.02 per frame until the scale passes 0.4, then shrinks until it falls below
            // 0.3. Restoring the step sign there makes the next pulse grow again.
            m_fScoreScale += m_fScoreInc;
            if (m_fScoreScale > SCORE_SCALE_MAX)
            {
                m_fScoreInc = -m_fScoreInc;
            }
            if (m_fScoreScale < SCORE_SCALE_MIN)
            {
                m_fScoreInc = -m_fScoreInc;
                m_bAnimateScore = false;
            }
        }

        // Only ScoreText pulses; the shadow keeps its scale.
        ScoreText.transform.localScale = Vector2.one*m_fScoreScale;
    }

    public static void BlockInput(int duration)
    {
        BlockInputDuration = duration;
    }

    public void OnGUI()
    {
        GUI.color = Color.white;

        // Invisible full-half buttons. The left tap only ends tutorial step 1; the right tap ends
        // step 2 and the tutorial.
        if (GUI.Button(m_leftButtonRect, new GUIContent(), m_buttonStyle))
        {
            if (m_nTutorialIndex == 1)
            {
                HideKey();
            }
        }

        if (GUI.Button(m_rightButtonRect, new GUIContent(), m_buttonStyle))
        {
            if (m_nTutorialIndex == 2)
            {
                HideKey();
                CompleteTutorial();
                // Overrides the 0 that HideKey set, marking that no key is awaited.
                WaitingForKey = -1;
            }
        }
    }

    public void UpdateKey()
    {
        float alphaDelta = m_fTargetAlpha - m_fKeyAlpha;
        // Moves a tenth of the way to the target each frame. Targets of 1.1 and -0.1 overshoot, so
        // the alpha truly reaches 1, which triggers slow motion, and truly reaches 0.
        m_fKeyAlpha += alphaDelta/10f;

        // The flicker uses real time, so it keeps going while the time scale is near 0. It
        // subtracts 0 to 0.4 from the alpha.
        m_fBouncingAlpha = Mathf.PingPong(Time.realtimeSinceStartup, 0.4f);

        PressText.color = PressButton.color = new Color(PressText.color.r, PressText.color.g, PressText.color.b,
                                                        m_fKeyAlpha - m_fBouncingAlpha);

        if (m_fKeyAlpha >= 1)
        {
            // Near-freezes the game while the prompt is fully shown; HideKey sets the target back
            // to 1.
            TargetTimeScale = 0.01f;
        }
    }

    public void ShowKey(string text, float position, int key)
    {
        PressText.text = text;
        // Moves only the text, and only along y. PressButton stays where it is.
        PressText.transform.position = new Vector3(PressText.transform.position.x, position,
                                                   PressText.transform.position.z);
        m_fTargetAlpha = 1.1f;
        WaitingForKey = key;
    }

    public void HideKey()
    {
        m_fTargetAlpha = -0.1f;
        TargetTimeScale = 1;
        WaitingForKey = 0;
    }

    public void CompleteTutorial()
    {
        TutorialMode = false;
        PlayerPrefs.SetInt("PLAYED_TUTORIAL", 1);

        // Stores the tutorial achievement as 1 with Overwrite.
        AchievementManager.GetInstance().Track("TUTORIAL", 1, AchievementManager.TargetType.Overwrite);
    }
}
