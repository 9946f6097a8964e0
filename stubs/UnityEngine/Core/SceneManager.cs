// Stand-in for UnityEngine.SceneManagement (engine): no scene files; the host registers a builder per build
// index (EngineHost.RegisterScene). Loading makes a Scene, builds it (new GameObjects go into it; Awake/OnEnable
// wait until the builder returns, as Unity wakes a scene once it is loaded) and, in Single mode, first destroys
// what the other scenes held (DontDestroyOnLoad objects stay). LoadScene happens at the start of the next frame;
// LoadSceneAsync rises 0.3 a frame to 0.9, waits there while allowSceneActivation is false, then builds the
// scene (progress 1, isDone). UnloadSceneAsync destroys the scene's objects at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        public int BuildIndex;
        public string Name;
        public bool IsLoaded;
        public readonly List<GameObject> Roots = new List<GameObject>();
    }

    public partial struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData Data;

        internal Scene(SceneData data) { Data = data; }

        public int buildIndex => Data != null ? Data.BuildIndex : -1;
        public string name => Data?.Name;
        public bool isLoaded => Data != null && Data.IsLoaded;
        public bool IsValid() => Data != null;
        /// <summary>
        /// An invalid scene gives an empty array in this stub, while Unity throws an
        /// ArgumentException for it.
        /// </summary>
        public GameObject[] GetRootGameObjects() => Data == null ? new GameObject[0] : Data.Roots.Where(Object.IsAlive).ToArray();

        public bool Equals(Scene other) => ReferenceEquals(Data, other.Data);
        public override bool Equals(object obj) => obj is Scene s && Equals(s);
        public override int GetHashCode() => Data != null ? Data.GetHashCode() : 0;
        public static bool operator ==(Scene a, Scene b) => a.Equals(b);
        public static bool operator !=(Scene a, Scene b) => !a.Equals(b);
    }

    public static partial class SceneManager
    {
        internal static readonly Dictionary<int, KeyValuePair<string, Action>> Registered = new Dictionary<int, KeyValuePair<string, Action>>();
        internal static readonly List<SceneData> Loaded = new List<SceneData>();
        internal static SceneData DontDestroyScene;
        private static SceneData _active, _building;
        private static readonly List<Action> PendingLoads = new List<Action>();
        private static readonly List<AsyncOperation> Operations = new List<AsyncOperation>();

        internal static bool Building => _building != null;

        internal static void Reset()
        {
            Registered.Clear();
            Loaded.Clear();
            PendingLoads.Clear();
            Operations.Clear();
            _active = _building = null;
            DontDestroyScene = new SceneData { BuildIndex = -1, Name = "DontDestroyOnLoad", IsLoaded = true };
        }

        internal static SceneData SceneForNewObjects()
        {
            if (_building != null) return _building;
            if (_active == null)
            {
                _active = new SceneData { BuildIndex = -1, Name = "Untitled", IsLoaded = true };
                Loaded.Add(_active);
            }
            return _active;
        }

        public static int sceneCount => Loaded.Count;
        public static Scene GetSceneAt(int index) => new Scene(Loaded[index]);
        public static Scene GetActiveScene() => new Scene(SceneForNewObjects());

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            _active = scene.Data;
            return true;
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // A build index that was never registered throws an ArgumentException here. Unity does
            // not throw for an index missing from the build settings. It logs an error and loads
            // nothing.
            CheckIndex(sceneBuildIndex);
            PendingLoads.Add(() => LoadNow(sceneBuildIndex, mode));
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // An unregistered index throws here too. Unity would log an error and return null
            // instead of an operation.
            CheckIndex(sceneBuildIndex);
            var op = new AsyncOperation(() => LoadNow(sceneBuildIndex, mode), 0);
            Operations.Add(op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            SceneData scene = Loaded.FirstOrDefault(s => s.BuildIndex == sceneBuildIndex);
            // Unlike Unity, this stub has no last-scene rule. Unity will not unload the last
            // loaded scene and returns null for it. Here even the only scene left is unloaded. The
            // active scene then becomes null, so the next new object opens an Untitled scene.
            if (scene == null) return null;
            var op = new AsyncOperation(() => Unload(scene), 0.9f);
            Operations.Add(op);
            return op;
        }

        private static void CheckIndex(int index)
        {
            if (!Registered.ContainsKey(index))
                throw new ArgumentException("Scene with build index " + index + " couldn't be loaded: it is not registered with EngineHost.RegisterScene");
        }

        internal static void LoadNow(int index, LoadSceneMode mode)
        {
            CheckIndex(index);
            if (mode == LoadSceneMode.Single)
                foreach (var s in Loaded.ToArray()) Unload(s);
            var reg = Registered[index];
            var scene = new SceneData { BuildIndex = index, Name = reg.Key, IsLoaded = true };
            Loaded.Add(scene);
            if (mode == LoadSceneMode.Single || _active == null) _active = scene;
            SceneData previous = _building;
            _building = scene;
            try { reg.Value(); }
            finally { _building = previous; }
            if (_building == null)
                foreach (var root in EngineHost.AllRootObjects()) root.SendActivation(true);
        }

        private static void Unload(SceneData scene)
        {
            if (!scene.IsLoaded) return;
            scene.IsLoaded = false;
            Loaded.Remove(scene);
            foreach (var go in scene.Roots.ToArray()) go.DestroyNow();
            if (_active == scene) _active = Loaded.FirstOrDefault();
        }

        // Start of each frame: queued LoadScene calls, then one step of every async operation.
        internal static void Process()
        {
            var loads = PendingLoads.ToArray();
            PendingLoads.Clear();
            foreach (var load in loads) load();
            foreach (var op in Operations.ToArray())
            {
                op.Advance();
                if (op.isDone) Operations.Remove(op);
            }
        }
    }
}

namespace UnityEngine
{
    public partial class AsyncOperation : YieldInstruction
    {
        private readonly Action _finish;

        internal AsyncOperation(Action finish, float progress)
        {
            _finish = finish;
            this.progress = progress;
        }

        public float progress { get; private set; }
        public bool isDone { get; private set; }
        public bool allowSceneActivation { get; set; } = true;

        internal static AsyncOperation Completed() => new AsyncOperation(null, 1) { isDone = true };

        internal void Advance()
        {
            if (isDone) return;
            if (progress < 0.9f) { progress = Math.Min(0.9f, progress + 0.3f); return; }
            if (!allowSceneActivation) return;
            _finish?.Invoke();
            progress = 1;
            isDone = true;
        }
    }
}
