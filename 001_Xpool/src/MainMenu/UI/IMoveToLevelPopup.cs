/*
 * Popup filled from a PlayerProfile that returns the entered level id as a uint, with close and
 * move events.
 */
using System;

namespace XPool.MainMenu.UI
{
    public interface IMoveToLevelPopup
    {
        void Open();
        void Close();
    
        event Action CloseButtonClick;
        event Action MoveToLevelButtonClick;

        void SetLevelInfo(PlayerProfile playerProfile);
        
        uint GetEnteredLevelId();
    }
}
