/*
 * View for the out-of-energy popup. It shows a countdown and a refill price and raises separate
 * close and refill events from its two buttons.
 */
using System;
using Infra.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.UI.Popups {
    public class OutOfEnergyPopupView : MonoBehaviour, IOutOfEnergyPopupView {
        [SerializeField]
        [Header("Buttons")]
        private Button _closeButton;
        [SerializeField] private Button _refillButton;

        [SerializeField]
        [Header("Texts")]
        private TMP_FormatedText _timeText;
        [SerializeField] private TMP_FormatedText _refillText;

        public event Action CloseButtonClicked;
        public event Action RefillButtonClicked;

        public long RefillCost {
            set { _refillText.SetFormatedText(value); }
        }

        public void SetActive(bool isActive) => gameObject.SetActive(isActive);

        public void SetTime(TimeSpan time) {
            // Only the minutes and seconds parts are shown, so 90 seconds shows as "01:30". A zero
            // or negative time shows "00:00".
            _timeText.SetFormatedText(time.TotalSeconds > 0 ? time.ToString(@"mm\:ss") : "00:00");
        }

        private void Awake() {
            _closeButton.onClick.AddListener(() => CloseButtonClicked?.Invoke());
            _refillButton.onClick.AddListener(() => RefillButtonClicked?.Invoke());
        }
    }
}
