/*
 * Strikes the cue ball when an unprocessed HitEvent carries a force above Mathf.Epsilon. The cue
 * transform's right axis sets the push direction. The force is HitForceKf × f ×
 * HitForce.Evaluate(f), where f is the normalized force. If the hit point is off centre, a Torque
 * component is also added for spin. Only index 0 of each injected group is read, so exactly one
 * hit event, cue and cue ball are expected.
 */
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
    /// Apply force on cue ball when power value is defined
    /// </summary>
    [UpdateInGroup(typeof(PhysicSystemsGroup))]
    [DisableAutoCreation]
    public class HitSystem : EcsBaseSystem
    {
        private readonly HitSettings _settings;
        private readonly IHitPoint _hitPoint;

        [Inject] private CueData _cueData;
        [Inject] private CueBallData _cueBallData;
        [Inject] private HitData _hitData;
        
        public HitSystem(HitSettings settings, IHitPoint hitPoint) : base(LogLevel.Error)
        {
            _settings = settings;
            _hitPoint = hitPoint;
        }

        protected override void OnUpdate()
        {
            if (_hitData.Length > 0 && _hitData.Hit[0].ForceNormalized > Mathf.Epsilon)
            {
                Vector3 hitUp = _cueData.Transfrom[0].right;
                float forceNormalized = _hitData.Hit[0].ForceNormalized;
                // For example, with HitForceKf 10, f 0.5 and a curve value of 0.8 at 0.5, the
                // force is 10 × 0.5 × 0.8 = 4.
                float hitForceNormalized = _settings.HitForceKf * forceNormalized * _settings.HitForce.Evaluate(forceNormalized);
                _cueBallData.Rigidbody[0].AddForce(hitUp * hitForceNormalized, _settings.HitMode);

                Vector2 hitPoint = _hitPoint.GetPoint();
                if (hitPoint.magnitude > float.Epsilon)
                {
                    // Rotating by -90 degrees about Y gives an axis perpendicular to the strike
                    // direction.
                    Vector3 hitPointForward = Quaternion.Euler(0, -90, 0) * hitUp;
                    // The hit point's x maps onto the world up axis, and its y maps onto the
                    // perpendicular axis computed above.
                    Vector3 hitPointDirection = Vector3.up * hitPoint.x + hitPointForward * hitPoint.y;
                    // Spin strength scales with f. Spin duration scales with both f and the offset
                    // length; for example, ActivityTime 2, f 0.5 and a length of 0.4 give 0.4.
                    AddComponent(_cueBallData.Entities[0],
                        new Torque
                        {
                            Value = hitPointDirection * _settings.Torque * forceNormalized,
                            TorqueMode = _settings.TorqueMode,
                            ActivityTime = _settings.ActivityTime * forceNormalized * hitPointDirection.magnitude
                        });
                }
                // The reset happens only when a hit was applied. Below the force threshold, the
                // chosen hit point is kept.
                _hitPoint.Reset();
            }

        }

        private struct CueBallData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<WhiteBall> Ball;
            [ReadOnly] public ComponentArray<Rigidbody> Rigidbody;
        }

        private struct CueData
        {
            public readonly int Length;
            [ReadOnly] public ComponentDataArray<Cue> Cue;
            public UnityEngine.Jobs.TransformAccessArray Transfrom;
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
