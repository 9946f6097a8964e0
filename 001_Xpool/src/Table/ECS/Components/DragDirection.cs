/*
 * ECS component holding a 2D drag direction vector.
 */
using Unity.Entities;
using UnityEngine;

namespace XPool.Table.ECS.Components
{
    [System.Serializable]
    public struct DragDirection : IComponentData
    {
        public Vector2 Value;
    }
}
