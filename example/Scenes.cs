/*
 * Builds each scene in code. Start registers three builder methods with Engine under their scene
 * names, creates two overlay objects that survive scene loads, then loads the intro scene. Each
 * builder makes a camera, then the objects its scripts need, and assigns their public fields right
 * after AddComponent. The positions given to the helpers are world positions, and children are
 * parented so they move with their parent.
 */
using UnityEngine;

/// <summary>
/// The host's part: builds in code the scenes that Unity would load, with what the scripts look
/// up or have wired in the inspector, and the overlays kept across scenes.
/// </summary>
public static class Scenes
{
    /// <summary>Registers the scenes, makes the overlays and loads the intro scene.</summary>
    public static void Start()
    {
        // Start only registers the builders here and calls none of them, and it registers all
        // three before the LoadScene call at its end.
        Engine.RegisterScene("MainScreen", BuildMainScreen);
        Engine.RegisterScene("InfiniteLevel", BuildInfiniteLevel);
        Engine.RegisterScene("LeaderboardScreen", BuildLeaderboardScreen);

        // DontDestroyOnLoad on the component keeps its whole GameObject, so both overlays are made
        // once here rather than in a builder. OverlayManager looks them up by these exact names
        // with GameObject.Find and caches the result.
        Object.DontDestroyOnLoad(new GameObject("PurchaseOverlay").AddComponent<PurchaseOverlay>());
        Object.DontDestroyOnLoad(new GameObject("ToolOverlay"));

        Engine.LoadScene(ConstantManager.IntroScene);
    }

    private static void BuildMainScreen()
    {
        // The camera sits at z -10 with no rotation, so it faces +z and smaller z lies nearer it:
        // texts at -1, the super-strike button at -5, backgrounds at 5 and 10.
        Camera();
        PoopyLogo logo = Sprite("PoopyLogo", Vector3.zero).gameObject.AddComponent<PoopyLogo>();
        // Ball and Shadow become children of the logo, but their given positions stay world
        // positions, because Make places an object before parenting it.
        logo.Ball = Sprite("Ball", new Vector3(0, 1, 0), logo.transform).gameObject;
        logo.Shadow = Sprite("Shadow", new Vector3(0, -1, 1), logo.transform).gameObject;
    }

    private static void BuildInfiniteLevel()
    {
        Camera();

        Cheering message = Make("Message", new Vector3(0, 2, -1)).AddComponent<Cheering>();
        message.MainText = Text("MainText", new Vector3(0, 2, -1), message.transform);
        // The shadow copy is offset by 0.05 right and down and lies 0.1 farther from the camera
        // than MainText, so it sits just behind and below it; the score texts repeat this pattern.
        message.MainTextShadow = Text("MainTextShadow", new Vector3(0.05f, 1.95f, -0.9f), message.transform);
        // Fireworks is a bare object handed to Engine.MakePrefab and kept by Cheering; it is not
        // parented to the message.
        message.Fireworks = Prefab(Make("Fireworks", Vector3.zero));

        GameObject logicObject = Make("MainLogic", Vector3.zero);
        MainLogic logic = logicObject.AddComponent<MainLogic>();
        // RollingBackground shares the MainLogic object; its speed is a static property read from
        // MainLogic, so it holds no state of its own here.
        logicObject.AddComponent<RollingBackground>();
        logic.Message = message;
        logic.ScoreText = Text("ScoreText", new Vector3(3, 0, -1), logicObject.transform);
        logic.ScoreTextShadow = Text("ScoreTextShadow", new Vector3(3.05f, -0.05f, -0.9f), logicObject.transform);
        logic.PressText = Text("PressText", new Vector3(-1, 0, -1), logicObject.transform);
        logic.PressButton = Make("PressButton", new Vector3(-1, 0, -1), logicObject.transform).AddComponent<SpriteRenderer>();
        logic.Background = Make("Background", new Vector3(0, 0, 10), logicObject.transform).AddComponent<SpriteRenderer>();
        logic.SuperStrikeBackground =
            Make("SuperStrikeBackground", new Vector3(0, -17, 5), logicObject.transform).AddComponent<SpriteRenderer>();
        logic.SuperStrikeBackground.gameObject.SetActive(false);

        // The super-strike button sits in the screen's middle third, nearest the camera.
        GameObject superButton = Make("SuperStrikeButton", new Vector3(0, 0, -5));
        superButton.AddComponent<SpriteRenderer>();
        superButton.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);

