/*
 * Entering the play level from the lobby. With no energy left the out-of-energy popup comes first:
 * its refill buys full energy for coins, when the balance has enough; closing it, or too few
 * coins, stays in the lobby. With energy the level-enter popup lists the level's objectives and
 * completes with true when the player accepts.
 */
using System.Threading.Tasks;
using Infra.Controllers.Core;
using XPool.Economy;
using XPool.UI.Popups;

namespace XPool.Lobby
{
    public class LevelEnterController : ControllerWithResultBase<bool>
    {
        private readonly PlayerProfile _playerProfile;
        private readonly IEconomyService _economyService;

        public LevelEnterController(PlayerProfile playerProfile, IEconomyService economyService,
                                    ControllerFactory controllerFactory)
            : base(controllerFactory)
        {
            _playerProfile = playerProfile;
            _economyService = economyService;
        }

        protected override void OnStart()
        {
            Process();
        }

        private async Task Process()
        {
            if (_playerProfile.Energy.IsEmpty)
            {
                var refill = await this.CreateAndAddController<OutOfEnergyPopupController, bool>();
                if (StopToken.IsCancellationRequested)
                {
                    return;
                }

                if (refill.Result && _playerProfile.Balance.TrySpentMoney((uint) _economyService.GetOutOfEnergyPrice()))
                {
                    _playerProfile.Energy.FillOutEnergy();
                }

                if (_playerProfile.Energy.IsEmpty)
                {
                    Complete(false);
                    return;
                }
            }

            var enter = await this.CreateAndAddController<LevelEnterPopupController, bool>();
            Complete(enter.IsCompleted && enter.Result);
        }
    }
}
