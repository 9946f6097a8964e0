/*
 * Debug level navigator showing current and max level and raising move, next, previous and reset
 * events; move passes an int.
 */
using System;

namespace XPool.UI.Popups
{
    public interface ILobbyDebugLevelsView
    {
        event Action<int> MoveButtonClicked;
        event Action NextButtonClicked;
        event Action PrevButtonClicked;
        event Action ResetButtonClicked;

        int CurrentLevel { set; }
        int MaxLevel { set; }
    }
}
