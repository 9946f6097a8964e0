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
        private readonly IFAQPopupView _faqPopup;
        private readonly GameStaticData _staticData;

        public FAQPopupController(IFAQPopupView faqPopup, IGameStaticDataProvider staticDataProvider, ControllerFactory controllerFactory) : base(controllerFactory)
        {
            _faqPopup = faqPopup;
            // The static data object is captured once at construction, so the controller does not
            // see a later replacement of the provider's Current.
            _staticData = staticDataProvider.Current;
        }

        protected override void OnStart()
        {
            base.OnStart();
            _faqPopup.FAQs = _staticData.FAQ;
            _faqPopup.SetActive(true);
        }

        protected override void OnStop()
        {
            _faqPopup.SetActive(false);
        }

        protected override void AddEventHandlers()
        {
            _faqPopup.CloseAction += FAQPopup_CloseButtonClicked;
        }

        protected override void RemoveEventHandlers()
        {
            _faqPopup.CloseAction -= FAQPopup_CloseButtonClicked;
        }

        private void FAQPopup_CloseButtonClicked()
        {
            Complete(new ControllerResultBase(this));
        }
    }
}
