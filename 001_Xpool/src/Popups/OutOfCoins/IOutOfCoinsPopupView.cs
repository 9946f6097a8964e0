/*
 * Out-of-coins popup with visibility and a close click event.
 */
using System;

namespace XPool.Popups.OutOfCoins
{
    public interface IOutOfCoinsPopupView
    {
        event Action CloseButtonClicked;
        void SetActive(bool isActive);
    }
}
