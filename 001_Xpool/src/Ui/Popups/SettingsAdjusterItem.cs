using System;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.UI.Popups {
    /// <summary>
    /// One slider row in a settings adjuster list. Initialize sets the label, the GameObject name
    /// and the slider's range and start value. Every slider change then reports the new value to
    /// the callback and updates the value label. Revert moves the slider back to the start value.
    /// </summary>
    public class SettingsAdjusterItem : MonoBehaviour {
        [SerializeField] private Text _label;
        [SerializeField] private Slider _slider;
        [SerializeField] private Text _labelValue;

        private Action<float> _onItemValueChanged;

        private float _startValue;
        private bool _wasChanged;
        private bool _autoRevert = true;

        public void Initialize(string name, float startValue,
            float minValue, float maxValue, Action<float> onItemValueChanged) {
            gameObject.name = _label.text = name;
            _slider.minValue = minValue;
            _slider.maxValue = maxValue;
            // The value is set before the listener is added, so the start value does not trigger
            // the callback when Initialize is first called.
            _slider.value = _startValue = startValue;
            _labelValue.text = _startValue.ToString();

            _onItemValueChanged = onItemValueChanged;
            // Each call to Initialize adds another listener. The callback is read from the field
            // when the event fires, so the latest callback passed in is the one used.
            _slider.onValueChanged.AddListener(value => {
                _onItemValueChanged?.Invoke(value);
                _labelValue.text = value.ToString();
            });

            gameObject.SetActive(true);
        }

        public void Revert() {
            // Setting the slider fires onValueChanged when the value actually changes. This means
            // the callback and the label also update on revert.
            _slider.value = _startValue;
        }
    }
}
