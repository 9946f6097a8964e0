/*
 * Empty marker event. TableSettingsController completes with true when it receives one.
 */
namespace Xpool.Ui.Settings
{
    public class SettingClickedEvent
    {
        public SettingClickedEvent()
        {
        }
    }
}
