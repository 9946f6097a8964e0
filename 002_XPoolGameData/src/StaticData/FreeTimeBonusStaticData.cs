/*
 * Serializable bonus setting that holds a single float duration in seconds.
 */
using System;

namespace XPool.GameData.StaticData
{
    [Serializable]
    public struct FreeTimeBonusStaticData
    {
        public float Seconds;
    }
}
