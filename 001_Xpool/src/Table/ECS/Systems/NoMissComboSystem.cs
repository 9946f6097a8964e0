/*
 * Tracks a run of consecutive trick shots that each pocket at least one non-white ball without a
 * foul. From the second such shot on, it emits a NoMissComboEvent carrying the streak index. The
 * count lives in this system instance across turns. Any shot that pockets nothing or has a foul
 * resets it to zero.
 */
using Unity.Entities;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(PositiveRulesSystemsGroup))]
    [UpdateBefore(typeof(ComboValidationSystem))]
    public class NoMissComboSystem : XPoolStateSystem
    {
        [Inject] FoulData _foulData;
        [Inject] PocketedBallData _ballsPocketedInTheCurrentTurn;
        [Inject] BallData _ballData;

        EntityArchetype _comboEventArchetype;
        /// <summary>
        /// Number of consecutive clean pocketing shots so far.
        /// </summary>
        int _comboCount;

        protected override void OnCreateManager()
        {
            _comboEventArchetype = EntityManager.CreateArchetype(typeof(NoMissComboEvent), typeof(EventLifetime));
        }

        protected override void OnTrickShotEnd()
        {
            if(_ballsPocketedInTheCurrentTurn.Length > 0 && _foulData.Length == 0)
            {
                _comboCount++;

                // Also needs more than one non-white Ball entity. Example: clean pocketing shots
                // in three turns give counts 1, 2 and 3, which produce no event, then
                // HotStreakIndex 1, then HotStreakIndex 2.
                if (_ballData.Length > 1 && _comboCount > 1)
                {
                    PostUpdateCommands.CreateEntity(_comboEventArchetype);
                    // SetComponent with no entity argument writes to the entity created on the
                    // line above.
                    PostUpdateCommands.SetComponent(new NoMissComboEvent { HotStreakIndex = _comboCount - 1 });
                }
            }
            else
                _comboCount = 0;
        }

        private struct BallData
        {
            public readonly int Length;
            public EntityArray Entities;
            public readonly ComponentDataArray<Ball> Ball;
            public SubtractiveComponent<WhiteBall> WhiteBall;
        }

        private struct FoulData
        {
            public readonly int Length;
            public readonly EntityArray Entities;
            public readonly ComponentDataArray<Foul> Foul;
        }

        private struct PocketedBallData
        {
            public readonly int Length;
            public EntityArray Entities;
            public readonly ComponentDataArray<Ball> Ball;
            public readonly ComponentDataArray<InPocketAtTheCurrentTurn> InPocket;
            public SubtractiveComponent<WhiteBall> WhiteBall;
        }
    }
}
