/*
 * Reads the combo event entities at the end of a trick shot and reports them to the combo and
 * trick-shot handlers. A foul in the same turn cancels all combo reporting, and only the
 * TrickShotEnded callback fires. Otherwise a no-miss streak is shown with its hot-streak index.
 * The through-ball, multi-ball and through-wall kinds are each shown once and each raise the
 * trick-shot combo count once, however many events of that kind exist. The detector systems carry
 * UpdateBefore attributes naming this system.
 */
using Unity.Entities;
using XPool.Table.ECS.Components;
using XPool.Table.Handler;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(PositiveGameRule))]
    public class ComboValidationSystem : XPoolStateSystem
    {
        [Inject] ThroughBallComboData _throughBallComboData;
        [Inject] ThroughWallComboData _throughWallComboData;
        [Inject] MultiBallComboData _multiBallComboData;
        [Inject] NoMissComboData _noMissComboData;
        [Inject] FoulData _foulData;

        private readonly ComboHandler _comboHandler;
        private readonly ComboTrickShotHandler _comboTrickShotHandler;

        /// <summary>
        /// Either handler may be null; every call below uses null-conditional access, so a missing
        /// handler skips that report without error.
        /// </summary>
        public ComboValidationSystem(ComboHandler comboHandler, ComboTrickShotHandler comboTrickShotHandler)
        {
            _comboHandler = comboHandler;
            _comboTrickShotHandler = comboTrickShotHandler;
        }

        protected override void OnTrickShotEnd()
        {
            // Returns early so a fouled shot reports no combos, but listeners still receive
            // TrickShotEnded.
            if(_foulData.Length > 0)
            {
                _comboHandler?.TrickShotEnded?.Invoke();
                return;
            }

            // Only the first no-miss event is read; NoMissComboSystem creates at most one each
            // time a trick shot ends.
            if(_noMissComboData.Length > 0)
                _comboHandler?.ShowNoMissCombo(_noMissComboData.NoMissComboEvents[0].HotStreakIndex);

            // Length above zero means one or more events of a kind. For example, three
            // through-ball events still give one ShowThroughBallCombo and one IncreaseCombo.
            if (_throughBallComboData.Length > 0)
            {
                _comboHandler?.ShowThroughBallCombo();
                _comboTrickShotHandler?.IncreaseCombo();
            }

            if (_multiBallComboData.Length > 0)
            {
                _comboHandler?.ShowMultiBallCombo();
                _comboTrickShotHandler?.IncreaseCombo();
            }

            if (_throughWallComboData.Length > 0)
            {
                _comboHandler?.ShowThroughWallCombo();
                _comboTrickShotHandler?.IncreaseCombo();
            }

            // Reached on the no-foul path after all combo kinds are checked, so TrickShotEnded
            // fires last.
            _comboHandler?.TrickShotEnded?.Invoke();
        }

        private struct FoulData
        {
            public readonly int Length;
            public readonly EntityArray Entities;
            public readonly ComponentDataArray<Foul> Foul;
        }

        private struct MultiBallComboData
        {
            public readonly int Length;
            public EntityArray Entities;
            public readonly ComponentDataArray<MultiBallComboEvent> MultiBallComboEvents;
        }

        private struct NoMissComboData
        {
            public readonly int Length;
            public EntityArray Entities;
            public readonly ComponentDataArray<NoMissComboEvent> NoMissComboEvents;
        }

        private struct ThroughBallComboData
        {
            public readonly int Length;
            public EntityArray Entities;
            public readonly ComponentDataArray<ThroughBallComboEvent> ThroughBallComboEvents;
        }

        private struct ThroughWallComboData
        {
            public readonly int Length;
            public EntityArray Entities;
            public readonly ComponentDataArray<ThroughWallComboEvent> ThroughWallComboEvents;
        }
    }
}
