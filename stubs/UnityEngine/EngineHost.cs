// The host loop that stands in for Unity's player: frames (Step/Run), the messages sent to behaviours, coroutines,
// Invoke timers, deferred Destroy, scene loads and a full reset for tests. Used by the start program and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        internal static readonly List<GameObject> liveObjects = new List<GameObject>();
        // Builders of the scenes: run when that scene loads, they create the objects the scene holds.
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        // Build settings: index = build index.
        public static readonly List<string> SceneNames = new List<string>();
        // Every scene loaded, in order.
        public static readonly List<string> SceneLoads = new List<string>();
        // Exceptions thrown by behaviours' messages, coroutines and Invokes (also logged with Debug.LogException).
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static string ActiveScene { get; private set; } = "";
        public static bool InFrame { get; private set; }
        static string buildingScene;
        internal static string SceneForNewObjects => buildingScene ?? ActiveScene;

        // ---------- reflection messages ----------
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // argc 0/1 = preferred parameter count (either accepted); -1 = exactly none.
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var found)) return found;
            MethodInfo best = null;
            for (var t = type; t != null && t != typeof(object) && best == null; t = t.BaseType)
                foreach (var m in t.GetMethods(Any))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == Math.Max(argc, 0)) { best = m; break; }
                    if (n <= 1 && argc >= 0) best ??= m;
                }
            return methods[(type, name, argc)] = best;
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException { InnerException: not null } t) e = t.InnerException;
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static object Invoke(object target, MethodInfo m, object arg)
        {
            try
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) return m.Invoke(target, null);
                var pt = ps[0].ParameterType;
                if (arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible && pt.IsPrimitive) arg = Convert.ChangeType(arg, pt);
                if (arg == null && pt.IsValueType) arg = Activator.CreateInstance(pt);
                return m.Invoke(target, new[] { arg });
            }
            catch (Exception e) { Report(e); return null; }
        }

        internal static object CallMessage(object target, string name, int argc = -1, object arg = null)
        {
            var m = FindMethod(target.GetType(), name, argc);
            return m == null ? null : Invoke(target, m, arg);
        }

        internal static void Message(GameObject[] targets, string name, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var go in targets)
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                {
                    if (c is not MonoBehaviour || c.m_destroyed) continue;
                    var m = FindMethod(c.GetType(), name, value != null ? 1 : 0);
                    if (m == null) continue;
                    any = true;
                    Invoke(c, m, value);
                }
            }
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // Sends a message to every awake behaviour of the active scene objects (e.g. OnApplicationPause).
        public static void SendToAll(string name, object arg = null)
        {
            foreach (var c in AllComponents())
                if (c is MonoBehaviour && c.awoken && !c.m_destroyed && c.gameObject.activeInHierarchy)
                    CallMessage(c, name, arg == null ? -1 : 1, arg);
        }
        public static void Pause(bool paused) { SendToAll("OnApplicationPause", paused); SendToAll("OnApplicationFocus", !paused); }
        // The player quitting: OnApplicationQuit to every behaviour, then PlayerPrefs saved.
        public static void Quit() { SendToAll("OnApplicationQuit"); PlayerPrefs.Save(); }

        static Component[] AllComponents() => liveObjects.ToArray().SelectMany(g => g.components.ToArray()).ToArray();

        // ---------- lifecycle ----------
        internal static void AwakeAndEnable(Component c)
        {
            if (c.m_destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour) CallMessage(c, "Awake"); else c.EngineAwake();
            }
            if (c is Behaviour b && b.enabled && !c.m_destroyed && c.gameObject.activeInHierarchy) EnableBehaviour(b);
        }
        internal static void EnableBehaviour(Behaviour b)
        {
            if (b.enabledState) return;
            b.enabledState = true;
            if (b is MonoBehaviour) CallMessage(b, "OnEnable");
        }
        internal static void DisableBehaviour(Behaviour b)
        {
            if (!b.enabledState) return;
            b.enabledState = false;
            if (b is MonoBehaviour) CallMessage(b, "OnDisable");
        }
        // go has just become active in the hierarchy: Awake/OnEnable down its active subtree, object by object.
        internal static void Activate(GameObject go)
        {
            foreach (var t in go.transform.Tree(x => x.gameObject.activeSelf))
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (var c in t.gameObject.components.ToArray())
                {
                    if (!t.gameObject.activeInHierarchy) break;
                    AwakeAndEnable(c);
                }
            }
        }
        // go has just left the hierarchy's active part: OnDisable down the part that was active; routines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (var t in go.transform.Tree(x => x == go.transform || x.gameObject.activeSelf))
            {
                if (t != go.transform && !t.gameObject.activeSelf) continue;
                foreach (var c in t.gameObject.components.ToArray())
                {
                    if (c is Behaviour b) DisableBehaviour(b);
                    if (c is MonoBehaviour mb) { StopRoutines(mb, r => true); CancelInvokes(mb, null); }
                }
            }
        }
        internal static void SetAssetTree(GameObject go, bool asset)
        {
            foreach (var t in go.transform.Tree())
            {
                var g = t.gameObject;
                if (g.isAsset == asset) continue;
                g.isAsset = asset;
                if (asset) liveObjects.RemoveAll(x => ReferenceEquals(x, g)); else liveObjects.Add(g);
            }
        }
        static bool StartBehaviour(Component c)
        {
            if (c.started || c is not MonoBehaviour mb || c.m_destroyed || !c.awoken || !mb.enabledState || !c.gameObject.activeInHierarchy) return false;
            c.started = true;
            if (CallMessage(c, "Start") is IEnumerator e) StartRoutine(mb, e, "Start");
            return true;
        }

        // ---------- destroy ----------
        static readonly List<(Object obj, double at)> pendingDestroy = new List<(Object, double)>();
        internal static void Destroy(Object obj, float delay)
        {
            if (obj is null || obj.m_destroyed) return;
            // Outside Step, a zero delay destroys the object at once in this stub. Unity's Destroy
            // always waits until after the current Update loop; only DestroyImmediate acts at
            // once. Inside Step, or with a delay, the object joins pendingDestroy, which
            // ProcessDestroys drains at the frame's end.
            if (!InFrame && delay <= 0f) DestroyNow(obj);
            else pendingDestroy.Add((obj, Time.t + Math.Max(0f, delay)));
        }
        static readonly HashSet<Object> destroying = new HashSet<Object>(ReferenceEqualityComparer.Instance);
        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_destroyed || !destroying.Add(obj)) return;
            try { DestroyNowInner(obj); } finally { destroying.Remove(obj); }
        }
        static void DestroyNowInner(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Deactivate(go);
                    var tree = go.transform.Tree().ToArray();
                    foreach (var t in tree) foreach (var c in t.gameObject.components.ToArray()) EndComponent(c);
                    foreach (var t in tree)
                    {
                        foreach (var c in t.gameObject.components) c.m_destroyed = true;
                        t.gameObject.m_destroyed = true;
                        var g = t.gameObject;
                        liveObjects.RemoveAll(x => ReferenceEquals(x, g));
                    }
                    go.transform.Unparent();
                    break;
                case Transform:
                    Debug.LogError("Destroying the transform component is not allowed. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c is Behaviour b) DisableBehaviour(b);
                    EndComponent(c);
                    c.m_destroyed = true;
                    c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
                    break;
                default:
                    if (obj is ScriptableObject) { CallMessage(obj, "OnDisable"); CallMessage(obj, "OnDestroy"); }
                    obj.m_destroyed = true;
                    break;
            }
        }
        static void EndComponent(Component c)
        {
            if (c is not MonoBehaviour mb || c.m_destroyed || c.ended) return;
            c.ended = true;
            StopRoutines(mb, r => true);
            CancelInvokes(mb, null);
            if (c.awoken) CallMessage(c, "OnDestroy");
        }
        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var due = pendingDestroy.Where(p => p.at <= Time.t + 1e-6).ToArray();
                if (due.Length == 0) return;
                pendingDestroy.RemoveAll(p => p.at <= Time.t + 1e-6);
                foreach (var p in due) DestroyNow(p.obj);
            }
        }

        // ---------- coroutines ----------
        internal enum Wait { None, Frame, Seconds, EndOfFrame, Poll, Routine }
        internal sealed class Routine
        {
            internal MonoBehaviour owner; internal IEnumerator root; internal string method; internal Coroutine handle;
            internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            internal Wait wait; internal int frame, pass; internal double at; internal Func<bool> keepWaiting;
            internal bool done; internal readonly List<Routine> waiters = new List<Routine>();
        }
        static readonly List<Routine> routines = new List<Routine>();
        static int routinePass; // a routine that yields again during a pass waits for the next one

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e, string method)
        {
            if (e == null) return null;
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy || owner.m_destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner, root = e, method = method };
            r.handle = new Coroutine { routine = r };
            r.stack.Push(e);
            routines.Add(r);
            Advance(r);
            return r.handle;
        }
        static void Advance(Routine r)
        {
            r.wait = Wait.None;
            while (!r.done)
            {
                var top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Report(ex); Finish(r); return; }
                if (r.done) return;
                if (!more)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0) { Finish(r); return; }
                    continue;
                }
                if (SetWait(r, top.Current)) return;
            }
        }
        // Records what the routine waits for; false when it goes on at once.
        static bool SetWait(Routine r, object y)
        {
            r.frame = Time.frameCount;
            r.pass = routinePass;
            switch (y)
            {
                case WaitForSeconds w: r.wait = Wait.Seconds; r.at = Time.t + w.seconds; return true;
                case WaitForEndOfFrame: r.wait = Wait.EndOfFrame; return true;
                case Coroutine c:
                    if (c.routine == null || c.routine.done) return false;
                    r.wait = Wait.Routine; c.routine.waiters.Add(r); return true;
                case CustomYieldInstruction cy:
                    if (!cy.keepWaiting) return false;
                    r.wait = Wait.Poll; r.keepWaiting = () => cy.keepWaiting; return true;
                case AsyncOperation op:
                    if (op.isDone) return false;
                    r.wait = Wait.Poll; r.keepWaiting = () => !op.isDone; return true;
                case IEnumerator nested: r.stack.Push(nested); return false;
                default: r.wait = Wait.Frame; return true;
            }
        }
        static void Finish(Routine r)
        {
            r.done = true;
            routines.Remove(r);
            foreach (var w in r.waiters.ToArray()) if (!w.done && w.wait == Wait.Routine) Advance(w);
        }
        internal static void StopRoutines(MonoBehaviour owner, Func<Routine, bool> which)
        {
            foreach (var r in routines.ToArray())
                if (r.owner == (object)owner && which(r)) { r.done = true; routines.Remove(r); }
        }
        static void RunRoutines(Wait kind)
        {
            int pass = ++routinePass;
            foreach (var r in routines.ToArray())
            {
                if (r.done) continue;
                bool later = Time.frameCount > r.frame, ready;
                try
                {
                    ready = kind == Wait.Frame
                        ? later && (r.wait == Wait.Frame || (r.wait == Wait.Seconds && Time.t >= r.at - 1e-6) || (r.wait == Wait.Poll && !r.keepWaiting()))
                        : r.wait == kind && r.pass != pass;
                }
                catch (Exception e) { Report(e); Finish(r); continue; }
                if (!ready) continue;
                if (r.owner.m_destroyed || !r.owner.gameObject.activeInHierarchy) { Finish(r); continue; }
                Advance(r);
            }
        }

        // ---------- Invoke ----------
        sealed class Timer { internal MonoBehaviour owner; internal string name; internal double at; internal float rate; }
        static readonly List<Timer> timers = new List<Timer>();
        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate) =>
            timers.Add(new Timer { owner = owner, name = name, at = Time.t + time, rate = rate });
        internal static void CancelInvokes(MonoBehaviour owner, string name) =>
            timers.RemoveAll(t => t.owner == (object)owner && (name == null || t.name == name));
        static void RunTimers()
        {
            foreach (var t in timers.ToArray())
            {
                for (int n = 0; n < 100 && timers.Contains(t) && Time.t >= t.at - 1e-6; n++)
                {
                    if (t.owner.m_destroyed) { timers.Remove(t); break; }
                    if (t.rate < 0f) timers.Remove(t); else t.at += Math.Max(t.rate, 1e-4f);
                    var m = FindMethod(t.owner.GetType(), t.name, -1);
                    if (m == null) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.name + " couldn't be called.");
                    else Invoke(t.owner, m, null);
                }
            }
        }

        // ---------- scenes ----------
        static readonly List<(string name, AsyncOperation op)> pendingLoads = new List<(string, AsyncOperation)>();
        internal static string NameOf(int index) => index >= 0 && index < SceneNames.Count ? SceneNames[index] : "#" + index;
        internal static AsyncOperation RequestLoad(string name, AsyncOperation op)
        {
            if (name == null || !(SceneNames.Contains(name) || Scenes.ContainsKey(name)))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            pendingLoads.Add((name, op));
            return op;
        }
        static void DoLoads()
        {
            foreach (var l in pendingLoads.ToArray())
            {
                pendingLoads.Remove(l);
                foreach (var go in liveObjects.ToArray())
                    if (go.transform.parent is null && go.sceneName != DontDestroyScene) DestroyNow(go);
                ActiveScene = l.name;
                Time.levelT = 0;
                SceneLoads.Add(l.name);
                buildingScene = l.name;
                try { if (Scenes.TryGetValue(l.name, out var build)) Guard(build); }
                finally { buildingScene = null; }
                Guard(() => SceneManager.RaiseLoaded(new Scene(l.name), LoadSceneMode.Single));
                l.op?.HostComplete();
            }
        }
        static void Guard(Action a) { try { a(); } catch (Exception e) { Report(e); } }

        static readonly List<AsyncOperation> completeNext = new List<AsyncOperation>();
        internal static void CompleteNextFrame(AsyncOperation op) => completeNext.Add(op);

        // ---------- frames ----------
        static double fixedAccum;

        // One frame: scene loads, Start, FixedUpdate, trigger messages, Update, Invokes and coroutines, LateUpdate, OnGUI, end-of-frame
        // coroutines, pending Destroys. Time advances at the frame's start (Update sees this frame's deltaTime).
        public static void Step(float dt = 1f / 60f)
        {
            if (InFrame) throw new InvalidOperationException("EngineHost.Step called inside a frame");
            InFrame = true;
            try
            {
                Time.frameCount++;
                Time.unscaledDeltaTime = dt;
                Time.unscaledT += dt;
                Time.deltaTime = dt * Time.timeScale;
                Time.t += Time.deltaTime;
                Time.levelT += Time.deltaTime;
                var ops = completeNext.ToArray(); completeNext.Clear();
                foreach (var op in ops) Guard(op.HostComplete);
                DoLoads();
                for (int pass = 0; pass < 10; pass++)
                    if (!AllComponents().Select(StartBehaviour).ToArray().Any(x => x)) break;

                fixedAccum += Time.deltaTime;
                float frameDt = Time.deltaTime;
                // This stub runs at most ten FixedUpdate steps per frame, and the statement after
                // the loop drops any leftover larger than one fixed step. For example, with
                // fixedDeltaTime 0.02 and a 0.5 s frame, ten steps use 0.2 s and the remaining 0.3
                // s is discarded. Unity bounds catch-up with Time.maximumDeltaTime instead.
                for (int n = 0; n < 10 && fixedAccum >= Time.fixedDeltaTime - 1e-6 && Time.fixedDeltaTime > 0f; n++)
                {
                    fixedAccum -= Time.fixedDeltaTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    foreach (var c in AllComponents()) if (Runs(c, false)) CallMessage(c, "FixedUpdate");
                    Time.deltaTime = frameDt;
                }
                if (fixedAccum > Time.fixedDeltaTime) fixedAccum = 0;
                // Trigger messages go out once per frame here, after all FixedUpdate steps. Unity
                // sends them after each physics step inside the fixed-update loop.
                Guard(Physics.SendTriggers);

                foreach (var c in AllComponents())
                {
                    if (Runs(c, true)) CallMessage(c, "Update");
                    else if (c is not MonoBehaviour && !c.m_destroyed && c.gameObject.activeInHierarchy)
                        try { c.EngineUpdate(); } catch (Exception e) { Report(e); }
                }
                RunTimers();
                RunRoutines(Wait.Frame);
                foreach (var c in AllComponents()) if (Runs(c, false)) CallMessage(c, "LateUpdate");
                // This stub calls OnGUI once per frame. Unity calls it several times per frame,
                // once for each GUI event such as Layout and Repaint.
                GUI.Labels.Clear();
                foreach (var c in AllComponents()) if (Runs(c, false)) CallMessage(c, "OnGUI");
                RunRoutines(Wait.EndOfFrame);
                ProcessDestroys();
                Input.EndFrame();   // (E4) keys/buttons pressed this frame stop being "down"
            }
            finally { InFrame = false; }
        }
        // An enabled, active MonoBehaviour that has started (or, for Update, is started now).
        static bool Runs(Component c, bool startNow) =>
            c is MonoBehaviour mb && !c.m_destroyed && mb.enabledState && c.gameObject.activeInHierarchy && (c.started || (startNow && StartBehaviour(c) && !c.m_destroyed && mb.enabledState));

        public static void Run(float seconds, float dt = 1f / 60f)
        {
            int n = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < n; i++) Step(dt);
        }
        public static bool RunUntil(Func<bool> done, float maxSeconds, float dt = 1f / 60f)
        {
            for (double t = 0; ; t += dt)
            {
                if (done()) return true;
                if (t >= maxSeconds - 1e-6) return false;
                Step(dt);
            }
        }

        // Forgets everything: objects (no messages), timers, coroutines, scenes and their builders, Time, logs of
        // exceptions; then Application's and Input's own resets.
        public static void Reset()
        {
            foreach (var go in liveObjects.ToArray())
            {
                foreach (var c in go.components) c.m_destroyed = true;
                go.m_destroyed = true;
            }
            liveObjects.Clear(); routines.Clear(); timers.Clear(); pendingDestroy.Clear(); pendingLoads.Clear(); completeNext.Clear();
            SceneLoads.Clear(); Scenes.Clear(); SceneNames.Clear(); Exceptions.Clear();
            ActiveScene = ""; buildingScene = null; fixedAccum = 0; InFrame = false;
            Time.Reset();
            SceneManager.HostReset();
            Application.HostReset();
            Input.HostReset();
        }
    }
}
