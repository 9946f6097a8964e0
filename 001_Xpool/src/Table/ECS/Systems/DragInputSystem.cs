/*
 * Turns screen drag events into InstantCueRotationEvent entities that carry an angle in degrees.
 * Both the current drag point and the previous one (DisplacementSource minus Direction) are taken
 * relative to the white ball's screen position. The negated signed angle between them, scaled by
 * sensitivity, becomes the cue rotation. Each drag entity read is tagged EventProcessed so it is
 * not read again.
 */
using System.Linq;
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
using XLog;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;
using XPool.Table.UI;

namespace XPool.Table.ECS.Systems
{
    /// <summary>
    /// Handle angle rotations from screen drag input.
    /// In other systems, it should never do it additionally.
    /// </summary>
    [UpdateInGroup(typeof(InputSystemsGroup))]
    [DisableAutoCreation]
    public class DragInputSystem : EcsBaseSystem
    {
        [Inject] private Data _data;
        [Inject] private WhiteBallData _whiteBallData;

        private EntityArchetype _angleEntityArchetype;

        public DragInputSystem() : base(LogLevel.Error)
        { }

        protected override void OnCreateManager()
        {
            _angleEntityArchetype = EntityManager.CreateArchetype(
                typeof(InstantCueRotationEvent), typeof(EventLifetime));
        }

        protected override void OnUpdate()
        {
            // Transfrom[0] is read before the loop, so a WhiteBall entity and a main camera must
            // exist whenever this system updates. The Vector2 assignment drops the screen depth.
            Vector2 whiteBallScreenPosition = UnityEngine.Camera.main.WorldToScreenPoint(_whiteBallData.Transfrom[0].position);
            for (int i = 0; i < _data.Length; i++)
            {
                Vector2 directionVector = _data.DisplacementSource[i].Value - _data.Direction[i].Value - whiteBallScreenPosition;
                Vector2 displacementVector = _data.DisplacementSource[i].Value - whiteBallScreenPosition;
                // For example, with the ball at (100,100), a source at (200,100) and a direction
                // of (0,-100), the vectors are (100,100) and (100,0). SignedAngle gives -45, which
                // is negated to 45 and then multiplied by the sensitivity.
                var angle = -Vector2.SignedAngle(directionVector, displacementVector) * _data.Sensitivity[i].Value;
                PostUpdateCommands.CreateEntity(_angleEntityArchetype);
                // With no entity given, SetComponent applies to the entity just created by the
                // preceding CreateEntity.
                PostUpdateCommands.SetComponent(new InstantCueRotationEvent { Angle = angle });
                
                PostUpdateCommands.AddComponent(_data.Entities[i], new EventProcessed());
            }
        }

        private struct Data
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<DragDirection> Direction;
            [ReadOnly] public ComponentDataArray<DragDisplacementSource> DisplacementSource;
            [ReadOnly] public ComponentDataArray<DragSensitivity> Sensitivity;
            private SubtractiveComponent<EventProcessed> _eventProcessed;
        }

        private struct WhiteBallData
        {
            public readonly int Length;
            [ReadOnly] public ComponentDataArray<WhiteBall> WhiteBall;
            public UnityEngine.Jobs.TransformAccessArray Transfrom;
        }
    }
}
