/*
 * ECS component storing the pocketing time as ticks.
 */
using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    public struct InPocketAtTheCurrentTurn : IComponentData
    {
        public long PocketingTimeInTicks;
    }
}
