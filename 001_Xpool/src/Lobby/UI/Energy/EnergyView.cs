/*
 * Energy widget. The amount text is rebuilt from both cached values whenever either one changes,
 * so EnergyLeft and EnergyMax can be set in any order. IsFull swaps the timer for the full
 * indicator. The add button is forwarded as AddedEnergyClicked, wired once in Awake.
 */
namespace XPool.Lobby.UI.Energy
{
    using System;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using Infra.Utils;

    public class EnergyView : MonoBehaviour, IEnergyView
    {
        [SerializeField] private Button _addEnergyButton;
        [SerializeField] private TMP_FormatedText _energyValueText;
        [SerializeField] private TMP_Text _timerText;
        [SerializeField] private GameObject _fullObject;

        /// <summary>
        /// Cached because each text update needs both numbers; both start at 0 until set.
        /// </summary>
        private int _energyLeft = 0;
        private int _energyMax = 0;

        public event Action AddedEnergyClicked;

        public bool IsFull
        {
            set
            {
                // The timer and the full marker are shown mutually exclusively.
                _timerText.gameObject.SetActive(!value);
                _fullObject.SetActive(value);
            }
        }

        public int EnergyLeft
        {
            set
            {
                _energyLeft = value;
                _energyValueText.SetFormatedText(_energyLeft, _energyMax);
            }
        }

        public int EnergyMax
        {
            set
            {
                _energyMax = value;
                _energyValueText.SetFormatedText(_energyLeft, _energyMax);
            }
        }

        public TimeSpan TimeLeft
        {
            set
            {
                // mm shows only the minutes part, so 1 h 5 min 3 s displays as "05:03".
                _timerText.text = value.ToString(@"mm\:ss");
            }
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        private void Awake()
        {
            _addEnergyButton.onClick.AddListener(() => AddedEnergyClicked?.Invoke());
        }
    }
}
