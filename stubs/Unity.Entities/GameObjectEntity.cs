// Stand-in for Unity.Entities.GameObjectEntity and ComponentDataWrapper<T> (ECS package, hybrid components).
// While enabled, a GameObjectEntity keeps an entity in World.Active for its GameObject: each wrapper's Value as a
// struct component and every other component (Transform, Rigidbody, MonoBehaviours...) as a class component.
// Disabling it destroys the entity. A wrapper enabled later joins the existing entity; setting Value writes through.
using System;
using UnityEngine;

namespace Unity.Entities
{
    public partial class GameObjectEntity : MonoBehaviour
    {
        public EntityManager EntityManager { get; private set; }
        public Entity Entity { get; private set; }

        internal bool IsLive => EntityManager != null && EntityManager.Exists(Entity);

        private void OnEnable()
        {
            EntityManager = World.Active.GetOrCreateManager<EntityManager>();
            Entity = EntityManager.CreateEntity();
            foreach (var c in GetComponents<Component>())
            {
                if (c is ComponentDataWrapperBase w) EntityManager.Set(Entity, w.DataType, w.BoxedValue);
                else EntityManager.Set(Entity, c.GetType(), c);
            }
        }

        private void OnDisable()
        {
            if (IsLive) EntityManager.DestroyEntity(Entity);
            EntityManager = null;
            Entity = Entity.Null;
        }
    }

    [RequireComponent(typeof(GameObjectEntity))]
    public abstract partial class ComponentDataWrapperBase : MonoBehaviour
    {
        internal abstract Type DataType { get; }
        internal abstract object BoxedValue { get; }

        private void OnEnable()
        {
            var owner = GetComponent<GameObjectEntity>();
            if (owner != null && owner.IsLive) owner.EntityManager.Set(owner.Entity, DataType, BoxedValue);
        }
    }

    public partial class ComponentDataWrapper<T> : ComponentDataWrapperBase where T : struct, IComponentData
    {
        [SerializeField] private T m_SerializedData;

        public T Value
        {
            get => m_SerializedData;
            set
            {
                m_SerializedData = value;
                var owner = GetComponent<GameObjectEntity>();
                if (owner != null && owner.IsLive) owner.EntityManager.Set(owner.Entity, typeof(T), value);
            }
        }

        internal override Type DataType => typeof(T);
        internal override object BoxedValue => m_SerializedData;
    }
}
