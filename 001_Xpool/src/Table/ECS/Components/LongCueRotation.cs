/*
 * Serializable ECS component with an angle and a speed for cue rotation.
 */
using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    [System.Serializable]
    public struct LongCueRotation : IComponentData
    {
        public float Angle;
        public float Speed;
    }
}
