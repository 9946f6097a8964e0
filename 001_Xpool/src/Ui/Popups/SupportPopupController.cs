/*
 * Controller for the support popup opened from the settings' Support button: shows the view and
 * completes with true when the player asks to contact support, false when the popup is closed.
 */
using Infra.Controllers.Core;

namespace XPool.UI.Popups
{
    public class SupportPopupController : ControllerWithResultBase<bool>
    {
        private readonly ISupportPopup _supportPopup;

        public SupportPopupController(ISupportPopup supportPopup, ControllerFactory controllerFactory) : base(controllerFactory)
        {
            _supportPopup = supportPopup;
        }

        protected override void OnStart()
        {
            _supportPopup.Open();
        }

        protected override void OnStop()
        {
            _supportPopup.Close();
        }

        protected override void AddEventHandlers()
        {
            _supportPopup.SupportButtonClick += SupportPopup_SupportButtonClick;
            _supportPopup.CloseButtonClicked += SupportPopup_CloseButtonClicked;
        }

        protected override void RemoveEventHandlers()
        {
            _supportPopup.SupportButtonClick -= SupportPopup_SupportButtonClick;
            _supportPopup.CloseButtonClicked -= SupportPopup_CloseButtonClicked;
        }

        private void SupportPopup_SupportButtonClick() => Complete(true);

        private void SupportPopup_CloseButtonClicked() => Complete(false);
    }
}
