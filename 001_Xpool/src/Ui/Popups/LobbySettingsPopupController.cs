using System;
using Infra.Controllers.Core;
using UnityEngine;
using Xpool.Ui.Settings;
using XPool.Services;

namespace XPool.UI.Popups {
    /// <summary>
    /// Runs the lobby settings popup. On start it creates four child controllers for the buttons,
    /// the notifications, the sound and the music. It then shows the view, sets the version label
    /// to the application version and plays the open sound. Stopping hides the view and plays the
    /// close sound before the base stop runs. The close button completes the controller with a
    /// plain result.
    /// </summary>
    public class LobbySettingsPopupController : ControllerWithResultBase {
        private readonly ILobbySettingsPopupView _popupView;


        private readonly ISoundsManager _soundsManager;

        public LobbySettingsPopupController(ControllerFactory controllerFactory, ILobbySettingsPopupView popupView,
            ISoundsManager soundsManager) : base(controllerFactory) {
            _popupView = popupView;
            _soundsManager = soundsManager;
        }

        protected override void OnStart() {
            base.OnStart();
            AddControllers();
            _popupView.SetActive(true);
            _popupView.Version = Application.version;
            // The close sound is stopped before the open sound plays, so a quick reopen does not
            // overlap the two.
            _soundsManager.StopSounds("GeneralPopupClose");
            _soundsManager.PlaySound("GeneralPopupOpen", "Popup", PlayType.StopAndPlay);
        }

        protected override void AddEventHandlers() {
            base.AddEventHandlers();
            _popupView.CloseButtonClicked += PopupViewOnCloseButtonClicked;
        }

        protected override void RemoveEventHandlers() {
            _popupView.CloseButtonClicked -= PopupViewOnCloseButtonClicked;
            base.RemoveEventHandlers();
        }

        protected override void OnStop() {
            _popupView.SetActive(false);
            // The stop mirrors the start: the open sound is stopped, then the close sound plays
            // with a different play type.
            _soundsManager.StopSounds("GeneralPopupOpen");
            _soundsManager.PlaySound("GeneralPopupClose", "Popup", PlayType.Independent);
            base.OnStop();
        }

        private void AddControllers() {
            CreateAndStart<LobbySettingsButtonsController>();
            CreateAndStart<LobbySettingsNotificationController>();
            CreateAndStart<SoundSettingController>();
            CreateAndStart<MusicSettingController>();
        }

        private void PopupViewOnCloseButtonClicked() => Complete(new ControllerResultBase(this));
    }
}
