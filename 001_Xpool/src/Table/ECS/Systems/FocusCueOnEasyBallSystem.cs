/*
 * When cueing begins, picks the ball that looks easiest to pot and emits a FocusPositionEvent at
 * its position; FocusCueOnPositionSystem turns that event into a cue rotation. GetDifficulty
 * scores every enabled non-white ball against every pocket. It sphere-casts along the cue ball's
 * path to the contact point and along the ball's path to the pocket. A blocked path scores 2;
 * otherwise the score grows with the cut angle. The lowest score over all ball and pocket pairs
 * wins.
 */
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
using UnityEngine.Jobs;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation, UpdateInGroup(typeof(FocusCueFeatureGroup))]
    public class FocusCueOnEasyBallSystem : XPoolStateSystem
    {
        EntityManager _entityManager;

        EntityArchetype _focusOnEasyBallArchetype;

        readonly BallSettings          _settings;
        /// <summary>
        /// Taken from the guideline settings, this mask limits both sphere casts to wall and ball
        /// layers.
        /// </summary>
        readonly LayerMask             _wallAndBallMask;

        [Inject] BallsData     _ballsData;
        [Inject] WhiteBallData _whiteBallData;
        [Inject] PocketsData   _pocketsData;
        [Inject] CueData       _cueData;

        public FocusCueOnEasyBallSystem(BallSettings settings,GuidelineSettings guidelineSettings)
        {
            _settings = settings;
            _wallAndBallMask = guidelineSettings.WallAndBall;
        }

        protected override void OnCreateManager()
        {
            _focusOnEasyBallArchetype = EntityManager.CreateArchetype(typeof(FocusPositionEvent), typeof(EventLifetime));
        }

        protected override void OnCueingStart()
        {
            GameObject goToFocus = GetEasyBall();
            // With no enabled ball or no pocket, nothing is scored and no focus event is emitted.
            if(goToFocus == null)
                return;

            PostUpdateCommands.CreateEntity(_focusOnEasyBallArchetype);
            PostUpdateCommands.SetComponent( new FocusPositionEvent() { Position = goToFocus.transform.position });
        }

        GameObject GetEasyBall()
        {
            GameObject     result         = null;
            // Starting at infinity lets the first scored pair win. A later pair with an equal
            // score does not replace it.
            float         minDifficulty = float.PositiveInfinity;

            for (int i = 0; i < _ballsData.Length; i++)
            {
                SphereCollider ballCollider = _ballsData.SphereColliders[i];
                // Balls whose collider is disabled are skipped entirely.
                if (!ballCollider.enabled) continue;

                for (int j = 0; j < _pocketsData.Length; j++)
                {
                    Transform pocketTransform = _pocketsData.Transforms[j];

                    float difficulty = GetDifficulty(ballCollider, pocketTransform);
                    if (difficulty < minDifficulty)
                    {
                        minDifficulty = difficulty;
                        result = ballCollider.gameObject;
                    }
                }
            }

            return result;
        }

        float GetDifficulty(SphereCollider ballCollider, Transform pocketTransform)
        {
            float radius = _settings.GetBallRadius();
            // The first white ball's position is taken as the cue ball position, so at least one
            // white ball must exist.
            Vector3 cueBallPosition = _whiteBallData.Transforms[0].position;

            Vector3 ballPosition = ballCollider.transform.position;
            Vector3 toBall = ballPosition - cueBallPosition;
            Vector3 toHole = pocketTransform.position - ballPosition;

            // This offset is one ball Size back from the object ball, away from the pocket: where
            // the cue ball's centre must be to drive the ball toward the pocket.
            Vector3 ballToHoleRevSphereDir = toHole.normalized * -1 * _settings.Size;

            Vector3 pathToHole = ballCollider.transform.position + ballToHoleRevSphereDir - cueBallPosition;

            RaycastHit hit;
            // The first cast checks whether anything other than the target ball blocks the cue
            // ball's travel to that contact position.
            if (Physics.SphereCast(cueBallPosition, radius, pathToHole, out hit,
                pathToHole.magnitude, _wallAndBallMask) && ballCollider != hit.collider)
            {
                // The blocked score, 2, is at least as high as any open-path score, because 1
                // minus a dot of unit vectors never exceeds 2.
                return 2;
            }

            // The second cast checks the object ball's own route to the pocket.
            if (Physics.SphereCast(ballPosition, radius, toHole, out hit,
                toHole.magnitude, _wallAndBallMask) && ballCollider != hit.collider)
            {
                return 2;
            }

            // The score is 0 for a straight shot and 1 for a 90-degree cut. For example, a
            // 60-degree cut gives 1 minus 0.5, which is 0.5.
            return 1 - Vector3.Dot(toBall.normalized, toHole.normalized);
        }

        struct BallsData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentArray<BallComponents> BallsComponents;
            [ReadOnly] public ComponentArray<SphereCollider> SphereColliders;
            /// <summary>
            /// The subtractive WhiteBall filter keeps the cue ball out of the candidate list.
            /// </summary>
            public SubtractiveComponent<WhiteBall> WhiteBall;
        }

        struct CueData
        {
            public readonly int Length;
            [ReadOnly] public ComponentDataArray<Cue> Cue;
        
            public TransformAccessArray Transforms;
        }

        struct WhiteBallData
        {
            public readonly int Length;
            [ReadOnly] public ComponentDataArray<WhiteBall> WhiteBall;
            public TransformAccessArray Transforms;
        }

        struct PocketsData
        {
            public readonly int Length;
            [ReadOnly] public ComponentDataArray<Pocket> Pockets;
            public TransformAccessArray Transforms;
        }
    }
}
