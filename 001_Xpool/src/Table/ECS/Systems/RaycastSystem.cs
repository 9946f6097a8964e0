/*
 * Keeps a single RaycastData entity filled with where the cue is aiming. A sphere with the ball
 * radius is cast up to 50 units from the first cue's position along its right axis, against the
 * wall-and-ball layers, and the hit is written to that entity. The cast runs when cueing starts.
 * While cueing, it runs only on frames that have an unprocessed CueRotationUpdateEvent. The entity
 * is created with the system and destroyed with it.
 */
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
using UnityEngine.Jobs;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(PhysicSystemsGroup))]
    public class RaycastSystem : XPoolStateSystem
    {
        private LayerMask _wallAndBallMask;
        private BallSettings _settings;
        private Entity _raycastEntity;

        public RaycastSystem(GuidelineSettings guidelineSettings, BallSettings settings)
        {
            _wallAndBallMask = guidelineSettings.WallAndBall;
            _settings        = settings;
        }

        [Inject] CueData _cueData;
        [Inject] CueRotationUpdateData _cueRotationUpdateData;

        protected override void OnCreateManager()
        {
            // The entity is created once here and overwritten on each successful cast, so readers
            // always find the latest hit in the same place.
            var archetype = EntityManager.CreateArchetype(ComponentType.Create<RaycastData>());
            _raycastEntity = EntityManager.CreateEntity(archetype);
        }

        protected override void OnCueing()
        {
            base.OnCueing();

            // Skips the physics cast on frames where no rotation event is present.
            if (_cueRotationUpdateData.Length > 0)
                UpdateRaycast();
        }

        protected override void OnCueingStart()
        {
            base.OnCueingStart();
            UpdateRaycast();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

        }

        private void UpdateRaycast()
        {
            const float MaxDistance = 50;

            // With no cue entity there is no cast, and the previous hit stays.
            if (_cueData.Length <= 0)
                return;

            var from   = _cueData.Transform[0].position;
            // The cue transform's right axis is used as the aiming direction.
            var dir    = _cueData.Transform[0].right;

            // On a miss nothing is written, so RaycastData keeps the last hit instead of being
            // cleared.
            if (Physics.SphereCast(from, _settings.GetBallRadius(), dir, out var hit, MaxDistance, _wallAndBallMask))
                PostUpdateCommands.SetComponent(_raycastEntity, new RaycastData { Value = hit });
        }

        protected override void OnDestroyManager()
        {
            EntityManager.DestroyEntity(_raycastEntity);
        }

        private struct CueData
        {
            public readonly int Length;
            public ComponentDataArray<Cue> Cue;
            public TransformAccessArray Transform;
        }

        private struct CueRotationUpdateData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly]
            public ComponentDataArray<CueRotationUpdateEvent> CueRotationUpdate;
            SubtractiveComponent<EventProcessed> _eventProcessed;
        }
    }
}
