/*
 * List row that shows one named static-data entry with a toggle; any change of the toggle raises
 * Changed with the row itself, so the owning list can treat it as the selection.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.Config
{
    public class PreloginItemView : MonoBehaviour
    {
        [SerializeField] private Toggle _checkbox;
        [SerializeField] private Text _text;

        public PreloginDevDataItem ItemData { get; private set; }
        
        public event Action<PreloginItemView> Changed;

        private void Awake()
        {
            Subscribe();
        }

        public void SetToggle(bool value)
        {
            // Listeners are removed before isOn is set so that this programmatic change does not
            // raise Changed, then re-added so later clicks still do.
            _checkbox.onValueChanged.RemoveAllListeners();
            _checkbox.isOn = value;
            Subscribe();
        }

        public void SetParameters(PreloginDevDataItem item)
        {
            ItemData = item;
            _text.text = item.Name;
        }

        private void Subscribe()
        {
            _checkbox.onValueChanged.AddListener(OnValueChanged);
        }

        private void OnValueChanged(bool value)
        {
            Changed?.Invoke(this);
        }
    }
}
