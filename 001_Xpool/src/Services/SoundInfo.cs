/*
 * Serializable config entry for one sound: its id, type and audio file name, plus a volume that
 * the Range attribute limits to 0–1 in the Unity inspector.
 */
using System;
using UnityEngine;

namespace XPool.Services
{
    [Serializable]
    public class SoundInfo
    {
        public string Id;
        public SoundType Type;
        public string AudioFileName;
        [Range(0, 1)] public float Volume;
    }
}
