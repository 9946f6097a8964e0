/*
 * Ball settings: the ball's diameter, and the slow down of a rolling ball: below VelocityThreshold its
 * velocity is scaled by SlowDownCurve (at 0 the threshold, at 1 rest). The tuning panel changes the
 * threshold and resets it to its default.
 */
using System;
using UnityEngine;

namespace XPool.Table
{
    [Serializable]
    public class BallSettings
    {
        [SerializeField]
        private float _velocityThresholdDefault;

        public float Size;
        public float VelocityThreshold;
        public AnimationCurve SlowDownCurve;

        public float GetBallRadius()
        {
            return Size / 2f;
        }

        public void ResetSettingsToDefault()
        {
            VelocityThreshold = _velocityThresholdDefault;
        }
    }
}
