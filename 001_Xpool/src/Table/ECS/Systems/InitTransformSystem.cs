/*
 * Applies one-shot InitPosition and InitRotation components to transforms, then queues removal of
 * each component so it is applied only once. A position sets localPosition to (Value, 0, 0), and a
 * rotation sets localRotation directly. The system is ordered after InitCueRotationSystem, so
 * rotations that system queues are in place before this one runs.
 */
using Unity.Entities;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;
using UnityEngine;
using UnityEngine.Jobs;

namespace XPool.Table.ECS.Systems
{
    [UpdateAfter(typeof(InitCueRotationSystem))]
    [UpdateInGroup(typeof(InitSystemsGroup))]
    [DisableAutoCreation]
    public class InitTransformSystem : ComponentSystem
    {
        [Inject] private PositionData _positionData;
        [Inject] private RotationData _rotationData;

        protected override void OnUpdate()
        {
            for (int i = 0; i < _positionData.Length; i++)
            {
                Transform transform = _positionData.Transform[i];
                InitPosition positionData = _positionData.Position[i];
                
                // Only X comes from the component, and Y and Z are forced to zero in the parent's
                // space. For example, Value 0.3 gives (0.3, 0, 0).
                transform.localPosition = new Vector3(positionData.Value, 0f, 0f);
                _positionData.Transform[i] = transform;

                // The removal is buffered, so an entity keeps InitPosition until this update ends
                // and is no longer matched in later updates.
                PostUpdateCommands.RemoveComponent<InitPosition>(_positionData.Entity[i]);
            }

            for (int i = 0; i < _rotationData.Length; i++)
            {
                Transform transform =_rotationData.Transform[i];
                InitRotation rotationData = _rotationData.Rotation[i];
                
                transform.localRotation = rotationData.Value;
                _rotationData.Transform[i] = transform;

                PostUpdateCommands.RemoveComponent<InitRotation>(_rotationData.Entity[i]);
            }
        }

        private struct PositionData
        {
            public readonly int Length;
            public EntityArray Entity;
            public ComponentDataArray<InitPosition> Position;
            /// <summary>
            /// Entities without a Transform are not matched, so their InitPosition stays in place.
            /// </summary>
            public TransformAccessArray Transform;
        }

        private struct RotationData
        {
            public readonly int Length;
            public EntityArray Entity;
            public ComponentDataArray<InitRotation> Rotation;
            public TransformAccessArray Transform;
        }
    }
}
