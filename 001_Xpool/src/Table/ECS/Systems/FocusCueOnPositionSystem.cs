/*
 * Converts each unprocessed FocusPositionEvent into a LongCueRotation that turns the cue so it
 * aims from the white ball at the focus point. CueRotationSystem then animates that rotation. When
 * the magnet option is on, the point first snaps to the nearest resting non-white ball within a
 * radius, and a TappedBallEvent is emitted for that ball. Rotation speed is chosen so every turn,
 * large or small, finishes in CueRotationTime seconds.
 */
using System;
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using UnityEngine;
using UnityEngine.Jobs;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation, UpdateInGroup(typeof(FocusCueFeatureGroup))]
    public class FocusCueOnPositionSystem : EcsBaseSystem
    {
        InputSettings _settings;

        EntityArchetype _angleEntityArchetype;
        /// <summary>
        /// TappedBallEvent carries EventLifetime, so it is cleared at frame end like the other
        /// events.
        /// </summary>
        EntityArchetype _tappedBallPositionEntityArchetype;

        [Inject] FocusData _focusData;
        [Inject] CueData _cueData;
        [Inject] WhiteBallData _whiteBallData;
        [Inject] BallData _ballData;

        public FocusCueOnPositionSystem(InputSettings settings) : base(XLog.LogLevel.Warning)
        {
            _settings = settings;
        }

        protected override void OnCreateManager()
        {
            // LongCueRotation has no EventLifetime; CueRotationSystem destroys these entities when
            // a rotation finishes or is superseded.
            _angleEntityArchetype = EntityManager.CreateArchetype(typeof(LongCueRotation));
            _tappedBallPositionEntityArchetype = EntityManager.CreateArchetype(typeof(TappedBallEvent), typeof(EventLifetime));
        }

        protected override void OnUpdate()
        {
            // Without a white ball or a cue there is nothing to aim, and focus events stay
            // unprocessed for a later frame.
            if (_whiteBallData.Length < 1)
                return;

            if (_cueData.Length < 1)
                return;

            for (var i = 0; i < _focusData.Length; i++)
            {
                // Tagging the event processed stops it from producing another rotation on the next
                // frame.
                PostUpdateCommands.AddComponent(_focusData.Entities[i], new EventProcessed());

                Transform cueT = _cueData.Transform[0];

                var positionV3 = _settings.ActiveMagnetRadius
                    ? FindNearestPosition(_focusData.FocusPosition[i].Position, _settings.TapToBallMagnetRadius,
                        _ballData.Length, _ballData.Transform)
                    : _focusData.FocusPosition[i].Position;

                // The vector from the white ball to the target, which the cue's right axis should
                // be turned onto.
                positionV3 = positionV3 - _whiteBallData.Transform[0].position;

                // This rotation takes the cue's right axis onto that vector, and its yaw is the
                // turn needed.
                Quaternion correctTargetRot = Quaternion.FromToRotation(cueT.right, positionV3);

                float angle = correctTargetRot.eulerAngles.y;
                // eulerAngles.y lies in 0 to 360; folding it into -180 to 180 picks the shorter
                // way round, e.g. 270 becomes -90.
                if (angle > 180) angle -= 360;

                PostUpdateCommands.CreateEntity(_angleEntityArchetype);

                // For example, angle -90 with CueRotationTime 0.5 gives a speed of 180 degrees per
                // second; the sign of Angle supplies the direction.
                float speed = Math.Abs(angle) / _settings.CueRotationTime;
                PostUpdateCommands.SetComponent(
                    new LongCueRotation() { Angle = angle, Speed = speed });
            }
        }

        Vector3 FindNearestPosition(Vector3 sourcePosition, float maxRadius, int length, TransformAccessArray array)
        {
            // If no ball is within range, the tapped position is returned unchanged, including its
            // original height.
            Vector3 nearestPosition = sourcePosition;
            bool found = false;
            // Flattening the source height makes the distance test compare table-plane positions.
            sourcePosition.y = 0;

            for (int i = 0; i < length; i++)
            {
                float distance = Vector3.Distance(array[i].position, sourcePosition);
                if (distance <= maxRadius)
                {
                    // Shrinking the radius to each match means later balls must be at least as
                    // close, so the nearest one is kept; on a tie the later ball wins.
                    maxRadius = distance;
                    nearestPosition = array[i].position;
                    found = true;
                }
            }

            if (found)
            {
                PostUpdateCommands.CreateEntity(_tappedBallPositionEntityArchetype);
                PostUpdateCommands.SetComponent(new TappedBallEvent() { Position = nearestPosition });
            }

            return nearestPosition;
        }

        struct BallData
        {
            public readonly int Length;
            [ReadOnly] public ComponentDataArray<Ball> Ball;
            public TransformAccessArray Transform;
            /// <summary>
            /// Requiring InPeace limits snapping to balls that carry that component.
            /// </summary>
            [ReadOnly] public ComponentDataArray<InPeace> InPeace;

            public SubtractiveComponent<WhiteBall> WhiteBall;
        }

        struct CueData
        {
            public readonly int Length;
            [ReadOnly] public ComponentDataArray<Cue> Cue;
            public TransformAccessArray Transform;
        }

        struct WhiteBallData
        {
            public readonly int Length;
            [ReadOnly] public ComponentDataArray<WhiteBall> WhiteBall;
            public TransformAccessArray Transform;
        }

        struct FocusData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<FocusPositionEvent> FocusPosition;

            readonly SubtractiveComponent<EventProcessed> _eventProcessed;
        }
    }
}
