/*
 * Dynamic buffer element storing a ball entity, position and pocket value; ten elements fit
 * inline.
 */
using Unity.Entities;
using Unity.Mathematics;

namespace XPool.Table.ECS.Components
{
    [InternalBufferCapacity(10)]
    public struct BallRecord : IBufferElementData
    {
        public Entity  BallEntity;
        public float3 Position;
        public int InPocket;
    }
}
