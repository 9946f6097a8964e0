/*
 * The lobby's harvest bar: once every Constants.HarvestRefillTime after the last collection the
 * current district's harvest reward can be collected into the balance; until then the bar counts
 * the time left down, every second. Once the table tutorial is done, the first time the harvest can be
 * collected the lobby is asked to show the harvesting tutorial.
 */
using System;
using Infra.Controllers.Core;
using XPool.Economy;
using XPool.GameTimers;
using XPool.Lobby.UI;
using XPool.Services;

namespace XPool.Lobby.Controller
{
    public class HarvestController : ControllerBase
    {
        private static readonly TimeSpan RefillTime = TimeSpan.FromSeconds(Constants.HarvestRefillTime);

        private readonly IHarvestBarView _harvestBarView;
        private readonly PlayerProfile _playerProfile;
        private readonly IEconomyService _economyService;
        private readonly ISimplifiedAnalytic _simplifiedAnalytic;
        private UnitySystemClock _clock;
        private bool _isTutorialAsked;

        public HarvestController(IHarvestBarView harvestBarView, PlayerProfile playerProfile, IEconomyService economyService,
                                 ISimplifiedAnalytic simplifiedAnalytic, ControllerFactory controllerFactory)
            : base(controllerFactory)
        {
            _harvestBarView = harvestBarView;
            _playerProfile = playerProfile;
            _economyService = economyService;
            _simplifiedAnalytic = simplifiedAnalytic;
        }

        // FreeCoinsLastCollect holds Unix seconds; 0 (never collected) makes the harvest available.
        private TimeSpan TimeLeft =>
            DateTimeOffset.FromUnixTimeSeconds(_playerProfile.Data.FreeCoinsLastCollect) + RefillTime - DateTimeOffset.UtcNow;

        protected override void OnStart()
        {
            UpdateView();
            _harvestBarView.SetActive(true);
            _clock = new UnitySystemClock(1);
            _clock.OnUpdated += _ => UpdateView();
            _clock.StartStopWatch();
        }

        protected override void OnStop()
        {
            _clock.Release();
            _harvestBarView.SetActive(false);
        }

        protected override void AddEventHandlers()
        {
            _harvestBarView.CollectAction += OnCollect;
        }

        protected override void RemoveEventHandlers()
        {
            _harvestBarView.CollectAction -= OnCollect;
        }

        private void UpdateView()
        {
            var timeLeft = TimeLeft;
            _harvestBarView.IsAvailable = timeLeft <= TimeSpan.Zero;
            _harvestBarView.TimeLeft = timeLeft > TimeSpan.Zero ? timeLeft : TimeSpan.Zero;
            _harvestBarView.CoinsAmount = _economyService.GetHarvestReward();
            if (timeLeft <= TimeSpan.Zero && !_isTutorialAsked &&
                _playerProfile.IsTutorialSceneCompleted(TutorialScene.TableControls) &&
                !_playerProfile.IsTutorialSceneCompleted(TutorialScene.Harvesting))
            {
                _isTutorialAsked = true;
                DispatchBubblingEvent(new ShowHarvestTutorialEvent());
            }
        }

        private void OnCollect()
        {
            if (TimeLeft > TimeSpan.Zero)
            {
                return;
            }

            var reward = (uint) _economyService.GetHarvestReward();
            _playerProfile.Data.FreeCoinsLastCollect = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            _playerProfile.Balance.AddMoney(reward);
            _simplifiedAnalytic.CoinsHarvest(reward, _playerProfile.CurrentDistrict.Id);
            UpdateView();
        }
    }
}
