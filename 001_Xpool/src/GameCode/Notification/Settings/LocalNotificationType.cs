/*
 * Names the two local notification kinds: zero lives and retention.
 */
namespace GameCode.Notification.Settings
{
    public enum LocalNotificationType
    {
        ZeroLives, Retention
    }
}
