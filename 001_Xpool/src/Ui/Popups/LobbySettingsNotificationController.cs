/*
 * Connects the notification toggles injected under "NotificationSetting" to the notification
 * settings handler. On start, the toggles take the handler's current enabled state. Any change a
 * toggle reports is written back to the handler.
 */
using Infra.Controllers.Core;
using Infra.Notification;
using Zenject;
using Xpool.Ui.Settings;

namespace XPool.UI.Popups {
    public class LobbySettingsNotificationController : AbstractSettingToggleController {
        private readonly INotificationSettingsHandler _notificationSettingsHandler;
        private readonly SettingToggleView[] _settingToggleViews;

        public LobbySettingsNotificationController(ControllerFactory controllerFactory,
            INotificationSettingsHandler notificationSettingsHandler,
            [Inject(Id = "NotificationSetting")] SettingToggleView[] settingToggleViews) : base(controllerFactory,
            settingToggleViews) {
            _notificationSettingsHandler = notificationSettingsHandler;
            _settingToggleViews = settingToggleViews;
        }

        protected override void OnStart() {
            base.OnStart();
            SetSettingChecked(_notificationSettingsHandler.IsNotificationsEnabled);
        }

        protected override void SettingViewOnSettingChanged(bool isChecked, string id) {
            // The toggle id is ignored, so every injected toggle controls the same single
            // notifications setting.
            _notificationSettingsHandler.SetNotificationsState(isChecked);
        }
    }
}
