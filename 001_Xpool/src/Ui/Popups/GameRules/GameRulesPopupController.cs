using Infra.Controllers.Core;
using UnityEngine.Serialization;
using XPool.GameData.StaticData;
using XPool.GameData.StaticData.GameRules;

namespace XPool.UI.Popups.GameRules {
    /// <summary>
    /// Runs the rules popup. The static data is read once, at construction, and on start the rules
    /// are given to the view before it is shown. The close action completes the controller with a
    /// plain result, and stopping hides the view again. The view's close action is subscribed and
    /// unsubscribed through the base class's handler hooks.
    /// </summary>
    public class GameRulesPopupController : ControllerWithResultBase {
        private readonly IGameRulesPopupView _gameRulesPopup;
        private readonly GameStaticData _staticData;

        public GameRulesPopupController(IGameRulesPopupView gameRulesPopup, IGameStaticDataProvider staticDataProvider,
            ControllerFactory controllerFactory) : base(controllerFactory) {
            _gameRulesPopup = gameRulesPopup;
            // Current is read here, so rules that change later in the provider will not reach this
            // controller.
            _staticData = staticDataProvider.Current;
        }

        protected override void OnStart() {
            base.OnStart();

            _gameRulesPopup.Rules = _staticData.GameRules;

            _gameRulesPopup.SetActive(true);
        }

        protected override void OnStop() {
            _gameRulesPopup.SetActive(false);
        }

        protected override void AddEventHandlers() {
            _gameRulesPopup.CloseAction += GameRulesPopup_CloseButtonClicked;
        }

        protected override void RemoveEventHandlers() {
            _gameRulesPopup.CloseAction -= GameRulesPopup_CloseButtonClicked;
        }

        private void GameRulesPopup_CloseButtonClicked() {
            Complete(new ControllerResultBase(this));
        }
    }
}
