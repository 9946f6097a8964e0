/*
 * At each cueing start, asks TargetPocketHandler to update its blocked pockets, unless a Foul
 * entity exists.
 */
using Unity.Collections;
using Unity.Entities;
using XPool.GameData.StaticData.Rules;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(NegativeRulesSystemsGroup))]
    public class TargetPocketsSwitchSystem : XPoolStateSystem
    {
        private readonly TargetPocketHandler _targetPocketHandler;
        [Inject] private FoulData _foulData;

        public TargetPocketsSwitchSystem(TargetPocketHandler targetPocketHandler)
        {
            _targetPocketHandler = targetPocketHandler;
        }
        
        protected override void OnCueingStart()
        {
            // While a Foul entity exists at cueing start, the blocked pockets are left unchanged
            // for the coming shot.
            if (_foulData.Length == 0)
            {
                _targetPocketHandler.UpdateBlockedPockets();
            }
        }

        /// <summary>
        /// Any entity with a Foul component counts; the component's contents are not read.
        /// </summary>
        private struct FoulData
        {
            public readonly int Length;
            [ReadOnly] public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<Foul> Foul;
        }
    }
}
