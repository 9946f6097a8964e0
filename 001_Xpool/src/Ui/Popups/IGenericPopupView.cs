/*
 * Reusable popup with title, description, an accept availability flag and accept or close events.
 */
using System;

namespace XPool.UI.Popups
{
    public interface IGenericPopupView
    {
        event Action CloseButtonClicked;
        event Action AcceptButtonClicked;
        bool IsAcceptable { set; }
        string Description { set; }
        string Title { set; }

        void SetActive(bool isActive);
    }
}
