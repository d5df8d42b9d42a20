// Stand-in for the Unity engine: the player loop (frames at a fixed 1/60 s step), lifecycle messages
// by reflection, coroutines, invokes, destruction at frame end, cloning and the scene table. `Engine`
// is the stand-in's own door for the start and the tests; the game never calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float due)> pendingDestroys = new List<(Object, float)>();
        static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static Scene currentScene = new Scene(1, "", -1);
        internal static readonly Scene keptScene = new Scene(0, "DontDestroyOnLoad", -1);
        static int nextSceneHandle = 2;
        static int loading;
        internal static bool buildingAsset;
        static float fixedAccumulator;

        /// <summary>Set by Application.Quit; ends Run.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Exceptions thrown by game code inside messages, coroutines and invokes (also logged).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static void RegisterScene(string name, int buildIndex, Action build) => scenes[name] = (buildIndex, build);
        public static void RegisterPrefab(string resourcePath, GameObject prefab) => prefabs[resourcePath] = prefab;
        internal static GameObject Prefab(string path) => prefabs.TryGetValue(path, out var p) ? p : null;

        /// <summary>Builds an object that is an asset (a prefab): it takes no messages until cloned.</summary>
        public static GameObject Asset(string name, Action<GameObject> setup)
        {
            bool was = buildingAsset; buildingAsset = true;
            try { var g = new GameObject(name); setup?.Invoke(g); return g; }
            finally { buildingAsset = was; }
        }

        /// <summary>Runs build with Awake/OnEnable held back, as a scene's objects are set up before they wake.</summary>
        public static void Build(Action build)
        {
            loading++;
            try { build(); }
            finally { loading--; }
            if (loading == 0)
            {
                // A scene's references are set before any Awake, on inactive objects too.
                foreach (var m in behaviours.ToList()) if (!m.awoken && !m.gameObject.isAsset) Serialization.Fill(m);
                WakeAll();
            }
        }

        /// <summary>Destroys everything and clears time, scenes' state and the exception list (tests).</summary>
        public static void Reset()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            foreach (var g in objects.ToList()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear(); operations.Clear();
            scenes.Clear(); prefabs.Clear(); Exceptions.Clear();
            currentScene = new Scene(nextSceneHandle++, "", -1);
            Time.Reset(); Input.Reset(); Random.InitState(0);
            QuitRequested = false; fixedAccumulator = 0; loading = 0;
            Physics.Reset();
            SceneManager.ClearEvents();
        }

        /// <summary>Opens a registered scene at once, as the player does with the first scene of the build.</summary>
        public static void OpenScene(string name) => LoadSceneNow(name);

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        public static void Step()
        {
            Time.Advance();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step();
            }
            Input.BeginFrame();
            Broadcast("Update");
            RunInvokes();
            ResumeCoroutines(false);
            Broadcast("LateUpdate");
            foreach (var op in operations.ToList()) op.Tick();
            ResumeCoroutines(true);
            RunDestroys();
            Input.EndFrame();
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methodCache.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
            return methodCache[(type, name, args)] = m;
        }

        /// <summary>Calls a message by name; with an argument, a one-parameter form is preferred, else the parameterless one.</summary>
        internal static bool Call(MonoBehaviour target, string name, object arg = null, bool withArg = false)
        {
            var m = withArg ? FindMethod(target.GetType(), name, 1) : null;
            object[] args = null;
            if (m != null) args = new[] { arg };
            else m = FindMethod(target.GetType(), name, 0);
            if (m == null) return false;
            try
            {
                var result = m.Invoke(target, args);
                if (result is IEnumerator e && target.isActiveAndEnabled) StartCoroutine(target, e, null);
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException); }
            return true;
        }

        internal static void Report(Exception ex)
        {
            Exceptions.Add(ex);
            Debug.LogException(ex);
        }

        /// <summary>Sends a message to every live behaviour (also OnApplicationPause/Quit from the start or a test).</summary>
        public static void Broadcast(string message, object arg = null)
        {
            foreach (var b in behaviours.ToList())
                if (IsLive(b) && (b.started || message.StartsWith("OnApplication"))) Call(b, message, arg, arg != null);
        }

        internal static bool IsLive(Behaviour b) => b.isActiveAndEnabled && (!(b is MonoBehaviour m) || m.awoken);

        // ---- creation and activation ----
        internal static Component Create(Type type)
        {
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return (Component)(ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type));
        }

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour m)) return;
            behaviours.Add(m);
            if (loading == 0 && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) Wake(m);
        }

        static void Wake(MonoBehaviour m)
        {
            if (m.destroyed) return;
            if (!m.awoken)
            {
                m.awoken = true;
                Serialization.Fill(m);
                Call(m, "Awake");
            }
            if (m.isActiveAndEnabled) Call(m, "OnEnable");
        }

        static void WakeAll()
        {
            foreach (var m in behaviours.ToList())
                if (!m.awoken && !m.gameObject.isAsset && m.gameObject.activeInHierarchy) Wake(m);
        }

        internal static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.children.ToList())
                foreach (var d in Subtree(c.gameObject)) yield return d;
        }

        internal static List<(GameObject, bool)> Snapshot(GameObject g) => Subtree(g).Select(x => (x, x.activeInHierarchy)).ToList();

        internal static void ApplyActivation(List<(GameObject go, bool was)> before)
        {
            if (loading > 0) return;
            foreach (var (go, was) in before)
            {
                if (go.isAsset || go.destroyed) continue;
                bool now = go.activeInHierarchy;
                if (now == was) continue;
                foreach (var m in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (now) Wake(m);
                    else if (m.awoken)
                    {
                        foreach (var co in coroutines.Where(c => c.owner == m)) co.stopped = true;
                        if (m.selfEnabled) Call(m, "OnDisable");
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool wasLive)
        {
            if (!(b is MonoBehaviour m) || loading > 0 || b.gameObject.isAsset) return;
            if (!m.awoken) { if (m.gameObject.activeInHierarchy) Wake(m); return; }
            bool now = IsLive(b);
            if (now && !wasLive) Call(m, "OnEnable");
            else if (!now && wasLive) Call(m, "OnDisable");
        }

        static void RunStarts()
        {
            foreach (var m in behaviours.ToList())
                if (!m.started && IsLive(m))
                {
                    m.started = true;
                    Call(m, "Start");
                }
        }

        internal static IEnumerable<GameObject> LiveObjects(bool scenesOnly) => objects.Where(g => !g.destroyed && !g.isAsset).ToList();
        internal static IEnumerable<Component> AllComponents(bool includeInactive) =>
            LiveObjects(true).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed).ToList();

        // ---- destruction ----
        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            pendingDestroys.Add((obj, Time.time + t));
        }

        static void RunDestroys()
        {
            var due = pendingDestroys.Where(p => p.due <= Time.time).ToList();
            pendingDestroys.RemoveAll(p => p.due <= Time.time);
            foreach (var (obj, _) in due) DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is Transform tr) obj = tr.gameObject;
            if (obj is GameObject g)
            {
                var tree = Subtree(g).ToList();
                foreach (var x in tree)
                    foreach (var c in x.components.ToList()) DestroyComponent(c);
                foreach (var x in tree) { x.destroyed = true; objects.Remove(x); }
                g.transform.parentTransform?.children.Remove(g.transform);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour m)
            {
                if (IsLive(m)) Call(m, "OnDisable");
                if (m.awoken) Call(m, "OnDestroy");
                behaviours.Remove(m);
                invokes.RemoveAll(i => i.owner == m);
                foreach (var co in coroutines.Where(x => x.owner == m)) co.stopped = true;
            }
            c.destroyed = true;
        }

        internal static void KeepOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g == null) return;
            // Unity's DontDestroyOnLoad only warns about a non-root object and does not keep it;
            // this stub instead keeps the whole hierarchy from its root.
            g = g.transform.root.gameObject;
            foreach (var x in Subtree(g)) x.sceneHandle = keptScene.handle;
        }

        // ---- cloning ----
        internal static Object Clone(Object original, Transform parent, bool worldStays, (Vector3, Quaternion)? at)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return Serialization.CloneAsset(original);
            var map = new Dictionary<object, object>();
            GameObject copy;
            loading++;
            try
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                copy.isAsset = false;
                foreach (var x in Subtree(copy)) { x.isAsset = false; x.sceneHandle = currentScene.handle; }
                foreach (var pair in map.ToList()) if (pair.Key is Component) Serialization.CopyFields(pair.Key, pair.Value, map);
                // The listeners the start gives a prefab's buttons stand for its persistent calls: a copy's buttons call the copy.
                if (source.isAsset) foreach (var pair in map.ToList()) if (pair.Key is UI.Button b) b.onClick.CopyTo(((UI.Button)pair.Value).onClick, map);
                // As a prefab's data is whole before any of its clones wakes, fill every copy before the first Awake.
                foreach (var m in map.Values.OfType<MonoBehaviour>()) Serialization.Fill(m);
                if (parent != null) copy.transform.SetParent(parent, worldStays);
                if (at is (Vector3 p, Quaternion r)) { copy.transform.position = p; copy.transform.rotation = r; }
            }
            finally { loading--; }
            if (loading == 0)
                foreach (var x in Subtree(copy).ToList())
                    if (x.activeInHierarchy)
                        foreach (var m in x.components.OfType<MonoBehaviour>().ToList()) Wake(m);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.tag = source.tag; copy.layer = source.layer; copy.selfActive = source.selfActive;
            map[source] = copy;
            var t = copy.transform;
            t.localPosition = source.transform.localPosition; t.localRotation = source.transform.localRotation; t.localScale = source.transform.localScale;
            map[source.transform] = t;
            foreach (var c in source.components.Skip(1).Where(c => !c.destroyed))
            {
                var n = Create(c.GetType());
                n.gameObject = copy;
                copy.components.Add(n);
                if (n is MonoBehaviour m) behaviours.Add(m);
                if (c is Behaviour b) ((Behaviour)n).selfEnabled = b.selfEnabled;
                map[c] = n;
            }
            if (source.transform is RectTransform rs) Serialization.CopyFields(rs, t, map);
            foreach (var child in source.transform.children.ToList())
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.parentTransform = t;
                t.children.Add(cc.transform);
            }
            return copy;
        }

        // ---- coroutines and invokes ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.stopped && co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Report(ex); co.stopped = true; break; }
                if (!more) { co.stack.Pop(); continue; }
                var y = top.Current;
                co.wait = y;
                switch (y)
                {
                    case null: co.resumeFrame = Time.frameCount + 1; return;
                    case WaitForSeconds w: co.resumeTime = Time.time + w.seconds; return;
                    case WaitForSecondsRealtime w: co.resumeTime = Time.realtimeSinceStartup + w.waitTime; return;
                    case IEnumerator nested:
                        co.wait = null;
                        co.stack.Push(nested);
                        continue;
                    default: return;
                }
            }
            co.done = true;
            coroutines.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.wait)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case null: return !endOfFrame && Time.frameCount >= co.resumeFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= co.resumeTime;
                case WaitForSecondsRealtime _: return !endOfFrame && Time.realtimeSinceStartup >= co.resumeTime;
                case Coroutine other: return !endOfFrame && (other.done || other.stopped);
                case AsyncOperation op: return !endOfFrame && op.isDone;
                // WaitForFixedUpdate lands here and resumes at the next pass after Update, which
                // can be in the frame it was yielded in, unlike Unity, which resumes it after the
                // next FixedUpdate.
                default: return !endOfFrame;
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.stopped || co.owner.destroyed) { co.stopped = true; coroutines.Remove(co); continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }

        internal sealed class Invocation
        {
            public MonoBehaviour owner; public string method; public float due, repeat;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat });

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToList())
            {
                if (inv.due > Time.time || !invokes.Contains(inv)) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat > 0) inv.due += inv.repeat; else invokes.Remove(inv);
                if (!Call(inv.owner, inv.method)) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        // ---- scenes ----
        internal static Scene SceneByHandle(int handle) => handle == keptScene.handle ? keptScene : handle == currentScene.handle ? currentScene : new Scene(handle, "", -1);

        internal static string SceneName(int buildIndex) => scenes.FirstOrDefault(s => s.Value.index == buildIndex).Key;
        internal static bool HasScene(string name) => name != null && scenes.ContainsKey(name);

        internal static void LoadSceneNow(string name)
        {
            var (index, build) = scenes[name];
            foreach (var g in LiveObjects(true).Where(g => g.transform.parent == null && g.sceneHandle != keptScene.handle).ToList())
                DestroyNow(g);
            pendingDestroys.RemoveAll(p => p.obj.destroyed);
            currentScene = new Scene(nextSceneHandle++, name, index);
            Time.levelLoadTime = Time.time;
            Build(build);
            SceneManager.RaiseLoaded(currentScene);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting => false;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool stopped, done;
    }
}
