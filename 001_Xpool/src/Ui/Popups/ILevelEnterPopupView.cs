/*
 * Level start popup showing the level number and its objective items, with accept and close.
 */
using System;

namespace XPool.UI.Popups
{
    public interface ILevelEnterPopupView
    {
        int Level { set; }
        event Action AcceptButtonClicked;
        event Action CloseButtonClicked;

        void SetActive(bool isActive);
        void AddObjectives(params BaseObjectiveItem[] objectiveItems);
    }
}
