/*
 * Serializable ECS component wrapping a physics RaycastHit result.
 */
using Unity.Entities;
using UnityEngine;

namespace XPool.Table.ECS.Components
{
    [System.Serializable]
    public struct RaycastData : IComponentData
    {
        public RaycastHit Value;
    }
}
