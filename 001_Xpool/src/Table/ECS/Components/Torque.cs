/*
 * ECS component with a torque vector, its ForceMode and an activity time.
 */
using Unity.Entities;
using UnityEngine;

namespace XPool.Table.ECS.Components
{
    public struct Torque : IComponentData
    {
        public Vector3 Value;
        public ForceMode TorqueMode;
        public float ActivityTime;
    }
}
