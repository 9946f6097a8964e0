/*
 * View for the support popup. It has a close button and a support button, each passed on as its
 * own event, and Open and Close only toggle the GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.UI.Popups {
    public class SupportPopup : MonoBehaviour, ISupportPopup {
        [SerializeField]
        private Button _closeButton;

        [SerializeField] private Button _supportButton;

        public event Action CloseButtonClicked;
        public event Action SupportButtonClick;

        private void Awake() {
            _closeButton.onClick.AddListener(OnCloseButtonClick);
            _supportButton.onClick.AddListener(OnSupportButtonClick);
        }

        public void Close() {
            gameObject.SetActive(false);
        }

        public void Open() {
            gameObject.SetActive(true);
        }

        private void OnCloseButtonClick() {
            CloseButtonClicked?.Invoke();
        }

        private void OnSupportButtonClick() {
            SupportButtonClick?.Invoke();
        }
    }
}
