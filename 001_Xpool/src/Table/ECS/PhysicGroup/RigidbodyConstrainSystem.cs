/*
 * During the trick-shot phase, lets a ball move vertically only while it overlaps a collider on
 * the NonConstrainZone layer mask, and freezes its Y position everywhere else. The system derives
 * from XPoolStateSystem, whose OnUpdate calls OnTrickShot only on frames where a table entity has
 * TableState, InGame and TrickShot. The injected ball group covers balls with a rigidbody and
 * transform that are neither InPocket nor InPocketTransition.
 */
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
using UnityEngine.Jobs;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.Systems;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.PhysicGroup
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(PhysicSystemsGroup))]
    public class RigidbodyConstrainSystem : XPoolStateSystem
    {
        /// <summary>
        /// Reused buffer for the non-allocating overlap query. Only the returned count is read, so
        /// a cap of 10 hits still gives a positive count.
        /// </summary>
        private readonly Collider[] _overlapColliders;

        [Inject] private InGameBallData _inGameBallData;
        private BallSettings _ballSettings;
        private GuidelineSettings _guidelineSettings;

        public RigidbodyConstrainSystem( // dipendecies
            BallSettings ballSettings,
            GuidelineSettings guidelineSettings
        )
        {
            _ballSettings = ballSettings;
            _overlapColliders = new Collider[10];
            _guidelineSettings = guidelineSettings;
        }

         protected override void OnTrickShot()
         {
             base.OnTrickShot();

             // The sphere matches the ball itself, for example Size 0.06 gives radius 0.03.
             float radious = _ballSettings.Size / 2;
             for (int i = 0; i < _inGameBallData.Length; i++)
             {
                 var numberOfOverlapedCollider = Physics.OverlapSphereNonAlloc(
                    _inGameBallData.Transform[i].position,
                    radious,
                    _overlapColliders,
                     (int)_guidelineSettings.NonConstrainZone,
                     QueryTriggerInteraction.Collide);
                 
                 // Any overlap clears every constraint, including rotation freezes, and no overlap
                 // freezes only the Y position.
                 _inGameBallData.Rigidbody[i].constraints = numberOfOverlapedCollider > 0
                     ? RigidbodyConstraints.None
                     : RigidbodyConstraints.FreezePositionY;
             }
         }

        struct InGameBallData
        {
            public readonly int Length;
            [ReadOnly] public EntityArray Entity;
            [ReadOnly] public ComponentDataArray<Ball> Ball;
            [ReadOnly] public ComponentArray<Rigidbody> Rigidbody;
            public TransformAccessArray Transform;
            public SubtractiveComponent<InPocket> InPocket;
            public SubtractiveComponent<InPocketTransition> InPocketTransition;
        }
    }
}
