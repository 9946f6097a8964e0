/*
 * Exit popup offering close or quit through events.
 */
using System;

namespace XPool.UI.Popups
{
    public interface IExitTablePopupView
    {
        event Action CloseButtonClicked;
        event Action QuitButtonClicked;
        void SetActive(bool isActive);
    }
}
