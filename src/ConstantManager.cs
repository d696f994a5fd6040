/*
 * Holds the game's tunable values in one class: GUI depth layers, feature switches, marketing and
 * reward amounts, store SKUs, server addresses, localization keys, gameplay timings, speeds,
 * scales and colour palettes. Every member is const or static, so callers read them through the
 * class name and no instance is needed. Const values are compiled into each caller. Static fields
 * are set when the class is first used, and a later runtime change is seen by every reader.
 * BK_COLORS and COLORS prefer the loaded skin's palettes and fall back to the built-in arrays.
 */
using UnityEngine;

public class ConstantManager : MonoBehaviour
{	
    /// <summary>
    /// The same text is spelled out inside the server paths below rather than built from this
    /// constant, so changing it does not change them.
    /// </summary>
    public const string TEMPLATE_NAME = "watercooler";
	/// <summary>
	/// MENU and GAMEPLAY_BACKGROUND share the value 0, so they compare equal and ToString on either
	/// may return either name. The values run from -1001 up to 5000.
	/// </summary>
	public enum GUIDepth
	{
		MENU = 0,
		SPRITE = -100,
		POPUP = -1000,
		POPUP_TIMER = -1001,
		GAMEPLAY_BACKGROUND = 0,
		GAMEPLAY_ELEMENTS = 10,
		GAMEPLAY_BALL = 20,
		GAMEPLAY_EXPLOSIONS = 1200,		
		GAMEPLAY_OVERLAY = 5000
	};

	/* Developer vars
    -----------------------------------------------------------------------------------------------*/    

    public const bool ShowInvite = true;
    /// <summary>
    /// As const bools these switches are substituted into callers at compile time, so flipping one
    /// needs a rebuild and cannot come from runtime settings.
    /// </summary>
    public const bool ShowStore = true;
    public const bool ShowRate = true;
    public const bool ShowOnline = true;
    public const bool ShowInterstitials = false;

    // Marketing vars
    public static int MARKETING_FREQ = 1;
    /// <summary>
    /// The marketing values are plain static fields, so any code may overwrite them at runtime and
    /// the new value holds for the rest of the session.
    /// </summary>
    public static string MARKETING_TYPE = "Revenue";
    public static int MARKETING_AD_DELAY = 5;
    public static int INTERSTITIAL_WAIT_TIME = 5;

    public static string MARKETING_OVERLAY_TYPE = "Stickeez";
    public static float OVERLAY_DELAY = 1000;

    public static bool MARKETING_VIDEO_ADS = false;    
    public static int INTERSTITIAL_PLAYS = 1;
    public static int END_POPUP_FREQUENCY = 1;

    // Advertising networks
    public static int AD_TYPE = 0;
    
	/* Developer settings
    -----------------------------------------------------------------------------------------------*/
    
    public static bool GOD_MODE = false; // Immortality

    public static int COIN_VALUE = 5;
    public static int COINS_SAVEME = 750;
    public static int TUTORIAL_COIN_REWARD = 1000;
    public static int VIDEO_AD_REWARD = 300;
    public static int ALLTEXTS_PRICE = 10000;
    public static int FB_COIN_GIFT = 500;
    public static int CHALLENGE_COMPLETED_DIVIDER = 5;
	/// <summary>
	/// A static array is shared: writing into an element changes it for every reader. It holds six
	/// entries, so valid indices are 0 to 5.
	/// </summary>
	public static int[] COIN_REWARD = { 5000, 15000, 30000, 90000, 99999, 100 };

    /// <summary>
    /// Const SKU strings are compiled into every caller, so a change needs those callers rebuilt.
    /// </summary>
    public const string SKU_A_COINPACK = "scroller.coinpacka";
    public const string SKU_B_COINPACK = "scroller.coinpackb";
    public const string SKU_C_COINPACK = "scroller.coinpackc";
    public const string SKU_D_COINPACK = "scroller.coinpackd";
    
	public static float EPS = 25f;

    /// <summary>
    /// These are bare folder names with no slashes, unlike the full server addresses below.
    /// </summary>
    public const string TAUNT_PATH = "taunts";
    public const string THEME_PATH = "themes";
    public const string LOCALIZATION_PATH = "locale";
    public const string OPPONENTS_PATH = "opponents";
    public const string SOAK_PATH = "soak_menu";
    public const string LOCAL_CHALLENGE_PATH = "challenges";

