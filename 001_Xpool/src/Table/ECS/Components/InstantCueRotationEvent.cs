/*
 * Serializable ECS event carrying one cue rotation angle.
 */
using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    [System.Serializable]
    public struct InstantCueRotationEvent : IComponentData
    {
        public float Angle;
    }
}
