/*
 * Finishes pocketing during a trick shot. A ball that has been in InPocketTransition for more than
 * a second of real time becomes non-interactable and gains InPocket with its pocket id. It also
 * gains InPocketAtTheCurrentTurn stamped with the current time in ticks and loses
 * InPocketTransition, and a PocketedBallEvent is queued for it. When cueing starts,
 * InPocketAtTheCurrentTurn is stripped from every ball, so the pocketed-this-turn queries in the
 * combo systems only see balls from the shot just played.
 */
using System;
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(PhysicSystemsGroup))]
    public class PocketSystem : XPoolStateSystem
    {
        EntityArchetype _pocketedBallEntityArchetype;

        [Inject] BallData _ballData;
        [Inject] TurnPocketedBallsData _turnPocketedBallsData;

        protected override void OnCreateManager()
        {
            _pocketedBallEntityArchetype = EntityManager.CreateArchetype(typeof(PocketedBallEvent), typeof(EventLifetime));
        }

        protected override void OnTrickShot()
        {
            base.OnTrickShot();
            
            for (int i = 0; i < _ballData.Length; i++)
            {
                // The transition Time is compared with realtimeSinceStartup. For example, a ball
                // that entered at 10.2 s is finalised on the first trick-shot frame after 11.2 s.
                if((Time.realtimeSinceStartup - _ballData.Pocket[i].Time) > 1.0f)
                {                    
                    _ballData.Components[i].SetNotInteractable();

                    var pocketId = _ballData.Pocket[i].Id;
                    // Zero is logged as an error, but the ball is still given InPocket with id 0.
                    if(pocketId == 0)
                        LogError("Pocket id can't be zero!", null);

                    AddComponent(_ballData.Entities[i], new InPocket { Id = pocketId });

                    // Ticks come from local wall-clock DateTime.Now, a different clock from the
                    // realtimeSinceStartup check above.
                    var inPocketAtTheCurrentTurn = new InPocketAtTheCurrentTurn
                    {
                        PocketingTimeInTicks = DateTime.Now.Ticks
                    };
                    AddComponent(_ballData.Entities[i], inPocketAtTheCurrentTurn);

                    // Removing InPocketTransition takes the ball out of the BallData query, so
                    // each ball is finalised once.
                    RemoveComponent<InPocketTransition>(_ballData.Entities[i]);

                    PostUpdateCommands.CreateEntity(_pocketedBallEntityArchetype);
                    // Value holds the pocketed ball entity; SetComponent with no entity argument
                    // writes to the event created on the line above.
                    PostUpdateCommands.SetComponent(new PocketedBallEvent { Value = _ballData.Entities[i] });
                }
            }
        }

        protected override void OnCueingStart()
        {
            // Clears the per-turn marker from every ball that still has it, while InPocket stays.
            for (int i = 0; i < _turnPocketedBallsData.Length; i++)
                RemoveComponent<InPocketAtTheCurrentTurn>(_turnPocketedBallsData.Entities[i]);
        }

        private struct BallData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly]
            public ComponentDataArray<Ball> Ball;
            [ReadOnly]
            public ComponentDataArray<InPocketTransition> Pocket;
            public ComponentArray<BallComponents> Components;
        }

        private struct TurnPocketedBallsData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly]
            public ComponentDataArray<Ball> Ball;
            [ReadOnly]
            public ComponentDataArray<InPocketAtTheCurrentTurn> InPocketAtTheCurrentTurn;
        }
    }
}
