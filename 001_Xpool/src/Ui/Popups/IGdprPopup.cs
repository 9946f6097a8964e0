/*
 * GDPR popup raising accept and link clicks.
 */
using System;

namespace XPool.UI.Popups
{
    public interface IGdprPopup
    {
        event Action AcceptButtonClicked;
        event Action<GdprLinkType> GdprLinkClicked;
        void SetActive(bool isActive);
    }
}
