/*
 * Damps slow balls every frame. For each ball that has neither InPocket nor InPeace and whose
 * speed is under VelocityThreshold, the velocity is multiplied by a factor read from
 * SlowDownCurve. The curve input grows as the ball slows.
 */
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(PhysicSystemsGroup))]
    public class SlowDownBallSystem : ComponentSystem
    {
        private BallSettings _ballSettings;

        [Inject] BallData _ballData;

        public SlowDownBallSystem(BallSettings ballSettings)
        {
            _ballSettings = ballSettings;
        }

        protected override void OnUpdate()
        {
            // Squared values are compared, which avoids a square root for each ball.
            var thresholdSquared = _ballSettings.VelocityThreshold * _ballSettings.VelocityThreshold;

            for (int i = 0; i < _ballData.Length; i++)
            {
                var velocity      = _ballData.Rigidbody[i].velocity;
                var velocitySqrMg = velocity.sqrMagnitude;

                if (velocitySqrMg < thresholdSquared)
                {
                    // t runs from 0 at the threshold to 1 at rest. For example, a threshold of 0.5
                    // squares to 0.25, and a speed of 0.25 squares to 0.0625, giving t = 1 -
                    // 0.0625/0.25 = 0.75.
                    var t = 1 - velocitySqrMg / thresholdSquared;

                    var slow = _ballSettings.SlowDownCurve.Evaluate(t);

                    // Applied on every frame, so the factor compounds for as long as the ball
                    // stays below the threshold.
                    _ballData.Rigidbody[i].velocity = velocity * slow;
                }
            }
        }

        struct BallData
        {
            public readonly int Length;
            [ReadOnly]
            public ComponentDataArray<Ball> Ball;
            public ComponentArray<Rigidbody> Rigidbody;
            public SubtractiveComponent<InPocket> InPocket;
            public SubtractiveComponent<InPeace> NotInPeace;
        }
    }
}
