/*
 * ECS event with a normalized force and the hit point.
 */
using Unity.Entities;
using UnityEngine;

namespace XPool.Table.ECS.Components
{
    public struct HitEvent : IComponentData
    {
        public float ForceNormalized;
        public Vector3 HitPoint;
    }
}