	/* Server paths
    ------------------------------------------------------------------------------------------------*/

    public const string SERVER_PATH = "http://www.game-site.example";

    // Store URL's

    public const string APPLE_APP_PATH = "itms-apps://itunes.apple.com/app/idYOUR_APPLE_APP_ID";
    public const string SAMSUNG_APP_PATH = "http://apps.samsung.com/venus/topApps/topAppsDetail.as?productId=YOUR_SAMSUNG_PRODUCT_ID";
    public const string WINDOWS_APP_PATH = "http://www.windowsphone.com/en-us/store/app/swipey-circle/YOUR_WINDOWS_APP_ID";    

    // General paths

    public const string DATABASE_PATH = "https://game-server.example/";
    /// <summary>
    /// CONFIG_PATH and SCROLLER_CONFIG_PATH hold identical text and end with a slash, so a file
    /// name can be appended directly.
    /// </summary>
    public const string CONFIG_PATH = "https://game-server.example/config/watercooler/";
    public const string SCROLLER_CONFIG_PATH = "https://game-server.example/config/watercooler/";
    /// <summary>
    /// Unlike CONFIG_PATH, this names a single file inside that folder, not the folder itself.
    /// </summary>
    public const string WYVERN_PATH = "https://game-server.example/config/watercooler/config.xml";

    public const string FACEBOOK_PATH = "https://game-server.example/config/watercooler/facebook/";
    /// <summary>
    /// STORAGE_PATH and FACEBOOK_SCREENSHOT_PATH hold the same text.
    /// </summary>
    public const string STORAGE_PATH = "https://game-server.example/storage/watercooler/";

    // Leaderboard
    
	public const string LEADERBOARD_PUBLISH_PATH = "https://game-server.example/config/watercooler/publishscore20.php";
	/// <summary>
	/// The script addresses are written out in full rather than built from CONFIG_PATH, so editing
	/// CONFIG_PATH does not move them.
	/// </summary>
	public const string LEADERBOARD_REQUEST_PATH = "https://game-server.example/config/watercooler/getscore20.php";    

    // User

    public const string USER_PUBLISH_PATH = "https://game-server.example/config/watercooler/publishuser.php";

    // Coins

    public const string COINS_PUBLISH_PATH = "https://game-server.example/config/watercooler/publishcoins.php";
    public const string COINS_REQUEST_PATH = "https://game-server.example/config/watercooler/getcoins.php";

    // Facebook

    public const string SHARE_GENERATOR_PATH = "https://game-server.example/config/watercooler/generator/swipeycircle.php";
    /// <summary>
    /// This holds the same text as FACEBOOK_PATH.
    /// </summary>
    public const string FACEBOOK_PAY_PATH = "https://game-server.example/config/watercooler/facebook/";
    public const string FACEBOOK_SEND_PATH = "https://game-server.example/config/watercooler/facebook/sendcoins.php";
    public const string FACEBOOK_THEMES_PATH = "https://game-server.example/config/watercooler/facebook/publishthemes.php";
    public const string FACEBOOK_GETTHEMES_PATH = "https://game-server.example/config/watercooler/facebook/getthemes.php";
    public const string FACEBOOK_CHALLENGES_PATH = "https://game-server.example/config/watercooler/facebook/publishchallenges.php";
    public const string FACEBOOK_GETCHALLENGES_PATH = "https://game-server.example/config/watercooler/facebook/getchallenges.php";
    public const string FACEBOOK_SCREENSHOT_PATH = "https://game-server.example/storage/watercooler/";
    public const string FACEBOOK_POST_SCREENSHOT_PATH = "https://game-server.example/storage/watercooler/postscreenshot.php";

    // Achievements

    public const string FACEBOOK_ACHIEVEMENTS_PUBLISH_PATH = "https://game-server.example/config/watercooler/publishachievement.php";
	public const string FACEBOOK_ACHIEVEMENTS_REQUEST_PATH = "https://game-server.example/config/watercooler/getfbachievements.php";
	public const string ACHIEVEMENTS_REQUEST_PATH = "https://game-server.example/config/watercooler/getachievements.php";
    public const string ACHIEVEMENTS_IMAGE_PATH = "https://game-server.example/config/watercooler/achievements/";

