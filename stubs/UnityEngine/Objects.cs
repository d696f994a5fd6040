// A stand-in for the Unity engine, not Unity itself: objects, components and the transform tree,
// with the members the game calls. The frame loop and scenes live in Engine.cs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_bDestroyed;

        public string name { get; set; }

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_bDestroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_bDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static GameObject Instantiate(GameObject original)
        {
            return Engine.Clone(original, null, null);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position, rotation);
        }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            // A child object marks its root as kept here, while Unity keeps only root objects and
            // ignores a call made on a child, with a warning.
            Transform t = (obj as GameObject ?? ((Component)obj).gameObject).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.m_bKept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Live().SelectMany(go => go.GetComponents<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_bKept, m_bPrefab;
        private bool m_bActive = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.Register(this);
        }

        public Transform transform { get { return (Transform)m_components[0]; } }
        public bool activeSelf { get { return m_bActive; } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

        internal bool activeInHierarchy
        {
            get { return m_bActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            m_bActive = value;
            if (value) Engine.WakeHierarchy(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T));
            Attach(component);
            // A text mesh brings its renderer along.
            if (component is TextMesh) AddComponent<MeshRenderer>();
            Engine.WakeHierarchy(this);
            return component;
        }

        internal void Attach(Component component)
        {
            component.m_gameObject = this;
            m_components.Add(component);
        }

        public T GetComponent<T>() { return m_components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return m_components.OfType<T>().ToArray(); }

        public static GameObject Find(string name)
        {
            return Engine.Live().FirstOrDefault(go => go.name == name);
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// Declares none of the messages: the engine finds Awake, Start, Update, OnGUI, OnTriggerEnter2D,
    /// OnTriggerExit2D and OnDestroy by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_bAwoken, m_bStarted;
        internal int m_nGuiDepth;
    }

    /// <summary>Position is kept relative to the parent's; scale and rotation are the object's own.</summary>
    public class Transform : Component
    {
        private Vector3 m_localPosition;
        private Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            // The parent's scale and rotation do not apply to the child. A parent at (2,0,0) with
            // scale 2 and a child at local (1,0,0) gives (3,0,0) here, where Unity gives (4,0,0).
            get { return m_parent == null ? m_localPosition : m_parent.position + m_localPosition; }
            set { m_localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 world = position;
                if (m_parent != null) m_parent.m_children.Remove(this);
                m_parent = value;
                if (value != null) value.m_children.Add(this);
                position = world;
            }
        }
    }
}
