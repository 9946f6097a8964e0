/*
 * View for the lobby settings popup. It shows the version string through a formatted text
 * component and raises CloseButtonClicked from its close button.
 */
using System;
using Infra.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.UI.Popups {
    public class LobbySettingsPopupView : MonoBehaviour, ILobbySettingsPopupView {
        [SerializeField]
        private Button _closeButton;
        [SerializeField] private TMP_FormatedText _versionText;

        public event Action CloseButtonClicked;

        public string Version {
            set { _versionText.SetFormatedText(value); }
        }
        
        public void SetActive(bool isActive) => gameObject.SetActive(isActive);

        private void Awake() {
            _closeButton.onClick.AddListener(() => CloseButtonClicked?.Invoke());
        }
    }
}
