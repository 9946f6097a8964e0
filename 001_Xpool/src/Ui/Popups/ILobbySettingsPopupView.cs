/*
 * Settings popup showing a version string, with a close event.
 */
namespace XPool.UI.Popups
{
    public interface ILobbySettingsPopupView
    {
        event System.Action CloseButtonClicked;
        string Version { set; }
        void SetActive(bool isActive);
    }
}
