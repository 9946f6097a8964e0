/*
 * Shows a boss phrase and raises an event when its close button is clicked.
 */
using System;

namespace XPool.UI.Popups
{
    public interface IBossPhrasePopup : IView
    {
        event Action CloseButtonClick;
        void Show(string text);
        void Close();
    }
}