    // Challenges/Themes
    public const string THEME_TEXTURE_PATH = "https://game-server.example/config/watercooler/themes";
    /// <summary>
    /// THEME_TEXTURE_PATH and CHALLENGE_IMAGE_PATH have no trailing slash, unlike the other folder
    /// paths, so callers appending a name must add the separator themselves.
    /// </summary>
    public const string CHALLENGE_IMAGE_PATH = "https://game-server.example/config/watercooler/challenges";

    // Leaderboard IDs
	public const string LEADERBOARD_MULTIPLAYER_ID = "YOUR_MULTIPLAYER_LEADERBOARD_ID";
	public const string LEADERBOARD_SINGLEPLAYER_ID = "YOUR_SINGLEPLAYER_LEADERBOARD_ID";

    // Localization tags
    public const string INTRO_TEXT_ID = "TXT_INTRO_";
    public const int INTRO_TEXT_NO = 20;

    public const string MP_INTRO_TEXT_ID = "TXT_MP_INTRO_";
    public const int MP_INTRO_TEXT_NO = 4;
    
	/* Gameplay constants
    -----------------------------------------------------------------------------------------------*/

	public static int INTRO_TEXT_DELAY = 90;

    public const int GAME_CIRCLES_WITH_ARROWS = 12;

    // Multiplayer
    public static float MP_APPLE_AVATAR_SCALE = 0.3f;
    public static int MP_SCORE_DECREASE = 5;
    public static int MP_MAX_PING = 180;
    public static int MP_TARGET = 35;
    public static int MP_WAIT_TIME = 100;
    public static int MP_NAMELENGTH = 16;
    public static float MP_CIRCLE_RANGE = 3f;

	// End of life speed deccelleration
	public static double DECCELERATION = 0.002;
	/// <summary>
	/// DECCELERATION above is a double, unlike the floats around it, so combining it with a float
	/// such as MAX_SPEED gives a double that needs an explicit cast back to float.
	/// </summary>
	public static float MAX_SPEED = 0.5f;

	public static int POPUP_EXPIRATION_DELAY = 150;

	// Margin of the bottom of the screen
	public static float SCREEN_BOTTOM_MARGIN = 0.14f;

	public static int SCORE_MULTIPLIER = 1;
	
	public static int GAME_POWERUP_FREQUENCY = 2;
	/// <summary>
	/// Static initializers run in textual order, so GAME_POWERUP_FREQUENCY is already 2 here and
	/// this becomes 0.065 × 2 = 0.13. Moving this line above GAME_POWERUP_FREQUENCY would compute
	/// 0.065 × 0 = 0. Changing the frequency at runtime does not recompute this value.
	/// </summary>
	public static float GAME_SPEED_INC = 0.065f * GAME_POWERUP_FREQUENCY;
	public static float GAME_INITIAL_SPEED = 1.0f;
	/// <summary>
	/// The gap from GAME_INITIAL_SPEED to here is 1.8, which is about 13.8 steps of GAME_SPEED_INC
	/// (1.8 / 0.13).
	/// </summary>
	public static float GAME_MAX_SPEED = 2.8f;
	public static int STARTING_COLOR_1 = 0;
	public static int STARTING_COLOR_2 = 1;
	public static int GAME_STARTING_LIVES = 3;
	public static int GAME_MAX_LIVES = 2;
	public static int INCREASE_SCORE_DELAY = 10;
	
	public static int GAME_SLOWDOWN_DELAY = 100;
	public static int GAME_BLIND_DELAY = 200;
	public static int GAME_MAGNET_DELAY = 500;
	public static int GAME_WILDCARD_DELAY = 100;
	
	/// <summary>
	/// Applied to a speed of 1.0, these multipliers give 0.3 and 1.8.
	/// </summary>
	public static float GAME_SLOWDOWN_MULT = 0.3f;
	public static float GAME_FASTFORWARD_MULT = 1.8f;

	public static float MAIN_ANIM_SPEED = 30f;
	
