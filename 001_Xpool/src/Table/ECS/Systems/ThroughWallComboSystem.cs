/*
 * At the end of a trick shot, checks each non-white ball pocketed this turn for two patterns and
 * emits a ThroughWallComboEvent for each one that holds. The first pattern is a HittedWallRecord
 * of that ball at least one unit away from where the ball now sits. The second is a
 * HittedBallsRecord with the ball as First and the white ball as Second whose hit time is later
 * than a wall record of the white ball. One ball can therefore yield zero, one or two events, and
 * ComboValidationSystem reports any number of them as one combo.
 */
using Unity.Entities;
using UnityEngine;
using UnityEngine.Jobs;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(PositiveRulesSystemsGroup))]
    [UpdateBefore(typeof(ComboValidationSystem))]
    public class ThroughWallComboSystem : XPoolStateSystem
    {
        /// <summary>
        /// World-space distance between the position stored in a ball's wall record and its
        /// position when the trick shot ends.
        /// </summary>
        const float DefaultDistanceTreshold = 1f;

        [Inject] WallRecordData _wallRecordData;
        [Inject] BallRecordData _ballRecordData;
        [Inject] WhiteBallData _whiteBallData;
        [Inject] PocketsData _pocketsData;
        [Inject] PocketedBallData _ballsInPocketAtTheCurrentTurn;

        EntityArchetype _throughWallComboEventArchetype;

        protected override void OnCreateManager()
        {
            _throughWallComboEventArchetype = EntityManager.CreateArchetype(typeof(ThroughWallComboEvent), typeof(EventLifetime));
        }

        protected override void OnTrickShotEnd()
        {            
            for (int i = 0; i < _ballsInPocketAtTheCurrentTurn.Length; i++)
            {
                // The position is read at trick-shot end, while the ball is in the pocket.
                if(HasValidCollisionWithWall(_ballsInPocketAtTheCurrentTurn.Entities[i], _ballsInPocketAtTheCurrentTurn.Transforms[i].position))
                    PostUpdateCommands.CreateEntity(_throughWallComboEventArchetype);

                // Checked independently of the wall test above, so both may add an event for the
                // same ball.
                if(HasValidCollisionWithWhiteBall(_ballsInPocketAtTheCurrentTurn.Entities[i]))
                    PostUpdateCommands.CreateEntity(_throughWallComboEventArchetype);
            }
        }

        /// <summary>
        /// Any one wall record of this ball at or beyond the threshold is enough. For example, a
        /// wall hit at (0,0,0) with the ball now at (0.6,0,0.8) gives a distance of 1.0, which
        /// qualifies.
        /// </summary>
        private bool HasValidCollisionWithWall(Entity ball, Vector3 ballPosition)
        {
            for (int i = 0; i < _wallRecordData.Length; i++)
            {
                var wallRecord = _wallRecordData.HittedWallRecord[i];

                if (wallRecord.Ball == ball)
                {
                    var distance = (ballPosition - wallRecord.Position).magnitude;

                    if (distance >= DefaultDistanceTreshold)
                        return true;
                }
            }

            return false;
        }

        private bool HasValidCollisionWithWhiteBall(Entity ball)
        {
            // Requires at least one WhiteBall entity; index 0 is taken as the cue ball.
            var whiteBall = _whiteBallData.Entities[0];

            for (int i = 0; i < _ballRecordData.Length; i++)
            {
                var ballRecord = _ballRecordData.HittedBallsRecord[i];

                if (ballRecord.First == ball && ballRecord.Second == whiteBall)
                {
                    // Picks the tick-based overload with the white ball, so the white ball must
                    // have a wall record earlier than the hit on this ball.
                    if(HasValidCollisionWithWall(whiteBall ,ballRecord.HitTimeInTicks))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Chosen by parameter type: a long time selects this check, and a Vector3 selects the
        /// distance check above.
        /// </summary>
        private bool HasValidCollisionWithWall(Entity ball, long nextActionTimeInTicks)
        {
            for (int i = 0; i < _wallRecordData.Length; i++)
            {
                var wallRecord = _wallRecordData.HittedWallRecord[i];

                if (wallRecord.Ball == ball)
                {
                    // Strictly later: a wall hit with the same tick count does not qualify.
                    if (nextActionTimeInTicks > wallRecord.HitTimeInTicks)
                        return true;
                }
            }

            return false;
        }

        private struct BallRecordData
        {
            public readonly int Length;
            public readonly EntityArray Entities;
            public readonly ComponentDataArray<HittedBallsRecord> HittedBallsRecord;
        }

        private struct PocketedBallData
        {
            public readonly int Length;
            public EntityArray Entities;
            public readonly ComponentDataArray<Ball> Ball;
            public readonly ComponentDataArray<InPocketAtTheCurrentTurn> InPocket;
            public readonly TransformAccessArray Transforms;
            public SubtractiveComponent<WhiteBall> WhiteBall;
        }

        private struct PocketsData
        {
            public readonly int Length;
            public EntityArray Entities;
            public readonly ComponentDataArray<Pocket> Pockets;
            public readonly TransformAccessArray Transforms;
        }

        private struct WallRecordData
        {
            public readonly int Length;
            public readonly EntityArray Entities;
            public readonly ComponentDataArray<HittedWallRecord> HittedWallRecord;
        }

        private struct WhiteBallData
        {
            public readonly int Length;
            public EntityArray Entities;
            public readonly ComponentDataArray<WhiteBall> WhiteBall;
        }
    }
}
