/*
 * ECS component holding a single float lifetime value.
 */
using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    public struct Lifetime : IComponentData
    {
        public float Value;
    }
}
