/*
 * Debug popup with visibility and a close click event.
 */
using System;

namespace XPool.UI.Popups
{
    public interface ILobbyDebugPopupView
    {
        event Action CloseButtonClicked;
        void SetActive(bool isActive);
    }
}
