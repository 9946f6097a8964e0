/*
 * Three tutorial systems run in a group that updates after physics, and each reacts to the turn
 * phases exposed by its XPoolStateSystem base. Tutorial progress lives in marker components on
 * tutorial entities. CueTutorialSystem creates one such entity and adds CueTutorial at cueing
 * start, then removes it once the cue sweeps across the line to a target ball. PowerTutorialSystem
 * adds PowerTutorial to a tutorial entity that holds neither marker and removes it at cueing end.
 * HighlightBallTutorialSystem starts and stops highlight animations on balls marked
 * HighlightBallTutorial. Steps are reported to TutorialHandler.
 */
using System;
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using UnityEngine;
using XPool.Tutorial;
using XPool.Table.ECS.UpdateGroups;
using XPool.Table.ECS.Components;

namespace XPool.Table.ECS.Systems
{
    /// <summary>
    /// Empty type that serves only as an update group, ordered after PhysicSystemsGroup.
    /// </summary>
    [UpdateAfter(typeof(PhysicSystemsGroup))]
    public class TableTutorialGroup
    {
    }

    [DisableAutoCreation]
    [UpdateInGroup(typeof(TableTutorialGroup))]
    public class CueTutorialSystem : XPoolStateSystem
    {
        private Entity _tutorialEntity;

        private readonly TutorialHandler _handler;

        [Inject] private BallsData _ballsData;
        [Inject] private WhiteBallData _whiteBallData;
        [Inject] private TutorialData _tutorialData;
        [Inject] private CueData _cueData;

        private int _prevAngleSign;

        private EntityArchetype _focusOnEasyBallArchetype;
        private EntityArchetype _instantCueRotationArchetype;

        public CueTutorialSystem(TutorialHandler handler)
        {
            _handler = handler;
        }

        protected override void OnCreateManager()
        {
            // The entity lives as long as the system; OnDestroyManager destroys it.
            _tutorialEntity = EntityManager.CreateEntity(typeof(TutorialState));
            // Archetype for the one-shot cue rotation event created in OnCueing.
            _instantCueRotationArchetype = EntityManager.CreateArchetype(typeof(InstantCueRotationEvent), typeof(EventLifetime));
            
        }
        
        protected override void OnDestroyManager()
        {
            EntityManager.DestroyEntity(_tutorialEntity);
        }

        protected override void OnCueingStart()
        {
            AddComponent(_tutorialEntity, new CueTutorial());

            _handler.ActivateTutorialStep();
        }

        protected override void OnCueing()
        {
            // The query needs CueTutorial and no PowerTutorial, so this returns before cueing
            // start adds the marker and after the step has been completed.
            if (_tutorialData.Length == 0)
                return;
            
            for (int i = 0; i < _whiteBallData.Length; i++)
            {
                Vector3 whiteBallPos = _whiteBallData.Transforms[i].position;
                // Pairs white ball i with the non-white ball at the same index; with one white
                // ball, this is the first ball in the BallsData query.
                Vector3 ballPos = _ballsData.BallsComponents[i].Transform.position;

                // Only the first cue is used.
                Vector3 cueDirection = _cueData.Transform[0].right;


                // Signed angle around the up axis, from the white-ball-to-ball direction to the
                // cue's right vector.
                float angle = Vector3.SignedAngle(ballPos - whiteBallPos, cueDirection, Vector3.up);
                var angleSign = Math.Sign(angle);

                // Triggers when the sign flips between frames while the cue is within 90 degrees
                // of the ball direction. For example, a previous angle of +3 and a current angle
                // of -2 give a product of -1 and an event with Angle 2. An angle of exactly 0 has
                // sign 0, so it never triggers, and the first frame cannot trigger because
                // _prevAngleSign starts at 0. The 90-degree limit ignores flips on the side facing
                // away from the ball.
                if (Math.Abs(angle) < 90 && _prevAngleSign * angleSign == -1)
                {
                    // SetComponent without an entity targets the entity just created in the same
                    // command buffer; both run after the update.
                    PostUpdateCommands.CreateEntity(_instantCueRotationArchetype);
                    
                    PostUpdateCommands.SetComponent(new InstantCueRotationEvent
                    {
                        Angle = -angle
                    });

                    // Removing CueTutorial empties the tutorial query for later frames and lets
                    // PowerTutorialSystem's NoneStateTutorialData match this entity.
                    _handler.DeactivateTutorialStep();
                    RemoveComponent<CueTutorial>(_tutorialEntity);
                }

                // A single field shared by every white ball in the loop; with one white ball it
                // holds the previous frame's sign.
                _prevAngleSign = angleSign;
            }
        }


