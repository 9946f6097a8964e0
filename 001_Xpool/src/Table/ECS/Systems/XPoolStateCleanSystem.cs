/*
 * Removes CueingStartClean entities in two cases. In the cueing-start callback, destruction is
 * queued and carried out at frame end. When the system itself is destroyed, they are deleted
 * immediately.
 */
using Unity.Collections;
using Unity.Entities;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [UpdateInGroup(typeof(EndFrameGroup)), DisableAutoCreation]
    public class XPoolStateCleanSystem : XPoolStateSystem
    {
        [Inject] CueingStartCleanData _cueingStart;

        protected override void OnCueingStart()
        {
            if (_cueingStart.Length > 0)
            {
                Destroy(_cueingStart.Entities);
            }
        }

        protected override void OnDestroyManager()
        {
            if (_cueingStart.Length > 0)
            {
                DestroyImmediately(_cueingStart.Entities);
            }
        }

        struct CueingStartCleanData
        {
            public readonly int Length;
            [ReadOnly] public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<CueingStartClean> CueingStartClean;
        }
    }
}
