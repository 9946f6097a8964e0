/*
 * The player's notifications switch: on until the player turns it off, kept in local storage so
 * it survives a restart.
 */
using Infra.Notification;
using XPool;

namespace GameCode.Notification
{
    public class NotificationSettingsHandler : INotificationSettingsHandler
    {
        private const string NotificationsEnabledKey = "IsNotificationsEnabled";
        private readonly ILocalStorage _localStorage;

        public NotificationSettingsHandler(ILocalStorage localStorage)
        {
            _localStorage = localStorage;
            IsNotificationsEnabled = localStorage.GetData<bool?>(NotificationsEnabledKey) ?? true;
        }

        public bool IsNotificationsEnabled { get; private set; }

        public void SetNotificationsState(bool isEnabled)
        {
            IsNotificationsEnabled = isEnabled;
            _localStorage.SetData(NotificationsEnabledKey, (bool?) isEnabled);
        }
    }
}