        private struct BallsData
        {
            public readonly int Length;

            [ReadOnly] public ComponentArray<BallComponents> BallsComponents;

            public SubtractiveComponent<WhiteBall> WhiteBall;
        }

        private struct CueData
        {
            public readonly int Length;
            public ComponentDataArray<Cue> Cue;
            public UnityEngine.Jobs.TransformAccessArray Transform;
        }

        private struct TutorialData
        {
            public readonly int Length;

            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<TutorialState> TutorialStates;
            [ReadOnly] public ComponentDataArray<CueTutorial> CueTutorials;
            [ReadOnly] public SubtractiveComponent<PowerTutorial> PowerTutorials;
        }

        private struct WhiteBallData
        {
            public readonly int Length;

            [ReadOnly] public ComponentDataArray<WhiteBall> WhiteBalls;
            public UnityEngine.Jobs.TransformAccessArray Transforms;
        }
    }

    [DisableAutoCreation]
    [UpdateInGroup(typeof(TableTutorialGroup))]
    public class HighlightBallTutorialSystem : XPoolStateSystem
    {
        [Inject] private TutorialData _tutorialData;

        protected override void OnCueingStart()
        {
            for (int i = 0; i < _tutorialData.Length; i++)
            {
                _tutorialData.HighlightBallComponent[i].StartHighlightAnimation();
            }
        }

        /// <summary>
        /// Stopping and removing together means a highlight runs from cueing start to cueing end of
        /// a single turn.
        /// </summary>
        protected override void OnCueingEnd()
        {
            for (int i = 0; i < _tutorialData.Length; i++)
            {
                _tutorialData.HighlightBallComponent[i].StopHighlightAnimation();
                RemoveComponent<HighlightBallTutorial>(_tutorialData.Entities[i]);
            }
        }

        private struct TutorialData
        {
            public readonly int Length;

            public EntityArray Entities;
            [ReadOnly] public ComponentArray<BallComponents> BallsComponents;
            [ReadOnly] public ComponentDataArray<HighlightBallTutorial> HighlightTutorials;
            [ReadOnly] public ComponentArray<Tutorial.HighlightBallTutorialComponent> HighlightBallComponent;
        }
    }

    [DisableAutoCreation]
    [UpdateInGroup(typeof(TableTutorialGroup))]
    public class PowerTutorialSystem : XPoolStateSystem
    {
        private readonly TutorialHandler _handler;

        [Inject] private NoneStateTutorialData _noneStateTutorialData;
        [Inject] private PowerStateTutorialData _powerStateTutorialData;

        public PowerTutorialSystem(TutorialHandler handler)
        {
            _handler = handler;
        }

        protected override void OnCueing()
        {
            // Matches tutorial entities that hold neither marker, so this cannot start while
            // CueTutorial is present. Adding PowerTutorial takes the entity out of the query, so
            // the step is activated once per entity.
            for (int i = 0; i < _noneStateTutorialData.Length; i++)
            {
                AddComponent(_noneStateTutorialData.Entities[i], new PowerTutorial());
                _handler.ActivateTutorialStep();
            }
        }

        protected override void OnCueingEnd()
        {
            // Only the first matching entity is cleared.
            if (_powerStateTutorialData.Length == 0)
                return;

            _handler.DeactivateTutorialStep();
            RemoveComponent<PowerTutorial>(_powerStateTutorialData.Entities[0]);
        }

        private struct NoneStateTutorialData
        {
            public readonly int Length;

            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<TutorialState> TutorialStates;
            [ReadOnly] public SubtractiveComponent<PowerTutorial> PowerTutorials;
            [ReadOnly] public SubtractiveComponent<CueTutorial> CueTutorials;
        }

        private struct PowerStateTutorialData
        {
            public readonly int Length;

            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<TutorialState> TutorialStates;
            [ReadOnly] public ComponentDataArray<PowerTutorial> PowerTutorials;
            [ReadOnly] public SubtractiveComponent<CueTutorial> CueTutorials;
        }
    }
}
