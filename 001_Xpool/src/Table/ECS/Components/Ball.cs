/*
 * ECS component with a byte id, initial position and last frame's position.
 */
using Unity.Entities;
using UnityEngine;

namespace XPool.Table.ECS.Components
{
    [System.Serializable]
    public struct Ball : IComponentData
    {
        public byte    Id;
        public Vector3 InitPosition;
        public Vector3 PreviousFramePosition;
    }
}
