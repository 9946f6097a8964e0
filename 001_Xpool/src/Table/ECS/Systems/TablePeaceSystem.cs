/*
 * Tracks whether the table is at rest, using a single TableState entity created with the system.
 * While that entity has InPeace, a first unprocessed hit with force above Mathf.Epsilon removes
 * it. While it lacks InPeace, InPeace is added once every ball not in a pocket is itself InPeace
 * and not in a pocket transition. Every hit seen is then marked EventProcessed so it is not read
 * again.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using Unity.Transforms;
using UnityEngine;
using XPool.GameData.StaticData.Rules;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;
using XLog;
using XLog.Unity;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(TableStateGroup))]
    [AlwaysUpdateSystem]
    public partial class TablePeaceSystem : EcsBaseSystem
    {
        private Entity _tableStateEntity;

        [Inject] private BallData _ballData;
        [Inject] private BallInPeaceData _ballInPeaceData;
        [Inject] private HitData _hitData;

        public TablePeaceSystem() : base(LogLevel.Info)
        {
        }

        protected override void OnCreateManager()
        {
            _tableStateEntity = EntityManager.CreateEntity(typeof(TableState), typeof(InGame));
        }

        protected override void OnUpdate()
        {
            if (EntityManager.HasComponent<InPeace>(_tableStateEntity))
            {
                // Only the first hit is checked. A hit with no force leaves the table at rest but
                // is still marked processed below.
                if (_hitData.Length > 0 && _hitData.Hit[0].ForceNormalized > Mathf.Epsilon)
                {
                    LogInfo("_tableEntity, new NotInPeace()");
                    PostUpdateCommands.RemoveComponent<InPeace>(_tableStateEntity);
                }
            }
            else if (_ballData.Length == _ballInPeaceData.Length)
            {
                // Both groups skip pocketed balls, but only the in-peace group also skips
                // InPocketTransition, so a ball dropping into a pocket keeps the counts apart.
                // With no balls on the table, 0 equals 0 and the table becomes at rest.
                LogInfo("_tableEntity, new InPeace()");
                PostUpdateCommands.AddComponent(_tableStateEntity, default(InPeace));
            }

            for (int i = 0; i < _hitData.Length; i++)
            {
                // Changes are queued, so the HasComponent check above sees the previous update's
                // state. EventProcessed removes these hits from HitData from the next update on.
                PostUpdateCommands.AddComponent(_hitData.Entities[i], new EventProcessed());
            }
        }

        protected override void OnDestroyManager()
        {
            EntityManager.DestroyEntity(_tableStateEntity);
        }
        
        private struct BallData
        {
            public readonly int Length;
            [ReadOnly] public ComponentDataArray<Ball> Ball;
            public SubtractiveComponent<InPocket> InPocket;
        }

        private struct BallInPeaceData
        {
            public readonly int Length;
            [ReadOnly] public ComponentDataArray<Ball> Ball;
            [ReadOnly] public ComponentDataArray<InPeace> InPeace;
            public SubtractiveComponent<InPocket> InPocket;
            public SubtractiveComponent<InPocketTransition> InPocketTransition;
        }

        private struct HitData
        {
            public readonly int Length;
            public EntityArray Entities;
            public ComponentDataArray<HitEvent> Hit;
            private SubtractiveComponent<EventProcessed> _eventProcessed;

        }
    }
}