        GameObject poopyObject = Make("Poopy", new Vector3(-2, -0.25f, 0));
        Poopy poopy = poopyObject.AddComponent<Poopy>();
        poopy.PoopySprite = poopyObject.AddComponent<SpriteRenderer>();
        poopyObject.AddComponent<Rigidbody2D>();
        // Wide along x, so an enemy walking in its lane meets the player before the base.
        poopyObject.AddComponent<BoxCollider2D>().size = new Vector2(6, 1);
        // These children are placed relative to the player at (-2, -0.25): Ball and DeadPoopy
        // coincide with it, Foot lies one unit behind on x and Head one unit ahead.
        poopy.Ball = Make("Ball", new Vector3(-2, -0.25f, 0), poopyObject.transform);
        poopy.SuperStrikeButton = superButton;
        poopy.DeadPoopySprite = Make("DeadPoopy", new Vector3(-2, -0.25f, 0), poopyObject.transform).AddComponent<SpriteRenderer>();
        // The ray is centred at x 0, two units right of the player, and starts hidden.
        poopy.SuperStrikeSprite = Make("SuperStrikeRay", new Vector3(0, -0.25f, 0), poopyObject.transform).AddComponent<SpriteRenderer>();
        poopy.SuperStrikeSprite.gameObject.SetActive(false);
        poopy.Message = Text("PoopyMessage", new Vector3(-1, -0.25f, -1), poopyObject.transform).gameObject;
        poopy.FootCollider = Make("Foot", new Vector3(-3, -0.25f, 0), poopyObject.transform).AddComponent<CollisionDetector>();
        poopy.HeadCollider = Make("Head", new Vector3(-1, -0.25f, 0), poopyObject.transform).AddComponent<CollisionDetector>();

        GameObject baseObject = Make("Base", Vector3.zero);
        poopy.PlayerBase = baseObject.AddComponent<Base>();
        baseObject.AddComponent<SpriteRenderer>();
        baseObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);

        GameObject enemy = Make("Enemy", Vector3.zero);
        enemy.AddComponent<SpriteRenderer>();
        enemy.AddComponent<BoxCollider2D>();
        enemy.AddComponent<Enemy>();
        // The enemy is assembled completely, with renderer, collider and behaviour, before it goes
        // through Prefab and becomes the spawner's EnemyTemplate.
        Make("EnemySpawner", Vector3.zero).AddComponent<EnemySpawner>().EnemyTemplate = Prefab(enemy);

        EnergyBar energy = Make("EnergyBar", new Vector3(0, -4.5f, -1)).AddComponent<EnergyBar>();
        energy.EnergyMaxText = Text("EnergyMaxText", new Vector3(0, -4.5f, -2), energy.transform);
    }

    private static void BuildLeaderboardScreen()
    {
        Camera();
        LeaderboardScreen screen = Make("LeaderboardScreen", Vector3.zero).AddComponent<LeaderboardScreen>();

        GameObject row = Make("Row", Vector3.zero);
        RowElement element = row.AddComponent<RowElement>();
        element.RankText = Label("Rank", row.transform);
        element.NameText = Label("Name", row.transform);
        element.ScoreText = Label("Score", row.transform);
        screen.RowTemplate = Prefab(row);

        SpriteRenderer spinner = Sprite("SpinningLoad", Vector3.zero);
        // SpinningLoad.Init reads the TextMesh with GetComponent, so the TextMesh must be on this
        // same object.
        spinner.gameObject.AddComponent<TextMesh>();
        spinner.gameObject.AddComponent<SpinningLoad>();
        screen.SpinningLoad = spinner.gameObject;

        screen.Leaderboard = Make("Leaderboard", Vector3.zero);
        screen.ScoreText = Label("ScoreText", screen.Leaderboard.transform);
        screen.NameText = Label("NameText", screen.Leaderboard.transform);
        screen.GuiSkin = new GUISkin();
        screen.BackTexture = Texture("Back");
        screen.ShareTexture = Texture("Share");
        screen.SingleTexture = Texture("Single");
        screen.MultiTexture = Texture("Multi");
        screen.NameTexture = Texture("Name");
    }

    private static void Camera()
    {
        Make("Main Camera", new Vector3(0, 0, -10)).AddComponent<UnityEngine.Camera>();
    }

    private static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        var go = new GameObject(name);
        // The position is set before the parent, and assigning transform.parent keeps the world
        // position, so the argument is in world space; a null parent leaves the object at the
        // scene root.
        go.transform.position = position;
        go.transform.parent = parent;
        return go;
    }

    private static GameObject Prefab(GameObject go)
    {
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>A blank placeholder sprite: the art of these objects is not in the project.</summary>
    private static SpriteRenderer Sprite(string name, Vector3 position, Transform parent = null)
    {
        SpriteRenderer sprite = Make(name, position, parent).AddComponent<SpriteRenderer>();
        sprite.sprite = Resources.Load<Texture2D>("rect").ToSprite();
        return sprite;
    }

    private static TextMesh Text(string name, Vector3 position, Transform parent)
    {
        return Make(name, position, parent).AddComponent<TextMesh>();
    }

    private static GUIText Label(string name, Transform parent)
    {
        return Make(name, Vector3.zero, parent).AddComponent<GUIText>();
    }

    private static Texture2D Texture(string name)
    {
        return new Texture2D(1, 1) { name = name };
    }
}
