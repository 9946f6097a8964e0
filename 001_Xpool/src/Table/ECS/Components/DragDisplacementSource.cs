/*
 * ECS component holding a 2D displacement source vector for dragging.
 */
using Unity.Entities;
using UnityEngine;

namespace XPool.Table.ECS.Components
{
    public struct DragDisplacementSource : IComponentData
    {
        public Vector2 Value;
    }
}
