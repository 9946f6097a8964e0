// Stand-in for Unity.Entities.EntityManager, EntityCommandBuffer and DynamicBuffer (ECS package). Entities are kept
// in creation order; each holds its struct components (boxed), buffers (List<T>) and class components (the engine
// components of a GameObjectEntity's GameObject), keyed by type. A class type also matches its subclasses.
using System;
using System.Collections.Generic;
using Unity.Collections;

namespace Unity.Entities
{
    public sealed partial class EntityManager : ScriptBehaviourManager
    {
        internal sealed class Data
        {
            internal Entity Entity;
            internal readonly Dictionary<Type, object> Components = new Dictionary<Type, object>();
        }

        private readonly Dictionary<int, Data> _byIndex = new Dictionary<int, Data>();
        private readonly List<Data> _ordered = new List<Data>();
        private int _nextIndex;

        public EntityArchetype CreateArchetype(params ComponentType[] types) => new EntityArchetype { Types = types };

        public Entity CreateEntity(EntityArchetype archetype) => CreateEntity(archetype.Types);

        public Entity CreateEntity(params ComponentType[] types)
        {
            // Indices only grow and are never reused, so every entity here keeps version 1,
            // whereas Unity recycles a destroyed entity's index with a higher version.
            var d = new Data { Entity = new Entity { Index = _nextIndex++, Version = 1 } };
            _byIndex[d.Entity.Index] = d;
            _ordered.Add(d);
            foreach (var t in types ?? new ComponentType[0]) d.Components[t.Type] = DefaultValue(t.Type);
            return d.Entity;
        }

        public bool Exists(Entity entity) => Find(entity) != null;

        public void DestroyEntity(Entity entity)
        {
            var d = Find(entity);
            if (d == null) return;
            _byIndex.Remove(entity.Index);
            _ordered.Remove(d);
        }

        public void DestroyEntity(NativeArray<Entity> entities)
        {
            for (int i = 0; i < entities.Length; i++) DestroyEntity(entities[i]);
        }

        public bool HasComponent<T>(Entity entity)
        {
            var d = Find(entity);
            return d != null && TryGet(d, typeof(T), out _);
        }

        public void SetComponentData<T>(Entity entity, T value) where T : struct, IComponentData
        {
            Component(entity, typeof(T));
            Set(entity, typeof(T), value);
        }

        public T GetComponentData<T>(Entity entity) where T : struct, IComponentData => (T)Component(entity, typeof(T));

        public void RemoveComponent<T>(Entity entity) => Get(entity).Components.Remove(typeof(T));

        public DynamicBuffer<T> GetBuffer<T>(Entity entity) where T : struct, IBufferElementData =>
            new DynamicBuffer<T>((List<T>)Component(entity, typeof(T)));

        public T GetComponentObject<T>(Entity entity) => (T)Component(entity, typeof(T));

        internal Data Find(Entity e) => _byIndex.TryGetValue(e.Index, out var d) && d.Entity.Version == e.Version ? d : null;

        private Data Get(Entity e) => Find(e) ?? throw new ArgumentException(e + " does not exist");

        internal void Set(Entity entity, Type type, object value) => Get(entity).Components[type] = value;

        private object Component(Entity entity, Type type) =>
            TryGet(Get(entity), type, out var value) ? value : throw new ArgumentException(entity + " has no component " + type.Name);

        private static bool TryGet(Data d, Type type, out object value)
        {
            if (d.Components.TryGetValue(type, out value)) return true;
            if (!type.IsValueType)
                foreach (var kv in d.Components)
                    if (!kv.Key.IsValueType && type.IsAssignableFrom(kv.Key)) { value = kv.Value; return true; }
            return false;
        }

        private static object DefaultValue(Type type) =>
            typeof(IBufferElementData).IsAssignableFrom(type) ? Activator.CreateInstance(typeof(List<>).MakeGenericType(type))
            : type.IsValueType ? Activator.CreateInstance(type) : null;

        internal Entity[] Query(EntityQuery query)
        {
            var result = new List<Entity>();
            foreach (var d in _ordered)
            {
                bool match = true;
                foreach (var t in query.All) match &= TryGet(d, t, out _);
                foreach (var t in query.None) match &= !TryGet(d, t, out _);
                if (match) result.Add(d.Entity);
            }
            return result.ToArray();
        }
    }

    // Commands recorded during a system's OnUpdate and played back right after it. Commands aimed at an entity that
    // is gone by then are skipped; Add/Set without an entity target the entity the last CreateEntity made.
    public sealed partial class EntityCommandBuffer
    {
        private readonly List<Action<EntityManager>> _commands = new List<Action<EntityManager>>();
        private Entity _last;

        public void CreateEntity() => _commands.Add(em => _last = em.CreateEntity());
        public void CreateEntity(EntityArchetype archetype) => _commands.Add(em => _last = em.CreateEntity(archetype));
        public void AddComponent<T>(Entity entity, T component) where T : struct, IComponentData => _commands.Add(em => Put(em, entity, component));
        public void AddComponent<T>(T component) where T : struct, IComponentData => _commands.Add(em => Put(em, _last, component));
        /// <summary>
        /// SetComponent shares Put with AddComponent and adds the component when the entity lacks
        /// it, whereas Unity throws on SetComponent for a component the entity does not have.
        /// </summary>
        public void SetComponent<T>(Entity entity, T component) where T : struct, IComponentData => _commands.Add(em => Put(em, entity, component));
        public void SetComponent<T>(T component) where T : struct, IComponentData => _commands.Add(em => Put(em, _last, component));
        public void RemoveComponent<T>(Entity entity) => _commands.Add(em => em.Find(entity)?.Components.Remove(typeof(T)));
        public void DestroyEntity(Entity entity) => _commands.Add(em => em.DestroyEntity(entity));

        private static void Put<T>(EntityManager em, Entity entity, T component)
        {
            if (em.Exists(entity)) em.Set(entity, typeof(T), component);
        }

        internal void Playback(EntityManager em)
        {
            var commands = _commands.ToArray();
            _commands.Clear();
            foreach (var c in commands) c(em);
        }
    }

    public partial struct DynamicBuffer<T> where T : struct
    {
        private readonly List<T> _items;

        internal DynamicBuffer(List<T> items) { _items = items; }

        public int Length => _items.Count;
        public T this[int index] { get => _items[index]; set => _items[index] = value; }

        public void CopyFrom(T[] values)
        {
            _items.Clear();
            _items.AddRange(values);
        }
    }
}
