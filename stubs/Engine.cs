// Stand-in for Unity's player loop: frames on simulated time, MonoBehaviour messages, coroutines,
// destruction at the end of a frame, Instantiate's copies, and scene loading. The host drives it
// with Engine.Step(); nothing here renders or waits on the clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => !m_predicate();
    }
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// This is always true, so a yielded operation finishes at once, unlike Unity, where isDone
        /// stays false until the work completes.
        /// </summary>
        public bool isDone => true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_root;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal int m_waitFrame;
        /// <summary>When it last yielded: coroutines resume in the order they yielded.</summary>
        internal long m_waitSeq;
        static long s_seq;
        internal float m_waitUntil;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner; m_root = routine;
            m_stack.Push(routine);
        }

        internal void Stop()
        {
            m_done = true;
            m_owner.m_coroutines.Remove(this);
            Engine.s_coroutines.Remove(this);
        }

        internal bool Ready()
        {
            switch (m_wait)
            {
                case WaitForSeconds _: return Time.time >= m_waitUntil - 1e-4f;
                case Coroutine c: return c.m_done;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case WaitForEndOfFrame _: return false;
                default: return Time.frameCount > m_waitFrame;
            }
        }

        /// <summary>Runs the body up to its next wait, or to its end.</summary>
        internal void Resume()
        {
            while (!m_done && m_stack.Count > 0)
            {
                var top = m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(); return; }
                if (m_done) return;
                if (!moved) { m_stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { m_stack.Push(nested); continue; }
                if (y is Coroutine c && c.m_done) continue;
                if (y is CustomYieldInstruction ci && !ci.keepWaiting) y = null;
                m_wait = y;
                m_waitFrame = Time.frameCount;
                m_waitSeq = ++s_seq;
                if (y is WaitForSeconds w) m_waitUntil = Time.time + w.m_seconds;
                return;
            }
            Finish();
        }

        void Finish()
        {
            Stop();
            foreach (var waiter in Engine.s_coroutines.ToArray())
                if (waiter.m_wait == this && !waiter.m_done) waiter.Resume();
        }
    }

    /// <summary>The stand-in's frame loop and object registry, driven by the host.</summary>
    public static class Engine
    {
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<GameObject> s_roots = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        static int s_building;
        static string s_pendingScene;
        internal static string s_activeScene = "";

        /// <summary>Set by Application.Quit; the host ends its loop.</summary>
        public static bool QuitRequested;

        public static IEnumerable<GameObject> Roots() => s_roots.Where(r => Object.IsAlive(r)).ToArray();
        internal static void AddRoot(GameObject go) { if (!s_roots.Contains(go)) s_roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => s_roots.Remove(go);
        internal static int RootIndex(GameObject go) => s_roots.IndexOf(go);

        /// <summary>Takes an object out of the scene, as a prefab asset: it gets no messages and is only copied.</summary>
        public static GameObject Prefab(GameObject go)
        {
            s_roots.Remove(go);
            Deserialized(go);
            return go;
        }

        /// <summary>Registers a scene by name; the action builds its objects.</summary>
        public static void RegisterScene(string name, Action build) => s_scenes[name] = build;

        /// <summary>Builds a registered scene at once, as the player does with the first scene.</summary>
        public static void LoadSceneNow(string name)
        {
            foreach (var root in Roots().ToArray())
                if (!root.m_keep) DestroyNow(root);
            s_activeScene = name;
            var before = new HashSet<GameObject>(s_roots);
            Build(s_scenes[name]);
            var added = Roots().Where(r => !before.Contains(r)).ToArray();
            foreach (var root in added) Deserialized(root);
            foreach (var root in added) Activate(root);
        }

        internal static void RequestScene(string name)
        {
            if (!s_scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
            s_pendingScene = name;
        }

        /// <summary>Runs a builder with messages held back, as a scene or a prefab is made before it wakes.</summary>
        public static void Build(Action build)
        {
            s_building++;
            try { build(); } finally { s_building--; }
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Time.Advance();
            foreach (var mb in s_pendingStart.ToArray())
            {
                if (!Object.IsAlive(mb) || !mb.isActiveAndEnabled || mb.m_started) continue;
                mb.m_started = true;
                s_pendingStart.Remove(mb);
                Call(mb, "Start");
            }
            foreach (var mb in Live())
                if (mb.m_started && mb.isActiveAndEnabled) Call(mb, "Update");
            foreach (var co in s_coroutines.OrderBy(c => c.m_waitSeq).ToArray())
                if (!co.m_done && co.Ready()) co.Resume();
            AudioSource.Tick();
            Video.VideoPlayer.Tick();
            foreach (var mb in Live())
                if (mb.m_started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            foreach (var co in s_coroutines.OrderBy(c => c.m_waitSeq).ToArray())
                if (!co.m_done && co.m_wait is WaitForEndOfFrame) co.Resume();
            if (s_pendingScene != null)
            {
                var name = s_pendingScene;
                s_pendingScene = null;
                LoadSceneNow(name);
            }
            foreach (var d in s_destroyQueue.ToArray())
                if (d.Value <= Time.time + 1e-4f) { s_destroyQueue.Remove(d); DestroyNow(d.Key); }
            Input.EndFrame();
        }

        static List<MonoBehaviour> Live() =>
            Roots().SelectMany(r => r.Walk(false)).SelectMany(g => g.m_components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Sends a message to every live behaviour, as Unity does with OnApplicationQuit.</summary>
        public static void Broadcast(string message)
        {
            foreach (var mb in Live()) Call(mb, message);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return s_methods[(type, name)] = m;
        }

        /// <summary>Calls a message method by name; what it throws is logged and the frame goes on.</summary>
        internal static void Call(Component c, string name, params object[] args)
        {
            var m = Method(c.GetType(), name);
            if (m == null) return;
            try
            {
                var r = m.Invoke(c, m.GetParameters().Length == 0 ? new object[0] : args.Length > 0 ? args : new object[] { null });
                if (r is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            owner.m_coroutines.Add(co);
            s_coroutines.Add(co);
            co.Resume();
            return co;
        }

        static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.m_destroyedSoon) return;
            if (!mb.m_awoken) { mb.m_awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.m_live && Object.IsAlive(mb) && mb.gameObject.activeInHierarchy)
            {
                mb.m_live = true;
                Call(mb, "OnEnable");
                if (!mb.m_started && !s_pendingStart.Contains(mb)) s_pendingStart.Add(mb);
            }
        }

        static void Sleep(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            mb.StopAllCoroutines();
            if (mb.m_live) { mb.m_live = false; Call(mb, "OnDisable"); }
        }

        /// <summary>Sends Awake and OnEnable to the active part of a tree.</summary>
        static void Activate(GameObject go)
        {
            foreach (var g in go.Walk(false).ToArray())
                foreach (var c in g.m_components.ToArray())
                    if (Object.IsAlive(c) && g.activeInHierarchy) Wake(c);
        }

        internal static void ComponentAdded(Component c)
        {
            if (s_building == 0 && c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (s_building > 0) return;
            if (active) Activate(go);
            else foreach (var g in go.transform.m_children.SelectMany(t => t.gameObject.Walk(false)).Prepend(go).ToArray()) foreach (var c in g.m_components.ToArray()) Sleep(c);
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (s_building > 0) return;
            if (enabled) Wake(b);
            else if (b is MonoBehaviour mb && mb.m_live) { mb.m_live = false; Call(mb, "OnDisable"); }
        }

        internal static void QueueDestroy(Object obj, float time)
        {
            if (obj is MonoBehaviour mb && time <= Time.time) mb.m_destroyedSoon = true;
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            // A Transform falls through to the last branch and is only marked destroyed, unlike
            // Unity, which refuses to destroy a Transform and logs an error.
            if (obj is GameObject go)
            {
                foreach (var g in go.Walk(true).Reverse().ToArray())
                {
                    foreach (var c in g.m_components.ToArray())
                    {
                        if (g.activeInHierarchy) Sleep(c); else if (c is MonoBehaviour m) m.StopAllCoroutines();
                        if (c is MonoBehaviour mb && mb.m_awoken) Call(mb, "OnDestroy");
                        c.m_destroyed = true;
                    }
                    g.m_destroyed = true;
                }
                var p = go.transform.parent;
                if (p != null) p.m_children.Remove(go.transform);
                s_roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c.gameObject.activeInHierarchy) Sleep(c); else if (c is MonoBehaviour m) m.StopAllCoroutines();
                if (c is MonoBehaviour mb && mb.m_awoken) Call(mb, "OnDestroy");
                c.m_destroyed = true;
                c.gameObject.m_components.Remove(c);
            }
            else obj.m_destroyed = true;
        }

        /// <summary>
        /// What Unity's serializer gives a loaded script: a null string is "", a null array or list
        /// is empty, a null serializable class is a new instance.
        /// </summary>
        static void Deserialized(GameObject go)
        {
            foreach (var g in go.Walk(true))
                foreach (var c in g.m_components)
                    if (c.GetType().Assembly != typeof(Engine).Assembly)
                        foreach (var f in Fields(c.GetType(), false))
                            f.SetValue(c, Filled(f.FieldType, f.GetValue(c)));
        }

        static object Filled(Type t, object v)
        {
            if (t == typeof(string)) return v ?? "";
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                var a = (Array)v ?? Array.CreateInstance(t.GetElementType(), 0);
                if (t.GetElementType() == typeof(string))
                    for (int i = 0; i < a.Length; i++) a.SetValue(a.GetValue(i) ?? "", i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return v ?? Activator.CreateInstance(t);
            if (v == null && t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(IDictionary).IsAssignableFrom(t)
                && t.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(t);
            return v;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)Activator.CreateInstance(original.GetType());
                CopyFields(original, copy, new Dictionary<Object, Object>(), true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = null;
            Build(() =>
            {
                clone = CopyTree(source, map);
                foreach (var pair in map)
                    if (pair.Key is Component sc)
                    {
                        CopyFields(sc, pair.Value, map, sc.GetType().Assembly == typeof(Engine).Assembly);
                        if (sc is Behaviour b) ((Behaviour)pair.Value).m_enabled = b.m_enabled;
                    }
                clone.name = source.name + "(Clone)";
                if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
            });
            if (clone.activeInHierarchy) Activate(clone);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { m_active = source.m_active };
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.m_components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.m_gameObject = go;
                go.m_components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.m_children)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static IEnumerable<FieldInfo> Fields(Type type, bool all)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (all || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
                }
        }

        /// <summary>Copies the serialized fields; references into the copied tree point at the copies.</summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, bool all)
        {
            foreach (var f in Fields(from.GetType(), all))
            {
                if (!all && !Serializable(f.FieldType)) continue;
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsSerializable && !typeof(IDictionary).IsAssignableFrom(t);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return v;
                case Events.UnityEventBase e: return e.CopyFor(map);
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) list.Add(CopyValue(x, map));
                    return list;
            }
            var type = v.GetType();
            if (type.IsValueType || !type.IsSerializable || v is IDictionary) return v;
            var copy = Activator.CreateInstance(type);
            CopyFields(v, copy, map, true);
            return copy;
        }
    }
}
