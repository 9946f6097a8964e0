/*
 * Out-of-energy popup showing refill cost and remaining time, with refill and close events.
 */
using System;

namespace XPool.UI.Popups
{
    public interface IOutOfEnergyPopupView
    {
        event Action CloseButtonClicked;
        event Action RefillButtonClicked;
        long RefillCost { set; }
        
        void SetActive(bool isActive);
        void SetTime(TimeSpan time);
    }
}
