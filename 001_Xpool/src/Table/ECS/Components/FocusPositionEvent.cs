/*
 * ECS event carrying one position to focus on.
 */
using Unity.Entities;
using UnityEngine;

namespace XPool.Table.ECS.Components
{
    public struct FocusPositionEvent : IComponentData
    {
        public Vector3 Position;
    }
}
