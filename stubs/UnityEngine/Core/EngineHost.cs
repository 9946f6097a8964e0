// Stand-in for the Unity player itself (engine, no Unity counterpart): owns the scenes, the player loop, time,
// the main-thread SynchronizationContext and the typed-command loop.
//
//   Reset(resourcesFolder)   forgets all engine state (objects, scenes, registrations, time, PlayerPrefs cache,
//                            Resources cache, sync context, quit flag); null folder = "Resources" beside the
//                            running assembly. DataPath = $XPOOL_DATA or <temp>/xpool-data. Hook subscribers
//                            (FixedStep...) are kept: their owners manage them.
//   RegisterScene(i, n, b)   build index i named n is built by b.     Boot()  loads scene 0 (Single).
//   Frame()                  one frame: pending scene loads/async steps -> Start -> fixed steps (FixedUpdate, then
//                            FixedStep hook) -> BeforeUpdate hook -> Update -> coroutines -> AfterUpdate hook ->
//                            LateUpdate -> EndOfFrame hook -> sync-context pump -> Destroy()ed objects go.
//                            deltaTime = 1/60 s * timeScale; fixed steps of Time.fixedDeltaTime catch up to Time.time.
//   Wait(s) / RunUntil(c, max)  frames until s (unscaled) seconds passed / c() is true or max seconds passed.
//   Run(input, output)       boots if nothing is loaded, then reads typed lines: "quit" quits; any other line goes to
//                            InputStandIn.Execute (false = quit), then one frame runs. Stops on quit or end of input.
//   SetFocus(f)              OnApplicationFocus(f) then OnApplicationPause(!f) to every active MonoBehaviour.
//   RequestQuit()            (Application.Quit) OnApplicationQuit to every active MonoBehaviour, PlayerPrefs saved.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        private static MainThreadContext _context;

        public static event Action FixedStep;
        public static event Action BeforeUpdate;
        public static event Action AfterUpdate;
        public static event Action EndOfFrame;

        public static bool Quit { get; private set; }
        public static string ResourcesFolder { get; private set; }
        public static string DataPath { get; private set; }

        static EngineHost()
        {
            Reset(null);
        }

        public static void Log(string message) => Console.Out.WriteLine(message);

        public static void Reset(string resourcesFolder)
        {
            ResourcesFolder = resourcesFolder ?? Path.Combine(AppContext.BaseDirectory, "Resources");
            string data = Environment.GetEnvironmentVariable("XPOOL_DATA");
            DataPath = string.IsNullOrEmpty(data) ? Path.Combine(Path.GetTempPath(), "xpool-data") : data;
            Behaviours.Clear();
            Coroutines.Clear();
            PendingDestroy.Clear();
            SceneManager.Reset();
            Resources.Cache.Clear();
            PlayerPrefs.Reset();
            Time.Reset();
            Application.Reset();
            Random.Generator = new System.Random(12345);
            Quit = false;
            _context = new MainThreadContext();
        }

        public static void RegisterScene(int index, string name, Action build) =>
            SceneManager.Registered[index] = new KeyValuePair<string, Action>(name, build);

        public static void Boot()
        {
            InstallContext();
            SceneManager.LoadNow(0, LoadSceneMode.Single);
        }

        private static void InstallContext()
        {
            if (SynchronizationContext.Current != _context) SynchronizationContext.SetSynchronizationContext(_context);
        }

        public static IEnumerable<GameObject> AllRootObjects() =>
            SceneManager.Loaded.Concat(new[] { SceneManager.DontDestroyScene })
                .SelectMany(s => s.Roots).Where(Object.IsAlive).OrderBy(g => g.GetInstanceID()).ToArray();

        public static void Frame()
        {
            InstallContext();
            Time._frameCount++;
            Time._deltaTime = Time.FrameTime * Time.timeScale;
            Time._time += Time._deltaTime;
            Time._unscaledTime += Time.FrameTime;

            SceneManager.Process();
            foreach (var mb in Behaviours.ToArray())
            {
                if (mb._started || !mb._awoken || !mb.isActiveAndEnabled) continue;
                mb._started = true;
                mb.SendMessageNow("Start", null);
            }
            while (Time._fixedTime + Time.fixedDeltaTime <= Time._time + 1e-9)
            {
                Time._fixedTime += Time.fixedDeltaTime;
                Time.inFixedTimeStep = true;
                try
                {
                    Broadcast("FixedUpdate");
                    Call(FixedStep);
                }
                finally { Time.inFixedTimeStep = false; }
            }
            Call(BeforeUpdate);
            Broadcast("Update");
            foreach (var c in Coroutines.ToArray())
                if (c.Ready()) c.Step();
            Coroutines.RemoveAll(c => c.Done);
            Call(AfterUpdate);
            Broadcast("LateUpdate");
            Call(EndOfFrame);
            _context.Pump();
            DestroyPending();
        }

        // Each hook subscriber runs even if another throws; exceptions are logged, as Unity logs a failing system.
        private static void Call(Action hook)
        {
            if (hook == null) return;
            foreach (Action a in hook.GetInvocationList())
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (var mb in Behaviours.ToArray())
                if (mb._started && mb.isActiveAndEnabled) mb.SendMessageNow(message, null);
        }

        private static void DestroyPending()
        {
            while (PendingDestroy.Count > 0)
            {
                var batch = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (var o in batch) Object.DestroyImmediate(o);
            }
            Behaviours.RemoveAll(b => b._destroyed);
        }

        public static void Wait(float seconds) => RunUntil(() => false, seconds);

        // Frames keep pace with the wall clock here, so work that waits on real time (downloads,
        // Task.Delay) finishes within the game time waited.
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            double start = Time._unscaledTime, until = start + maxSeconds - 1e-9;
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition())
            {
                if (Quit || Time._unscaledTime >= until) return false;
                Frame();
                var ahead = Time._unscaledTime - start - clock.Elapsed.TotalSeconds;
                if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
            return true;
        }

        public static void Run(TextReader input, TextWriter output)
        {
            if (SceneManager.sceneCount == 0) Boot();
            string line;
            while (!Quit && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (line == "quit") { RequestQuit(); break; }
                if (!InputStandIn.Execute(line, output)) { RequestQuit(); break; }
                if (!Quit) Frame();
            }
            output.Flush();
        }

        public static void SetFocus(bool focus)
        {
            foreach (var mb in ActiveBehaviours()) mb.SendMessageNow("OnApplicationFocus", focus);
            foreach (var mb in ActiveBehaviours()) mb.SendMessageNow("OnApplicationPause", !focus);
        }

        public static void RequestQuit()
        {
            if (Quit) return;
            Quit = true;
            foreach (var mb in ActiveBehaviours()) mb.SendMessageNow("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        private static MonoBehaviour[] ActiveBehaviours() =>
            Behaviours.Where(b => b._awoken && !b._destroyed && b.gameObject.activeInHierarchy).ToArray();

        // Main-thread context: posts from any thread are queued and run by Frame; each pump runs what was queued
        // when it began (what those post runs next frame), like Unity's.
        private sealed class MainThreadContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>> _queue =
                new ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>>();

            public override void Post(SendOrPostCallback d, object state) =>
                _queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Current == this) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    Post(s => { try { d(s); } finally { done.Set(); } }, state);
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;

            public void Pump()
            {
                for (int n = _queue.Count; n > 0 && _queue.TryDequeue(out var item); n--)
                {
                    try { item.Key(item.Value); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }
    }
}
