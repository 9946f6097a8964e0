/*
 * Turns the current district and live level state into prices and rewards, delegating every
 * formula to IEconomyMath. The district id is read from PlayerProfile.CurrentDistrict on each
 * call, so nothing is cached and results follow a district change at once. Shot and combo counts
 * come from handlers registered on ISystemHandlerManager. The level and moves rewards return -1
 * when no level is active, while the min and max rewards feed fixed sample inputs to the same
 * formula.
 */
using Infra.Core;
using XPool.Table.Handler;

namespace XPool.Economy
{
    public class EconomyService : IEconomyService
    {
        private readonly IDebugDisplayService _debugDisplayService;
        private readonly ISystemHandlerManager _systemHandlerManager;
        private readonly IEconomyMath _economyMath;
        private readonly PlayerProfile _playerProfile;
        
        public int CurrentDistrictId => _playerProfile.CurrentDistrict.Id;

        public EconomyService(
            IDebugDisplayService debugDisplayService,
            ISystemHandlerManager systemHandlerManager,
            IEconomyMath economyMath,
            PlayerProfile playerProfile
            )
        {
            _debugDisplayService = debugDisplayService;
            _systemHandlerManager = systemHandlerManager;
            _economyMath = economyMath;
            _playerProfile = playerProfile;
        }

        public long GetDistrictBasePrice()
        {
            return _economyMath.GetDistrictBasePrice(CurrentDistrictId);
        }

        /// <summary>
        /// Returns -1 before touching any handler when no level is active, so a negative result
        /// means no level reward can be computed.
        /// </summary>
        public long GetLevelReward()
        {
            if (!InLevel)
            {
                return -1;
            }
            
            var shotCountHandler = _systemHandlerManager.GetHandler<ShotCountHandler>();
            var movesTotal = shotCountHandler.MovesTotal;
            var movesLeft = shotCountHandler.MovesLeft;
            var combosCount = _systemHandlerManager.GetHandler<ComboTrickShotHandler>().Combos;
            var isBoss = _playerProfile.IsCurrentLevelBoss();
            
            return _economyMath.GetLevelReward(CurrentDistrictId, movesTotal, movesLeft, combosCount, isBoss);
        }
        
        public long GetMinLevelReward()
        {
            // Fixed floor sample: 10 moves, 0 left, 0 combos, not boss.
            return _economyMath.GetLevelReward(CurrentDistrictId, 10, 0, 0, false);
        }
        
        public long GetMaxLevelReward()
        {
            // Fixed ceiling sample: 10 moves with 6 left, 3 combos, boss; neither sample reads the
            // current level.
            return _economyMath.GetLevelReward(CurrentDistrictId, 10, 6, 3, true);
        }
        
        public long GetBossReward()
        {
            // No InLevel guard here; the boss flag goes to IEconomyMath, which decides the amount.
            var isBoss = _playerProfile.IsCurrentLevelBoss();
            return _economyMath.GetBossReward(CurrentDistrictId, isBoss);
        }

        public long GetHarvestReward()
        {
            return _economyMath.GetHarvestReward(CurrentDistrictId);
        }

        public long GetOutOfMovesPrice()
        {
            return _economyMath.GetOutOfMovesPrice(CurrentDistrictId);
        }
        
        public long GetOutOfEnergyPrice()
        {
            return _economyMath.GetOutOfEnergyPrice(CurrentDistrictId);
        }
        
        public long GetMovesReward()
        {
            if (!InLevel)
            {
                return -1;
            }
    
            var shotCountHandler = _systemHandlerManager.GetHandler<ShotCountHandler>();
            var movesTotal = shotCountHandler.MovesTotal;
            var movesLeft = shotCountHandler.MovesLeft;
            return _economyMath.GetMovesReward(CurrentDistrictId, movesTotal, movesLeft);
        }
    
        public long GetComboReward()
        {
            // Unguarded, so ComboTrickShotHandler must be registered whenever this is called.
            var combosCount = _systemHandlerManager.GetHandler<ComboTrickShotHandler>().Combos;
            return _economyMath.GetComboReward(CurrentDistrictId, combosCount);
        }
        
        /// <summary>
        /// Active only when the profile has a PlayLevel and the handler manager is available; the
        /// two guarded methods check this before any handler lookup.
        /// </summary>
        private bool InLevel => _playerProfile.PlayLevel != null && _systemHandlerManager.IsAvailable;
        
        /// <summary>
        /// Calls to this method are removed at compile time unless DEBUG is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void ShowDebugInfo()
        {
            // Items are passed as factories, so the figures are computed when the display invokes
            // them, not at registration.
            _debugDisplayService.AddDebugItem(() => new DebugItemDto(
                "Economy",
                $"District: {CurrentDistrictId} " +
                $"base: {GetDistrictBasePrice()} " +
                $"OOM: {GetOutOfMovesPrice()} " +
                $"OOE: {GetOutOfEnergyPrice()} "
            ));
            
            _debugDisplayService.AddDebugItem(() => new DebugItemDto(
                "Economy",
                $"Harvest: {GetHarvestReward()} " +
                $"MinLP: {GetMinLevelReward()} " +
                $"MaxLP+ boss: {GetMaxLevelReward()} "
            ));
            
            _debugDisplayService.AddDebugItem(() => new DebugItemDto(
                "Level Reward",
                GetLevelReward().ToString()
            ));
        }
    }
}