	// Colors available at start
	public static int MAIN_MAX_COLORS = 3;
	/// <summary>
	/// This is a mutable static struct field. Assigning to ConstantManager.MAIN_LIFE_OFFSET.y
	/// changes the shared value, while editing a local copy does not.
	/// </summary>
	public static Vector3 MAIN_LIFE_OFFSET = new Vector3(0, -0.5f, 1f);
	
	// Powerup PRICE
	public static int[] POWERUP_PRICES = {40,30,20,10,10};
	/// <summary>
	/// Both powerup arrays hold five entries; keep their lengths equal when adding one.
	/// </summary>
	public static int[] POWERUP_TIMERS = {300,300,300,100,100};

	public static int TUTORIAL_INITIAL_CIRCLES = 1;
	public static int TUTORIAL_SWIPE_DELAY = 1;
	public static int TUTORIAL_FREEZE_TIMER = 140;
	public static bool SHORT_TUTORIAL = true;
	public static int TUTORIAL_SWIPE_INTERVAL = 60;
	
	public static string[] TUTORIAL_INTRO = { "TXT_INTROTUTORIAL_1", "TXT_INTROTUTORIAL_2","TXT_INTROTUTORIAL_3","" };
	public static bool TUTORIAL_NAME_SET = false;
	/// <summary>
	/// The array has 15 rows, and only rows 4, 5, 6, 9, 11 and 13 are non-null, each with two keys.
	/// Readers must check for null before indexing a row.
	/// </summary>
	public static string[][] TUTORIAL_POWERUPS = 
	{
		null, null, null, null,
		new string[]{"TXT_POWERUPS_1","TXT_POWERUPS_2"},
		new string[]{"TXT_POWERUPS_3","TXT_POWERUPS_4"},
		new string[]{"TXT_POWERUPS_5","TXT_POWERUPS_6"},
		null, null,
		new string[]{"TXT_POWERUPS_7","TXT_POWERUPS_8"},
		null,
		new string[]{"TXT_POWERUPS_9","TXT_POWERUPS_10"},
		null,
		new string[]{"TXT_POWERUPS_11","TXT_POWERUPS_12"},
		null		
	};
	
	/// <summary>
	/// The array has 11 rows; rows 3 to 6 hold two keys and the rest hold one, so readers must use
	/// each row's own Length.
	/// </summary>
	public static string[][] TUTORIAL_CORRECT_SWIPES = 
	{		
		new string[] { "" },
		new string[] { "TXT_CORRECT_SWIPES_1" },
		new string[] { "TXT_CORRECT_SWIPES_2" },
		new string[] { "TXT_CORRECT_SWIPES_3","TXT_CORRECT_SWIPES_4" },
		new string[] { "TXT_CORRECT_SWIPES_5","TXT_CORRECT_SWIPES_6" },
		new string[] { "TXT_CORRECT_SWIPES_7","TXT_CORRECT_SWIPES_8" },
		new string[] { "TXT_CORRECT_SWIPES_9","TXT_CORRECT_SWIPES_10" },
		new string[] { "TXT_CORRECT_SWIPES_12" },
		new string[] { "TXT_CORRECT_SWIPES_13" },
		new string[] { "TXT_CORRECT_SWIPES_14" },
		new string[] { "TXT_CORRECT_SWIPES_15" }
	};	
	
	/// <summary>
	/// The array holds 14 keys, so valid indices are 0 to 13.
	/// </summary>
	public static string[] TUTORIAL_WRONG_SWIPES = 
	{	
		"TXT_WRONG_SWIPES_1",
		"TXT_WRONG_SWIPES_2",
		"TXT_WRONG_SWIPES_3",
		"TXT_WRONG_SWIPES_4",
		"TXT_WRONG_SWIPES_5",
		"TXT_WRONG_SWIPES_6",
		"TXT_WRONG_SWIPES_7",
		"TXT_WRONG_SWIPES_8",
		"TXT_WRONG_SWIPES_9",
		"TXT_WRONG_SWIPES_10",
		"TXT_WRONG_SWIPES_11",
		"TXT_WRONG_SWIPES_12",
		"TXT_WRONG_SWIPES_13",
		"TXT_WRONG_SWIPES_14"
	};

    public static string IntroScene = "MainScreen";

