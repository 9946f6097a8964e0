/*
 * Spins each ball's renderer during a trick shot so the ball appears to roll along its horizontal
 * path since the last recorded position. The turn angle is the distance travelled divided by the
 * circumference, times 360, with Size used as the diameter. For example, Size 0.05 and a move of
 * 0.0157 give 360 × 0.0157 / 0.157 ≈ 36 degrees. Balls with InPocket are skipped.
 */
using System;
using Unity.Entities;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;
using UnityEngine;

namespace XPool.Table.ECS.Systems
{
    /// <summary>
    /// Rotate a ball according to its move.
    /// </summary>
    [UpdateInGroup(typeof(PhysicSystemsGroup))]
    [DisableAutoCreation]
    public class BallsRotateSystem : XPoolStateSystem
    {
        private readonly BallSettings _ballSettings;

        /// <summary>
        /// Rotating the travel vector 90 degrees about Y gives the horizontal axis perpendicular to
        /// the motion, which is the axis a rolling ball turns around.
        /// </summary>
        private static readonly Quaternion _quaternionAxis = Quaternion.Euler(0f, 90f, 0f);

        [Inject] private BallData _ballData;

        public BallsRotateSystem(BallSettings ballSettings)
        {
            _ballSettings = ballSettings;
        }

        protected override void OnTrickShot()
        {
            for (int i = 0; i < _ballData.Length; i++)
            {
                Transform transform = _ballData.BallComponents[i].RendererTransform;
                Vector3 trajectoryOfTravel = transform.position - _ballData.Ball[i].PreviousFramePosition;
                // Vertical motion is dropped, so only travel across the table produces spin.
                trajectoryOfTravel.y = 0f;
                if (trajectoryOfTravel.magnitude > float.Epsilon)
                {
                    double angle = 360 * trajectoryOfTravel.magnitude / (_ballSettings.Size * Math.PI);
                    Vector3 rotateOnAxis = _quaternionAxis * trajectoryOfTravel;
                    transform.Rotate(rotateOnAxis, (float) angle, Space.World);

                    Ball ball = _ballData.Ball[i];
                    // The position is stored only after a rotation, so very small moves are not
                    // lost between frames.
                    ball.PreviousFramePosition = transform.position;
                    // ComponentDataArray hands out copies, so the changed Ball struct must be
                    // written back to take effect.
                    _ballData.Ball[i] = ball;
                }
            }
        }

        private struct BallData
        {
            public readonly int Length;
            public ComponentDataArray<Ball> Ball;
            public ComponentArray<BallComponents> BallComponents;
            public SubtractiveComponent<InPocket> InPocket;
        }
    }
}
