/*
 * Advances goal progress for balls sunk in a shot without a foul. When a trick shot ends with at
 * least one non-white ball pocketed this turn and no Foul entity present, each pocketed entity is
 * matched against the target-ball group. The matching ball's Id is passed to
 * GoalHandler.AdvanceProgress. It runs after ComboValidationSystem in the positive rules group.
 */
using Unity.Collections;
using Unity.Entities;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;
using XPool.Table.Handler;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(PositiveRulesSystemsGroup))]
    [UpdateAfter(typeof(ComboValidationSystem))]
    public class GoalTrackingSystem : XPoolStateSystem
    {
        private GoalHandler _goalHandler;

        public GoalTrackingSystem(GoalHandler goalHandler)
        {
            _goalHandler = goalHandler;
        }
        
        [Inject] private FoulData _foulData;
        [Inject] private PocketedBallData _ballsPocketedInTheCurrentTurn;
        [Inject] private TargetBallData _balls;

        protected override void OnTrickShotEnd()
        {
            base.OnTrickShotEnd();

            if (_ballsPocketedInTheCurrentTurn.Length > 0 && _foulData.Length == 0)
            {
                for (var i = 0; i < _ballsPocketedInTheCurrentTurn.Length; i++)
                {
                    // The nested search filters out bomb and optional balls: a pocketed ball
                    // counts only if its entity also appears in TargetBallData. Each match
                    // advances progress once. With n pocketed and m target balls, this costs n
                    // times m comparisons.
                    for (var j = 0; j < _balls.Length; j++)
                    {
                        if (_balls.Entities[j] == _ballsPocketedInTheCurrentTurn.Entities[i])
                        {
                            _goalHandler.AdvanceProgress(_balls.Ball[j].Id);
                        }
                    }
                }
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

        private struct TargetBallData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<Ball> Ball;
            public SubtractiveComponent<WhiteBall> WhiteBall;
            public SubtractiveComponent<BombBall> BombBall;
            public SubtractiveComponent<OptionalBall> OptionalBall;
        }

        private struct FoulData
        {
            public readonly int Length;
            [ReadOnly] public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<Foul> Foul;
        }
    }
}
