/*
 * Runs physics with a finer fixed time step for a short time after each shot. When cueing ends,
 * Time.fixedDeltaTime drops to 0.002 and a FixedUpdateChange entity is queued that records the
 * start time, a duration of 2 seconds and the value to restore. Each update measures the realtime
 * elapsed since that start. Once it exceeds the duration, the stored value is restored and the
 * entity is destroyed. Destroying the system also restores the default and removes any change
 * entities still pending.
 */
using System;
using Unity.Entities;
using UnityEngine;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    /// <summary>
    /// Lowers the fixed delta time for a short period after each shot
    /// </summary>
    [UpdateInGroup(typeof(PhysicSystemsGroup))]
    [DisableAutoCreation]
    public class FixedUpdateChangeSystem : XPoolStateSystem
    {
        private const float FirstShotFixedDeltaTime = 0.002f;
        private const float FirstShotDuration = 2f;

        private readonly float _defaultDeltaTime;

        [Inject] FixedUpdateChangeData _changeData;

        public FixedUpdateChangeSystem(float defaultDeltaTime)
        {
            _defaultDeltaTime = defaultDeltaTime;
        }

        protected override void OnCueingEnd()
        {
            Time.fixedDeltaTime = FirstShotFixedDeltaTime;
            // CreateEntity with no archetype makes an empty entity. The following AddComponent
            // attaches to that entity.
            PostUpdateCommands.CreateEntity();
            PostUpdateCommands.AddComponent(new FixedUpdateChange
            {
                ChangeDateTimeInTicks = TimeSpan.FromSeconds(Time.realtimeSinceStartup).Ticks, 
                ChangeDurationInSec = FirstShotDuration, 
                ValueToReturn = _defaultDeltaTime
            });
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            for (int i = 0; i < _changeData.Length; i++)
            {
                FixedUpdateChange change = _changeData.FixedUpdateChange[i];
                TimeSpan datetimeSpan = TimeSpan.FromSeconds(Time.realtimeSinceStartup) - TimeSpan.FromTicks(change.ChangeDateTimeInTicks);
                // For example, a start at 12.5 s and a current time of 14.6 s give 2.1 s, which is
                // greater than 2, so the step is restored. At exactly 2 s it is not yet restored.
                if (datetimeSpan.TotalSeconds > change.ChangeDurationInSec)
                {
                    Time.fixedDeltaTime = change.ValueToReturn;
                    PostUpdateCommands.DestroyEntity(_changeData.Entities[i]);
                }
            }
        }

        protected override void OnDestroyManager()
        {
            Time.fixedDeltaTime = _defaultDeltaTime;
            if (_changeData.Length > 0)
            {
                DestroyImmediately(_changeData.Entities);
            }
        }

        private struct FixedUpdateChangeData
        {
            public readonly int Length;
            public EntityArray Entities;
            public ComponentDataArray<FixedUpdateChange> FixedUpdateChange;
        }
    }
}
