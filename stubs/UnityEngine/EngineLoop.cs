// Stand-in for the Unity engine: the frame loop (host side), the messages it sends, Time and Debug.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        private static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static int frame;
        internal static bool inFrame;
        internal static float frameTime, deltaTime;

        /// <summary>
        /// Thread-safe: the action runs on the loop at the start of the next frame.
        /// </summary>
        public static void Post(Action action) => posted.Enqueue(action);

        public static void RunFrame()
        {
            var now = Now;
            // Capped at a third of a second, close to Unity's default maximum timestep. The first
            // frame reports 0.02.
            deltaTime = frame == 0 ? 0.02f : Math.Min(now - frameTime, 0.333f);
            frameTime = now;
            frame++;
            inFrame = true;
            try
            {
                for (var n = posted.Count; n > 0 && posted.TryDequeue(out var action); n--)
                    Guard(action);
                while (toStart.Count > 0)
                {
                    var batch = toStart.ToArray();
                    toStart.Clear();
                    foreach (var b in batch.Where(b => b.live && !b.started))
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
                }
                // This runs exactly once per frame. Unity runs FixedUpdate zero or more times per
                // frame on a fixed step, 0.02 seconds by default.
                Tick("FixedUpdate");
                Tick("Update");
                // Every yield, whatever its kind, is checked here after Update. Unity resumes
                // WaitForFixedUpdate and WaitForEndOfFrame at other points in the frame.
                foreach (var c in coroutines.ToArray())
                    if (!c.done && c.steppedInFrame != frame && Ready(c))
                        Step(c);
                coroutines.RemoveAll(c => c.done);
                Tick("LateUpdate");
                foreach (var d in toDestroy.Where(d => d.at <= now).ToArray())
                {
                    toDestroy.Remove(d);
                    DestroyNow(d.obj);
                }
                SceneManager.LoadPending();
            }
            finally
            {
                inFrame = false;
            }
        }

        /// <summary>
        /// Frames at about 60 a second for that long.
        /// </summary>
        public static void Run(double seconds)
        {
            var end = Now + seconds;
            do
                PacedFrame();
            while (Now < end);
        }

        public static bool RunUntil(Func<bool> condition, double timeoutSeconds)
        {
            var end = Now + timeoutSeconds;
            while (!condition())
            {
                if (Now >= end)
                    return false;
                PacedFrame();
            }
            return true;
        }

        /// <summary>
        /// Destroys every object and clears the queues and the scene, so that another scene can run in this process.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(g => g.transform.parent == null).ToArray())
                DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            toStart.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            while (posted.TryDequeue(out _))
            {
            }
            SceneManager.Clear();
            Resources.cache.Clear();
        }

        private static float Now => (float)clock.Elapsed.TotalSeconds;

        /// <summary>
        /// One frame, then the rest of its sixtieth of a second.
        /// </summary>
        public static void PacedFrame()
        {
            var start = Now;
            RunFrame();
            var rest = 1 / 60.0 - (Now - start);
            if (rest > 0)
                Thread.Sleep(TimeSpan.FromSeconds(rest));
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        private static void Tick(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b.live && b.started)
                    Send(b, message);
        }

        /// <summary>
        /// Calls the script's parameterless method of that name, whatever its access; an IEnumerator result runs as a coroutine.
        /// </summary>
        private static void Send(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = key.Item1; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = method;
            }
            if (method != null)
                Guard(() =>
                {
                    if (method.Invoke(b, null) is IEnumerator routine)
                        StartCoroutine(b, routine, null);
                });
        }

        internal static Component AddComponent(GameObject go, Type type, int depth)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return type.IsInstanceOfType(go.transform) ? go.transform : null;
            var component = (Component)Activator.CreateInstance(type, true);
            go.Attach(component);
            if (component is MonoBehaviour b)
            {
                behaviours.Add(b);
                Serialized.Fill(b, depth);
                Activate(b);
            }
            return component;
        }

        internal static void Register(MonoBehaviour b) => behaviours.Add(b);

        /// <summary>
        /// Awake (once) and OnEnable for a behaviour on an active object.
        /// </summary>
        internal static void Activate(MonoBehaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
                Enable(b);
        }

        private static void Enable(MonoBehaviour b)
        {
            if (b.live)
                return;
            b.live = true;
            Send(b, "OnEnable");
            if (!b.started)
                toStart.Add(b);
        }

        private static void Disable(MonoBehaviour b)
        {
            if (!b.live)
                return;
            b.live = false;
            Send(b, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (!b.awoken || !b.gameObject.activeInHierarchy)
                return;
            if (b.enabled)
                Enable(b);
            else
                Disable(b);
        }

        internal static IEnumerable<GameObject> Subtree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToArray().SelectMany(c => Subtree(c.gameObject)));

        /// <summary>
        /// Makes a change that may turn objects of this subtree active or inactive, and sends the messages that follow.
        /// </summary>
        internal static void ChangeActivity(GameObject go, Action change)
        {
            var subtree = Subtree(go).ToList();
            var before = subtree.Select(g => g.activeInHierarchy).ToList();
            change();
            for (var i = 0; i < subtree.Count; i++)
            {
                var g = subtree[i];
                if (g.activeInHierarchy == before[i])
                    continue;
                foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (g.activeInHierarchy)
                    {
                        Activate(b);
                    }
                    else
                    {
                        Disable(b);
                        StopCoroutines(b, null);
                    }
                }
            }
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (obj != null)
                toDestroy.Add((obj, t <= 0 ? 0 : Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            switch (obj)
            {
                case GameObject go:
                    var all = Subtree(go).ToList();
                    var scripts = all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
                    scripts.ForEach(Disable);
                    foreach (var b in scripts.Where(b => b.awoken))
                        Send(b, "OnDestroy");
                    go.transform.parentTransform?.children.Remove(go.transform);
                    foreach (var g in all)
                    {
                        g.destroyed = true;
                        objects.Remove(g);
                        g.components.ForEach(Kill);
                    }
                    break;
                // A Transform is ignored silently. Unity also refuses to destroy a Transform, but
                // it logs an error.
                case Transform _:
                    break;
                case Component c:
                    if (c is MonoBehaviour mb)
                    {
                        Disable(mb);
                        if (mb.awoken)
                            Send(mb, "OnDestroy");
                    }
                    c.gameObject.components.Remove(c);
                    Kill(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        private static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b)
            {
                b.live = false;
                behaviours.Remove(b);
                StopCoroutines(b, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (var c in coroutines)
                if (ReferenceEquals(c.owner, owner) && (methodName == null || c.methodName == methodName))
                    c.done = true;
        }

        private static bool Ready(Coroutine c)
        {
            switch (c.waitingFor)
            {
                case WaitForSeconds _:
                    return Time.time >= c.resumeAt;
                case CustomYieldInstruction y:
                    return !y.keepWaiting;
                case AsyncOperation op:
                    return op.isDone;
                case Coroutine other:
                    return other.done;
                default:
                    return true;
            }
        }

        private static void Step(Coroutine c)
        {
            c.steppedInFrame = frame;
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            c.waitingFor = c.routine.Current;
            if (c.waitingFor is WaitForSeconds w)
                c.resumeAt = Time.time + w.seconds;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Seconds on the stopwatch at the start of the frame. No timeScale applies, unlike Unity's
        /// scaled Time.time.
        /// </summary>
        public static float time => EngineLoop.frameTime;

        public static float deltaTime => EngineLoop.deltaTime;

        /// <summary>
        /// FixedUpdate runs once a frame here, so its step is the frame's.
        /// </summary>
        public static float fixedDeltaTime => EngineLoop.deltaTime;

        public static float realtimeSinceStartup => (float)EngineLoop.clock.Elapsed.TotalSeconds;

        public static float timeSinceLevelLoad => EngineLoop.frameTime - SceneManager.loadedAt;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);

        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition)
        {
            // This throws a plain Exception rather than Unity's AssertionException, so handlers
            // that catch that type will not see it.
            if (!condition)
                throw new Exception("Assertion failed");
        }
    }
}
