/*
 * Runs at the end of each frame to clear out temporary entities. Entities with a Lifetime count
 * down by frame time and are destroyed once the value drops below zero. Event entities with
 * EventLifetime are tagged ReadyForDestroy on one frame and destroyed by this system on the next.
 * An event created during a frame therefore stays readable until the end of the following frame.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using UnityEngine;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [UpdateInGroup(typeof(EndFrameGroup))]
    public class DisposeSystem : EcsBaseSystem
    {
        [Inject] LifetimeData _lifetimeData;
        [Inject] EventLifetimeData _eventLifetimeData;
        [Inject] EventForDestroyData _eventForDestroyData;

        public DisposeSystem() : base(XLog.LogLevel.Warning)
        {
        }

        protected override void OnUpdate()
        {
            for (var i = 0; i < _lifetimeData.Length; i++)
            {
                var lifetime = _lifetimeData.Lifetime[i];
                lifetime.Value -= Time.deltaTime;
                // Destruction needs a strictly negative value, so a lifetime that lands exactly on
                // zero lasts one more frame.
                if (lifetime.Value < 0)
                {
                    PostUpdateCommands.DestroyEntity(_lifetimeData.Entities[i]);
                }
                else
                {
                    // Lifetime is read as a copy, so the decremented value must be written back to
                    // persist.
                    _lifetimeData.Lifetime[i] = lifetime;
                }
            }

            for (var i = 0; i < _eventLifetimeData.Length; i++)
            {
                PostUpdateCommands.AddComponent(_eventLifetimeData.Entities[i], new ReadyForDestroy());
            }

            if (_eventForDestroyData.Length > 0)
            {
                // Only events tagged in an earlier frame are in this array; the tags queued just
                // above are applied after this update.
                Destroy(_eventForDestroyData.Entities);
            }
        }

        struct EventForDestroyData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] ComponentDataArray<ReadyForDestroy> _readyForDestroy;
        }

        struct LifetimeData
        {
            public readonly int Length;
            public EntityArray Entities;
            public ComponentDataArray<Lifetime> Lifetime;
        }

        struct EventLifetimeData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<EventLifetime> EventLifetime;

            readonly SubtractiveComponent<ReadyForDestroy> _readyForDestroy;
        }
    }
}
