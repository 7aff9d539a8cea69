// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Transform,
// RectTransform, Behaviour, MonoBehaviour). Not the engine: a plain tree of objects with the
// behaviour that the game's scripts rely on (Unity's null, activation, messages, copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A tree of game objects kept in memory. Every Object gets an id from a shared counter and a
    /// destroyed flag that makes it compare equal to null, while Engine does the queued destroying,
    /// cloning and messages. A GameObject owns its component list, which starts with its transform,
    /// and registers as a root when built; SetParent moves it between that root list and a parent's
    /// child list. Activation and enabling report to Engine only when activeInHierarchy flips.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

    public class Object
    {
        static int s_nextId;
        readonly int m_id = ++s_nextId;
        string m_name = "";
        internal bool m_destroyed;

        public virtual string name { get => m_name; set => m_name = value; }
        public override string ToString() => name;
        public override int GetHashCode() => m_id;
        public override bool Equals(object other) => ReferenceEquals(this, other);

        internal static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.m_destroyed;
        public static implicit operator bool(Object o) => IsAlive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = !IsAlive(a), bn = !IsAlive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            Engine.QueueDestroy(obj, Time.time + t);
        }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            // The flag goes on the root of the object's tree, unlike Unity, which keeps only root
            // objects or components on them and warns for any other.
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_keep = true;
        }

        /// <summary>The first enabled component of the type on an active object.</summary>
        public static T FindObjectOfType<T>() where T : Object =>
            Engine.Roots().SelectMany(r => r.Walk(false)).SelectMany(g => g.m_components).OfType<T>()
                .FirstOrDefault(c => !(c is Behaviour b) || b.enabled);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, false);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation argument is ignored here, while Unity applies it to the copy.
            var copy = Engine.Clone(original, null, false);
            var go = copy as GameObject ?? (copy as Component)?.gameObject;
            if (go != null) go.transform.position = position;
            return (T)copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true;
        internal bool m_keep;
        internal Transform m_transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object gets a RectTransform here, while Unity gives a plain Transform unless a
            // RectTransform is asked for.
            m_transform = new RectTransform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Engine.AddRoot(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool before = activeInHierarchy;
            m_active = value;
            bool after = activeInHierarchy;
            if (before != after) Engine.ActivationChanged(this, after);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return m_transform;
            var c = (Component)Activator.CreateInstance(type);
            c.m_gameObject = this;
            m_components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => m_components.FirstOrDefault(c => type.IsInstanceOfType(c) && IsAlive(c));
        public T[] GetComponents<T>() => m_components.Where(c => c is T && IsAlive(c)).Cast<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return new T[0];
            return Walk(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (var t = m_transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
        public T[] GetComponentsInParent<T>()
        {
            var list = new List<T>();
            for (var t = m_transform; t != null; t = t.parent) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        /// <summary>This object and its descendants in tree order; inactive branches only when asked.</summary>
        internal IEnumerable<GameObject> Walk(bool includeInactive)
        {
            if (!includeInactive && !m_active) yield break;
            yield return this;
            foreach (var child in m_transform.m_children.ToArray())
                foreach (var g in child.gameObject.Walk(includeInactive))
                    yield return g;
        }

        public static GameObject Find(string name)
        {
            foreach (var root in Engine.Roots())
            {
                if (!root.m_active) continue;
                if (name.Contains("/"))
                {
                    var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                    if (root.name != parts[0]) continue;
                    var t = root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                else
                {
                    var g = root.Walk(false).FirstOrDefault(o => o.name == name);
                    if (g != null) return g;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.m_transform;
        public override string name { get => m_gameObject?.name; set { if (m_gameObject != null) m_gameObject.name = value; } }

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>() => m_gameObject.GetComponentsInParent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> m_children = new List<Transform>();
        [NonSerialized] Transform m_parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get => m_parent; set => SetParent(value); }
        public Transform root { get { var t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
        public int childCount => m_children.Count;
        public Vector3 position
        {
            // Only parent positions are added, with no parent rotation or scale, unlike Unity: a
            // child at (1, 0, 0) under a parent at (5, 0, 0) scaled by 2 is at (6, 0, 0) here and
            // at (7, 0, 0) in Unity.
            get => m_parent == null ? localPosition : m_parent.position + localPosition;
            set => localPosition = m_parent == null ? value : value - m_parent.position;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent) return;
            bool before = gameObject.activeInHierarchy;
            var world = position;
            if (m_parent != null) m_parent.m_children.Remove(this);
            else Engine.RemoveRoot(gameObject);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            else Engine.AddRoot(gameObject);
            if (worldPositionStays) position = world;
            bool after = gameObject.activeInHierarchy;
            if (before != after) Engine.ActivationChanged(gameObject, after);
        }

        public Transform GetChild(int index) => m_children[index];
        public int GetSiblingIndex() => m_parent == null ? Engine.RootIndex(gameObject) : m_parent.m_children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            // Root objects keep their place here, unlike Unity, which also reorders roots in the
            // scene.
            if (m_parent == null) return;
            m_parent.m_children.Remove(this);
            m_parent.m_children.Insert(Math.Max(0, Math.Min(index, m_parent.m_children.Count)), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void DetachChildren() { foreach (var c in m_children.ToArray()) c.SetParent(null); }

        /// <summary>Finds a child by name, or by a path of names joined by '/'; inactive children too.</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.m_children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => m_children.ToList().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>The point relative to the rect's pivot, for a rect that covers the screen from its corner.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera and the rect's position and anchors are ignored, and the result is always
            // true, while Unity projects through the camera and the rect's transform and returns
            // false when the point misses its plane.
            localPoint = screenPoint - Vector2.Scale(rect.sizeDelta, rect.pivot);
            return true;
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy) Engine.EnabledChanged(this, value);
            }
        }
        public bool isActiveAndEnabled => m_enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
        [NonSerialized] internal bool m_awoken, m_started, m_live, m_destroyedSoon;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) { foreach (var c in m_coroutines.ToArray()) if (c.m_root == routine) c.Stop(); }
        public void StopCoroutine(Coroutine routine) => routine?.Stop();
        /// <summary>Stops the coroutines started by that method's name; those started from an IEnumerator are not.</summary>
        public void StopCoroutine(string methodName) { }
        public void StopAllCoroutines() { foreach (var c in m_coroutines.ToArray()) c.Stop(); }
    }
}
