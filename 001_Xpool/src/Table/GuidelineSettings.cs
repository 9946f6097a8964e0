/*
 * Serializable settings for the aiming guideline: layer masks for physics queries, a reflection
 * line length and display toggles. The helpers test whether a physics layer index belongs to the
 * ball, wall or pocket mask.
 */
using System;

using UnityEngine;

namespace XPool.Table
{
    [Serializable]
    public class GuidelineSettings
    {
        [Header("Physics Settings")]
        public LayerMask WallAndBall;
        public LayerMask Wall;
        public LayerMask Ball;
        public LayerMask Pocket;
        public LayerMask ReturnBallCollisions;
        public LayerMask Cover;
        public LayerMask NonConstrainZone;

        [Header("Reflection Settings")]
        public float LineLength;

        [Header("Switch Settings")]
        public bool ShowCueBallGuideline;
        public bool ShowCueBallReflectionGuideline;
        public bool ShowTargetBallReflectionGuideline;
        public bool ShowCollisionSphere;
        
        public bool IsBall(int layer)
        {
            return IsLayer(Ball, layer);
        }

        public bool IsWall(int layer)
        {
            return IsLayer(Wall, layer);
        }
        
        public bool IsPocket(int layer)
        {
            return IsLayer(Pocket, layer);
        }

        /// <summary>
        /// Shifts 1 by the layer index and ANDs it with the mask. For example, layer 8 gives 256,
        /// so the result is true only when bit 8 of the mask is set.
        /// </summary>
        private bool IsLayer(LayerMask mask, int layer)
        {
            return ((1 << layer) & mask) != 0;
        }
    }
}
