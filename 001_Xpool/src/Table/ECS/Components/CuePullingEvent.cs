/*
 * ECS component carrying a single float power for cue pulling.
 */
using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    [System.Serializable]
    public struct CuePullingEvent : IComponentData
    {
        public float Power;
    }
}
