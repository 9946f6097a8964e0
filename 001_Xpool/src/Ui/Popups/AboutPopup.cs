/*
 * About popup view that relays presses of its close, terms-of-service and privacy-policy buttons
 * as plain events for a controller; opening and closing only toggle its GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace XPool.UI.Popups
{
    public class AboutPopup : MonoBehaviour, IAboutPopup
    {
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _termsOfServiceButton;
        [SerializeField] private Button _privacyPolicyButton;
        [SerializeField] private Text _popupText;
        
        public event Action PrivacyPolicyButtonClicked;
        public event Action TermsOfServiceButtonClicked;
        public event Action CloseButtonClicked;
        
        /// <summary>
        /// Buttons are wired once in Awake, which Unity runs on first activation, and the listeners
        /// are never removed because the buttons belong to this object.
        /// </summary>
        private void Awake()
        {
            _closeButton.onClick.AddListener(OnCloseButtonClick);
            _termsOfServiceButton.onClick.AddListener(OnTermsOfServiceButtonClicked);
            _privacyPolicyButton.onClick.AddListener(OnPrivacyPolicyButtonClicked);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }

        public void Open()
        {
            gameObject.SetActive(true);
        }

        public void SetPopupText(string text)
        {
            _popupText.text = text;
        }
        
        /// <summary>
        /// Each forwarder raises its event only when something has subscribed.
        /// </summary>
        private void OnCloseButtonClick()
        {
            CloseButtonClicked?.Invoke();
        }

        private void OnPrivacyPolicyButtonClicked()
        {
            PrivacyPolicyButtonClicked?.Invoke();
        }

        private void OnTermsOfServiceButtonClicked()
        {
            TermsOfServiceButtonClicked?.Invoke();
        }
    }
}
