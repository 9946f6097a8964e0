/*
 * ECS event naming the two ball entities that hit each other.
 */
using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    public struct HitBallWitBallEvent : IComponentData
    {
        public Entity First;
        public Entity Second;
    }
}
