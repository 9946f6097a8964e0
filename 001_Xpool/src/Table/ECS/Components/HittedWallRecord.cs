/*
 * Records a ball entity's wall hit with its position and tick time.
 */
using Unity.Entities;
using UnityEngine;

namespace XPool.Table.ECS.Components
{
    public struct HittedWallRecord : IComponentData
    {
        public Entity Ball;
        public Vector3 Position;
        public long HitTimeInTicks;
    }
}
