/*
 * Shared base for level end popups: level number, avatar id, accept and close events.
 */
using System;

namespace XPool.UI.Popups
{
    public interface ILevelCompleteBasePopupView
    {
        event Action AcceptButtonClicked;
        event Action CloseButtonClicked;
        int Level { set; }
        string AvatarId { set; }

        void SetActive(bool isActive);
    }
}
