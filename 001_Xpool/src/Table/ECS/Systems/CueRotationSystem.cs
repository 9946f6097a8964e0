/*
 * Rotates cue transforms about the world up axis from two sources. Instant drag rotations are
 * applied whole to every cue. Tap rotations (LongCueRotation) are animated toward their target
 * over several frames at their stored speed. Every frame that turns a cue queues a
 * CueRotationUpdateEvent, which GuidelineSystem reads to redraw the aiming lines. Only the newest
 * tap rotation is played, and older pending ones are destroyed.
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
    public class CueRotationSystem : EcsBaseSystem
    {
        InputSettings _settings;

        /// <summary>
        /// The notification archetype carries EventLifetime, so the disposal system clears it after
        /// a frame.
        /// </summary>
        EntityArchetype _cueRotationEntityArchetype;

        [Inject] DragAngleData _dragAngleData;
        [Inject] TapAngleData _tapAngleData;
        [Inject] CueData _cues;

        public CueRotationSystem(InputSettings settings) : base(XLog.LogLevel.Warning)
        {
            _settings = settings;
        }

        protected override void OnCreateManager()
        {
            _cueRotationEntityArchetype = EntityManager.CreateArchetype(typeof(CueRotationUpdateEvent), typeof(EventLifetime));            
        }

        protected override void OnUpdate()
        {
            // Only the first drag event is read in a frame; any other pending drag events wait for
            // later frames.
            if (_dragAngleData.Length > 0)
            {
                for (int i = 0; i < _cues.Length; i++)
                {
                    Transform t = _cues.Transforms[i];
                    t.Rotate(Vector3.up, _dragAngleData.Rotations[0].Angle);
                
                    // Tagging the drag event processed removes it from DragAngleData, so its angle
                    // is applied once rather than every frame.
                    PostUpdateCommands.AddComponent(_dragAngleData.Entities[0], new EventProcessed());
                    _cues.Transforms[i] = t;
                    PostUpdateCommands.CreateEntity(_cueRotationEntityArchetype);
                }
            }

            if (_cues.Length > 0)
            {
                if (_tapAngleData.Length > 0)
                {
                    // skip old set rotations
                    for (var i = 0; i < _tapAngleData.Length - 1; i++)
                    {
                        PostUpdateCommands.DestroyEntity(_tapAngleData.Entities[i]);
                    }

                    // Tap rotations turn only the first cue, unlike drag rotations, which reach
                    // every cue.
                    Transform t = _cues.Transforms[0];
                    // The last entry in the query is treated as the newest request, and it is the
                    // only one kept.
                    int lastIndex = _tapAngleData.Length - 1;
                    var rotation = _tapAngleData.Rotations[lastIndex];

                    // Each step is Speed degrees per second, signed like the remaining Angle. For
                    // example, Angle 30, Speed 60 and deltaTime 0.1 give a step of 6, leaving 24.
                    float angleDelta = Math.Sign(rotation.Angle) * rotation.Speed * Time.deltaTime;
                
                    // When a step would reach or pass the target, it is clamped to the exact
                    // remainder and the rotation entity is queued for destruction. The cue
                    // therefore never overshoots.
                    if (Math.Abs(angleDelta) >= Math.Abs(rotation.Angle))
                    {
                        angleDelta = rotation.Angle;
                        PostUpdateCommands.DestroyEntity(_tapAngleData.Entities[lastIndex]);
                    }

                    rotation.Angle -= angleDelta;
                    t.Rotate(Vector3.up, angleDelta);
                    _cues.Transforms[0] = t;
                    // The reduced remaining angle is stored back, so the next frame continues from
                    // it.
                    _tapAngleData.Rotations[lastIndex] = rotation;
                
                    PostUpdateCommands.CreateEntity(_cueRotationEntityArchetype);
                }
            }
        }

        struct CueData
        {
            public readonly int Length;
            public ComponentDataArray<Cue> Cue;
            public TransformAccessArray Transforms;
        }

        struct DragAngleData
        {
            public readonly int Length;
            [ReadOnly] public ComponentDataArray<InstantCueRotationEvent> Rotations;
            public EntityArray Entities;

            readonly SubtractiveComponent<EventProcessed> _eventProcessed;
        }
        
        struct TapAngleData
        {
            public readonly int Length;
            public EntityArray Entities;
            public ComponentDataArray<LongCueRotation> Rotations;
        }
    }
}
