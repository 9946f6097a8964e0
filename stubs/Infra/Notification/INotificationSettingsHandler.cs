// Stand-in for Infra.Notification.INotificationSettingsHandler (the maker's library): the game implements it.
namespace Infra.Notification
{
    public interface INotificationSettingsHandler
    {
        bool IsNotificationsEnabled { get; }

        void SetNotificationsState(bool isEnabled);
    }
}
