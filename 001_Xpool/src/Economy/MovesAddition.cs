/*
 * Serializable tier pairing a moves-left fraction threshold, 0 to 1, with a reward addition.
 */
using UnityEngine;

namespace XPool.Economy
{
    [System.Serializable]
    public class MovesAddition
    {
        [Range(0f, 1f)] public float MovesPercent;
        [Range(0f, 2f)] public float Addition;
    }
}
