// Stand-in for Unity.Entities.World, ScriptBehaviourManager and ScriptBehaviourUpdateOrder (ECS package).
// World.Active is made on first use (or by World.Reset, which tests call after EngineHost.Reset): an EntityManager
// plus every non-abstract system class of the loaded assemblies without [DisableAutoCreation], put in the player
// loop. UpdatePlayerLoop(world) orders the world's systems; the engine then runs them each frame: members of a
// group named "FixedUpdateGroup" in each fixed step (EngineHost.FixedStep, after physics), of "EndFrameGroup" at the
// end of the frame (EngineHost.EndOfFrame), the rest in the update phase (EngineHost.AfterUpdate).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Unity.Entities
{
    public abstract partial class ScriptBehaviourManager
    {
        internal World _world;

        internal virtual void Created() { }
        internal virtual void Destroyed() { }
    }

    public partial class World
    {
        private static World _active;
        internal static World LoopWorld;
        private readonly List<ScriptBehaviourManager> _managers = new List<ScriptBehaviourManager>();
        private int _created;
        internal ComponentSystemBase[][] Phases = { new ComponentSystemBase[0], new ComponentSystemBase[0], new ComponentSystemBase[0] };

        static World()
        {
            UnityEngine.Physics.EnsureHooked();
            EngineHost.FixedStep += () => RunPhase(0);
            EngineHost.AfterUpdate += () => RunPhase(1);
            EngineHost.EndOfFrame += () => RunPhase(2);
        }

        private World() { }

        public static World Active
        {
            get
            {
                if (_active == null) Reset();
                return _active;
            }
        }

        public static void Reset()
        {
            _active = new World();
            _active.GetOrCreateManager<EntityManager>();
            foreach (var type in AutoCreatedSystems()) _active.CreateManager(type, new object[0]);
            ScriptBehaviourUpdateOrder.UpdatePlayerLoop(_active);
        }

        public T CreateManager<T>(params object[] args) where T : ScriptBehaviourManager => (T)CreateManager(typeof(T), args);

        public T GetOrCreateManager<T>() where T : ScriptBehaviourManager => (T)_managers.FirstOrDefault(m => m is T) ?? CreateManager<T>();

        public void DestroyManager(ScriptBehaviourManager manager)
        {
            if (!_managers.Contains(manager)) return;
            try { manager.Destroyed(); }
            finally { _managers.Remove(manager); }
        }

        private ScriptBehaviourManager CreateManager(Type type, object[] args)
        {
            var m = (ScriptBehaviourManager)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
            m._world = this;
            if (m is ComponentSystemBase s) s._order = _created++;
            _managers.Add(m);
            m.Created();
            return m;
        }

        private static IEnumerable<Type> AutoCreatedSystems()
        {
            LoadReferencedAssemblies();
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(LoadableTypes)
                .Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && typeof(ComponentSystemBase).IsAssignableFrom(t)
                            && !t.IsDefined(typeof(DisableAutoCreationAttribute), true)
                            && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                .OrderBy(t => t.FullName, StringComparer.Ordinal).ToList();
        }

        // Systems may live in an assembly the running code references but has not touched yet (e.g. the game's).
        private static void LoadReferencedAssemblies()
        {
            var seen = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            string[] framework = { "System", "Microsoft", "netstandard", "mscorlib", "xunit", "Newtonsoft", "JetBrains" };
            while (queue.Count > 0)
                foreach (var name in queue.Dequeue().GetReferencedAssemblies())
                {
                    if (framework.Any(f => name.Name.StartsWith(f, StringComparison.Ordinal)) || !seen.Add(name.Name)) continue;
                    try { queue.Enqueue(Assembly.Load(name)); }
                    catch (Exception) { }
                }
        }

        private static IEnumerable<Type> LoadableTypes(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        private static void RunPhase(int phase)
        {
            var world = LoopWorld;
            if (world == null) return;
            foreach (var system in world.Phases[phase]) system.Run();
        }

        // Topological order over [UpdateInGroup]/[UpdateBefore]/[UpdateAfter]; every type named there has a start and
        // an end node around its members, so a group's edges hold for all its members. Ties keep creation order.
        internal void SortSystems()
        {
            var graph = new OrderGraph();
            foreach (var s in _managers.OfType<ComponentSystemBase>())
            {
                int node = graph.Add(s), type = graph.Of(s.GetType());
                graph.Edge(type, node);
                graph.Edge(node, type + 1);
            }
            var order = graph.Sort();
            for (int p = 0; p < 3; p++) Phases[p] = order.Where(s => PhaseOf(s.GetType()) == p).ToArray();
        }

        private static int PhaseOf(Type type)
        {
            Type g = type;
            for (int depth = 0; depth < 16 && (g = g.GetCustomAttribute<UpdateInGroupAttribute>(true)?.GroupType) != null; depth++)
            {
                if (g.Name == "FixedUpdateGroup") return 0;
                if (g.Name == "EndFrameGroup") return 2;
            }
            return 1;
        }

        private sealed class OrderGraph
        {
            private readonly List<ComponentSystemBase> _systems = new List<ComponentSystemBase>();   // null: a type's start/end
            private readonly List<HashSet<int>> _next = new List<HashSet<int>>();
            private readonly Dictionary<Type, int> _start = new Dictionary<Type, int>();

            internal int Add(ComponentSystemBase system)
            {
                _systems.Add(system);
                _next.Add(new HashSet<int>());
                return _systems.Count - 1;
            }

            internal void Edge(int from, int to) => _next[from].Add(to);

            // The type's start node; its end node is the next one.
            internal int Of(Type type)
            {
                if (_start.TryGetValue(type, out int s)) return s;
                s = Add(null);
                Add(null);
                _start[type] = s;
                Edge(s, s + 1);
                Type group = type.GetCustomAttribute<UpdateInGroupAttribute>(true)?.GroupType;
                if (group != null && group != type)
                {
                    int g = Of(group);
                    Edge(g, s);
                    Edge(s + 1, g + 1);
                }
                foreach (UpdateAfterAttribute a in type.GetCustomAttributes(typeof(UpdateAfterAttribute), true)) Edge(Of(a.SystemType) + 1, s);
                foreach (UpdateBeforeAttribute b in type.GetCustomAttributes(typeof(UpdateBeforeAttribute), true)) Edge(s + 1, Of(b.SystemType));
                return s;
            }

            // Markers go as soon as they are free, then the earliest-created free system; a cycle is broken at its first node.
            internal List<ComponentSystemBase> Sort()
            {
                int n = _systems.Count;
                var incoming = new int[n];
                var done = new bool[n];
                foreach (var next in _next) foreach (int to in next) incoming[to]++;
                var order = new List<ComponentSystemBase>();
                for (int k = 0; k < n; k++)
                {
                    int pick = -1;
                    for (int i = 0; i < n; i++)
                    {
                        if (done[i] || incoming[i] > 0) continue;
                        if (_systems[i] == null) { pick = i; break; }
                        if (pick < 0) pick = i;
                    }
                    if (pick < 0) pick = Array.IndexOf(done, false);
                    done[pick] = true;
                    foreach (int to in _next[pick]) incoming[to]--;
                    if (_systems[pick] != null) order.Add(_systems[pick]);
                }
                return order;
            }
        }
    }

    public static partial class ScriptBehaviourUpdateOrder
    {
        public static void UpdatePlayerLoop(World world)
        {
            World.LoopWorld = world;
            world?.SortSystems();
        }
    }
}
