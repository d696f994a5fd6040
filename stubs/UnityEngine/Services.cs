// A stand-in for the Unity engine, not Unity itself: time, screen, input, saved prefs, resources,
// renderers, colliders, camera, immediate GUI, sound and the other engine services the game calls,
// each as plainly as lets the game's code run. The renderer is the text screen of Engine.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>A frame is 1/60 s of game time times timeScale; real time always runs 1/60 s a frame.</summary>
    public static class Time
    {
        public static float time { get; internal set; }
        internal static float deltaTime;
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float timeScale { get; set; } = 1;
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get { return 480; } }
        public static int height { get { return 800; } }
    }

    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;

        internal Touch(TouchPhase phase, Vector2 position) { this.phase = phase; this.position = position; }
    }

    /// <summary>Input comes from the host: Engine.Tap and Engine.Press.</summary>
    public static class Input
    {
        public static Touch[] touches { get { return Engine.s_touches; } }
        public static Vector3 mousePosition { get { return Engine.s_mousePosition; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.s_mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.s_mouseUp; }
    }

    /// <summary>Kept in the file PlayerPrefs.txt of the working folder, written at each change.</summary>
    public static class PlayerPrefs
    {
        private const string FILE = "PlayerPrefs.txt";
        private static Dictionary<string, string> s_values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = File.Exists(FILE)
                        ? File.ReadAllLines(FILE).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return s_values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return HasKey(key) && int.TryParse(Values[key], out value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return HasKey(key) ? Values[key] : defaultValue;
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        private static void Save()
        {
            File.WriteAllLines(FILE, s_values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    /// <summary>Loads from the Resources folder beside the game's build: .txt, .png and .wav files.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            Object asset = null;
            if (typeof(T) == typeof(TextAsset) && File.Exists(file + ".txt"))
            {
                asset = new TextAsset { text = File.ReadAllText(file + ".txt") };
            }
            else if (typeof(T) == typeof(Texture2D) && File.Exists(file + ".png"))
            {
                // Width and height are read from the PNG header.
                byte[] png = File.ReadAllBytes(file + ".png");
                asset = new Texture2D(BigEndian(png, 16), BigEndian(png, 20));
            }
            else if (typeof(T) == typeof(AudioClip) && File.Exists(file + ".wav"))
            {
                asset = new AudioClip();
            }
            if (asset != null) asset.name = name;
            return (T)asset;
        }

        private static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        /// <summary>Nothing draws it: a sprite is known on the text screen by its name.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite();
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Playing a clip puts its name on the text screen's list of sounds.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public void Play()
        {
            if (clip != null) Engine.s_sounds.Add(clip.name + (loop ? " (loop)" : string.Empty));
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic { get; set; }
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    /// <summary>No bodies are simulated: the game places its objects itself.</summary>
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; }

        /// <summary>The nearest enabled box (lowest z) under the ray's point.</summary>
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance)
        {
            return new RaycastHit2D
            {
                collider = Engine.Colliders().Where(c => Engine.Contains(c, ray.origin.x, ray.origin.y))
                                 .OrderBy(c => c.transform.position.z).FirstOrDefault()
            };
        }
    }

    /// <summary>An orthographic camera, 10 units high, looking along +z.</summary>
    public class Camera : Behaviour
    {
        public Color backgroundColor { get; set; }

        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(); }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray { origin = Engine.WorldPoint(transform, position) };
        }
    }

    public class GUIStyle
    {
    }

    public class GUISkin : Object
    {
        private readonly Dictionary<string, GUIStyle> m_styles = new Dictionary<string, GUIStyle>();

        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle style;
            if (!m_styles.TryGetValue(styleName, out style)) style = m_styles[styleName] = new GUIStyle();
            return style;
        }
    }

    public class GUIContent
    {
        public string text = string.Empty;
    }

    /// <summary>
    /// Immediate GUI: each button and label is listed on the text screen; a button returns true for the
    /// host's click inside it, to the first drawn (behaviours with the lowest depth draw first).
    /// </summary>
    public static class GUI
    {
        internal static readonly GUISkin s_defaultSkin = new GUISkin();

        public static GUISkin skin { get; set; } = s_defaultSkin;
        public static Color color { get; set; }
        public static Color backgroundColor { get; set; }
        public static int depth { get; set; }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Engine.s_buttons.Add((position, text ?? string.Empty));
            if (Engine.s_click == null || !position.Contains(Engine.s_click.Value)) return false;
            Engine.s_click = null;
            return true;
        }

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            return Button(position, image == null ? string.Empty : image.name, style);
        }

        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            return Button(position, content.text, style);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Engine.s_labels.Add(text);
        }
    }

    public static class Handheld
    {
        public static void Vibrate() { Engine.s_vibrations++; }
    }

    /// <summary>Sign-in is not rebuilt: the player is never signed in and no score is reported.</summary>
    public static class Social
    {
        public class LocalUser
        {
            public bool authenticated { get { return false; } }
        }

        public static LocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (callback != null) callback(false);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int value) { AddField(fieldName, value.ToString()); }
    }

    /// <summary>
    /// A real HTTP post of the form, started at once and answered in the background. The environment
    /// variable GAME_SERVER, when set, takes the place of the game server's address https://game-server.example.
    /// </summary>
    public class WWW
    {
        private const string GAME_SERVER = "https://game-server.example";
        private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task<string> m_request;

        public WWW(string url, WWWForm form)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (!string.IsNullOrEmpty(server) && url.StartsWith(GAME_SERVER)) url = server.TrimEnd('/') + url.Substring(GAME_SERVER.Length);
            m_request = Task.Run(async () =>
            {
                HttpResponseMessage response = await s_client.PostAsync(url, new FormUrlEncodedContent(form.m_fields));
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync();
            });
        }

        public bool isDone { get { return m_request.IsCompleted; } }
        public string text { get { return m_request.IsCompletedSuccessfully ? m_request.Result : string.Empty; } }
        public string error
        {
            get { return !isDone || m_request.IsCompletedSuccessfully ? null : m_request.IsFaulted ? m_request.Exception.InnerException.Message : "timed out"; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>A load takes effect at the end of the frame and builds the scene the host registered under that name.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.s_sceneName }; }
    }
}
