/*
 * Turns cue-pulling input events into cue displacement and hit events. While a pull is still in
 * progress, every entity carrying Shift gets an InitPosition scaled from the pull power. Once a
 * pull is marked applied, a short-lived HitEvent entity is spawned carrying that power. All
 * structural changes go through PostUpdateCommands, so they take effect only after this update
 * returns.
 */
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation, UpdateInGroup(typeof(InputSystemsGroup))]    
    public class CuePullingSystem : ComponentSystem
    {
        /// <summary>
        /// Pairs HitEvent with EventLifetime so each spawned hit is tagged and then destroyed by
        /// the end-of-frame disposal pass.
        /// </summary>
        EntityArchetype _hitArchetype;
        
        /// <summary>
        /// Supplies CuePullingKf, the factor that converts pull power into shift distance.
        /// </summary>
        HitSettings _settings;
        
        /// <summary>
        /// Pull events that are neither applied nor processed; these drive the cue shift on each
        /// frame they exist.
        /// </summary>
        [Inject] PullData _pullData;
        /// <summary>
        /// Pull events that are applied but not yet processed; each one yields exactly one
        /// HitEvent.
        /// </summary>
        [Inject] AppliedPullData _appliedPullData;
        [Inject] ShiftData _shiftData;
        
        public CuePullingSystem(HitSettings settings)
        {
            _settings = settings;
        }
        
        protected override void OnCreateManager()
        {
            _hitArchetype = EntityManager.CreateArchetype(typeof(HitEvent), typeof(EventLifetime));
        }
        
        protected override void OnUpdate()
        {
            for (var i = 0; i < _pullData.Length; i++)
            {
                // The shift is negative power times the factor, e.g. power 0.5 with factor 2 gives
                // InitPosition -1, moving the shifted entities backwards as the pull grows.
                var power = _pullData.CuePulling[i].Power;
                
                for (var j = 0; j < _shiftData.Length; j++)
                {
                    PostUpdateCommands.AddComponent(_shiftData.Entities[j], 
                        new InitPosition { Value = -power * _settings.CuePullingKf });
                }
            }

            for (var i = 0; i < _appliedPullData.Length; i++)
            {
                // SetComponent without an entity argument targets the entity created just before
                // in the same buffer, so these two calls must stay adjacent.
                PostUpdateCommands.CreateEntity(_hitArchetype);
                PostUpdateCommands.SetComponent(new HitEvent { ForceNormalized = _appliedPullData.CuePulling[i].Power });
                // The EventProcessed tag drops the event from AppliedPullData's query, so the same
                // pull cannot produce a second hit next frame.
                PostUpdateCommands.AddComponent(_appliedPullData.Entities[i], new EventProcessed());
            }
        }

        struct AppliedPullData
        {
            public readonly int Length;
            public EntityArray Entities;
            public ComponentDataArray<CuePullingEvent> CuePulling;
            public ComponentDataArray<CuePullingAppliedEvent> PullApplied;

            readonly SubtractiveComponent<EventProcessed> _eventProcessed;
        }
        
        struct PullData
        {
            public readonly int Length;
            public EntityArray Entities;
            public ComponentDataArray<CuePullingEvent> CuePulling;

            public SubtractiveComponent<CuePullingAppliedEvent> PullApplied;
            readonly SubtractiveComponent<EventProcessed> _eventProcessed;
        }

        struct ShiftData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<Shift> Shift;
        }
    }
}
