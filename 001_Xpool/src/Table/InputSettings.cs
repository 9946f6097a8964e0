/*
 * Serializable cue input tuning for tap, drag, wheel and power input. The power thresholds are
 * read-only, and a stored default sensitivity is restored into CueSensitivityKf by
 * ResetSettingsToDefault.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace XPool.Table
{
    [Serializable]
    public class InputSettings
    {
        /// <summary>
        /// Default value for CueSensitivityKf; the FormerlySerializedAs attribute lets data saved
        /// under the old field name still load into it.
        /// </summary>
        [FormerlySerializedAs("_cueSensitivityCoefDefault"), SerializeField]
        private float _cueSensitivityKfDefault;

        [Header("Tap Input")]
        public float TapToBallMagnetRadius;
        public bool ActiveMagnetRadius;
        public float CueRotationTime;
        public float CueSensitivityKf;

        [Header("Drag Input")]
        public float DragOverBallKf;

        [Header("Wheel Input")]
        [Tooltip("Amount of degree on which cue will rotate according to one wheel segment.")]
        public float WheelDragKf;

        [Header("CueStartAngle")]
        [Tooltip("Start angle of cue.")]
        public float Angle;
        
        [Header("Power Input")]
        [Range(0f, 1f), SerializeField]
        private float _defaultPowerTreshold; 
        [Range(0f, 1f), SerializeField]
        private float _tutorialPowerTreshold;

        public float DefaultPowerTreshold => _defaultPowerTreshold;
        public float TutorialPowerTreshold => _tutorialPowerTreshold;

        public void ResetSettingsToDefault()
        {
            CueSensitivityKf = _cueSensitivityKfDefault;
        }
    }
}
