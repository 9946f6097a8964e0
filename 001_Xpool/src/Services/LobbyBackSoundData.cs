/*
 * Serialized settings for the LobbyBack sound: a resume curve with its duration and a set of track
 * start points, exposed through read-only properties.
 */
using System;
using UnityEngine;

namespace XPool.Services
{
    [Serializable]
    public class LobbyBackSoundData
    {
        [SerializeField] private AnimationCurve   _resumeCurve;
        [SerializeField] private float            _resumeDuration;
        [SerializeField] private float[]          _tracksStartPoints;

        public AnimationCurve ResumeCurve => _resumeCurve;
        public float          ResumeDuration => _resumeDuration;
        /// <summary>
        /// Returns the serialized array itself, so changes made through it alter the stored data.
        /// </summary>
        public float[]        TracksStartPoints => _tracksStartPoints;
    }
}
