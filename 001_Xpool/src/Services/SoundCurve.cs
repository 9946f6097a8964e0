/*
 * Pairs a string id with an AnimationCurve.
 */
using UnityEngine;

namespace XPool.Services
{
    public class SoundCurve
    {
        public string CurveId;
        public AnimationCurve Curve;
    }
}
