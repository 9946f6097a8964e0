using System;
using Infra.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.UI.Popups {
    /// <summary>
    /// View for the out-of-moves popup, with three buttons that each raise their own event. The
    /// setters format the numbers before showing them.
    /// </summary>
    public class OutOfMovesPopupView : MonoBehaviour, IOutOfMovesPopupView {
        [SerializeField]
        [Header("Buttons")]
        private Button _closeButton;

        [SerializeField] private Button _quitButton;
        [SerializeField] private Button _playButton;

        [SerializeField]
        [Header("Texts")]
        private TMP_FormatedText _lostEnergyText;

        [SerializeField] private TMP_FormatedText _playCostText;
        [SerializeField] private Text _movesCountText;

        public event Action CloseButtonClicked;
        public event Action QuitButtonClicked;
        public event Action PlayButtonClicked;

        public int AdditionalMoves {
            // Shown with a leading plus, so 5 becomes "+5".
            set { _movesCountText.text = $"+{value}"; }
        }

        public int LostEnergy {
            // The value is negated before formatting, so an energy cost of 1 is shown as -1.
            set { _lostEnergyText.SetFormatedText(-value); }
        }

        public long PlayCost {
            set { _playCostText.SetFormatedText(value); }
        }

        public void SetActive(bool isVisible) => gameObject.SetActive(isVisible);

        private void Awake() {
            _closeButton.onClick.AddListener(() => CloseButtonClicked?.Invoke());
            _quitButton.onClick.AddListener(() => QuitButtonClicked?.Invoke());
            _playButton.onClick.AddListener(() => PlayButtonClicked?.Invoke());
        }
    }
}
