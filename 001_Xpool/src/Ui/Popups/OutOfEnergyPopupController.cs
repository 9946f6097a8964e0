using System;
using Infra.Controllers.Core;
using XPool.Economy;
using XPool.Energy;
using XPool.Services;

namespace XPool.UI.Popups {
    /// <summary>
    /// Runs the popup shown when energy is empty. The result is true only when refill is pressed.
    /// It is false when the popup is closed or when energy stops being empty while the popup is
    /// open. On start the view gets the time left from the profile's energy and the refill price
    /// from the economy service. After that, timer updates from the energy service keep the
    /// countdown current.
    /// </summary>
    public class OutOfEnergyPopupController : ControllerWithResultBase<bool> {
        private readonly IOutOfEnergyPopupView _popupView;
        private readonly PlayerProfile _playerProfile;
        private readonly IEnergyService _energyService;
        private readonly IEconomyService _economyService;
        private readonly ISoundsManager _soundsManager;

        public OutOfEnergyPopupController(ControllerFactory controllerFactory, IOutOfEnergyPopupView popupView,
            PlayerProfile playerProfile, IEnergyService energyService, IEconomyService economyService, ISoundsManager soundsManager) :
            base(controllerFactory) {
            _popupView = popupView;
            _playerProfile = playerProfile;
            _energyService = energyService;
            _economyService = economyService;
            _soundsManager = soundsManager;
        }

        protected override void OnStart() {
            base.OnStart();
            _popupView.SetActive(true);
            // Sets the starting time directly, so the view is correct before the first timer
            // update arrives.
            _popupView.SetTime(_playerProfile.Energy.TimeLeft);
            _popupView.RefillCost = _economyService.GetOutOfEnergyPrice();
            _soundsManager.StopSounds("GeneralPopupClose");
            _soundsManager.PlaySound("GeneralPopupOpen", "Popup", PlayType.StopAndPlay);
        }

        protected override void OnStop() {
            _popupView.SetActive(false);
            _soundsManager.StopSounds("GeneralPopupOpen");
            _soundsManager.PlaySound("GeneralPopupClose", "Popup", PlayType.Independent);
            base.OnStop();
        }

        protected override void AddEventHandlers() {
            base.AddEventHandlers();
            _popupView.CloseButtonClicked += PopupViewOnCloseButtonClicked;
            _popupView.RefillButtonClicked += PopupViewOnRefillButtonClicked;
            _playerProfile.Energy.Changed += EnergyOnChanged;
            _energyService.TimerUpdated += EnergyServiceOnTimerUpdated;
        }


        protected override void RemoveEventHandlers() {
            _popupView.CloseButtonClicked -= PopupViewOnCloseButtonClicked;
            _popupView.RefillButtonClicked -= PopupViewOnRefillButtonClicked;
            _playerProfile.Energy.Changed -= EnergyOnChanged;
            _energyService.TimerUpdated -= EnergyServiceOnTimerUpdated;
            base.RemoveEventHandlers();
        }

        /// <summary>
        /// Called on each energy service tick with the remaining time, which is then passed
        /// straight to the view.
        /// </summary>
        private void EnergyServiceOnTimerUpdated(TimeSpan leftTime) {
            _popupView.SetTime(leftTime);
        }

        /// <summary>
        /// The event arguments are ignored, and the profile's own empty state decides the outcome.
        /// Any change that leaves some energy, such as a timer refill, closes the popup with false.
        /// </summary>
        private void EnergyOnChanged(uint arg1, DateTime arg2) {
            if (!_playerProfile.Energy.IsEmpty) {
                Complete(false);
            }
        }

        private void PopupViewOnRefillButtonClicked() => Complete(true);

        private void PopupViewOnCloseButtonClicked() => Complete(false);
    }
}
