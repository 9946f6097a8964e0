/*
 * ECS component tagging an entity with an int pocket id.
 */
using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    public struct InPocket : IComponentData
    {
        public int Id;
    }
}
