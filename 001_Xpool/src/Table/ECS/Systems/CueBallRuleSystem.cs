/*
 * Turns a pocketed cue ball into a foul. Each update it stops early while any Foul entity exists.
 * Otherwise, for every white ball carrying InPocketAtTheCurrentTurn, it queues through
 * PostUpdateCommands a BossPhraseEvent entity naming the broken rule, plus a Foul entity. The rule
 * type depends on whether any object ball is still on the table.
 */
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
using XPool.GameData.StaticData.Rules;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;
using XLog;
using XLog.Unity;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(NegativeRulesSystemsGroup))]
    public class CueBallRuleSystem : EcsBaseSystem
    {
        [Inject] private WhiteBallData _whiteBallData;
        [Inject] private ObjectBallData _objectBallData;
        [Inject] private FoulData _foulData;

        private EntityArchetype _foulArchetype;

        private static readonly XLog.Logger Logger = LogManager.Default.GetLogger(nameof(CueBallRuleSystem));

        public CueBallRuleSystem() : base(LogLevel.Info)
        {
        }

        protected override void OnCreateManager()
        {
            // Archetype for each queued foul: Foul plus CueingStartClean.
            _foulArchetype = EntityManager.CreateArchetype(typeof(Foul), typeof(CueingStartClean));
        }

        protected override void OnUpdate()
        {
            // Once a queued Foul has been played back, later updates stop here while it exists. So
            // a pocketed cue ball does not add a new foul every frame.
            if (_foulData.Length > 0)
            {
                return;
            }

            // Counts only balls that are not white, bomb or optional and have no InPocket.
            // Example: two such balls left gives CueBallSink; none left gives
            // CueBallTrickFailSink.
            var IsAnyBallLeft = _objectBallData.Length > 0;

            for (int i = 0; i < _whiteBallData.Length; i++)
            {
                Logger.Info(XPoolLogGroups.EcsSystems, $"White ball pocketed.");

                // CreateEntity with no archetype, followed by AddComponent with no entity, targets
                // the entity just created in the buffer. So the phrase event and its EventLifetime
                // end up on one entity.
                PostUpdateCommands.CreateEntity();
                PostUpdateCommands.AddComponent(new BossPhraseEvent
                    {
                        FailedRuleType = IsAnyBallLeft ? RuleType.CueBallSink : RuleType.CueBallTrickFailSink
                    });
                PostUpdateCommands.AddComponent(default(EventLifetime));
                PostUpdateCommands.CreateEntity(_foulArchetype);
            }
        }

        private struct WhiteBallData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<Ball> Ball;
            [ReadOnly] public ComponentDataArray<WhiteBall> WhiteBall;
            [ReadOnly] public ComponentDataArray<InPocketAtTheCurrentTurn> InPocket;
        }

        private struct ObjectBallData
        {
            public readonly int Length;
            [ReadOnly] public ComponentDataArray<Ball> Ball;
            public SubtractiveComponent<WhiteBall> WhiteBall;
            public SubtractiveComponent<BombBall> BombBall;
            public SubtractiveComponent<OptionalBall> OptionalBall;
            public SubtractiveComponent<InPocket> InPocket;
        }

        private struct FoulData
        {
            public readonly int Length;
            [ReadOnly] public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<Foul> Foul;
        }
    }
}
