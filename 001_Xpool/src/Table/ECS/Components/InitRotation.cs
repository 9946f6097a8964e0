/*
 * Serializable ECS component holding an initial rotation quaternion.
 */
using Unity.Entities;
using UnityEngine;

namespace XPool.Table.ECS.Components
{
    [System.Serializable]
    public struct InitRotation : IComponentData
    {
        public Quaternion Value;
    }
}
