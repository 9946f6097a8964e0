// Stand-in for Unity.Entities.ComponentSystemBase/ComponentSystem, ComponentGroup and the [Inject] group arrays
// (ECS package, old injection API). An [Inject] struct field is a group: its ComponentDataArray<T>, ComponentArray<T>,
// BufferArray<T> and TransformAccessArray fields name components the entities must have, SubtractiveComponent<T>
// ones components they must not have; Length and EntityArray are filled too. Groups are refreshed before
// OnCreateManager, before each OnUpdate and before OnDestroyManager. A system runs when Enabled and ([AlwaysUpdateSystem],
// or it has no groups, or any group has entities); PostUpdateCommands are played back right after its OnUpdate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Unity.Collections;
using UnityEngine;
using UnityEngine.Jobs;

namespace Unity.Entities
{
    public abstract partial class ComponentSystemBase : ScriptBehaviourManager
    {
        private static readonly Dictionary<Type, InjectedGroup[]> InjectedByType = new Dictionary<Type, InjectedGroup[]>();
        private readonly List<ComponentGroup> _groups = new List<ComponentGroup>();
        internal int _order;
        internal bool _destroyed;

        public bool Enabled { get; set; } = true;
        public World World => _world;
        public EntityManager EntityManager { get; private set; }

        protected virtual void OnCreateManager() { }
        protected virtual void OnDestroyManager() { }

        protected ComponentGroup GetComponentGroup(params ComponentType[] types)
        {
            var query = new EntityQuery();
            foreach (var t in types) query.All.Add(t.Type);
            var group = _groups.FirstOrDefault(g => g.Query.Key == query.Key);
            if (group == null) _groups.Add(group = new ComponentGroup(EntityManager, query));
            return group;
        }

        internal override void Created()
        {
            EntityManager = _world.GetOrCreateManager<EntityManager>();
            Inject();
            OnCreateManager();
        }

        internal override void Destroyed()
        {
            _destroyed = true;
            Inject();
            OnDestroyManager();
        }

        internal abstract void Run();

        // Refreshes the [Inject] groups; true when the system has no groups or any group has entities.
        internal bool Inject()
        {
            var injected = Injected(GetType());
            bool any = injected.Length == 0 && _groups.Count == 0;
            foreach (var g in injected) any |= g.Fill(this, EntityManager);
            foreach (var g in _groups) any |= EntityManager.Query(g.Query).Length > 0;
            return any;
        }

        private static InjectedGroup[] Injected(Type type)
        {
            lock (InjectedByType)
            {
                if (InjectedByType.TryGetValue(type, out var found)) return found;
                var list = new List<InjectedGroup>();
                for (Type t = type; t != typeof(ComponentSystemBase); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.IsDefined(typeof(InjectAttribute), true) && f.FieldType.IsValueType) list.Add(new InjectedGroup(f));
                return InjectedByType[type] = list.ToArray();
            }
        }

        private sealed class InjectedGroup
        {
            private readonly FieldInfo _field;
            private readonly EntityQuery _query = new EntityQuery();
            private readonly List<FieldInfo> _length = new List<FieldInfo>(), _arrays = new List<FieldInfo>();

            internal InjectedGroup(FieldInfo field)
            {
                _field = field;
                foreach (var f in field.FieldType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    Type ft = f.FieldType;
                    if (f.Name == "Length" && ft == typeof(int)) _length.Add(f);
                    else if (ft == typeof(EntityArray)) _arrays.Add(f);
                    else if (ft == typeof(TransformAccessArray)) { _arrays.Add(f); _query.All.Add(typeof(Transform)); }
                    else if (ft.IsGenericType)
                    {
                        Type def = ft.GetGenericTypeDefinition(), arg = ft.GetGenericArguments()[0];
                        if (def == typeof(SubtractiveComponent<>)) _query.None.Add(arg);
                        else if (def == typeof(ComponentDataArray<>) || def == typeof(ComponentArray<>) || def == typeof(BufferArray<>))
                        {
                            _arrays.Add(f);
                            _query.All.Add(arg);
                        }
                    }
                }
            }

