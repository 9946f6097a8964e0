/*
 * ECS component holding a single int record index.
 */
using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    public struct Record : IComponentData
    {
        public int Index;
    }
}
