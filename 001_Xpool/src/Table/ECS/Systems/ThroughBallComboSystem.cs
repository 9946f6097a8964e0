/*
 * At the end of a trick shot, emits one ThroughBallComboEvent for each non-white ball pocketed
 * this turn that has no HittedBallsRecord with that ball as First and the white ball as Second.
 * The first WhiteBall entity is taken as the cue ball. ComboValidationSystem reports any number of
 * these events as one combo.
 */
using Unity.Entities;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(PositiveRulesSystemsGroup))]
    [UpdateBefore(typeof(ComboValidationSystem))]
    public class ThroughBallComboSystem : XPoolStateSystem
    {
        [Inject] HittedBallsRecordData _hittedBallsRecordData;
        [Inject] WhiteBallData _whiteBallsData;
        [Inject] BallsInPocketData _ballsInPocketData;

        EntityArchetype _throughBallComboEventArchetype;

        protected override void OnCreateManager()
        {
            _throughBallComboEventArchetype = EntityManager.CreateArchetype(typeof(ThroughBallComboEvent), typeof(EventLifetime));
        }
        
        protected override void OnTrickShotEnd()
        {
            base.OnTrickShotEnd();

            for (int i = 0; i < _ballsInPocketData.Length; i++)
            {
                var ball = _ballsInPocketData.Entities[i];

                // Example: with two balls pocketed and one of them recorded as First with the
                // white ball as Second, only the other ball produces an event.
                if (ValidateBallOnCombo(ball))
                    PostUpdateCommands.CreateEntity(_throughBallComboEventArchetype);
            }
        }

        private bool ValidateBallOnCombo(Entity ball)
        {
            // Requires at least one WhiteBall entity; index 0 is taken as the cue ball.
            var whiteBall = _whiteBallsData.Entities[0];

            // A linear scan over all records for each pocketed ball. A record with the white ball
            // as First does not match.
            for (int j = 0; j < _hittedBallsRecordData.Length; j++)
            {
                var ballRecord = _hittedBallsRecordData.HittedBallsRecords[j];

                if(ballRecord.First == ball && ballRecord.Second == whiteBall)
                    return false;
            }

            return true;
        }

        private struct BallsInPocketData
        {
            public readonly int Length;
            public EntityArray Entities;
            /// <summary>
            /// This query does not require the Ball component, unlike the pocketed-ball queries of
            /// the other combo systems.
            /// </summary>
            public readonly ComponentDataArray<InPocketAtTheCurrentTurn> BallsInPocket;
            public SubtractiveComponent<WhiteBall> WhiteBall;
        }

        private struct HittedBallsRecordData
        {
            public readonly int Length;
            public EntityArray Entities;
            public ComponentDataArray<HittedBallsRecord> HittedBallsRecords;
        }

        private struct WhiteBallData
        {
            public readonly int Length;
            public EntityArray Entities;
            public readonly ComponentDataArray<WhiteBall> WhiteBall;
        }
    }
}
