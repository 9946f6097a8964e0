/*
 * Minimal debug popup view that toggles its own GameObject and raises CloseButtonClicked when the
 * close button is pressed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.UI.Popups {
    public class LobbyDebugPopupView : MonoBehaviour, ILobbyDebugPopupView {
        [SerializeField]
        private Button _closeButton;

        public event Action CloseButtonClicked;

        public void SetActive(bool isActive) => gameObject.SetActive(isActive);

        private void Awake() {
            _closeButton.onClick.AddListener(() => CloseButtonClicked?.Invoke());
        }
    }
}
