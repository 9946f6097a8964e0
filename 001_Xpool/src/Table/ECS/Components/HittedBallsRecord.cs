/*
 * Records two hit entities and the hit time in ticks.
 */
using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    public struct HittedBallsRecord : IComponentData
    {
        public Entity First;
        public Entity Second;
        public long HitTimeInTicks;
    }
}
