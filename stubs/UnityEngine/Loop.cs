// Stand-in for the Unity engine: the player loop (messages, coroutines, Invoke, destruction, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal bool done;
    }
    public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } }

    /// <summary>The host's side of the engine: one call of Frame runs one frame.</summary>
    public static class Loop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static bool loading;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }

        /// <summary>Host call: the scene's root objects.</summary>
        public static GameObject[] Roots() => objects.FindAll(o => o.transform.parent == null).ToArray();

        internal static void Register(GameObject go) { if (!objects.Contains(go)) objects.Add(go); }
        internal static void Unregister(GameObject go) => objects.Remove(go);

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                foreach (var x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (x.Name == name && x.GetParameters().Length <= 1) { m = x; break; }
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message by name, private or public, as Unity does; returns what it returned.</summary>
        internal static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            var m = Find(mb.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            if (ps.Length == 1 && arg is string s && ps[0].ParameterType != typeof(string))
                arg = ps[0].ParameterType.IsEnum ? Enum.Parse(ps[0].ParameterType, s) : Convert.ChangeType(s, ps[0].ParameterType);
            try { return m.Invoke(mb, ps.Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        /// <summary>Awake and OnEnable for what an activation or a new component brought to life.</summary>
        internal static void Wake(Object target)
        {
            var list = new List<Component>();
            if (target is GameObject go) go.transform.ForEachDown(t => list.AddRange(t.gameObject.comps), t => t.gameObject.activeInHierarchy);
            else list.Add((Component)target);
            foreach (var c in list)
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                if (!behaviours.Contains(mb)) behaviours.Add(mb);
                if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                if (mb.on && !mb.enabledCalled && mb.gameObject.activeInHierarchy) { mb.enabledCalled = true; Call(mb, "OnEnable"); }
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            coroutines.RemoveAll(c => c.owner == mb);
            if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable"); }
        }

        /// <summary>Host call: builds a scene with the awakening held back, then wakes it in creation order.</summary>
        public static void Build(Action builder)
        {
            loading = true;
            int first = objects.Count;
            try { builder(); } finally { loading = false; }
            foreach (var go in objects.GetRange(first, objects.Count - first))
                if (go.activeInHierarchy && go.transform.parent == null) Wake(go);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                go.transform.ForEachDown(t =>
                {
                    foreach (var c in t.gameObject.comps.ToArray()) DestroyComponent(c);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                });
                go.transform.Attach(null);
            }
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.comps.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.gameObject.activeInHierarchy) Disable(mb);
                invokes.RemoveAll(i => i.owner == mb);
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.destroyed = true;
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
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; co.stack.Clear(); }
                if (!more) { co.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = top.Current;
                if (co.wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            co.done = true;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt;
                case Coroutine c: return c.done;
                case AsyncOperation a: return a.isDone;
                case WWW w: return w.isDone;
                default: return true;
            }
        }

        static bool Live(MonoBehaviour mb) => mb && mb.gameObject.activeInHierarchy;
        static bool Runs(MonoBehaviour mb) => Live(mb) && mb.on && mb.awoken;

        internal static string pendingScene;
        internal static AsyncOperation pendingLoad;
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Frame(float seconds)
        {
            Time.Advance(seconds);
            foreach (var mb in behaviours.ToArray())
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
                }
            // Physics advances once per frame by the whole scaled frame time, and no FixedUpdate
            // message is sent. Unity steps physics in fixed-size steps, calling FixedUpdate before
            // each one, zero or more times per frame.
            Physics.Step(Time.deltaTime);
            foreach (var mb in behaviours.ToArray()) if (mb.started && Runs(mb)) Call(mb, "Update");
            foreach (var inv in invokes.ToArray())
            {
                if (Time.time < inv.at || !invokes.Contains(inv)) continue;
                inv.at += Math.Max(inv.repeat, 0.0001f);
                if (Runs(inv.owner)) Call(inv.owner, inv.method);
            }
            foreach (var co in coroutines.ToArray())
            {
                if (!Live(co.owner)) { coroutines.Remove(co); continue; }
                if (!co.done && Ready(co)) Step(co);
                if (co.done) coroutines.Remove(co);
            }
            foreach (var mb in behaviours.ToArray()) if (mb.started && Runs(mb)) Call(mb, "LateUpdate");
            foreach (var d in destroyQueue.ToArray())
                if (Time.time >= d.at) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
            if (pendingScene != null) LoadNow();
        }

        static void LoadNow()
        {
            var name = pendingScene; var op = pendingLoad;
            pendingScene = null; pendingLoad = null;
            foreach (var go in objects.ToArray())
                if (go.transform.parent == null && !go.keep) DestroyNow(go);
            destroyQueue.RemoveAll(d => !d.obj);
            Physics.Reset();
            if (builders.TryGetValue(name, out var build)) Build(build);
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            if (op != null) op.isDone = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Host call: the builder that creates a scene's objects.</summary>
        public static void Register(string sceneName, System.Action builder) => Loop.builders[sceneName] = builder;
        public static void LoadScene(string sceneName) { Loop.pendingScene = sceneName; }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Loop.pendingScene = sceneName;
            // This operation is done at the end of the Frame in which it was asked for, with the
            // whole scene built at once. In Unity the load runs in the background over several
            // frames, and the operation also reports progress.
            return Loop.pendingLoad = new AsyncOperation();
        }
    }
}
