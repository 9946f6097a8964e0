/*
 * ECS event data for one collision: both entities, their layers, impact power and position.
 */
using Unity.Entities;
using UnityEngine;

namespace XPool.Table.ECS.Components
{
    public struct CollisionEvent : IComponentData
    {
        public int        OtherLayer;
        public int        SelfLayer;
        public float      Power;
        public Entity     Self;
        public Entity     Other;
        public Vector3 Position;
    }
}
