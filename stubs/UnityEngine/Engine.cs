// Stand-in for Unity's player loop: the scene's objects, messages, coroutines, Invoke, Time and the serializer's copy and defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's handle on the loop: start the scene, run frames.</summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static bool Started { get; private set; }
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour owner, string name, float due)> Invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static int frame;

        internal static void Register(GameObject go)
        {
            Objects.Add(go);
            foreach (var b in go.components.OfType<MonoBehaviour>()) Behaviours.Add(b);
        }

        internal static void Added(MonoBehaviour b)
        {
            if (b.gameObject.isAsset) return;
            Behaviours.Add(b);
            if (Started && b.gameObject.activeInHierarchy) Wake(b);
        }

        /// <summary>An asset is outside the scene: no messages, not found by FindObjectOfType.</summary>
        internal static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            Objects.Remove(go);
            Behaviours.RemoveAll(b => b.gameObject == go);
            foreach (var child in go.transform.children) MakeAsset(child.gameObject);
        }

        /// <summary>Awake and OnEnable to every active object's behaviours, in creation order.</summary>
        public static void Start()
        {
            Started = true;
            Application.isPlaying = true;
            foreach (var go in Objects.ToList())
                if (go.activeInHierarchy)
                    foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        static void Sleep(MonoBehaviour b)
        {
            if (b.awoken && b.enabled) Call(b, "OnDisable");
            coroutines.RemoveAll(c => c.owner == b);
        }

        internal static void ActiveChanged(GameObject go, bool on)
        {
            if (!Started || go.isAsset) return;
            void Walk(GameObject g, bool root)
            {
                if (!root && !g.active) return;
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                    if (on) Wake(b); else Sleep(b);
                foreach (var child in g.transform.children.ToList()) Walk(child.gameObject, false);
            }
            Walk(go, true);
        }

        /// <summary>
        /// Destruction happens at once here, so OnDisable and OnDestroy run and the object compares
        /// equal to null straight away. Unity only marks the object and finishes destroying it
        /// after the current frame's Update loop.
        /// </summary>
        internal static void Destroy(Object o)
        {
            if (o == null) return;
            if (o is Component c)
            {
                if (c is MonoBehaviour b) Kill(b, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            var go = (GameObject)o;
            bool live = go.activeInHierarchy;
            void Walk(GameObject g)
            {
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Kill(b, live && g.activeInHierarchy);
                foreach (var child in g.transform.children.ToList()) Walk(child.gameObject);
                foreach (var k in g.components) k.destroyed = true;
                g.destroyed = true;
                Objects.Remove(g);
            }
            Walk(go);
            go.transform.SetParent(null, false);
        }

        static void Kill(MonoBehaviour b, bool live)
        {
            if (Started && live) Sleep(b);
            if (Started && b.awoken) Call(b, "OnDestroy");
            Behaviours.Remove(b);
            Invokes.RemoveAll(i => i.owner == b);
            coroutines.RemoveAll(c => c.owner == b);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Finds a message by name, public or private, most derived type first.</summary>
        public static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message; an exception is logged, as Unity does, and the loop goes on.</summary>
        public static object Call(MonoBehaviour b, string name, object arg = null)
        {
            var m = Find(b.GetType(), name);
            if (m == null) return null;
            try
            {
                var result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (name == "Start" && result is IEnumerator e) StartCoroutine(b, e);
                return result;
            }
            catch (Exception ex)
            {
                LogError(ex, b.GetType().Name + "." + name);
                return null;
            }
        }

        /// <summary>As Unity logs an exception thrown in a script: one error line, where, type and message.</summary>
        static void LogError(Exception ex, string where)
        {
            if (ex is TargetInvocationException t) ex = t.InnerException;
            // This logs one line through Debug.Log, with no stack trace. Unity reports an uncaught
            // script exception as an exception entry with its stack trace.
            Debug.Log($"Error in {where}: {ex.GetType().Name}: {ex.Message}");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (true)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { LogError(ex, co.owner.GetType().Name + " coroutine"); more = false; co.stack.Clear(); }
                if (!more)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.done = true;
                    coroutines.Remove(co);
                    return;
                }
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = top.Current;
                co.since = Time.time;
                co.frame = frame;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.frame == frame) return false;
            switch (co.wait)
            {
                case WaitForSeconds w: return Time.time - co.since >= w.seconds - 1e-4f;
                case WaitUntil u: return u.predicate();
                case Coroutine c: return c.done;
                default: return true;
            }
        }

        /// <summary>A message to every started behaviour on an active object.</summary>
        public static void Each(string message)
        {
            foreach (var b in Behaviours.ToList())
                if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, message);
        }

        /// <summary>One frame: Starts due, FixedUpdate and the physics step, Update, Invokes and coroutines, LateUpdate.</summary>
        public static void Frame()
        {
            // A behaviour enabled by another's Start also starts on this frame, before any Update.
            for (bool due = true; due;)
            {
                due = false;
                foreach (var b in Behaviours.ToList())
                    if (!b.started && b.awoken && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
                    {
                        b.started = due = true;
                        Call(b, "Start");
                    }
            }
            // FixedUpdate and the physics step run exactly once per frame here, while Unity runs
            // them zero or more times per frame as its fixed timestep falls due.
            Each("FixedUpdate");
            Physics.Step(FrameTime);
            Each("Update");
            foreach (var i in Invokes.ToList())
                if (i.due <= Time.time + 1e-4f && Invokes.Remove(i) && !i.owner.destroyed) Call(i.owner, i.name);
            foreach (var co in coroutines.ToList())
                if (coroutines.Contains(co) && Ready(co)) Step(co);
            Each("LateUpdate");
            Input.EndFrame();
            frame++;
            Time.time += FrameTime;
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime) && Application.isPlaying; i++) Frame();
        }
    }

    public static class Time
    {
        /// <summary>
        /// Time only moves forward by whole 0.02-second steps, each time Frame runs. Unity advances
        /// it by the real elapsed time.
        /// </summary>
        public static float time { get; internal set; }
        /// <summary>
        /// deltaTime is always the fixed 0.02 seconds, even in Update. In Update, Unity gives the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float since;
        internal int frame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitUntil
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    /// <summary>Unity's serializer: which fields it takes, their defaults, and the copy Instantiate makes.</summary>
    static class Serializer
    {
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

        /// <summary>
        /// Only classes count here, so a [Serializable] struct field is left out of copies and
        /// defaults. Unity serializes such structs as well.
        /// </summary>
        static bool IsSerializableClass(Type t) => t.IsClass && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
            && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);

        static bool IsElement(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector2) || t == typeof(Vector3)
            || t == typeof(Quaternion) || t == typeof(Color) || typeof(Object).IsAssignableFrom(t) || IsSerializableClass(t);

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool IsSerializable(Type t) => IsElement(t) || (t.IsArray && t.GetArrayRank() == 1 && IsElement(t.GetElementType()))
            || (IsList(t) && IsElement(t.GetGenericArguments()[0]));

        /// <summary>The engine's own components keep all their state; scripts keep what Unity serializes.</summary>
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(All))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (t.Assembly == typeof(Object).Assembly
                        || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType))))
                        yield return f;
        }

        internal static void FillDefaults(object o, int depth = 0)
        {
            if (depth > 7) return;
            foreach (var f in Fields(o.GetType()))
            {
                if (f.GetValue(o) != null) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsList(t)) f.SetValue(o, Activator.CreateInstance(t));
                else if (IsSerializableClass(t))
                {
                    var v = Activator.CreateInstance(t);
                    FillDefaults(v, depth + 1);
                    f.SetValue(o, v);
                }
            }
        }

        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            var src = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            var made = new List<GameObject>();
            GameObject Copy(GameObject g, Transform p)
            {
                var n = new GameObject(g.name, g.transform is RectTransform) { tag = g.tag, active = g.active };
                map[g] = n;
                map[g.transform] = n.transform;
                made.Add(n);
                n.transform.SetParent(p, false);
                n.transform.localPosition = g.transform.localPosition;
                n.transform.localRotation = g.transform.localRotation;
                n.transform.localScale = g.transform.localScale;
                foreach (var k in g.components.Skip(1)) map[k] = n.Attach((Component)Activator.CreateInstance(k.GetType()));
                foreach (var child in g.transform.children) Copy(child.gameObject, n.transform);
                return n;
            }
            var root = Copy(src, parent);
            root.name = src.name + "(Clone)";
            if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    foreach (var f in Fields(from.GetType())) f.SetValue(pair.Value, Value(f.GetValue(from), map));
            foreach (var g in made) Engine.Register(g);
            if (Engine.Started && root.activeInHierarchy) Engine.ActiveChanged(root, true);
            return (T)map[original];
        }

        static object Value(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Value(a.GetValue(i), map), i);
                    return arr;
                case IList l when IsList(v.GetType()):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) list.Add(Value(x, map));
                    return list;
            }
            if (!IsSerializableClass(v.GetType())) return v;
            var copy = Activator.CreateInstance(v.GetType());
            foreach (var f in Fields(v.GetType())) f.SetValue(copy, Value(f.GetValue(v), map));
            return copy;
        }
    }
}
