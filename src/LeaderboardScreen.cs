/*
 * Shows a leaderboard. Start lays out the tab rectangles from the screen size, shows a spinner and
 * asks MultiplayerManager for scores for the current mode and period. Update polls IsDataReady
 * each frame until it reports true, then Init runs once to build up to eight rows and reveal the
 * board. OnGUI draws the period and single/multiplayer tabs every frame. Picking a tab stores the
 * choice in the static CurrentPeriod or MultiplayerMode and reloads the screen, so the reloaded
 * instance requests data for the new choice.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class LeaderboardScreen : BaseScreen
{
	public GameObject RowTemplate;
	public GameObject SpinningLoad;
	public GameObject Leaderboard;

	public GUISkin GuiSkin;
	public GUIText ScoreText;
	public GUIText NameText;

	public Texture2D BackTexture;
	public Texture2D ShareTexture;
	public Texture2D SingleTexture;
	public Texture2D MultiTexture;
	public Texture2D NameTexture;

	public enum LeaderboardPeriod
	{
		Day,
		Week,
		AllTime
	};

	public static LeaderboardPeriod CurrentPeriod = LeaderboardPeriod.AllTime;	

	public static string FailedMessage = string.Empty;
	public static string EncryptedMessage= string.Empty;
	public static bool MultiplayerMode = false;
	public static bool FromMultiplayer = false;

	int m_nColorIndex;
	int m_nTotalRows = 8;
	bool m_bInitialized = false;

    /// <summary>
    /// m_strLabel is set before base.Awake() so it is already in place for anything the base class
    /// does during Awake.
    /// </summary>
    public override void Awake()
    {
		m_strLabel = "Score";
        base.Awake();
    }    

    public void Start()
	{
		Leaderboard.SetActive(false);
		SpinningLoad.SetActive(true);
		SpinningLoad.GetComponent<SpinningLoad>().Init(string.Empty, 0);

		// The rectangles are in pixels and computed once in Start, so a later resolution change is
		// not reflected until the screen reloads. At 1080×1920 the day tab is x 10.8, y 192, width
		// 345.6, height 134.4, and the three tabs sit at 1%, 34% and 67% of the width.
		m_dayRect = new Rect(
			Screen.width * 0.01f,
			Screen.height * 0.1f,
			Screen.width * 0.32f,
			Screen.height * 0.07f);

		m_weekRect = new Rect(
			Screen.width * 0.34f,
			Screen.height * 0.1f,
			Screen.width * 0.32f,
			Screen.height * 0.07f);

		m_allRect = new Rect(
			Screen.width * 0.67f,
			Screen.height * 0.1f,
			Screen.width * 0.32f,
			Screen.height * 0.07f);

		// This second row sits at 17% of the height plus 1% of the width. At 1080×1920 that is
		// 326.4 + 10.8 = 337.2.
		m_singleRect = new Rect(
			Screen.width * 0.01f,
			Screen.height * 0.17f + Screen.width * 0.01f,
			Screen.width * 0.48f,
			Screen.height * 0.07f);

		m_multiRect = new Rect(
			Screen.width * 0.50f,
			Screen.height * 0.17f + Screen.width * 0.01f,
			Screen.width * 0.49f,
			Screen.height * 0.07f);

		// Concatenating the enum gives its member name, for example "AllTime".
		MultiplayerManager.GetInstance().TriggerGetScore(
			LeaderboardScreen.MultiplayerMode, "" + LeaderboardScreen.CurrentPeriod);
	}

	public void Update()
	{
		if (m_bInitialized) return;

		bool bDataLoaded = false;

		// An exception from IsDataReady counts as not ready, and the check repeats next frame; the
		// spinner stays until data arrives.
		try
		{
			bDataLoaded = MultiplayerManager.GetInstance().IsDataReady();
		}
		catch { /* Not ready yet */ }		

		if (!m_bInitialized && bDataLoaded)
		{
			m_bInitialized = true;
			Init();
		}
	}

	private void Init()
	{
        MultiplayerManager.LeaderboardData[] arrScores = MultiplayerManager.GetInstance().GetScore().ToArray();

        RowElement rowPlayer = null;
        // At most eight rows are built, at y = 0.67 − 0.07·i, so row 7 lands at 0.18. A null entry
        // still gets a row object, left uninitialized, which keeps the positions of later rows.
        for (int i = 0; i < Mathf.Min(m_nTotalRows, arrScores.Length); i++)
        {
            var objRow = Instantiate(
                RowTemplate, new Vector3(0.5f, 0.67f - i * 0.07f, 0f), Quaternion.identity);
            var rowElement = objRow.GetComponent<RowElement>();

            if (arrScores[i] == null) continue;

            // The player's own entry shows the saved ONLINE_NAME in multiplayer mode and the
            // localized TXT_LD_YOU text otherwise.
            if (arrScores[i].OwnPlayer)
            {
                rowPlayer = rowElement;                
                arrScores[i].Name = MultiplayerMode ? 
                    PlayerPrefs.GetString("ONLINE_NAME") : "TXT_LD_YOU".L();
            }

            rowElement.Init(arrScores[i]);

            // No score on that day
            if (arrScores[i].Index < 0 ||
                arrScores[i].Score < 0) rowElement.Skip();
        }

		Leaderboard.SetActive(true);
		SpinningLoad.SetActive(false);
        TextManager.ResizeTexts();

		// Highlighting happens only when the player's entry is among the rows shown.
		if (rowPlayer != null)
			rowPlayer.Highlight();			

		var color = ConstantManager.COLORS[0];
		NameText.color = ScoreText.color = color;

        ScoreText.text = (MultiplayerMode ? 
            "TXT_WINS" : "TXT_HIGHSCORE").L();
	}		

	public void OnGUI()
	{
		GUI.skin = GuiSkin;

		ShowDayWeekButtons();
		ShowSingleMultiButtons();		
	}

    Rect m_dayRect;
    Rect m_weekRect;
    Rect m_allRect;    

	void ShowDayWeekButtons()
	{
		// Styles
		var color = Color.white;
		// The active tab is drawn at full alpha on COLORS[1], and the others at half alpha on
		// COLORS[2].
		GUI.color = new Color(
			color.r, color.g, color.b, LeaderboardPeriod.Day == CurrentPeriod ? 1f : 0.5f);
		GUI.backgroundColor = LeaderboardPeriod.Day == CurrentPeriod ? 
			ConstantManager.COLORS[1] : ConstantManager.COLORS[2];        

        // A click stores the period in the static field and reloads the screen, which repeats
        // Start with the new period.
        if (GUI.Button(m_dayRect, 
                        "TXT_TODAY".L(), 
                        GUI.skin.GetStyle("LeaderboardStyle")))
		{
			CurrentPeriod = LeaderboardPeriod.Day;
			ScreenManager.GetInstance().Go("LeaderboardScreen");
		}

		GUI.color = new Color(
			color.r, color.g, color.b, LeaderboardPeriod.Week == CurrentPeriod ? 1f : 0.5f);
		GUI.backgroundColor = LeaderboardPeriod.Week == CurrentPeriod ? 
			ConstantManager.COLORS[1] : ConstantManager.COLORS[2];
        if (GUI.Button(m_weekRect, 
                        "TXT_WEEK".L(), 
                        GUI.skin.GetStyle("LeaderboardStyle")))
		{
			CurrentPeriod = LeaderboardPeriod.Week;
			ScreenManager.GetInstance().Go("LeaderboardScreen");
		}

		GUI.color = new Color(
			color.r, color.g, color.b, LeaderboardPeriod.AllTime == CurrentPeriod ? 1f : 0.5f);			
		GUI.backgroundColor = LeaderboardPeriod.AllTime == CurrentPeriod ? 
			ConstantManager.COLORS[1] : ConstantManager.COLORS[2];
		if (GUI.Button(m_allRect, 
                        "TXT_ALLTIME".L(),  
                        GUI.skin.GetStyle("LeaderboardStyle")))
		{
			CurrentPeriod = LeaderboardPeriod.AllTime;
			ScreenManager.GetInstance().Go("LeaderboardScreen");
		}
	}

    Rect m_singleRect;
    Rect m_multiRect;    
    void ShowSingleMultiButtons()
	{
		// Styles
		var color = Color.white;

		// The single-player tab is full alpha only when MultiplayerMode is false; the multiplayer
		// tab is the reverse.
		GUI.color = new Color(
			color.r, color.g, color.b, LeaderboardScreen.MultiplayerMode ? 0.5f : 1f);
		GUI.backgroundColor = !LeaderboardScreen.MultiplayerMode ? 
			ConstantManager.COLORS[1] : ConstantManager.COLORS[2];
		        
        if (GUI.Button(m_singleRect, 
                        SingleTexture, 
                        GUI.skin.GetStyle("LeaderboardStyle")))
		{
			LeaderboardScreen.MultiplayerMode = false;
            ScreenManager.GetInstance().Go("LeaderboardScreen");
		}	

		GUI.color = new Color(
			color.r, color.g, color.b, LeaderboardScreen.MultiplayerMode ? 1f : 0.5f);
		GUI.backgroundColor = LeaderboardScreen.MultiplayerMode ? 
			ConstantManager.COLORS[1] : ConstantManager.COLORS[2];
        
        if (GUI.Button(m_multiRect, 
                        MultiTexture, 
                        GUI.skin.GetStyle("LeaderboardStyle")))
		{
			LeaderboardScreen.MultiplayerMode = true;
            ScreenManager.GetInstance().Go("LeaderboardScreen");
		}
	}		
}
