/*
 * Converts cue pull power into a hit-point displacement. For each CuePullingEvent that has neither
 * CuePullingAppliedEvent nor EventProcessed, Power × maxDisplacement goes to
 * IHitPoint.SetDisplacement, and the event is tagged EventProcessed. For example, Power 0.5 and
 * maxDisplacement 0.2 give 0.1.
 */
using Unity.Entities;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;
using XPool.Table.UI;

namespace XPool.Table.ECS.Systems
{    
    [UpdateInGroup(typeof(InputSystemsGroup))]
    [DisableAutoCreation]
    public class HitDisplacementSystem : ComponentSystem
    {
        private HitSettings _settings;
        private IHitPoint _hitPoint;
        [Inject] private PullData _pullData;

        public HitDisplacementSystem(HitSettings settings, IHitPoint hitPoint)
        {
            _settings = settings;
            _hitPoint = hitPoint;
        }

        protected override void OnUpdate()
        {
            for (int i = 0; i < _pullData.Length; i++)
            {
                var displacement = _pullData.CuePulling[i].Power * _settings.maxDisplacement;
                _hitPoint.SetDisplacement(displacement);
                PostUpdateCommands.AddComponent(_pullData.Entities[i], new EventProcessed());
            }
        }

        private struct PullData
        {
            public readonly int Length;
            public EntityArray Entities;
            public ComponentDataArray<CuePullingEvent> CuePulling;
            public SubtractiveComponent<CuePullingAppliedEvent> CuePullingApplied;
            private SubtractiveComponent<EventProcessed> _eventProcessed;
        }
    }
}
