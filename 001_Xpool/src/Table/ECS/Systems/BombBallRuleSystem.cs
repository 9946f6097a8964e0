/*
 * Turns unprocessed collision events into bomb-ball fouls. Each frame it walks every
 * CollisionEvent entity that lacks EventProcessed and marks it processed. If the other body
 * carries BombBall, it queues a boss phrase event and a foul entity. All structural changes go
 * through PostUpdateCommands, so they apply after the loop and the injected arrays stay valid
 * while it iterates.
 */
using Unity.Collections;
using Unity.Entities;
using XPool.GameData.StaticData.Rules;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(NegativeRulesSystemsGroup))]
    public class BombBallRuleSystem : ComponentSystem
    {
        [Inject] CollisionData _collisionData;

        EntityArchetype _foulArchetype;

        protected override void OnCreateManager()
        {
            _foulArchetype = EntityManager.CreateArchetype(typeof(Foul), typeof(CueingStartClean));
        }

        protected override void OnUpdate()
        {
            for (int i = 0; i < _collisionData.Length; i++)
            {
                // Every collision is marked, bomb or not, so the subtractive filter drops it from
                // later frames.
                PostUpdateCommands.AddComponent(_collisionData.Entities[i], new EventProcessed());

                var otherEntity = _collisionData.Collision[i].Other;

                if (EntityManager.HasComponent<BombBall>(otherEntity))
                {
                    // A CreateEntity with no archetype is the target of the AddComponent calls
                    // below that take no entity argument.
                    PostUpdateCommands.CreateEntity();
                    PostUpdateCommands.AddComponent(new BossPhraseEvent { FailedRuleType = RuleType.AvoidHittingTheBall });
                    PostUpdateCommands.AddComponent(new EventLifetime());

                    // The Foul entity is what the FoulData queries in the combo systems count.
                    PostUpdateCommands.CreateEntity(_foulArchetype);
                }
            }
        }

        struct CollisionData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly]
            public ComponentDataArray<CollisionEvent> Collision;
            /// <summary>
            /// Leaves out collisions already marked processed.
            /// </summary>
            SubtractiveComponent<EventProcessed> _eventProcessed;
        }
    }
}
