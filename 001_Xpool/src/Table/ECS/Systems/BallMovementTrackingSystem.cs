/*
 * Keeps the InPeace tag in step with how fast each ball outside a pocket moves across the table.
 * Balls already tagged InPeace lose the tag once their horizontal speed reaches the threshold.
 * Untagged balls gain the tag once they drop below it, and their linear and angular velocities are
 * also zeroed. The threshold is squared once per update so it can be compared with sqrMagnitude
 * without a square root.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;
using XLog;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    /// <summary>
    /// InPeace component automatically managed by this system
    /// </summary>
    [UpdateInGroup(typeof(PhysicSystemsGroup))]
    [DisableAutoCreation]
    public class BallMovementTrackingSystem : EcsBaseSystem
    {
        private readonly HitSettings _hitSettings;

        [Inject] private BallInPeaceData _ballInPeace;
        [Inject] private BallNotInPeaceData _ballNotInPeace;

        public BallMovementTrackingSystem(HitSettings hitSettings) : base(LogLevel.Error)
        {
            _hitSettings = hitSettings;
        }

        protected override void OnUpdate()
        {
            // Physics.sleepThreshold is scaled by BallStopKf and then squared. For example, 0.005
            // × 10 gives 0.05, and squaring gives 0.0025, so a ball counts as at rest when its
            // horizontal speed is below 0.05.
            var sleepThreshold = math.pow(Physics.sleepThreshold * _hitSettings.BallStopKf, 2);

            for (int i = 0; i < _ballInPeace.Length; i++)
            {
                if (!IsRigidbodyInPeace(_ballInPeace.Rigidbody[i], sleepThreshold))
                {
                    RemoveComponent<InPeace>(_ballInPeace.Entities[i]);
                }
            }

            for (int i = 0; i < _ballNotInPeace.Length; i++)
            {
                Rigidbody rigidbody = _ballNotInPeace.Rigidbody[i];

                if (IsRigidbodyInPeace(rigidbody, sleepThreshold))
                {
                    AddComponent(_ballNotInPeace.Entities[i], new InPeace());
                    // Zeroing both velocities means a ball tagged as at rest carries no leftover
                    // drift or spin.
                    rigidbody.velocity = Vector3.zero;
                    rigidbody.angularVelocity = Vector3.zero;
                }
            }
        }

        private bool IsRigidbodyInPeace(Rigidbody rigidbody, float sleepThreshold)
        {
            Vector3 velocity = rigidbody.velocity;
            
            // ignore vertical movement
            velocity.y = 0;
            
            // The comparison is strict, so a speed exactly at the threshold counts as moving.
            return velocity.sqrMagnitude < sleepThreshold;
        }

        /// <summary>
        /// Selects balls that have InPeace and no InPocket.
        /// </summary>
        private struct BallInPeaceData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<Ball> Ball;
            [ReadOnly] public ComponentArray<Rigidbody> Rigidbody;
            [ReadOnly] public ComponentDataArray<InPeace> InPeace;
            public SubtractiveComponent<InPocket> InPocket;
        }

        /// <summary>
        /// Selects balls that have neither InPeace nor InPocket. Together with the other set, this
        /// covers every ball with a Rigidbody that is outside a pocket.
        /// </summary>
        private struct BallNotInPeaceData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<Ball> Ball;
            [ReadOnly] public ComponentArray<Rigidbody> Rigidbody;
            public SubtractiveComponent<InPeace> InPeace;
            public SubtractiveComponent<InPocket> InPocket;
        }
    }
}
