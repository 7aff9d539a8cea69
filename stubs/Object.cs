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
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

    public class Object
    {
        static int s_nextId;
        readonly int m_id = ++s_nextId;
        string m_name = "";
        internal bool m_destroyed;

        public virtual string name { get => m_name; set => m_name = value; }
        public int GetInstanceID() => m_id;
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
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var root in Engine.Roots())
                foreach (var go in root.Walk(false))
                    if (type == typeof(GameObject)) found.Add(go);
                    else found.AddRange(go.m_components.Where(c => type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)));
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Engine.Clone(original, parent, instantiateInWorldSpace);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = Engine.Clone(original, null, false);
            var go = copy as GameObject ?? (copy as Component)?.gameObject;
            if (go != null) go.transform.position = position;
            return (T)copy;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var copy = Engine.Clone(original, parent, true);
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
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public SceneManagement.Scene scene => SceneManagement.SceneManager.GetActiveScene();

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
        public Component GetComponent(string type) => m_components.FirstOrDefault(c => c.GetType().Name == type);
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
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
        public static GameObject FindWithTag(string tag) => Engine.Roots().SelectMany(r => r.Walk(false)).FirstOrDefault(g => g.tag == tag);

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in m_components.ToArray())
                Engine.Call(c, methodName, value == null ? new object[0] : new[] { value });
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.m_transform;
        public override string name { get => m_gameObject?.name; set { if (m_gameObject != null) m_gameObject.name = value; } }
        public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => m_gameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>() => m_gameObject.GetComponentsInParent<T>();
        public void SendMessage(string methodName) => m_gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => m_gameObject.SendMessage(methodName, value);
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
            get => m_parent == null ? localPosition : m_parent.position + localPosition;
            set => localPosition = m_parent == null ? value : value - m_parent.position;
        }
        public Quaternion localRotation { get => Quaternion.Euler(localEulerAngles); set => localEulerAngles = value.eulerAngles; }
        public Quaternion rotation { get => localRotation; set => localRotation = value; }
        public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }
        public Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);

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
            if (m_parent == null) return;
            m_parent.m_children.Remove(this);
            m_parent.m_children.Insert(Math.Max(0, Math.Min(index, m_parent.m_children.Count)), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void DetachChildren() { foreach (var c in m_children.ToArray()) c.SetParent(null); }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_parent) if (t == p) return true; return false; }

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
        public Transform FindChild(string n) => Find(n);

        public void Translate(Vector3 v) => localPosition += v;
        public void Rotate(Vector3 euler) => localEulerAngles += euler;
        public void Rotate(float x, float y, float z) => localEulerAngles += new Vector3(x, y, z);
        public void LookAt(Transform target) { }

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
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set { var d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
        }
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
        public void SetSizeWithCurrentAnchors(Axis axis, float size) { if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size; }
        public void GetWorldCorners(Vector3[] corners)
        {
            var p = position; var r = rect;
            corners[0] = p + new Vector3(r.x, r.y); corners[1] = p + new Vector3(r.x, r.y + r.height);
            corners[2] = p + new Vector3(r.x + r.width, r.y + r.height); corners[3] = p + new Vector3(r.x + r.width, r.y);
        }
        public enum Axis { Horizontal, Vertical }
    }

    public static class RectTransformUtility
    {
        /// <summary>The point relative to the rect's pivot, for a rect that covers the screen from its corner.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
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

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? new object[0] : new[] { value });
            return Engine.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in m_coroutines.ToArray()) if (c.m_root == routine) c.Stop(); }
        public void StopCoroutine(Coroutine routine) => routine?.Stop();
        public void StopCoroutine(string methodName) { foreach (var c in m_coroutines.ToArray()) if (c.m_method == methodName) c.Stop(); }
        public void StopAllCoroutines() { foreach (var c in m_coroutines.ToArray()) c.Stop(); }

        public void Invoke(string methodName, float time) => Engine.StartCoroutine(this, Engine.InvokeLater(this, methodName, time), null);
        public void CancelInvoke() { }
        public static void print(object message) => Debug.Log(message);
    }
}
