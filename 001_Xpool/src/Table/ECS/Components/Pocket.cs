/*
 * Serializable ECS component giving a pocket its int id.
 */
using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    [System.Serializable]
    public struct Pocket : IComponentData
    {
        public int Id;
    }
}
