/*
 * Shows a setting through a Toggle whose checked state means the setting is off, so the value is
 * inverted in both directions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Xpool.Ui.Settings
{
    public class SettingToggleView : MonoBehaviour
    {
        [SerializeField]
        private Toggle _toggle;

        [SerializeField]
        private string _id;

        public string Id => _id;
        
        public event Action<bool> SettingChanged;

        public bool IsOn
        {
            // Setting IsOn to true unchecks the toggle, and setting it to false checks it.
            set => _toggle.isOn = !value;
        }

        private void Awake()
        {
            _toggle.onValueChanged.AddListener((isSettingOff) =>
            {
                SettingChanged?.Invoke(!isSettingOff);
            });
        }
    }
}
