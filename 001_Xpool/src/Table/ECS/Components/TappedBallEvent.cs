/*
 * ECS event carrying the position of a ball tap.
 */
using Unity.Entities;
using UnityEngine;

namespace XPool.Table.ECS.Components
{
    public struct TappedBallEvent : IComponentData
    {
        public Vector3 Position;
    }
}
