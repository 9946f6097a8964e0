/*
 * Stores a change start time in ticks, a value to return to and a duration in seconds.
 */
using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    public struct FixedUpdateChange : IComponentData
    {
        public long ChangeDateTimeInTicks;
        public float ValueToReturn;
        public float ChangeDurationInSec;
    }
}
