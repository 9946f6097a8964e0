/*
 * Draws the aiming aids during cueing: a line from the cue to the cue ball's impact position, the
 * cue ball's path after contact, the struck ball's path, and a sphere marking the impact. The
 * geometry comes from the first RaycastData hit. It is rebuilt when cueing starts and whenever a
 * CueRotationUpdateEvent is pending, and it is hidden when cueing ends. The system runs after
 * CueRotationSystem, so rotation events queued there are visible here, and this system marks them
 * processed.
 */
using Unity.Collections;
using Unity.Entities;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;
using UnityEngine;
using UnityEngine.Jobs;
using Unity.Mathematics;
using Xpool.Utils;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation, UpdateInGroup(typeof(FocusCueFeatureGroup)), UpdateAfter(typeof(CueRotationSystem))]
    public class GuidelineSystem : XPoolStateSystem
    {
        readonly GuidelineSettings _settings;
        readonly BallSettings _ballSettings;
        
        [Inject] GuidelineData _guidelineData;
        [Inject] CueData _cueData;
        [Inject] RaycastHitData _raycastData;
        [Inject] CueRotationUpdateData _cueRotationUpdateData;
        
        public GuidelineSystem(GuidelineSettings settings, BallSettings ballSettings)
        {
            _settings = settings;
            _ballSettings = ballSettings;
        }
        
        protected override void OnCreateManager()
        {
            // Each collision sphere is scaled to the ball Size once, at creation; guideline
            // entities that appear later are not rescaled here.
            if (_guidelineData.Length > 0)
            {
                var size = new Vector3(_ballSettings.Size, _ballSettings.Size, _ballSettings.Size);
                for (int i = 0; i < _guidelineData.Length; i++)
                    _guidelineData.GuidelineComponents[i].CueBallCollisionSphere.transform.localScale = size;
            }
        }

        protected override void OnCueingStart()
        {
            UpdateGuidline(true);
        }
        
        protected override void OnCueingEnd()
        {
            UpdateGuidline(false);
        }
        

        protected override void OnCueing()
        {
            if (_cueRotationUpdateData.Length > 0)
                UpdateGuidline(true);
        }
        
        protected override void OnUpdate()
        {
            // Rotation events are tagged only after the base update has run, so OnCueing can still
            // see them this frame; the tag removes them from the query from the next frame on.
            base.OnUpdate();
        
            for (var i = 0; i < _cueRotationUpdateData.Length; i++)
                PostUpdateCommands.AddComponent(_cueRotationUpdateData.Entities[i],  new EventProcessed());
        }
        
        void UpdateGuidline(bool showLine)
        {
            // Geometry is rebuilt only when there is a hit with a collider; otherwise the previous
            // positions stay and only visibility changes below.
            bool showLineWithRaycast = showLine && _raycastData.Raycast.Length > 0 && _raycastData.Raycast[0].Value.collider != null;
            
            Transform cue = _cueData.Transform[0];

            for (int i = 0; i < _guidelineData.Length; i++)
            {
                if (showLineWithRaycast)
                {
                    var cueToCueBallPoints = new Vector3[2];
                    var cueBallReflectionPoints = new Vector3[2];
                    var hitBallReflectionPoints = new Vector3[2];

                    var cueRight = cue.right;
                
                    var hit = _raycastData.Raycast[0].Value;

                    // Half of Size serves as the ball radius; the first line starts one radius
                    // ahead of the cue along its right axis.
                    cueToCueBallPoints[0] = cue.position + (cueRight * _ballSettings.Size / 2f);
                    // The hit point pushed out one radius along the surface normal is where the
                    // cue ball's centre sits at impact.
                    var cueBallCollsionPoint = hit.point + (hit.normal * _ballSettings.Size / 2f);
                    cueToCueBallPoints[1] = cueBallCollsionPoint - (cueRight * _ballSettings.Size / 2f);
                
                    // The reflection line begins one more radius out along the normal from that
                    // impact centre.
                    cueBallReflectionPoints[0] = cueBallCollsionPoint + (hit.normal * _ballSettings.Size / 2f);

                    // Flattening the normal keeps the reflection in the table plane; cos is the
                    // cosine between that normal and the aim, negative when aiming into a surface.
                    var verticalHitNormal = new Vector3(hit.normal.x, 0f, hit.normal.z).normalized;
                    var cos = Vector3.Dot(verticalHitNormal, cueRight);
                    
                    if (_settings.IsWall(hit.collider.gameObject.layer))
                    {
                        // For a wall the aim is mirrored about the normal. On a head-on shot, cos
                        // is -1, giving an angle of 180 degrees, and the line points straight back
                        // along the normal.
                        float cosValue = Mathf.Acos(Mathf.Clamp(cos, -1, 1));
                        float sineValue = math.sign(-Vector3.Cross(verticalHitNormal, cueRight).y);

                        cueBallReflectionPoints[1] = cueBallReflectionPoints[0] + ((-(Quaternion.Euler(0, sineValue * math.degrees(cosValue), 0) * hit.normal)) * _settings.LineLength);
                    }
                
                    if (_settings.IsBall(hit.collider.gameObject.layer))
                    {
                        // For a ball, the cue ball follows the aim with its normal component
                        // removed, scaled by 1 + cos. The struck ball moves along minus the
                        // normal, scaled by cos. On a full hit (cos -1), the cue ball line has
                        // zero length and the struck ball line is full length.
                        var targetBallDirection = (cueRight - Vector3.Project(cueRight, verticalHitNormal)).normalized;
                        cueBallReflectionPoints[1] = cueToCueBallPoints[1] + targetBallDirection * (1 + cos) * _settings.LineLength - hit.normal * _ballSettings.Size / 2f;
                        // The struck ball's line starts one radius from its centre, on the side
                        // facing away from the cue ball.
                        hitBallReflectionPoints[0] = hit.collider.gameObject.transform.position - hit.normal * _ballSettings.Size / 2f;
                        hitBallReflectionPoints[1] = hitBallReflectionPoints[0] + hit.normal * cos * _settings.LineLength;
                    }

                    // SetY puts every point at one fixed height so all three lines lie in the same
                    // plane.
                    _guidelineData.GuidelineComponents[i].HitBallGuideline.SetPositions(hitBallReflectionPoints.SetY(.15f));
                    _guidelineData.GuidelineComponents[i].CueBallGuideline.SetPositions(cueToCueBallPoints.SetY(.15f));
                    _guidelineData.GuidelineComponents[i].CueBallHitGuideline.SetPositions(cueBallReflectionPoints.SetY(.15f));

                    _guidelineData.GuidelineComponents[i].CueBallCollisionSphere.transform.position = cueBallCollsionPoint.SetY(.15f);
                }

                // Visibility follows showLine and each per-line setting even when no hit was found
                // this time.
                _guidelineData.GuidelineComponents[i].HitBallGuideline.gameObject.SetActive(showLine && _settings.ShowTargetBallReflectionGuideline);
                _guidelineData.GuidelineComponents[i].CueBallGuideline.gameObject.SetActive(showLine && _settings.ShowCueBallGuideline);
                _guidelineData.GuidelineComponents[i].CueBallHitGuideline.gameObject.SetActive(showLine && _settings.ShowCueBallReflectionGuideline);
                _guidelineData.GuidelineComponents[i].CueBallCollisionSphere.gameObject.SetActive(showLine && _settings.ShowCollisionSphere);
            }
        }

        struct CueData
        {
            public readonly int Length;
            public ComponentDataArray<Cue> Cue;
            public TransformAccessArray Transform;
        }
        
        struct GuidelineData
        {
            public readonly int Length;
            public ComponentDataArray<Guideline> Guideline;
            public ComponentArray<GuidelineComponents> GuidelineComponents;
        }

        struct RaycastHitData
        {
            public readonly int Length;
            public ComponentDataArray<RaycastData> Raycast;
        }
        
        struct CueRotationUpdateData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<CueRotationUpdateEvent> CueRotationUpdate;
            
            readonly SubtractiveComponent<EventProcessed> _eventProcessed;
        }
    }
}
