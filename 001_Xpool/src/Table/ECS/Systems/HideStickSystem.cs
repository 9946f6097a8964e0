/*
 * When cueing ends, moves the cue's transform to a point 1000 units along the world x axis.
 */
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
using UnityEngine.Jobs;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(TableStateGroup))]
    public class HideStickSystem : XPoolStateSystem
    {
        [Inject] private CueData _cueData;

        protected override void OnCueingEnd()
        {
            // Reads only index 0, so it expects at least one Cue entity; any others are left where
            // they are.
            var cue = _cueData.Transform[0];
            
            cue.position = Vector3.right * 1000f;

            _cueData.Transform[0] = cue;
        }

        private struct CueData
        {
            public readonly int Length;
            public ComponentDataArray<Cue> Cue;
            public TransformAccessArray Transform;
        }
    }
}
