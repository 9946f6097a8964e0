/*
 * The guideline's parts: the line from the cue ball to where it hits, the cue ball's line after the hit,
 * the hit ball's line, the sphere drawn where the cue ball hits, and the highlight played on a tapped
 * ball.
 */
using UnityEngine;

namespace XPool.Table.ECS.Components
{
    public class GuidelineComponents : MonoBehaviour
    {
        public LineRenderer CueBallGuideline;
        public LineRenderer CueBallHitGuideline;
        public LineRenderer HitBallGuideline;
        public Transform CueBallCollisionSphere;
        public ParticleSystem BallHighlight;
    }
}
