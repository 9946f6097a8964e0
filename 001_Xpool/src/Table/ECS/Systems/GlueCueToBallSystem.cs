/*
 * At the start of cueing, moves the first cue to the first white ball's position so aiming starts
 * at the cue ball. Only position changes; the cue keeps its rotation. At least one cue and one
 * white ball must exist.
 */
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
using UnityEngine.Jobs;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation, UpdateInGroup(typeof(FocusCueFeatureGroup))]    
    public class GlueCueToBallSystem : XPoolStateSystem
    {
        [Inject] CueData _cueData;
        [Inject] CueBallData _cueBallData;

        protected override void OnCueingStart()
        {
            Transform tCue = _cueData.Transform[0];
            tCue.position = _cueBallData.Transform[0].position;
            // The moved transform is written back through the access array.
            _cueData.Transform[0] = tCue;
        }

        struct CueData
        {
            public readonly int Length;
            [ReadOnly] public ComponentDataArray<Cue> Cue;
            public TransformAccessArray Transform;
        }

        struct CueBallData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<WhiteBall> CueBall;
            public TransformAccessArray Transform;
        }
    }
}
