// Stand-in for the Unity player's frame loop, with the means for a host (the example, the tests) to drive
// it: scenes registered by index and built in code, frames run one at a time, input set for the coming
// frames, the sounds played kept readable. Written from the game's calls, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Pending { public object target; public string method; public float due; }

        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object o, float at)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Action<float>> tickers = new List<Action<float>>();
        internal static SceneManagement.AsyncOperation loading;
        internal static int? pendingScene;
        static bool building;

        /// <summary>Seconds one frame lasts (60 frames a second).</summary>
        public static float FrameStep = 1f / 60f;
        public static int CurrentScene { get; private set; } = -1;
        public static bool QuitRequested { get; internal set; }
        /// <summary>Every sound started: "source: clip (volume)".</summary>
        public static readonly List<string> Played = new List<string>();
        /// <summary>Exceptions thrown by the scripts; the frame goes on, as in the player.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Where PlayerPrefs are kept between runs.</summary>
        public static string PrefsPath
        {
            get => PlayerPrefs.path;
            set { PlayerPrefs.path = value; PlayerPrefs.Load(); }
        }

        // Input, as the host sets it for the coming frames.
        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
        public static bool LeftButton, RightButton;
        internal static bool leftBefore, rightBefore;
        internal static Vector3 pointer, pointerBefore;
        static Collider2D mouseTarget;

        public static void RegisterScene(int index, Action build) => scenes[index] = build;

        /// <summary>Clears every object, queue and setting, as a new run of the player.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) go.destroyed = true;
            objects.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear(); tickers.Clear();
            scenes.Clear(); Played.Clear(); Errors.Clear(); Keys.Clear(); keysBefore.Clear(); Physics2D.contacts.Clear();
            LeftButton = RightButton = leftBefore = rightBefore = false; mouseTarget = null;
            loading = null; pendingScene = null; CurrentScene = -1; QuitRequested = false;
            Time.Reset(); DG.Tweening.Tween.Clear(); Application.isMobilePlatform = false;
        }

        /// <summary>Keeps an object and its children out of the scene, to be cloned by Instantiate.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (var t in go.transform.SelfAndDescendants()) { t.gameObject.isPrefab = true; objects.Remove(t.gameObject); }
            return go;
        }

        /// <summary>Points the mouse (or touch) at a world point, through the main camera.</summary>
        public static void PointAt(Vector3 world) => pointer = Camera.main != null ? Camera.main.WorldToScreenPoint(world) : Camera.DefaultWorldToScreen(world);

        public static void LoadScene(int index)
        {
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.root().keepOnLoad).ToList()) DestroyNow(go);
            CurrentScene = index;
            Physics2D.contacts.Clear();
            int first = objects.Count;
            building = true;
            try { scenes[index](); }
            finally { building = false; }
            foreach (var go in objects.Skip(first).ToList())
                if (go.activeInHierarchy) foreach (var b in go.components.OfType<Behaviour>().ToList()) Awaken(b);
        }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameStep));
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            Time.Advance(FrameStep);
            Input.BeginFrame();
            foreach (var b in Behaviours()) if (!b.started && b.awoken && b.isActiveAndEnabled) { b.started = true; Call(b, "Start", null); }
            Physics2D.Simulate(Time.deltaTime);
            MouseEvents();
            // Only Start and Update are sent by this loop; FixedUpdate and LateUpdate, which Unity
            // also calls on scripts, are never called here.
            foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) Call(b, "Update", null);
            foreach (var t in tickers.ToList()) t(Time.deltaTime);
            foreach (var p in invokes.Where(p => p.due <= Time.time).ToList())
            {
                invokes.Remove(p);
                if (p.target is Object o && !o) { invokes.Remove(p); continue; }
                Call(p.target, p.method, null);
            }
            foreach (var c in coroutines.ToList()) if (!(c.wait is WaitForEndOfFrame) && Due(c)) Step(c);
            DG.Tweening.Tween.UpdateAll(Time.deltaTime);
            foreach (var c in coroutines.ToList()) if (c.wait is WaitForEndOfFrame) Step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList()) { destroyQueue.Remove(d); DestroyNow(d.o); }
            if (loading != null && loading.Advance()) pendingScene = loading.scene;
            if (pendingScene is int s) { pendingScene = null; loading?.Finish(); loading = null; LoadScene(s); }
            Input.EndFrame();
        }

        static bool Due(Coroutine c)
        {
            switch (c.wait)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= c.waitUntil;
                case Coroutine inner: return inner.done;
                case SceneManagement.AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal static void Step(Coroutine c)
        {
            if (c.done) return;
            if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Error(e); c.done = true; return; }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
                return;
            }
            c.done = true;
        }

        /// <summary>
        /// Only OnMouseDown, OnMouseDrag and OnMouseUp are sent; Unity also sends OnMouseEnter,
        /// OnMouseOver, OnMouseExit and OnMouseUpAsButton, which no script receives here.
        /// </summary>
        static void MouseEvents()
        {
            if (LeftButton && !leftBefore)
            {
                mouseTarget = Physics2D.TopmostAt(Input.WorldPointer());
                if (mouseTarget) Send(mouseTarget.gameObject, "OnMouseDown", null);
            }
            else if (LeftButton && mouseTarget) Send(mouseTarget.gameObject, "OnMouseDrag", null);
            else if (!LeftButton && leftBefore && mouseTarget)
            {
                Send(mouseTarget.gameObject, "OnMouseUp", null);
                mouseTarget = null;
            }
        }

        static IEnumerable<Behaviour> Behaviours() =>
            objects.ToList().SelectMany(g => g.components.OfType<Behaviour>().ToList()).Where(b => !b.destroyed);

        internal static GameObject root(this GameObject g) => g.transform.root.gameObject;

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isPrefab || building || !(c is Behaviour b)) return;
            if (c.gameObject.activeInHierarchy) Awaken(b);
        }

        static void Awaken(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
            if (b.enabled && !b.enabledCalled && b.gameObject.activeInHierarchy && !b.destroyed) { b.enabledCalled = true; Call(b, "OnEnable", null); }
        }

        internal static void ActivationChanged(GameObject go, List<GameObject> before)
        {
            if (go.isPrefab || building) return;
            foreach (var t in go.transform.SelfAndDescendants().ToList())
            {
                var g = t.gameObject; bool was = before.Contains(g), now = g.activeInHierarchy;
                if (now && !was) foreach (var b in g.components.OfType<Behaviour>().ToList()) Awaken(b);
                if (was && !now)
                {
                    foreach (var b in g.components.OfType<Behaviour>().ToList()) if (b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable", null); }
                    foreach (var c in coroutines) if (c.owner.gameObject == g) c.done = true;
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject.isPrefab || building || !b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Awaken(b);
            else if (b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable", null); }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var t in go.transform.SelfAndDescendants().Reverse().ToList())
                {
                    foreach (var b in t.gameObject.components.OfType<Behaviour>().ToList())
                        if (b.awoken) { if (b.enabledCalled) Call(b, "OnDisable", null); Call(b, "OnDestroy", null); }
                    foreach (var c in t.gameObject.components) c.destroyed = true;
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.awoken) { if (b.enabledCalled) Call(b, "OnDisable", null); Call(b, "OnDestroy", null); }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        internal static IEnumerable<T> Find<T>(bool includeInactive) where T : Object
        {
            foreach (var go in objects.ToList())
            {
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (go is T g) yield return g;
                foreach (var c in go.components.OfType<T>().ToList()) yield return c;
            }
        }

        /// <summary>Calls a script's message (Awake, Update, OnTriggerEnter2D…) by name, if it has it.</summary>
        internal static object Call(object target, string method, object arg)
        {
            var m = Method(target.GetType(), method, arg != null);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Error(e.InnerException); return null; }
        }

        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static MethodInfo Method(Type type, string name, bool withArg)
        {
            if (methods.TryGetValue((type, name, withArg), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= (withArg ? 1 : 0))
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name, withArg)] = m;
        }

        /// <summary>Sends a message to every script on an object, as Unity does for triggers and the mouse.</summary>
        internal static void Send(GameObject go, string method, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed && b.awoken) Call(b, method, arg);
        }

        internal static void Error(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays, (Vector3 pos, Quaternion rot)? at) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = CloneTree(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            foreach (var n in map.Values.OfType<Component>()) n.OnCloned();
            if (parent != null)
            {
                if (worldPositionStays) { copy.transform.SetParent(parent, false); copy.transform.position = source.transform.position; copy.transform.rotation = source.transform.rotation; }
                else copy.transform.SetParent(parent, false);
            }
            if (at is var (pos, rot)) { copy.transform.position = pos; copy.transform.rotation = rot; }
            if (!building && copy.activeInHierarchy)
                foreach (var t in copy.transform.SelfAndDescendants().ToList())
                    if (t.gameObject.activeInHierarchy) foreach (var b in t.gameObject.components.OfType<Behaviour>().ToList()) Awaken(b);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name + "(Clone)", false) { tag = src.tag, layer = src.layer, activeSelfValue = src.activeSelfValue };
            if (map.Count > 0) go.name = src.name;
            Register(go);
            map[src] = go; map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                Component n = c.GetType().Assembly == typeof(Engine).Assembly ? c.MemberwiseCloneComponent() : (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(n);
                n.destroyed = false;
                if (n is Behaviour nb) { nb.awoken = nb.started = nb.enabledCalled = false; nb.enabled = ((Behaviour)c).enabled; }
                map[c] = n;
            }
            foreach (var child in src.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static Component MemberwiseCloneComponent(this Component c)
        {
            return (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Engine).Assembly;
            for (var t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!engine && f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, engine));
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map, bool engine)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, engine), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) nl.Add(CopyValue(e, map, engine));
                    return nl;
                case Events.UnityEventBase ev: return ev.Copy();
            }
            var type = v.GetType();
            // For a script field holding a reference type not marked Serializable, such as a
            // Dictionary or a plain class, the clone shares the original's object here, while
            // Unity, which copies only serialized data, leaves that field as the clone's own
            // initializer set it.
            if (type.IsValueType || engine || !type.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(type)) return v;
            var n = Activator.CreateInstance(type, true);
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(n, CopyValue(f.GetValue(v), map, engine));
            return n;
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        internal static void Advance(float step)
        {
            unscaledDeltaTime = step; deltaTime = step * timeScale;
            unscaledTime += step; time += deltaTime;
        }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>Set by the host (the example's --mobile).</summary>
        public static bool isMobilePlatform;
        /// <summary>
        /// A fixed relative path, unlike Unity, which gives the full, platform-specific path of the
        /// player's StreamingAssets folder.
        /// </summary>
        public static string streamingAssetsPath => "StreamingAssets";
        /// <summary>
        /// Quitting here only logs and sets QuitRequested, which stops Engine.Run and the example's
        /// input loop; in a Unity player, Quit shuts the application down.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
        /// <summary>
        /// Only logs the address, while Unity opens it with the system's browser or registered
        /// handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }
}
