/*
 * Serializable hit tuning: a force curve and multiplier, force modes for the shot and the spin,
 * and a stored default multiplier that ResetSettingsToDefault copies back into HitForceKf.
 */
using System;

using UnityEngine;
using UnityEngine.Serialization;

namespace XPool.Table
{
    [Serializable]
    public class HitSettings
    {
        /// <summary>
        /// Serialized default for HitForceKf; FormerlySerializedAs lets values saved under the
        /// older field name still load.
        /// </summary>
        [FormerlySerializedAs("_hitForceCoefDefault"), SerializeField]
        private float _hitForceKfDefault;

        [Header("General Params")]
        public float CuePullingKf;
        public float BallStopKf;

        [Header("Hit Params")]
        public AnimationCurve HitForce;
        public ForceMode HitMode;
        public float HitForceKf;
        [Range(0f, 1f)]
        public float maxDisplacement;

        [Header("Torque Params")]
        public float Torque;
        public ForceMode TorqueMode;
        public float ActivityTime;

        public void ResetSettingsToDefault()
        {
            HitForceKf = _hitForceKfDefault;
        }
    }
}
