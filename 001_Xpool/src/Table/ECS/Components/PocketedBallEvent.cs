/*
 * ECS event holding the entity of a pocketed ball.
 */
using Infra.Core;
using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    public struct PocketedBallEvent : IComponentData
    {
        public Entity Value;
    }
}
