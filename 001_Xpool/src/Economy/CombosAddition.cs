/*
 * Serializable tier pairing a combo-count threshold with a reward addition, both limited by
 * inspector ranges.
 */
using UnityEngine;

namespace XPool.Economy
{
    [System.Serializable]
    public class CombosAddition
    {
        [Range(0, 10)] public int CombosCount;
        [Range(0f, 2f)] public float Addition;
    }
}
