// Stands in for Unity's player loop: object lifetime, messages, coroutines, Invoke, time, scenes and quitting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    /// <summary>Drives the stand-in engine: the start program and tests call these.</summary>
    public static class Player
    {
        internal sealed class SceneData
        {
            static int s_NextHandle = 1;
            public readonly int handle = s_NextHandle++;
            public string name;
            public bool isLoaded;
            public int buildIndex = -1;
        }

        sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float repeat;
        }

        sealed class PendingDestroy
        {
            public Object target;
            public float due;
        }

        // Unity's UnitySynchronizationContext: continuations posted to it run on the main loop.
        sealed class LoopContext : SynchronizationContext
        {
            readonly Queue<(SendOrPostCallback, object)> m_Queue = new Queue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (m_Queue) m_Queue.Enqueue((d, state));
            }

            /// <summary>
            /// Send always runs the callback at once on the calling thread, unlike Unity's
            /// UnitySynchronizationContext, which, when called from another thread, queues the
            /// callback for the main loop and blocks until it has run.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state) => d(state);

            public override SynchronizationContext CreateCopy() => this;

            public void Run()
            {
                int n;
                lock (m_Queue) n = m_Queue.Count;
                for (int i = 0; i < n; i++)
                {
                    (SendOrPostCallback d, object s) item;
                    lock (m_Queue) item = m_Queue.Dequeue();
                    try { item.d(item.s); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }

            public void Clear() { lock (m_Queue) m_Queue.Clear(); }
        }

        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
        static readonly List<Action> s_FrameStartActions = new List<Action>();
        static readonly LoopContext s_Context = new LoopContext();
        static bool s_QuitHandled;

        internal static readonly List<SceneData> s_Scenes = new List<SceneData>();
        internal static SceneData s_ActiveScene;
        internal static SceneData s_DontDestroyScene;

        internal static string s_DataPath, s_PersistentDataPath, s_StreamingAssetsPath, s_ResourcesPath, s_AddressablesPath;

        static Player()
        {
            var root = Directory.GetCurrentDirectory();
            // persistentDataPath defaults here to a folder under the system temp directory, unlike
            // Unity, which uses a per-user folder named after the company and product.
            SetPaths(root, Path.Combine(Path.GetTempPath(), "UnityStandIn", "Persistent"), Path.Combine(root, "StreamingAssets"),
                Path.Combine(root, "Resources"), Path.Combine(root, "Addressables"));
            ResetState();
        }

        /// <summary>True once Application.Quit() was called; the loop then stops.</summary>
        public static bool QuitRequested { get; internal set; }

        static void ResetState()
        {
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_StartQueue.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_FrameStartActions.Clear();
            s_Context.Clear();
            s_Scenes.Clear();
            s_DontDestroyScene = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };
            s_ActiveScene = new SceneData { name = "", isLoaded = true, buildIndex = 0 };
            s_Scenes.Add(s_ActiveScene);
            SceneManager.ResetEvents();
            Time.ResetTime();
            QuitRequested = false;
            s_QuitHandled = false;
            Resources.ClearCache();
            SetContext();
        }

        /// <summary>Where Application paths, Resources.Load and Addressables look.</summary>
        public static void SetPaths(string dataPath, string persistentDataPath, string streamingAssetsPath, string resourcesPath, string addressablesPath)
        {
            s_DataPath = dataPath;
            s_PersistentDataPath = persistentDataPath;
            s_StreamingAssetsPath = streamingAssetsPath;
            s_ResourcesPath = resourcesPath;
            s_AddressablesPath = addressablesPath;
            if (!string.IsNullOrEmpty(persistentDataPath)) Directory.CreateDirectory(persistentDataPath);
        }

        /// <summary>Call the static [RuntimeInitializeOnLoadMethod] methods of the assemblies, in Unity's load-type order.</summary>
        public static void RunInitializeHooks(params Assembly[] assemblies)
        {
            var hooks = new List<(int order, MethodInfo method)>();
            foreach (var asm in assemblies)
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                    foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (a == null || m.GetParameters().Length != 0 || m.ContainsGenericParameters) continue;
                        hooks.Add((LoadOrder(a.loadType), m));
                    }
            }
            // All hooks run in one pass with no scene loading between them, unlike Unity, which
            // runs BeforeSceneLoad hooks before the first scene loads and AfterSceneLoad hooks
            // only after it.
            foreach (var h in hooks.OrderBy(h => h.order))
            {
                try { h.method.Invoke(null, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
        }

        static int LoadOrder(RuntimeInitializeLoadType t)
        {
            switch (t)
            {
                case RuntimeInitializeLoadType.SubsystemRegistration: return 0;
                case RuntimeInitializeLoadType.AfterAssembliesLoaded: return 1;
                case RuntimeInitializeLoadType.BeforeSplashScreen: return 2;
                case RuntimeInitializeLoadType.BeforeSceneLoad: return 3;
                default: return 4;
            }
        }

        /// <summary>Run one frame of dt seconds (unscaled).</summary>
        public static void Frame(float dt = 1f / 60f)
        {
            if (QuitRequested && s_QuitHandled) return;
            SetContext();
            // Destroys made between frames (a typed line) end with the frame before, ahead of this frame's Starts.
            ProcessDestroys();
            Time.Advance(dt);

            foreach (var a in TakeFrameStartActions()) Guard(a);

            // A frame never calls FixedUpdate, unlike Unity, which runs FixedUpdate on fixed-time
            // steps before Update.
            RunStarts();
            foreach (var mb in Snapshot())
                if (mb.m_Started && mb.isActiveAndEnabled && HasMessage(mb.GetType(), "Update")) Invoke(mb, "Update");
            RunInvokes();
            ResumeCoroutines(false);
            s_Context.Run();
            ProcessDestroys();

            RunStarts();
            foreach (var mb in Snapshot())
                if (mb.m_Started && mb.isActiveAndEnabled && HasMessage(mb.GetType(), "LateUpdate")) Invoke(mb, "LateUpdate");
            ProcessDestroys();

            foreach (var mb in Snapshot())
                if (mb.isActiveAndEnabled && HasMessage(mb.GetType(), "OnPostRender") && mb.GetComponent<Camera>() != null) Invoke(mb, "OnPostRender");
            ResumeCoroutines(true);
            ProcessDestroys();
            Compact();

            if (QuitRequested && !s_QuitHandled) HandleQuit();
        }

        /// <summary>
        /// A prefab made by the host, as one read from an asset file: an inactive template outside every scene
        /// (its components don't wake); Instantiate makes an active copy.
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name) { m_ActiveSelf = false, m_Scene = null, m_Asset = true };
        }

        /// <summary>Run n frames (stops early when the application quits).</summary>
        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !QuitRequested; i++) Frame();
        }

        /// <summary>Run frames until done() is true; false if maxFrames pass first or the application quits.</summary>
        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                if (QuitRequested) return false;
                Frame();
            }
            return done();
        }

        static void SetContext()
        {
            if (SynchronizationContext.Current != s_Context) SynchronizationContext.SetSynchronizationContext(s_Context);
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void AtFrameStart(Action a) => s_FrameStartActions.Add(a);

        static List<Action> TakeFrameStartActions()
        {
            var l = s_FrameStartActions.ToList();
            s_FrameStartActions.Clear();
            return l;
        }

        static void HandleQuit()
        {
            s_QuitHandled = true;
            foreach (var mb in Snapshot())
                if (!mb.m_Destroyed && HasMessage(mb.GetType(), "OnApplicationQuit")) Invoke(mb, "OnApplicationQuit");
            foreach (var go in s_GameObjects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
        }

        // ---------------- objects ----------------

        internal static void Register(GameObject go)
        {
            go.m_Scene = s_ActiveScene;
            s_GameObjects.Add(go);
        }

        internal static void Track(MonoBehaviour mb) => s_Behaviours.Add(mb);

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            foreach (var go in s_GameObjects.ToArray())
                if (!go.m_Destroyed && go.m_Scene != null && go.m_Scene.isLoaded) yield return go;
        }

        static MonoBehaviour[] Snapshot() => s_Behaviours.ToArray();

        static void Compact()
        {
            s_GameObjects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Finished);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            s_Behaviours.Add(mb);
            if (c.m_GameObject.activeInHierarchy) Activate(mb);
        }

        // Awake (once) and OnEnable for a behaviour whose object is active.
        static void Activate(MonoBehaviour mb)
        {
            if (mb.m_Destroyed) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Invoke(mb, "Awake");
            }
            if (!mb.m_Destroyed && mb.m_Enabled && !mb.m_EnableCalled && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_EnableCalled = true;
                Invoke(mb, "OnEnable");
                QueueStart(mb);
            }
        }

        static void QueueStart(MonoBehaviour mb)
        {
            if (!mb.m_Started && !mb.m_StartQueued)
            {
                mb.m_StartQueued = true;
                s_StartQueue.Add(mb);
            }
        }

        static void RunStarts()
        {
            while (s_StartQueue.Count > 0)
            {
                var queue = s_StartQueue;
                s_StartQueue = new List<MonoBehaviour>();
                foreach (var mb in queue)
                {
                    mb.m_StartQueued = false;
                    if (mb.m_Destroyed || mb.m_Started) continue;
                    if (!mb.isActiveAndEnabled) continue;
                    mb.m_Started = true;
                    var m = FindMessage(mb.GetType(), "Start");
                    if (m == null) continue;
                    object r = null;
                    try { r = m.Invoke(mb, null); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                    if (r is IEnumerator routine && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) StartCoroutine(mb, routine, null);
                }
            }
        }

        static IEnumerable<GameObject> ActiveHierarchy(GameObject go)
        {
            if (go.m_Destroyed || !go.m_ActiveSelf) yield break;
            yield return go;
            foreach (var child in go.m_Transform.m_Children.ToArray())
                foreach (var g in ActiveHierarchy(child.gameObject))
                    yield return g;
        }

        internal static void HierarchyActivated(GameObject go)
        {
            foreach (var g in ActiveHierarchy(go).ToList())
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && g.activeInHierarchy) Activate(mb);
        }

        internal static void HierarchyDeactivated(GameObject go)
        {
            // The object itself may already be inactive (SetActive(false)); its active children go with it.
            foreach (var g in go.m_Transform.m_Children.SelectMany(child => ActiveHierarchy(child.gameObject)).Prepend(go).ToList())
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        StopAllCoroutines(mb);
                        Disable(mb);
                    }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_EnableCalled) return;
            mb.m_EnableCalled = false;
            Invoke(mb, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.m_Destroyed || mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled) Activate(mb);
            else Disable(mb);
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj.m_DestroyQueued && t > 0f) return;
            obj.m_DestroyQueued = true;
            s_Destroys.Add(new PendingDestroy { target = obj, due = Time.time + t });
        }

        static void ProcessDestroys()
        {
            while (true)
            {
                var due = s_Destroys.Where(d => d.due <= Time.time).ToList();
                if (due.Count == 0) return;
                foreach (var d in due) s_Destroys.Remove(d);
                foreach (var d in due)
                    if (!d.target.m_Destroyed) DestroyNow(d.target);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    Debug.LogError("Destroy: a Transform goes only with its GameObject (" + t.gameObject.name + ").");
                    break;
                case Component c:
                    DestroyComponent(c);
                    break;
                case ScriptableObject so:
                    Invoke(so, "OnDisable");
                    Invoke(so, "OnDestroy");
                    so.m_Destroyed = true;
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed || go.m_Dying) return;
            if (go.activeInHierarchy) HierarchyDeactivated(go);
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (var g in all) g.m_Dying = true;
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        StopAllCoroutines(mb);
                        CancelInvoke(mb, null);
                        if (mb.m_Awoken && !mb.m_Destroyed) Invoke(mb, "OnDestroy");
                    }
            foreach (var g in all)
            {
                foreach (var c in g.m_Components) c.m_Destroyed = true;
                g.m_Destroyed = true;
            }
            go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var child in go.m_Transform.m_Children.ToArray()) Collect(child.gameObject, all);
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed || c.m_Dying) return;
            c.m_Dying = true;
            if (c is MonoBehaviour mb)
            {
                StopAllCoroutines(mb);
                CancelInvoke(mb, null);
                Disable(mb);
                if (mb.m_Awoken) Invoke(mb, "OnDestroy");
            }
            c.m_Destroyed = true;
            c.m_GameObject?.m_Components.Remove(c);
        }

        // ---------------- messages ----------------

        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

        // Engine messages: Unity calls OnApplicationFocus/OnApplicationPause with a bool, the others with nothing.
        internal static MethodInfo FindMessage(Type type, string name)
        {
            lock (s_Messages)
            {
                if (s_Messages.TryGetValue((type, name), out var m)) return m;
                int count = name == "OnApplicationFocus" || name == "OnApplicationPause" ? 1 : 0;
                m = FindMethod(type, name, count);
                s_Messages[(type, name)] = m;
                return m;
            }
        }

        static bool HasMessage(Type type, string name) => FindMessage(type, name) != null;

        // A method by name as Invoke, SendMessage and StartCoroutine(string) find it: no parameter or one (count -1), or exactly count.
        internal static MethodInfo FindMethod(Type type, string name, int count = -1)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.ContainsGenericParameters && (count < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == count)).ToArray();
                if (ms.Length > 0) return ms.OrderBy(m => m.GetParameters().Length).First();
            }
            return null;
        }

        internal static void Invoke(Object target, string message, object arg = null) => Call(target, FindMessage(target.GetType(), message), arg);

        internal static void InvokeByName(Object target, string method, object arg = null) => Call(target, FindMethod(target.GetType(), method), arg);

        static void Call(Object target, MethodInfo m, object arg)
        {
            if (m == null) return;
            try
            {
                var ps = m.GetParameters();
                m.Invoke(target, ps.Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        // ---------------- coroutines ----------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.m_Finished)
            {
                if (c.m_Owner.m_Destroyed) { Finish(c, false); return; }
                var top = c.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c, true);
                    return;
                }
                if (c.m_Finished) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) { Finish(c, true); return; }
                    continue;
                }
                var y = top.Current;
                c.m_Frame = Time.frameCount;
                c.m_Wait = null;
                switch (y)
                {
                    case null:
                        c.m_Kind = Coroutine.WaitKind.NextFrame;
                        return;
                    case WaitForSeconds ws:
                        c.m_Kind = Coroutine.WaitKind.Seconds;
                        c.m_Until = Time.time + ws.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        c.m_Kind = Coroutine.WaitKind.EndOfFrame;
                        return;
                    case Coroutine child:
                        if (child.m_Finished) continue;
                        c.m_Kind = Coroutine.WaitKind.Child;
                        child.m_Waiters.Add(c);
                        return;
                    case AsyncOperation op:
                        c.m_Kind = Coroutine.WaitKind.Async;
                        c.m_Wait = op;
                        return;
                    case IEnumerator nested:
                        c.m_Stack.Push(nested);
                        continue;
                    default:
                        // Any other yield value, WaitForFixedUpdate included, only waits for the
                        // next frame here, unlike Unity, which resumes after a WaitForFixedUpdate
                        // once the next fixed-step update has run.
                        c.m_Kind = Coroutine.WaitKind.NextFrame;
                        return;
                }
            }
        }

        static void Finish(Coroutine c, bool resumeWaiters)
        {
            if (c.m_Finished) return;
            c.m_Finished = true;
            var waiters = c.m_Waiters.ToArray();
            c.m_Waiters.Clear();
            if (!resumeWaiters) return;
            foreach (var w in waiters)
                if (!w.m_Finished) Step(w);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Finished) continue;
                if (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.activeInHierarchy) { Finish(c, false); continue; }
                bool ready;
                switch (c.m_Kind)
                {
                    case Coroutine.WaitKind.EndOfFrame: ready = endOfFrame; break;
                    case Coroutine.WaitKind.NextFrame: ready = !endOfFrame && c.m_Frame < Time.frameCount; break;
                    case Coroutine.WaitKind.Seconds: ready = !endOfFrame && c.m_Frame < Time.frameCount && Time.time >= c.m_Until; break;
                    case Coroutine.WaitKind.Async: ready = !endOfFrame && ((AsyncOperation)c.m_Wait).isDone; break;
                    default: ready = false; break;
                }
                if (ready) Step(c);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine c)
        {
            if (c.m_Owner == owner) Finish(c, false);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var c in s_Coroutines.ToArray())
                if (ReferenceEquals(c.m_Owner, owner)) Finish(c, false);
        }

        internal static void CancelInvoke(MonoBehaviour target, string method) => s_Invokes.RemoveAll(e => ReferenceEquals(e.target, target) && (method == null || e.method == method));

        static void RunInvokes()
        {
            foreach (var e in s_Invokes.OrderBy(e => e.due).ToArray())
            {
                if (!s_Invokes.Contains(e) || e.due > Time.time) continue;
                if (e.target.m_Destroyed) { s_Invokes.Remove(e); continue; }
                if (e.repeat > 0f) e.due += e.repeat;
                else s_Invokes.Remove(e);
                InvokeByName(e.target, e.method);
            }
        }
    }
}
