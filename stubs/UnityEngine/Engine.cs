// A stand-in for the Unity engine, not Unity itself: the host's part. Scenes registered by the host
// and built in code, the frame loop that sends the messages by name, box triggers, input from the
// host, and a text screen that stands in for the renderer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Exceptions thrown by the game's messages: logged, and the frame goes on, as in the engine.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        private static readonly List<Object> s_toDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly MethodInfo s_memberwiseClone =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        private static HashSet<(BoxCollider2D, BoxCollider2D)> s_contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        private static string s_pendingScene;
        private static bool s_building;
        private static int s_frame;

        internal static string s_sceneName = string.Empty;
        internal static Touch[] s_touches = new Touch[0];
        internal static bool s_mouseDown, s_mouseUp;
        internal static Vector3 s_mousePosition;
        internal static Vector2? s_click;
        internal static readonly List<(Rect, string)> s_buttons = new List<(Rect, string)>();
        internal static readonly List<string> s_labels = new List<string>();
        internal static readonly List<string> s_sounds = new List<string>();
        internal static int s_vibrations;

        /// <summary>Units of world space per screen pixel: an orthographic camera 10 units high.</summary>
        private static float UnitsPerPixel { get { return 10f / Screen.height; } }

        /// <summary>A fresh engine: no objects, scenes, input or time; the same random sequence.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects) MarkDestroyed(go);
            s_objects.Clear();
            s_behaviours.Clear();
            s_scenes.Clear();
            s_toDestroy.Clear();
            s_contacts.Clear();
            s_pendingScene = null;
            s_sceneName = string.Empty;
            s_building = false;
            s_frame = 0;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1;
            Random.s_random = new System.Random(0);
            SetInput(new Touch[0], false, false, null);
            s_buttons.Clear();
            s_labels.Clear();
            s_sounds.Clear();
            s_vibrations = 0;
            Errors.Clear();
        }

        public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

        /// <summary>Loads a scene at once (the host's start); the game's loads wait for the frame's end.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in s_objects.Where(go => go.transform.parent == null && !go.m_bKept).ToList())
            {
                DestroyTree(go);
            }
            s_objects.RemoveAll(go => go.m_bDestroyed);
            s_sceneName = name;
            s_building = true;
            try
            {
                Action build;
                if (s_scenes.TryGetValue(name, out build)) build();
            }
            finally
            {
                s_building = false;
            }
            foreach (GameObject go in s_objects.ToList()) WakeHierarchy(go);
        }

        internal static void RequestScene(string name) { s_pendingScene = name; }

        /// <summary>Takes an object and its children out of the scene: not updated, not found, cloned by Instantiate.</summary>
        public static void MakePrefab(GameObject go)
        {
            go.m_bPrefab = true;
            s_objects.Remove(go);
            foreach (Transform child in go.transform.m_children) MakePrefab(child.gameObject);
        }

        /// <summary>One frame: Start, triggers, Update, OnGUI, then destroys and scene loads.</summary>
        public static void Frame()
        {
            s_frame++;
            // Time advances a fixed 1/60 second per frame, times timeScale, and
            // realtimeSinceStartup a fixed 1/60 second; Unity measures both from the real time
            // that has passed.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += 1 / 60f;

            MonoBehaviour[] behaviours = s_behaviours.ToArray();
            foreach (MonoBehaviour b in behaviours.Where(b => Runs(b) && !b.m_bStarted))
            {
                b.m_bStarted = true;
                Send(b, "Start");
            }
            Triggers();
            foreach (MonoBehaviour b in behaviours.Where(b => Runs(b) && b.m_bStarted)) Send(b, "Update");

            s_buttons.Clear();
            s_labels.Clear();
            // OnGUI runs once per frame here, while Unity calls it several times a frame, once for
            // each GUI event such as layout and repaint.
            foreach (MonoBehaviour b in behaviours.Where(b => b.m_bStarted && Method(b.GetType(), "OnGUI") != null)
                                                  .OrderBy(b => b.m_nGuiDepth).ToList())
            {
                if (!Runs(b)) continue;
                GUI.skin = GUI.s_defaultSkin;
                GUI.color = GUI.backgroundColor = Color.white;
                GUI.depth = 0;
                Send(b, "OnGUI");
                b.m_nGuiDepth = GUI.depth;
            }
            s_click = null;

            foreach (Object obj in s_toDestroy.ToList())
            {
                if (obj is GameObject) DestroyTree((GameObject)obj);
                else DestroyComponent((Component)obj);
            }
            s_toDestroy.Clear();
            s_objects.RemoveAll(go => go.m_bDestroyed);
            s_behaviours.RemoveAll(b => b.m_bDestroyed);
            if (s_pendingScene != null)
            {
                string name = s_pendingScene;
                s_pendingScene = null;
                LoadScene(name);
            }
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        /// <summary>A tap at a screen point (pixels, y up): a touch that begins and a mouse press, released the next frame.</summary>
        public static void Tap(Vector2 point) { Press(point, true); }

        /// <summary>A click on the GUI button drawn last frame with this label (or one that holds it); false when none.</summary>
        public static bool Press(string label)
        {
            var found = s_buttons.Where(b => b.Item2 == label)
                                 .Concat(s_buttons.Where(b => b.Item2.IndexOf(label, StringComparison.OrdinalIgnoreCase) >= 0))
                                 .Select(b => (Rect?)b.Item1).FirstOrDefault();
            if (found == null) return false;
            Rect r = found.Value;
            Press(new Vector2(r.x + r.width / 2, Screen.height - (r.y + r.height / 2)), false);
            return true;
        }

        private static void Press(Vector2 point, bool touch)
        {
            Vector2 gui = new Vector2(point.x, Screen.height - point.y);
            SetInput(touch ? new[] { new Touch(TouchPhase.Began, point) } : new Touch[0], true, false, gui);
            s_mousePosition = point;
            Frame();
            SetInput(touch ? new[] { new Touch(TouchPhase.Ended, point) } : new Touch[0], false, true, null);
            Frame();
            SetInput(new Touch[0], false, false, null);
        }

        private static void SetInput(Touch[] touches, bool down, bool up, Vector2? click)
        {
            s_touches = touches;
            s_mouseDown = down;
            s_mouseUp = up;
            s_click = click;
        }

        /// <summary>The screen point (pixels, y up) where a world position shows.</summary>
        public static Vector2 ScreenPoint(Vector3 world)
        {
            Vector3 camera = Camera.main.transform.position;
            return new Vector2(Screen.width / 2f + (world.x - camera.x) / UnitsPerPixel,
                               Screen.height / 2f + (world.y - camera.y) / UnitsPerPixel);
        }

        internal static Vector3 WorldPoint(Transform camera, Vector3 screen)
        {
            return camera.position + new Vector3((screen.x - Screen.width / 2f) * UnitsPerPixel,
                                                 (screen.y - Screen.height / 2f) * UnitsPerPixel, 0);
        }

        /// <summary>
        /// The text screen: the scene's name, each shown sprite and text (object, sprite or text, position,
        /// scale, alpha), last frame's GUI buttons and labels, and the sounds and vibrations since the last listing.
        /// </summary>
        public static string ScreenText()
        {
            var sb = new StringBuilder();
            sb.AppendLine("== " + s_sceneName + " (frame " + s_frame + ") ==");
            foreach (GameObject go in Live())
            {
                Transform t = go.transform;
                string place = " at " + t.position + " scale " + t.localScale;
                foreach (Component c in go.m_components)
                {
                    var sprite = c as SpriteRenderer;
                    var mesh = c as TextMesh;
                    var text = c as GUIText;
                    if (sprite != null && sprite.enabled && sprite.sprite != null)
                        sb.AppendLine("sprite " + go.name + ": " + sprite.sprite.name + place + " alpha " + Format(sprite.color.a));
                    else if (mesh != null && !string.IsNullOrEmpty(mesh.text) && (mesh.renderer == null || mesh.renderer.enabled))
                        sb.AppendLine("text " + go.name + ": \"" + mesh.text + "\"" + place + " alpha " + Format(mesh.color.a));
                    else if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                        sb.AppendLine("text " + go.name + ": \"" + text.text + "\"" + place + " alpha " + Format(text.color.a));
                }
            }
            string[] buttons = s_buttons.Select(b => b.Item2).Where(l => l != string.Empty).ToArray();
            if (buttons.Length > 0) sb.AppendLine("buttons: [" + string.Join("] [", buttons) + "]");
            if (s_labels.Count > 0) sb.AppendLine("labels: " + string.Join(" | ", s_labels));
            if (s_sounds.Count > 0)
            {
                // Repeats of one sound in a row are counted: "scroll x12".
                var runs = new List<string>();
                for (int i = 0, n; i < s_sounds.Count; i += n)
                {
                    for (n = 1; i + n < s_sounds.Count && s_sounds[i + n] == s_sounds[i]; n++) { }
                    runs.Add(s_sounds[i] + (n > 1 ? " x" + n : string.Empty));
                }
                sb.AppendLine("sounds: " + string.Join(", ", runs));
            }
            if (s_vibrations > 0) sb.AppendLine("vibrations: " + s_vibrations);
            s_sounds.Clear();
            s_vibrations = 0;
            return sb.ToString();
        }

        internal static string Format(params float[] values)
        {
            string text = string.Join(", ", values.Select(v => v.ToString("0.00", CultureInfo.InvariantCulture)));
            return values.Length > 1 ? "(" + text + ")" : text;
        }

        internal static void Register(GameObject go) { s_objects.Add(go); }

        /// <summary>The scene's active objects and those kept across scenes, in the order they were made.</summary>
        internal static IEnumerable<GameObject> Live()
        {
            return s_objects.Where(go => !go.m_bDestroyed && go.activeInHierarchy).ToList();
        }

        /// <summary>Awake for each behaviour of an active object that has not had it, unless a scene is being built.</summary>
        internal static void WakeHierarchy(GameObject go)
        {
            if (s_building || go.m_bPrefab || go.m_bDestroyed || !go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.m_components.OfType<MonoBehaviour>().Where(b => !b.m_bAwoken).ToList())
            {
                b.m_bAwoken = true;
                s_behaviours.Add(b);
                Send(b, "Awake");
            }
            foreach (Transform child in go.transform.m_children.ToList()) WakeHierarchy(child.gameObject);
        }

        private static bool Runs(MonoBehaviour b)
        {
            return !b.m_bDestroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static MethodInfo Method(Type type, string message)
        {
            MethodInfo method;
            if (s_methods.TryGetValue((type, message), out method)) return method;
            for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                          .FirstOrDefault(m => m.Name == message);
            }
            return s_methods[(type, message)] = method;
        }

        private static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo method = Method(b.GetType(), message);
            if (method == null) return;
            try
            {
                method.Invoke(b, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Console.Error.WriteLine(b.GetType().Name + "." + message + ": " + e.InnerException);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null) s_toDestroy.Add(obj);
        }

        private static void DestroyTree(GameObject go)
        {
            if (go.m_bDestroyed) return;
            foreach (Transform child in go.transform.m_children.ToList()) DestroyTree(child.gameObject);
            foreach (Component c in go.m_components.ToList()) DestroyComponent(c);
            go.m_bDestroyed = true;
            go.transform.parent = null;
        }

        private static void DestroyComponent(Component c)
        {
            var b = c as MonoBehaviour;
            if (b != null && b.m_bAwoken && !b.m_bDestroyed) Send(b, "OnDestroy");
            c.m_bDestroyed = true;
            if (!(c is Transform)) c.gameObject.m_components.Remove(c);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_bDestroyed = true;
            foreach (Component c in go.m_components) c.m_bDestroyed = true;
        }

        /// <summary>
        /// Copies an object with its children and components; references inside the copy are pointed at
        /// the copy's own parts. The copy wakes at once (or with the scene being built).
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Object target;
                        // Only fields that hold one Object directly are pointed at the copy; Unity
                        // also redirects references inside serialized arrays and lists, which here
                        // still point at the original's parts.
                        var value = f.GetValue(c) as Object;
                        if (!ReferenceEquals(value, null) && map.TryGetValue(value, out target)) f.SetValue(c, target);
                    }
                }
            }
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            WakeHierarchy(copy);
            return copy;
        }

        private static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name);
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            if (!original.activeSelf) copy.SetActive(false);
            foreach (Component c in original.m_components.Skip(1))
            {
                // MemberwiseClone copies every field, including private and unserialized ones, and
                // shares any list or array with the original; Unity's Instantiate copies only
                // serialized fields.
                var component = (Component)s_memberwiseClone.Invoke(c, null);
                var b = component as MonoBehaviour;
                if (b != null) b.m_bAwoken = b.m_bStarted = false;
                copy.Attach(component);
                map[c] = component;
            }
            foreach (Transform child in original.transform.m_children)
            {
                CopyTree(child.gameObject, map).transform.parent = copy.transform;
            }
            return copy;
        }

        /// <summary>Enter and exit, to every behaviour of both objects, for boxes that start or stop overlapping.</summary>
        private static void Triggers()
        {
            List<BoxCollider2D> boxes = Colliders().ToList();
            var contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // Any two enabled boxes on different objects count as touching here. Unity
                    // sends trigger messages only when one of the two colliders is a trigger and a
                    // Rigidbody2D is involved, and it checks them in the physics step rather than
                    // once a frame.
                    if (boxes[i].gameObject == boxes[j].gameObject || !Overlap(boxes[i], boxes[j])) continue;
                    contacts.Add((boxes[i], boxes[j]));
                    if (!s_contacts.Contains((boxes[i], boxes[j]))) Contact(boxes[i], boxes[j], "OnTriggerEnter2D");
                }
            }
            foreach (var pair in s_contacts.Where(p => !contacts.Contains(p)).ToList())
            {
                Contact(pair.Item1, pair.Item2, "OnTriggerExit2D");
            }
            s_contacts = contacts;
        }

        private static void Contact(BoxCollider2D a, BoxCollider2D b, string message)
        {
            // Only running behaviours get the messages here; Unity also sends trigger messages to
            // disabled behaviours.
            foreach (MonoBehaviour m in a.GetComponents<MonoBehaviour>().Where(Runs)) Send(m, message, b);
            foreach (MonoBehaviour m in b.GetComponents<MonoBehaviour>().Where(Runs)) Send(m, message, a);
        }

        internal static IEnumerable<BoxCollider2D> Colliders()
        {
            return Live().SelectMany(go => go.GetComponents<BoxCollider2D>()).Where(c => c.enabled);
        }

        /// <summary>Size times the absolute scale, centred on the position; rotation is ignored.</summary>
        internal static bool Contains(BoxCollider2D box, float x, float y)
        {
            Vector3 p = box.transform.position, s = box.transform.localScale;
            return Math.Abs(p.x - x) * 2 <= box.size.x * Math.Abs(s.x) && Math.Abs(p.y - y) * 2 <= box.size.y * Math.Abs(s.y);
        }

        private static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position, sa = a.transform.localScale;
            Vector3 pb = b.transform.position, sb = b.transform.localScale;
            return Math.Abs(pa.x - pb.x) * 2 < a.size.x * Math.Abs(sa.x) + b.size.x * Math.Abs(sb.x)
                && Math.Abs(pa.y - pb.y) * 2 < a.size.y * Math.Abs(sa.y) + b.size.y * Math.Abs(sb.y);
        }
    }
}
