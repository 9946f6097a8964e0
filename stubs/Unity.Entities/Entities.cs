// Stand-in for Unity.Entities (Unity's ECS package, old injection API): entity handles, component types and
// archetypes, the component marker interfaces and the attributes that steer systems.
using System;

namespace Unity.Entities
{
    public interface IComponentData { }

    public interface IBufferElementData { }

    public partial struct Entity : IEquatable<Entity>
    {
        public int Index;
        public int Version;

        public static Entity Null => default(Entity);

        public bool Equals(Entity other) => Index == other.Index && Version == other.Version;
        public override bool Equals(object obj) => obj is Entity e && Equals(e);
        public override int GetHashCode() => Index * 397 ^ Version;
        public static bool operator ==(Entity a, Entity b) => a.Equals(b);
        public static bool operator !=(Entity a, Entity b) => !a.Equals(b);
        public override string ToString() => "Entity(" + Index + ":" + Version + ")";
    }

    public partial struct ComponentType
    {
        internal Type Type;

        public static ComponentType Create<T>() => new ComponentType { Type = typeof(T) };

        public static implicit operator ComponentType(Type type) => new ComponentType { Type = type };
    }

    public partial struct EntityArchetype
    {
        /// <summary>
        /// Only the array passed to CreateArchetype is kept, whereas a Unity archetype refers to
        /// shared archetype data held by its EntityManager.
        /// </summary>
        internal ComponentType[] Types;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed partial class InjectAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class DisableAutoCreationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class AlwaysUpdateSystemAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class UpdateInGroupAttribute : Attribute
    {
        public Type GroupType { get; }
        public UpdateInGroupAttribute(Type groupType) { GroupType = groupType; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed partial class UpdateBeforeAttribute : Attribute
    {
        public Type SystemType { get; }
        public UpdateBeforeAttribute(Type systemType) { SystemType = systemType; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed partial class UpdateAfterAttribute : Attribute
    {
        public Type SystemType { get; }
        public UpdateAfterAttribute(Type systemType) { SystemType = systemType; }
    }

    [AttributeUsage(AttributeTargets.Struct)]
    public sealed partial class InternalBufferCapacityAttribute : Attribute
    {
        public readonly int Capacity;
        public InternalBufferCapacityAttribute(int capacity) { Capacity = capacity; }
    }
}
