// Stand-in for the Unity engine's player loop: Behaviour/MonoBehaviour messages, coroutines, the simulated clock, and the Host that drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool enabledFlag = true;
        public bool enabled { get { return enabledFlag; } set { if (enabledFlag == value) return; enabledFlag = value; Refresh(); } }
        public bool isActiveAndEnabled { get { return enabledFlag && gameObject.activeInHierarchy; } }
        internal virtual void Refresh() { }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        bool awoken, live;
        internal bool started;

        /// <summary>Enabled and active in the hierarchy, with OnEnable sent.</summary>
        internal bool Live { get { return live; } }

        /// <summary>Sends Awake (first activation), OnEnable or OnDisable as the object's state now demands;
        /// while a scene is loading this waits until the load is done.</summary>
        internal override void Refresh()
        {
            if (destroyed) return;
            if (Host.loading) { if (!Host.pending.Contains(this)) Host.pending.Add(this); return; }
            bool act = gameObject.activeInHierarchy;
            if (!act) StopAllCoroutines();
            if (act && !awoken) { awoken = true; Send("Awake"); }
            bool want = enabled && gameObject.activeInHierarchy;
            if (want == live) return;
            live = want;
            Send(want ? "OnEnable" : "OnDisable");
        }

        internal override void Kill()
        {
            if (live) { live = false; Send("OnDisable"); }
            StopAllCoroutines();
            if (awoken) Send("OnDestroy");
            base.Kill();
        }

        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return messages[(type, name)] = m;
        }

        /// <summary>Calls a message method if the class has one; one that returns IEnumerator runs as a coroutine.</summary>
        internal void Send(string name)
        {
            var m = FindMessage(GetType(), name);
            if (m != null && m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator e) StartCoroutine(e);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Host.routines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines() { foreach (var c in Host.routines) if (c.owner == this) c.done = true; }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        double until;
        Coroutine waitFor;
        int steppedFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        /// <summary>Resumes once a frame, when what it yielded has finished.</summary>
        internal void Tick()
        {
            if (done || steppedFrame == Time.frameCount || Time.now < until - 1e-6 || (waitFor != null && !waitFor.done)) return;
            Step();
        }

        internal void Step()
        {
            steppedFrame = Time.frameCount;
            until = 0;
            waitFor = null;
            while (!done)
            {
                var top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                if (done) return;
                switch (top.Current)
                {
                    case WaitForSeconds w: until = Time.now + w.seconds; return;
                    case Coroutine c when !c.done: waitFor = c; return;
                    case Coroutine _: continue;
                    case IEnumerator e: stack.Push(e); continue;
                    // A null or any other yielded value resumes at the next frame's coroutine
                    // step, after Update, while Unity gives special yields such as
                    // WaitForEndOfFrame or WaitForFixedUpdate their own points in the frame.
                    default: return;
                }
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Waited for as a nested routine: it runs while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    /// <summary>The simulated clock: it advances only by Host.Frame, so every run is repeatable.</summary>
    public static class Time
    {
        internal static double now, levelStart;
        internal static int frameCount;
        public static float time { get { return (float)now; } }
        /// <summary>
        /// Once a frame has run, deltaTime is always Host.FrameTime, and realtimeSinceStartup is
        /// the simulated clock as well. In Unity, deltaTime varies from frame to frame and
        /// realtimeSinceStartup follows the wall clock.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)now; } }
        public static float timeSinceLevelLoad { get { return (float)(now - levelStart); } }
    }

    /// <summary>Stand-in only: the host side of the engine, used by the example and the tests.</summary>
    public static class Host
    {
        public static float FrameTime = 1f / 30f;
        public static Action<string> Output = Console.WriteLine;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static bool loading, inFrame, initialized;
        internal static string queuedScene;

        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        public static GameObject Find(string name)
        {
            return objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? objects.FirstOrDefault(o => o.name == name);
        }

        public static void RegisterScene(string name, Action loader) { scenes[name] = loader; }

        /// <summary>One frame: clock, pending Awake/Start, Update, coroutines, LateUpdate, animation clip ends, a queued scene load.</summary>
        public static void Frame()
        {
            inFrame = true;
            Time.frameCount++;
            Time.deltaTime = FrameTime;
            Time.now += FrameTime;
            Flush();
            var comps = objects.ToArray().SelectMany(o => o.components.ToArray()).ToArray();
            var behaviours = comps.OfType<MonoBehaviour>().ToArray();
            foreach (var b in behaviours) if (b.Live && !b.started) { b.started = true; b.Send("Start"); }
            foreach (var b in behaviours) if (b.Live && b.started) b.Send("Update");
            foreach (var c in routines.ToArray()) c.Tick();
            routines.RemoveAll(c => c.done);
            foreach (var b in behaviours) if (b.Live && b.started) b.Send("LateUpdate");
            // Clip events fire here after LateUpdate, whereas Unity evaluates animators and sends
            // their events between Update and LateUpdate.
            foreach (var a in comps.OfType<Animator>()) if (a && a.isActiveAndEnabled) a.Advance(FrameTime);
            inFrame = false;
            if (queuedScene != null) SceneManagement.SceneManager.Load();
        }

        public static void Run(float seconds)
        {
            double end = Time.now + seconds;
            while (Time.now < end - 1e-6) Frame();
        }

        /// <summary>Destroys every object (kept ones too), sets the clock to 0 and forgets prefs read, URLs and the random state; scene loaders stay.</summary>
        public static void Reset()
        {
            foreach (var o in objects.ToArray()) if (o.transform.parent == null) o.Kill();
            objects.Clear();
            routines.Clear();
            pending.Clear();
            queuedScene = null;
            loading = inFrame = initialized = false;
            Time.now = Time.levelStart = Time.deltaTime = Time.frameCount = 0;
            SceneManagement.SceneManager.active = "";
            PlayerPrefs.Forget();
            Application.OpenedURLs.Clear();
            Random.InitState(0);
        }

        /// <summary>Awake and OnEnable of the behaviours that waited for a scene load to end.</summary>
        internal static void Flush()
        {
            var list = pending.ToArray();
            pending.Clear();
            foreach (var b in list) b.Refresh();
        }

        /// <summary>Runs the static methods marked [RuntimeInitializeOnLoadMethod] of the game's assemblies, once a session.</summary>
        internal static void RunInitializers(RuntimeInitializeLoadType when)
        {
            var seen = new HashSet<string>();
            var todo = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (todo.Count > 0)
            {
                var a = todo.Dequeue();
                var refs = a.GetReferencedAssemblies();
                if (!seen.Add(a.FullName) || !refs.Any(r => r.Name == typeof(Host).Assembly.GetName().Name)) continue;
                foreach (var r in refs) todo.Enqueue(Assembly.Load(r));
                foreach (var t in a.GetTypes())
                    foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == when)
                            m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }
}
