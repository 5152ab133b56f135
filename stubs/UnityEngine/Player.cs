// Part of the Unity engine stand-in: the player loop (the host). Each frame delivers finished web callbacks on the main
// thread, loads a requested scene, runs one typed command if one waits, then Start, Update, Invoke, coroutines,
// LateUpdate, end-of-frame coroutines and the destroys that are due.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        internal sealed class Invocation
        {
            internal readonly MonoBehaviour target;
            internal readonly string method;
            internal float at;
            internal readonly float repeat;

            internal Invocation(MonoBehaviour target, string method, float at, float repeat)
            {
                this.target = target;
                this.method = method;
                this.at = at;
                this.repeat = repeat;
            }
        }

        internal static int building;
        internal static readonly List<Component> created = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        /// <summary>Per-frame work of the plug-in stand-ins (tweens), run after Update until it returns false.</summary>
        internal static readonly List<Func<bool>> tickers = new List<Func<bool>>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static int pending, generation;
        static float waitUntil, lastFrame;
        static bool inputEnded;
        internal static string sceneToLoad;

        /// <summary>Frames follow real time at about 60 a second (the start); else each frame is 1/60 s of the player's
        /// clock and frames run as fast as the work allows (tests).</summary>
        public static bool Realtime { get; set; }

        public static bool Quitting { get; private set; }

        /// <summary>Where the typed commands print.</summary>
        public static TextWriter Out { get; set; } = Console.Out;

        #region Objects and messages

        /// <summary>Runs a scene builder (or prefab maker): the components it creates get their null fields filled when it
        /// returns, and their lifecycle messages wait until the outermost build is done.</summary>
        public static void Build(Action builder)
        {
            int mark = created.Count;
            building++;
            try { builder(); }
            finally
            {
                List<Component> made = created.GetRange(mark, created.Count - mark);
                created.RemoveRange(mark, created.Count - mark);
                foreach (Component c in made)
                    if (!c.destroyed) Serialization.Fill(c);
                building--;
            }
            if (building == 0)
                foreach (GameObject root in GameObject.live.Where(g => g.transform.parent == null).ToArray()) Refresh(root);
        }

        /// <summary>A builder's part: these fields of <paramref name="c"/> stay empty (null) as the scene or prefab holds
        /// them, instead of being filled.</summary>
        public static void LeaveEmpty(Component c, params string[] fields)
        {
            foreach (string f in fields) Serialization.empty.Add((c, f));
        }

        /// <summary>Brings the lifecycle of an object and its children in line with their active state.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building > 0 || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (!c.awoken && go.activeInHierarchy)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
                bool on = go.activeInHierarchy && !c.destroyed && (!(c is Behaviour b) || b.enabledSelf);
                if (on && !c.enabledNotified)
                {
                    c.enabledNotified = true;
                    Send(c, "OnEnable");
                }
                else if (!on && c.enabledNotified)
                {
                    c.enabledNotified = false;
                    Send(c, "OnDisable");
                }
            }
            if (!go.activeInHierarchy)
                foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>()) m.StopAllCoroutines();
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        /// <summary>Calls the most-derived method of that name, public or not, as Unity sends its messages.</summary>
        public static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = Message(c.GetType(), message, args.Length);
            if (m == null) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static MethodInfo Message(Type type, string name, int argc)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
            return messages[(type, name)] = found;
        }

        internal static void ScheduleDestroy(Object obj, float delay) { destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.transform.parent?.children.Remove(go.transform);
                GameObject.live.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.enabledNotified)
            {
                c.enabledNotified = false;
                Send(c, "OnDisable");
            }
            if (c.awoken) Send(c, "OnDestroy");
            if (c is MonoBehaviour m)
            {
                m.StopAllCoroutines();
                m.CancelInvoke();
            }
            c.destroyed = true;
        }

        static Component[] Components()
        {
            return GameObject.live.SelectMany(g => g.components).Where(c => c.enabledNotified && !c.destroyed).ToArray();
        }

        #endregion

        #region Threads and web work

        /// <summary>Runs <paramref name="done"/> on the main thread in the first frame after <paramref name="task"/> ends. A
        /// frame waits up to 20 ms for a request, and 2 ms for a coroutine's WaitUntil that may not hold for a while.</summary>
        public static void Await(System.Threading.Tasks.Task task, Action done)
        {
            Interlocked.Increment(ref pending);
            int started = generation;
            task.ContinueWith(_ => posted.Enqueue(() =>
            {
                Interlocked.Decrement(ref pending);
                if (started == generation) done();
            }));
        }

        /// <summary>Runs an action on the main thread in the next frame.</summary>
        public static void Post(Action action)
        {
            int started = generation;
            posted.Enqueue(() =>
            {
                if (started == generation) action();
            });
        }

        #endregion

        #region The loop

        /// <summary>Queues a typed command, as if the user typed it.</summary>
        public static void Type(string line) { typed.Enqueue(line); }

        public static void Frame()
        {
            float now = (float)clock.Elapsed.TotalSeconds;
            if (!Realtime)
            {
                double wait = pending > 0 ? 0.02 : coroutines.Any(co => co.WaitsUntil) ? 0.002 : 0;
                while (posted.IsEmpty && clock.Elapsed.TotalSeconds - now < wait) Thread.Sleep(0);
                now = lastFrame + 1f / 60f;
            }
            Time.Advance(now - lastFrame);
            lastFrame = now;

            while (posted.TryDequeue(out Action action))
                Guard(action);
            if (sceneToLoad != null) LoadScene();
            if (Time.time >= waitUntil && typed.TryDequeue(out string line)) Guard(() => Commands.Run(line));

            Component[] all = Components();
            foreach (Component c in all)
                if (!c.started && c.enabledNotified)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            foreach (Component c in all)
                if (c.started && c.enabledNotified) Send(c, "Update");
            foreach (Func<bool> tick in tickers.ToArray())
            {
                bool more = false;
                Guard(() => more = tick());
                if (!more) tickers.Remove(tick);
            }
            foreach (Invocation i in invokes.Where(i => i.at <= Time.time).ToArray())
            {
                if (i.repeat >= 0f) i.at += Math.Max(i.repeat, 0.001f);
                else invokes.Remove(i);
                if (i.target != null) Guard(() => Message(i.target.GetType(), i.method, 0)?.Invoke(i.target, null));
            }
            foreach (Coroutine co in coroutines.ToArray())
                if (co.Ready(false)) co.Step();
            foreach (Component c in Components())
                if (c.started) Send(c, "LateUpdate");
            foreach (Coroutine co in coroutines.ToArray())
                if (co.Ready(true)) co.Step();
            foreach (var d in destroys.Where(d => d.Value <= Time.time).ToArray())
            {
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static void LoadScene()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject root in GameObject.live.Where(g => g.transform.parent == null && !g.persistent && !g.asset).ToArray())
                DestroyNow(root);
            SceneManager.Run(name);
        }

        /// <summary>Runs frames until <paramref name="seconds"/> of the player's clock have passed.</summary>
        public static void RunFor(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end && !Quitting) Frame();
        }

        /// <summary>Runs frames until <paramref name="condition"/> holds; false when <paramref name="timeout"/> seconds of the
        /// player's clock pass first.</summary>
        public static bool RunUntil(Func<bool> condition, float timeout = 60f)
        {
            float end = Time.time + timeout;
            while (!condition())
            {
                if (Time.time >= end || Quitting) return false;
                Frame();
            }
            return true;
        }

        /// <summary>The host: reads typed commands, one a line, and runs the frames until <c>quit</c> or the input's end.</summary>
        public static void Run(TextReader input)
        {
            var reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null) typed.Enqueue(line);
                inputEnded = true;
            }) { IsBackground = true };
            reader.Start();
            while (!Quitting)
            {
                double start = clock.Elapsed.TotalSeconds;
                Frame();
                if (inputEnded && typed.IsEmpty && Time.time >= waitUntil) Quit();
                int rest = (int)((start + 1.0 / 60 - clock.Elapsed.TotalSeconds) * 1000);
                if (Realtime && rest > 0) Thread.Sleep(rest);
            }
        }

        internal static void Wait(float seconds) { waitUntil = Time.time + seconds; }

        /// <summary>The host's part: the player quits and starts again in the same process (a restart in tests). Every
        /// object goes, with what runs on them and the web answers still on their way; registered scenes and resources
        /// stay, loaded ones are loaded again.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.live.Where(g => g.transform.parent == null && !g.asset).ToArray()) DestroyNow(go);
            coroutines.Clear();
            invokes.Clear();
            tickers.Clear();
            destroys.Clear();
            while (typed.TryDequeue(out _)) { }
            generation++;
            sceneToLoad = null;
            waitUntil = 0f;
            Quitting = false;
            Resources.Unload();
            global::Mixpanel.SuperProperties.Clear();
        }

        public static void Quit() { Quitting = true; }

        #endregion
    }

    public static class Time
    {
        static readonly Stopwatch real = Stopwatch.StartNew();

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return (float)real.Elapsed.TotalSeconds; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            time += dt;
            frameCount++;
        }
    }
}
