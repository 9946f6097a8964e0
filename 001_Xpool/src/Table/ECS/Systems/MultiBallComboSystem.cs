/*
 * Emits a single MultiBallComboEvent when a trick shot ends with two or more non-white balls
 * pocketed in the current turn.
 */
using Unity.Entities;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(PositiveRulesSystemsGroup))]
    [UpdateBefore(typeof(ComboValidationSystem))]
    public class MultiBallComboSystem : XPoolStateSystem
    {
        [Inject] PocketedBallData _ballsPocketedInTheCurrentTurn;

        EntityArchetype _multiBallComboEventArchetype;

        protected override void OnCreateManager()
        {
            _multiBallComboEventArchetype = EntityManager.CreateArchetype(typeof(MultiBallComboEvent), typeof(EventLifetime));
        }

        protected override void OnTrickShotEnd()
        {
            // Strictly more than one: one pocketed ball gives no event, and two or five pocketed
            // balls give exactly one event.
            if (_ballsPocketedInTheCurrentTurn.Length > 1)
                PostUpdateCommands.CreateEntity(_multiBallComboEventArchetype);
        }

        private struct PocketedBallData
        {
            public readonly int Length;
            public EntityArray Entities;
            public readonly ComponentDataArray<Ball> Ball;
            public readonly ComponentDataArray<InPocketAtTheCurrentTurn> InPocket;
            /// <summary>
            /// Leaves out the white ball, so pocketing the cue ball together with one other ball
            /// does not count as two.
            /// </summary>
            public SubtractiveComponent<WhiteBall> WhiteBall;
        }
    }
}
