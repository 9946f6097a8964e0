/*
 * Serializable ECS component holding a single float initial position value.
 */
using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    [System.Serializable]
    public struct InitPosition : IComponentData
    {
        public float Value;
    }
}
