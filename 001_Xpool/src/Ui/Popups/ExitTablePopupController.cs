/*
 * Controller for the leave-table confirmation. It shows the view with an opening sound and
 * completes with true for quit or false for close. When stopped, it hides the view and plays a
 * closing sound.
 */
using Infra.Controllers.Core;
using XPool.Services;

namespace XPool.UI.Popups
{
    public class ExitTablePopupController : ControllerWithResultBase<bool>
    {
        private readonly IExitTablePopupView _popupView;
        private readonly ISoundsManager _soundsManager;

        public ExitTablePopupController(ControllerFactory controllerFactory, IExitTablePopupView popupView,
            ISoundsManager soundsManager) : base(controllerFactory)
        {
            _popupView = popupView;
            _soundsManager = soundsManager;
        }

        protected override void OnStart()
        {
            base.OnStart();
            _popupView.SetActive(true);
            // Any close sound still playing is stopped first so that it does not overlap the open
            // sound when the popup is reopened quickly.
            _soundsManager.StopSounds("GeneralPopupClose");
            _soundsManager.PlaySound("GeneralPopupOpen", "Popup", PlayType.StopAndPlay);
        }

        protected override void OnStop()
        {
            // Stopping the open sound here keeps it from running on after the popup is hidden.
            _popupView.SetActive(false);
            _soundsManager.StopSounds("GeneralPopupOpen");
            _soundsManager.PlaySound("GeneralPopupClose", "Popup", PlayType.Independent);
            base.OnStop();
        }

        protected override void AddEventHandlers()
        {
            base.AddEventHandlers();
            _popupView.QuitButtonClicked += OnQuitButtonClicked;
            _popupView.CloseButtonClicked += OnCloseButtonClicked;
        }

        protected override void RemoveEventHandlers()
        {
            _popupView.QuitButtonClicked -= OnQuitButtonClicked;
            _popupView.CloseButtonClicked -= OnCloseButtonClicked;
            base.RemoveEventHandlers();
        }

        /// <summary>
        /// Closing the popup means staying at the table, so the result is false; quitting gives
        /// true.
        /// </summary>
        private void OnCloseButtonClicked()
        {
            Complete(false);
        }

        private void OnQuitButtonClicked()
        {
            Complete(true);
        }
    }
}