            internal bool Fill(ComponentSystemBase system, EntityManager em)
            {
                Entity[] entities = em.Query(_query);
                object group = Activator.CreateInstance(_field.FieldType);
                foreach (var f in _length) f.SetValue(group, entities.Length);
                foreach (var f in _arrays)
                    f.SetValue(group, Activator.CreateInstance(f.FieldType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { em, entities }, null));
                _field.SetValue(system, group);
                return entities.Length > 0;
            }
        }
    }

    public abstract partial class ComponentSystem : ComponentSystemBase
    {
        protected EntityCommandBuffer PostUpdateCommands { get; } = new EntityCommandBuffer();

        protected abstract void OnUpdate();

        internal override void Run()
        {
            if (!Enabled || _destroyed) return;
            try
            {
                if (!Inject() && !GetType().IsDefined(typeof(AlwaysUpdateSystemAttribute), true)) return;
                try { OnUpdate(); }
                finally { PostUpdateCommands.Playback(EntityManager); }
            }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    internal sealed class EntityQuery
    {
        internal readonly List<Type> All = new List<Type>(), None = new List<Type>();
        internal string Key => string.Join(",", All) + "|" + string.Join(",", None);
    }

    public sealed partial class ComponentGroup
    {
        private readonly EntityManager _em;
        internal readonly EntityQuery Query;

        internal ComponentGroup(EntityManager em, EntityQuery query) { _em = em; Query = query; }

        public EntityArray GetEntityArray() => new EntityArray(_em, _em.Query(Query));
    }

    public partial struct EntityArray
    {
        private readonly Entity[] _entities;

        internal EntityArray(EntityManager em, Entity[] entities) { _entities = entities; }

        public int Length => _entities?.Length ?? 0;
        public Entity this[int index] => _entities[index];
        public Entity[] ToArray() => (Entity[])(_entities ?? new Entity[0]).Clone();

        public void CopyTo(NativeSlice<Entity> destination)
        {
            for (int i = 0; i < Length; i++) destination[i] = _entities[i];
        }
    }

    // Reads and writes go straight to the entities' components.
    public partial struct ComponentDataArray<T> where T : struct, IComponentData
    {
        private readonly EntityManager _em;
        private readonly Entity[] _entities;

        internal ComponentDataArray(EntityManager em, Entity[] entities) { _em = em; _entities = entities; }

        public int Length => _entities?.Length ?? 0;

        public T this[int index]
        {
            get => _em.GetComponentData<T>(_entities[index]);
            set => _em.SetComponentData(_entities[index], value);
        }
    }

    public partial struct ComponentArray<T> where T : Component
    {
        private readonly EntityManager _em;
        private readonly Entity[] _entities;

        internal ComponentArray(EntityManager em, Entity[] entities) { _em = em; _entities = entities; }

        public int Length => _entities?.Length ?? 0;
        public T this[int index] => _em.GetComponentObject<T>(_entities[index]);
    }

    public partial struct BufferArray<T> where T : struct, IBufferElementData
    {
        private readonly EntityManager _em;
        private readonly Entity[] _entities;

        internal BufferArray(EntityManager em, Entity[] entities) { _em = em; _entities = entities; }

        public int Length => _entities?.Length ?? 0;
        public DynamicBuffer<T> this[int index] => _em.GetBuffer<T>(_entities[index]);
    }

    // Marks a component the group's entities must not have.
    public partial struct SubtractiveComponent<T> { }
}

namespace UnityEngine.Jobs
{
    // Stand-in for UnityEngine.Jobs.TransformAccessArray (engine): in an [Inject] group, the entities' Transforms.
    public partial struct TransformAccessArray
    {
        /// <summary>
        /// A plain managed array filled once from the entities when the group is injected, so
        /// unlike the engine's TransformAccessArray, which holds native memory that Dispose must
        /// release, this stub has no Dispose.
        /// </summary>
        private readonly Transform[] _transforms;

        internal TransformAccessArray(Unity.Entities.EntityManager em, Unity.Entities.Entity[] entities)
        {
            _transforms = entities.Select(e => em.GetComponentObject<Transform>(e)).ToArray();
        }

        public Transform this[int index] { get => _transforms[index]; set => _transforms[index] = value; }
    }
}
