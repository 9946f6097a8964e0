/*
 * Controller for the FAQ popup. It hands the FAQ entries from game static data to the view and
 * shows it. It completes with a plain result when the view's close action fires.
 */
using Infra.Controllers.Core;
using XPool.GameData.StaticData;

namespace XPool.UI.Popups
{
    public class FAQPopupController : ControllerWithResultBase
    {
        private readonly IFAQPopupView _gameRulesPopup;
        private readonly GameStaticData _staticData;

        public FAQPopupController(IFAQPopupView gameRulesPopup, IGameStaticDataProvider staticDataProvider, ControllerFactory controllerFactory) : base(controllerFactory)
        {
            _gameRulesPopup = gameRulesPopup;
            // The static data object is captured once at construction, so the controller does not
            // see a later replacement of the provider's Current.
            _staticData = staticDataProvider.Current;
        }

        protected override void OnStart()
        {
            base.OnStart();
            _gameRulesPopup.FAQs = _staticData.FAQ;
            _gameRulesPopup.SetActive(true);
        }

        protected override void OnStop()
        {
            _gameRulesPopup.SetActive(false);
        }

        protected override void AddEventHandlers()
        {
            _gameRulesPopup.CloseAction += GameRulesPopup_CloseButtonClicked;
        }

        protected override void RemoveEventHandlers()
        {
            _gameRulesPopup.CloseAction -= GameRulesPopup_CloseButtonClicked;
        }

        private void GameRulesPopup_CloseButtonClicked()
        {
            Complete(new ControllerResultBase(this));
        }
    }
}
