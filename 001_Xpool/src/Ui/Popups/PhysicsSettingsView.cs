/*
 * Physics settings popup view. Its close button raises CloseButtonClick, and Open and Close only
 * toggle the GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.UI.Popups {
    public class PhysicsSettingsView : MonoBehaviour, IPhysicsSettingsView {
        [SerializeField] private Button _closeButton;

        public event Action CloseButtonClick;

        private void Awake() {
            _closeButton.onClick.AddListener(OnCloseButtonClick);
        }

        private void OnCloseButtonClick() {
            CloseButtonClick?.Invoke();
        }

        public void Open() {
            gameObject.SetActive(true);
        }

        public void Close() {
            gameObject.SetActive(false);
        }
    }
}
