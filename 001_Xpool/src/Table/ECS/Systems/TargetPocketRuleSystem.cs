/*
 * Fouls balls sunk in a blocked pocket. On each trick-shot call with no Foul entity present, every
 * non-white ball pocketed this turn has the Id of its InPocket component checked by
 * TargetPocketHandler.IsCorrectPocket. Each failure queues a BossPhraseEvent for BlockedPockets
 * plus a Foul entity through PostUpdateCommands.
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
    public class TargetPocketRuleSystem : XPoolStateSystem
    {
        private readonly TargetPocketHandler _targetPocketHandler;
        [Inject] private FoulData _foulData;
        [Inject] private PocketedBallData _pocketedBall;
        /// <summary>
        /// Foul plus CueingStartClean, the same archetype the other foul rules use.
        /// </summary>
        private EntityArchetype _foulArchetype;

        public TargetPocketRuleSystem(TargetPocketHandler targetPocketHandler)
        {
            _targetPocketHandler = targetPocketHandler;
        }

        protected override void OnCreateManager()
        {
            _foulArchetype = EntityManager.CreateArchetype(typeof(Foul), typeof(CueingStartClean));
        }
        
        protected override void OnTrickShot()
        {
            base.OnTrickShot();
            
            // Entities are queued, so this guard only takes effect after playback: later calls see
            // the Foul and stop. Within one call, though, every ball in a wrong pocket adds its
            // own foul. Example: two balls in blocked pockets in the same update give two Foul
            // entities.
            if (_foulData.Length == 0)
            {
                for (int i = 0; i < _pocketedBall.Length; i++)
                {
                    var targetPocket = _pocketedBall.InPocket[i].Id;
                    if (!_targetPocketHandler.IsCorrectPocket(targetPocket))
                    {
                        PostUpdateCommands.CreateEntity();
                        PostUpdateCommands.AddComponent(new BossPhraseEvent
                            {
                                FailedRuleType = RuleType.BlockedPockets
                            });
                        PostUpdateCommands.AddComponent(default(EventLifetime));
                        PostUpdateCommands.CreateEntity(_foulArchetype);
                    }
                }
            }
        }

        private struct PocketedBallData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<Ball> Ball;
            [ReadOnly] public ComponentDataArray<InPocketAtTheCurrentTurn> InPocketAtTheCurrentTurn;
            [ReadOnly] public ComponentDataArray<InPocket> InPocket;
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
