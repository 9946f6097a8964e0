/*
 * Keeps the energy widget in step with the player's energy. On start it shows the view and pushes
 * the current amount, the capacity, and either the full state or the remaining time. Three sources
 * are attached in AddEventHandlers and detached together in RemoveEventHandlers: profile energy
 * changes, which rerun the same refresh; service timer ticks, which write the remaining time to
 * the view; and the view's add-energy click.
 */
namespace XPool.Lobby.Controller
{
    using System;
    using Economy;
    using Energy;
    using Infra.Controllers.Core;
    using UI.Energy;

    public class EnergyController : ControllerBase
    {
        private readonly ILocalStorage _localStorage;
        private readonly IEnergyView _energyView;
        private readonly IEnergyService _energyService;
        private readonly PlayerProfile _playerProfile;

        private object _onAddEnergyClicked;

        public EnergyController(
            IEnergyView energyView,
            IEnergyService energyService,
            PlayerProfile playerProfile,
            ControllerFactory controllerFactory)
            : base(controllerFactory)
        {
            _energyView = energyView;
            _energyService = energyService;
            _playerProfile = playerProfile;
        }

        protected override void OnStart()
        {
            _energyView.SetActive(true);

            UpdateTimer();
        }

        protected override void OnStop()
        {
            _energyView.SetActive(false);
        }

        protected override void AddEventHandlers()
        {
            _playerProfile.Energy.Changed += EnergyOnChanged;
            _energyView.AddedEnergyClicked += EnergyViewOnAddedEnergyClicked;
            _energyService.TimerUpdated += EnergyServiceOnTimerUpdated;
        }

        protected override void RemoveEventHandlers()
        {
            _playerProfile.Energy.Changed -= EnergyOnChanged;
            _energyView.AddedEnergyClicked -= EnergyViewOnAddedEnergyClicked;
            _energyService.TimerUpdated -= EnergyServiceOnTimerUpdated;
        }

        private void EnergyOnChanged(uint energy, DateTime lastChangedTime)
        {
            UpdateTimer();
        }

        /// <summary>
        /// Amount and capacity are written before any branch, so they are current in every case.
        /// When full, only IsFull is set and the timer text is left alone. With time remaining, the
        /// time is pushed right away rather than waiting for the next service tick. At zero or
        /// negative time the service's Invalidate is called instead.
        /// </summary>
        private void UpdateTimer()
        {
            IPlayerEnergy playerEnergy = _playerProfile.Energy;
            _energyView.EnergyLeft = (int)playerEnergy.Energy;
            _energyView.EnergyMax = Constants.MaxEnergyCapacity;
            if (playerEnergy.IsFull)
            {
                _energyView.IsFull = true;
                return;
            }

            // For example, 90 seconds remaining reaches the view as 01:30.
            TimeSpan timeLeft = playerEnergy.TimeLeft;
            if (timeLeft.TotalSeconds > 0)
            {
                _energyView.IsFull = false;
                EnergyServiceOnTimerUpdated(timeLeft);
            }
            else
            {
                // In this branch IsFull is not written, so the view keeps whatever full state it
                // had before.
                _energyService.Invalidate();
            }
        }

        /// <summary>
        /// Also called directly from UpdateTimer, so the event path and the refresh path share one
        /// write.
        /// </summary>
        private void EnergyServiceOnTimerUpdated(TimeSpan leftTime)
        {
            _energyView.TimeLeft = leftTime;
        }

        private void EnergyViewOnAddedEnergyClicked()
        {
        }
    }
}
