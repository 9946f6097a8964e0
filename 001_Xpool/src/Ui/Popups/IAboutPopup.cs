/*
 * About popup with settable text, open and close, and events for privacy policy, terms and
 * closing.
 */
using System;

namespace XPool.UI.Popups
{
    public interface IAboutPopup : IView
    {
        event Action PrivacyPolicyButtonClicked;
        event Action TermsOfServiceButtonClicked;
        event Action CloseButtonClicked;
        void Open();
        void Close();
        void SetPopupText(string text);
    }
}
