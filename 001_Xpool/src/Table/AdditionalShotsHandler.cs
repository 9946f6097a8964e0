/*
 * Sells more shots when a level runs out of them: on levels that allow it, asks the player (the out of
 * moves popup) and charges the out of moves price; returns the shots bought, 0 when none were.
 */
using System;
using System.Threading.Tasks;
using XPool.Economy;
using XPool.Services;
using XPool.Table.Handler;

namespace XPool.Table
{
    public class AdditionalShotsHandler : ISystemHandler
    {
        private readonly bool _canBuy;
        private readonly Func<Task<bool>> _askToBuy;
        private readonly IBalance _balance;
        private readonly IEconomyService _economyService;
        private readonly ISimplifiedAnalytic _simplifiedAnalytic;

        public AdditionalShotsHandler(bool canBuy, Func<Task<bool>> askToBuy, IBalance balance,
            IEconomyService economyService, ISimplifiedAnalytic simplifiedAnalytic)
        {
            _canBuy = canBuy;
            _askToBuy = askToBuy;
            _balance = balance;
            _economyService = economyService;
            _simplifiedAnalytic = simplifiedAnalytic;
        }

        public async Task<int> TryBuyAdditionalShots()
        {
            if (!_canBuy || !await _askToBuy())
            {
                return 0;
            }

            var price = (uint) _economyService.GetOutOfMovesPrice();
            if (!_balance.TrySpentMoney(price))
            {
                return 0;
            }

            _simplifiedAnalytic.OOMUsed(price);
            return (int) Constants.AdditionalMoves;
        }

        public void Dispose()
        {
        }
    }
}