	public static float ALLTEXTS_ROTATION_SPEED = 0.7f;
	public static float WILDCARD_ROTATION_SPEED = 5f;

	/// <summary>
	/// The skin check runs on every get, so a caller that caches the returned array keeps the old
	/// palette after a skin loads.
	/// </summary>
	public static Color[] BK_COLORS
	{
		get
		{
			return SkinManager.IsLoaded() ? SkinManager.GetColors("back") : BACK_COLORS;
		}
	}

	/// <summary>
	/// Util.FromHex runs during static initialization of the class, so an exception there surfaces
	/// as TypeInitializationException on first use of any static member. All 21 entries hold the
	/// same value.
	/// </summary>
	public static Color[] BACK_COLORS = {
		Util.FromHex("59B4FF"), // 0
		Util.FromHex("59B4FF"), // 1
		Util.FromHex("59B4FF"), // 2
		Util.FromHex("59B4FF"), // 3
		Util.FromHex("59B4FF"), // 4
		Util.FromHex("59B4FF"), // 5
		Util.FromHex("59B4FF"), // 6
		Util.FromHex("59B4FF"), // 7
		Util.FromHex("59B4FF"), // 8
		Util.FromHex("59B4FF"), // 9
		Util.FromHex("59B4FF"), //10
		Util.FromHex("59B4FF"), //11
		Util.FromHex("59B4FF"), //12
		Util.FromHex("59B4FF"), //13
		Util.FromHex("59B4FF"), //14
		Util.FromHex("59B4FF"), //15
		Util.FromHex("59B4FF"), //16
		Util.FromHex("59B4FF"), //17
		Util.FromHex("59B4FF"), //18
		Util.FromHex("59B4FF"), //19
		Util.FromHex("59B4FF")  //20
   };	

	/// <summary>
	/// LeaderboardScreen indexes COLORS[0] to COLORS[2], so a skin "front" palette needs at least
	/// three entries.
	/// </summary>
	public static Color[] COLORS
	{
		get
		{
			return SkinManager.IsLoaded() ? SkinManager.GetColors("front") : FRONT_COLORS;
		}
	}

	/// <summary>
	/// The array has 21 entries; entries 10 to 13 repeat the values of entries 0 to 3.
	/// </summary>
	public static Color[] FRONT_COLORS = {
		Util.FromHex("E9573E"),//0
		Util.FromHex("F6BB43"),//1
		Util.FromHex("36BC9B"),//2
		Util.FromHex("967BDC"),//3
		Util.FromHex("DB4453"),//4
		Util.FromHex("8CC051"),//5
		Util.FromHex("3BAED8"),//6
		Util.FromHex("D870AD"),//7    
        Util.FromHex("554D56"),//8
        Util.FromHex("EAC300"),//9
		Util.FromHex("E9573E"),//10
        Util.FromHex("F6BB43"),//11
        Util.FromHex("36BC9B"),//12
        Util.FromHex("967BDC"),//13
        Util.FromHex("25fff0"),//14
        Util.FromHex("136fff"),//15
        Util.FromHex("1850ac"),//16
        Util.FromHex("6f3f89"),//17
        Util.FromHex("8e3c70"),//18
        Util.FromHex("c95b82"),//19
        Util.FromHex("f38861") //20
   };	

	/// <summary>
	/// REPLACEMENT_COLORS and MC_COLORS hold 8 entries each, so an index taken from the 21-entry
	/// palettes that is above 7 throws IndexOutOfRangeException.
	/// </summary>
	public static Color[] REPLACEMENT_COLORS = {
		Util.FromHex("4d8cb3"),//0
        Util.FromHex("15743C"),//1
        Util.FromHex("FB930C"),//2
        Util.FromHex("D33D58"),//3
        Util.FromHex("B13A22"),//4
        Util.FromHex("989C2E"),//5
        Util.FromHex("4E0E31"),//6
        Util.FromHex("13818E") //7
	};

	public static Color[] MC_COLORS = {
		Util.FromHex("000000"), //0
		Util.FromHex("999999"), //1
		Util.FromHex("333333"), //2
		Util.FromHex("666666"), //3
		Util.FromHex("555555"), //4
		Util.FromHex("444444"), //5
		Util.FromHex("888888"), //6
		Util.FromHex("222222") //7
	};

