/*
 * Runs the popup offered when a level runs out of moves. On start the view gets the continue price
 * from the economy service, the number of extra moves from the constants and the energy cost. Open
 * and close sounds play as in the other popups. The result is true for the play button, and false
 * for both the close and the quit buttons, which share one handler.
 */
using Infra.Controllers.Core;
using XPool.Economy;
using XPool.GameData.Shop;
using XPool.Services;

namespace XPool.UI.Popups {
    public class OutOfMovesPopupConroller : ControllerWithResultBase<bool> {
        /// <summary>
        /// Energy shown as lost for this popup. The view shows it as a negative number.
        /// </summary>
        private const int LostEnergyCount = 1;

        private readonly IEconomyService _economyService;
        private readonly IOutOfMovesPopupView _popupView;
        private readonly ISoundsManager _soundsManager;

        public OutOfMovesPopupConroller(IEconomyService economyService, IOutOfMovesPopupView popupView,
            ControllerFactory controllerFactory, ISoundsManager soundsManager) : base(controllerFactory) {
            _economyService = economyService;
            _popupView = popupView;
            _soundsManager = soundsManager;
        }

        protected override void OnStart() {
            base.OnStart();
            _popupView.SetActive(true);
            _popupView.PlayCost = _economyService.GetOutOfMovesPrice();
            // The constant is cast to int because the view's property takes an int.
            _popupView.AdditionalMoves = (int)Constants.AdditionalMoves;
            _popupView.LostEnergy = LostEnergyCount;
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
            _popupView.CloseButtonClicked += OnCloseButtonClicked;
            _popupView.PlayButtonClicked += OnPlayButtonClicked;
            _popupView.QuitButtonClicked += OnCloseButtonClicked;
        }

        protected override void RemoveEventHandlers() {
            _popupView.CloseButtonClicked -= OnCloseButtonClicked;
            _popupView.PlayButtonClicked -= OnPlayButtonClicked;
            _popupView.QuitButtonClicked -= OnCloseButtonClicked;
        }

        private void OnPlayButtonClicked() {
            Complete(true);
        }

        private void OnCloseButtonClicked() {
            Complete(false);
        }
    }
}
