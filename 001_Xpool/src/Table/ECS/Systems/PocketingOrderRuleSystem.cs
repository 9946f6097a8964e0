/*
 * Enforces sinking balls in order. When a trick shot ends without a Foul entity, it collects the
 * Ids of the non-white balls pocketed this turn and compares them with the ball
 * NextBallPocketedHandler currently expects. If the expected ball is among them, the handler is
 * told to move its target. If other balls went down without it, a BossPhraseEvent for
 * SinkBallsInOrder and a Foul entity are queued through PostUpdateCommands.
 */
using System.Collections.Generic;
using Unity.Collections;
using Unity.Entities;
using XPool.GameData.StaticData.Rules;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;
using XPool.Table.Handler;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(NegativeRulesSystemsGroup))]
    public class PocketingOrderRuleSystem : XPoolStateSystem
    {
        private readonly NextBallPocketedHandler _nextBallPocketedHandler;

        [Inject] private FoulData _foulData;
        [Inject] private PocketedBallData _ballsPocketedInTheCurrentTurn;
        private bool _firstHitProcessed;
        private bool _targetBallWasPocketed;
        private bool _isTrickStarting;
        private EntityArchetype _foulArchetype;
        
        public PocketingOrderRuleSystem(NextBallPocketedHandler nextBallPocketedHandler)
        {
            _nextBallPocketedHandler = nextBallPocketedHandler;
        }

        protected override void OnCreateManager()
        {
            _foulArchetype = EntityManager.CreateArchetype(typeof(Foul), typeof(CueingStartClean));
        }

        protected override void OnTrickShotEnd()
        {
            base.OnTrickShotEnd();
            
            // With a Foul already present, no second foul is queued and the expected ball is not
            // advanced.
            if (_foulData.Length > 0)
            {
                return;
            }

            var ballIds = new List<byte>(_ballsPocketedInTheCurrentTurn.Length);
            
            for (int i = 0; i < _ballsPocketedInTheCurrentTurn.Length; i++)
            {
                ballIds.Add(_ballsPocketedInTheCurrentTurn.Ball[i].Id);
            }
            
            var currentBallId = _nextBallPocketedHandler.GetCurrentBallId();

            // Example: the handler expects Id 3. Pocketed {5, 3} passes the whole list to
            // TryUpdateNextTarget; pocketed {5} queues the foul; nothing pocketed does neither.
            if (ballIds.Contains(currentBallId))
            {
                _nextBallPocketedHandler.TryUpdateNextTarget(ballIds);
            }
            else if (ballIds.Count > 0)
            {
                PostUpdateCommands.CreateEntity();
                PostUpdateCommands.AddComponent(new BossPhraseEvent
                    {
                        FailedRuleType = RuleType.SinkBallsInOrder
                    });
                PostUpdateCommands.AddComponent(default(EventLifetime));
                // Same archetype as the other foul rules: Foul plus CueingStartClean.
                PostUpdateCommands.CreateEntity(_foulArchetype);
            }
        }

        private struct PocketedBallData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<Ball> Ball;
            [ReadOnly] public ComponentDataArray<InPocketAtTheCurrentTurn> InPocket;
            public SubtractiveComponent<WhiteBall> WhiteBall;
        }

        private struct FoulData
        {
            public readonly int Length;
            [ReadOnly] public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<Foul> Foul;
        }
    }
}