    // Challenge carousel scale size
    public static float LARGE_CAROUSEL_ITEM_SCALE = 1.3f;

    /// <summary>
    /// The large carousel scale is 30% bigger than the small one (1.3 versus 1.0).
    /// </summary>
    public static float SMALL_CAROUSEL_ITEM_SCALE = 1.0f;

    public static float DISTANCE_BETWEEN_CARDS = 5.0f;

    /// <summary>
    /// This is black at 40% opacity.
    /// </summary>
    public static Color SHADOW_COLOR = new Color(0, 0, 0, 0.4f);
	public static Vector3 SHADOW_OFFSET = new Vector3(0.07f, -0.07f, -0.5f);
	public static float SHADOW_SCALE = 0.1f;

	public const float MAIN_MIN_Y = -6.5f;
	public const float MAIN_MAX_Y = 6.5f;

	public const float MAIN_CENTER_MAX_X = 1.5f;
	public const float MAIN_CENTER_MIN_X = -3f;
    /// <summary>
    /// The single-player centre range spans 4.5 units (-3 to 1.5); the multiplayer maximum widens
    /// it to 6 units (-3 to 3).
    /// </summary>
    public const float MAIN_MP_CENTER_MAX_X = 3f;

    // Distance between the target and the center
    public const float MAIN_DISTANCE_EPS = 0.0001f;

    public const float MAIN_SCORE_OFFSET = 0.25f; 
	public const float MAIN_SCORE_ALT_OFFSET = 0.3f;
	public const float MAIN_SCORE_100_OFFSET = 0.1f; 

	public const float MAIN_CIRCLE_Y_POS = -2.2f;
	public const float MAIN_CIRCLE_Z_POS =  0.1f;
	public const float MAIN_CIRCLE_RADIUS = 2.65f;	

	public const float MAIN_SCORE_Y_POS = 0.82f;
	public const float MAIN_CHANGE_Y_POS = 1.3f;
	
	public const int MAIN_INITIAL_CIRCLES = 1;
	public const int MAIN_INITIAL_SCORE = 1;		
	public const float MAIN_SCORE_SIZE = 130f;
	
	// FINGER CONSTANTS

	// Increment on X
	public const float FINGER_X_SPEED = 0.07f;

	// Max and min positions on X	
	public const float FINGER_MAX_X = 2f;
	/// <summary>
	/// Crossing the 4-unit range at FINGER_X_SPEED takes about 58 increments, since 4 / 0.07 ≈
	/// 57.1.
	/// </summary>
	public const float FINGER_MIN_X = -2f;
	
	// Increment and Max alpha
	public const float FINGER_ALPHA_INC = 0.02f;
	public const float FINGER_MAX_ALPHA = 1f;
	/// <summary>
	/// Going from minimum to maximum alpha at FINGER_ALPHA_INC takes 25 increments (0.5 / 0.02).
	/// </summary>
	public const float FINGER_MIN_ALPHA = 0.5f;

	// CIRCLE CONSTANTS

	public const int CIRCLE_WILDCARD_TIMER = 100;
	
	// Normal circle scale constants
	public const float CIRCLE_MAX_SCALE = 0.56f;
	public const float CIRCLE_MIN_SCALE = 0.5f;
	public const float CIRCLE_TINY_SCALE = 0.02f;
	/// <summary>
	/// Growing from CIRCLE_MIN_SCALE to CIRCLE_MAX_SCALE takes 20 increments (0.06 / 0.003).
	/// </summary>
	public const float CIRCLE_SCALE_INC = 0.003f;

	public const float MAIN_LIFE_SCALE_OFFSET = 0.1f;
	
	// Arrow circle scale constants
	public const float CIRCLE_ARROW_MAX_SCALE = 2.2f;
	public const float CIRCLE_ARROW_MIN_SCALE = 1.9f;
	/// <summary>
	/// The arrow scale covers 1.9 to 2.2 in 6 increments (0.3 / 0.05).
	/// </summary>
	public const float CIRCLE_ARROW_SCALE_INC = 0.05f;

	// STORE constants
	public const float STORE_SPACING = 0.23f;
}    
