/*
 * Reacts to unprocessed collision events whose Self is on a ball layer, choosing the response by
 * the layer of the other entity. A pocket hit gives the ball an InPocketTransition with the pocket
 * id and the realtime clock, and removes its Torque. A ball hit creates a HitBallWitBallEvent
 * entity and a HittedBallsRecord. A wall hit creates a HittedWallRecord with the contact position.
 * The three layer checks are separate ifs, so a layer matching several of them triggers each
 * matching reaction. Archetypes are built once when the system is created, and the new entities
 * are queued through PostUpdateCommands, so they exist only after this update finishes.
 */
using System;
using Unity.Entities;
using UnityEngine;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    /// <summary>
    /// Processing hit and pocket events. Out of it InPocketTransition event and records of collisions are created.
    /// </summary>
    [UpdateInGroup(typeof(PhysicSystemsGroup))]
    [DisableAutoCreation]
    public class CollisionSystem : XPoolStateSystem
    {
        private readonly GuidelineSettings _guidelineSettings;

        [Inject] private CollisionData _collisionData;

        //Event

        private EntityArchetype _collisionBallWitBallEventArchetype;

        //Records

        private EntityArchetype _hittedBallsRecordArchetype;
        private EntityArchetype _hittedWallRecordArchetype;

        public CollisionSystem(GuidelineSettings guidelineSettings)
        {
            _guidelineSettings = guidelineSettings;
        }

        protected override void OnCreateManager()
        {
            // The event archetype carries EventLifetime, while both record archetypes carry
            // CueingStartClean instead.
            _collisionBallWitBallEventArchetype = EntityManager.CreateArchetype(
                typeof(HitBallWitBallEvent),
                typeof(EventLifetime));

            _hittedBallsRecordArchetype = EntityManager.CreateArchetype(
                typeof(HittedBallsRecord),
                typeof(CueingStartClean));

            _hittedWallRecordArchetype = EntityManager.CreateArchetype(
                typeof(HittedWallRecord),
                typeof(CueingStartClean));
        }

        protected override void OnTrickShot()
        {
            base.OnTrickShot();

            for (int i = 0; i < _collisionData.Length; i++)
            {
                CollisionEvent collisionEvent = _collisionData.Collision[i];

                int selfLayer = collisionEvent.SelfLayer;
                int otherLayer = collisionEvent.OtherLayer;

                if (_guidelineSettings.IsBall(selfLayer))
                {
                    if (_guidelineSettings.IsPocket(otherLayer))
                    {
                        Entity pocket = collisionEvent.Other;
                        // The other entity must have a Pocket component, because GetComponentData
                        // requires it.
                        int pocketId = EntityManager.GetComponentData<Pocket>(pocket).Id;
                        // An id of zero is only logged, and the transition is still added with
                        // that id.
                        if (pocketId == 0)
                        {
                            LogError("Pocket id can't be zero!");
                        }

                        InPocketTransition transition = new InPocketTransition
                            {Id = pocketId, Time = Time.realtimeSinceStartup};

                        Entity ball = collisionEvent.Self;

                        // Torque is removed only when AddComponent returns true.
                        if (AddComponent(ball, transition))
                        {
                            RemoveComponent<Torque>(ball);
                        }
                    }

                    if (_guidelineSettings.IsBall(otherLayer))
                    {
                        CreateHitBallWithBallEvent(collisionEvent.Self, collisionEvent.Other);
                        CreateHittedBallsRecord(collisionEvent.Self, collisionEvent.Other);
                    }

                    if (_guidelineSettings.IsWall(otherLayer))
                    {
                        CreateHittedWallRecord(collisionEvent.Self, collisionEvent.Position);
                    }
                }
            }
        }

        private void CreateHitBallWithBallEvent(Entity self, Entity other)
        {
            LogInfo($"CreateHitBallWithBallEvent Frame={Time.frameCount}");
            PostUpdateCommands.CreateEntity(_collisionBallWitBallEventArchetype);
            // With no entity given, SetComponent applies to the entity created by the command just
            // before it.
            PostUpdateCommands.SetComponent(new HitBallWitBallEvent { First = self, Second = other });
        }

        private void CreateHittedBallsRecord(Entity self, Entity other)
        {
            LogInfo($"CreateHitBallWithBallRecord");
            PostUpdateCommands.CreateEntity(_hittedBallsRecordArchetype);
            PostUpdateCommands.SetComponent(new HittedBallsRecord
            {
                First = self,
                Second = other,
                HitTimeInTicks = DateTime.Now.Ticks
            });
        }

        private void CreateHittedWallRecord(Entity ball, Vector3 position)
        {
            LogInfo($"CreateHittedWallRecord");
            PostUpdateCommands.CreateEntity(_hittedWallRecordArchetype);
            PostUpdateCommands.SetComponent(new HittedWallRecord
            {
                Ball = ball,
                Position = position,
                HitTimeInTicks = DateTime.Now.Ticks
            });
        }

        private struct CollisionData
        {
            public readonly int Length;
            public EntityArray Entities;
            public ComponentDataArray<CollisionEvent> Collision;
            /// <summary>
            /// Events already tagged EventProcessed are skipped. No code here adds that tag.
            /// </summary>
            private SubtractiveComponent<EventProcessed> _eventProcessed;
        }
    }
}
