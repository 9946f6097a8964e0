/*
 * Controller for the about popup. On start it fills in the info text and opens the view, and two
 * buttons open external pages. Closing completes the controller with a plain result, and OnStop
 * hides the view.
 */
using Infra.Controllers.Core;
using UnityEngine;

namespace XPool.UI.Popups
{
    public class AboutPopupController : ControllerWithResultBase
    {
        private readonly IAboutPopup _aboutPopup;

        public AboutPopupController(IAboutPopup aboutPopup, ControllerFactory controllerFactory) : base(controllerFactory)
        {
            _aboutPopup = aboutPopup;
        }

        protected override void OnStart()
        {
            base.OnStart();
            
            // The text includes the device's unique identifier from SystemInfo as the user ID and
            // the version from Application.version.
            _aboutPopup.SetPopupText($"Pool X developed by Telrania\nwww.Telrania.com\n\nUser ID: {UnityEngine.SystemInfo.deviceUniqueIdentifier}\nVersion: {Application.version}");
            _aboutPopup.Open();
        }

        protected override void OnStop()
        {
            _aboutPopup.Close();
        }

        /// <summary>
        /// Each subscription here has a matching removal in RemoveEventHandlers.
        /// </summary>
        protected override void AddEventHandlers()
        {
            _aboutPopup.CloseButtonClicked += AboutPopup_CloseButtonClicked;
            _aboutPopup.PrivacyPolicyButtonClicked += AboutPopup_PrivacyPolicyButtonClicked;
            _aboutPopup.TermsOfServiceButtonClicked += AboutPopup_TermsOfServiceButtonClicked;
        }

        protected override void RemoveEventHandlers()
        {
            _aboutPopup.CloseButtonClicked -= AboutPopup_CloseButtonClicked;
            _aboutPopup.PrivacyPolicyButtonClicked -= AboutPopup_PrivacyPolicyButtonClicked;
            _aboutPopup.TermsOfServiceButtonClicked -= AboutPopup_TermsOfServiceButtonClicked;
        }
        
        private void AboutPopup_TermsOfServiceButtonClicked()
        {
            // Application.OpenURL hands the page to the platform's browser.
            Application.OpenURL("https://www.telrania.com/terms-service");
        }
        
        private void AboutPopup_PrivacyPolicyButtonClicked()
        {
            Application.OpenURL("https://www.telrania.com/privacy-policy.html");
        }

        private void AboutPopup_CloseButtonClicked()
        {
            Complete(new ControllerResultBase(this));
        }
    }
}
