/*
 * Wraps the power slider. Every value change updates the meter mask and raises PowerChanged.
 * Letting go raises Released with the final value, but only if it exceeds PowerTreshold, and then
 * resets the slider to zero.
 */
namespace XPool.Table.UI
{
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using Xpool.Utils;
    using XPool.UI;

    public class PowerView : MonoBehaviour, IPowerView, IInteractive, IPointerUpHandler
    {
        #region Inspector

        [SerializeField]
        private Slider _slider = null;

        [SerializeField]
        private CanvasRenderer _meterMask = null;

        #endregion
        
        private float delta;

        public event Action<float> PowerChanged;

        public event Action<float> Released;

        public float PowerTreshold { get; set; }

        public void SetInteractive(bool isInteractable)
        {
            _slider.interactable = isInteractable;
        }

        #region Inspector Called

        public void OnPointerUp(PointerEventData eventData)
        {
            // The value is reported before the reset. Setting the slider to 0 raises
            // onValueChanged if the value changes, which then sends PowerChanged(0) and makes the
            // mask opaque.
            this.OnReleased(this._slider.value);
            this._slider.value = 0f;
        }

        #endregion

        public void SetXPosition(float x)
        {
            this.gameObject.SetXPosition(x);
        }
        
        #region PrivateMethods

        private void Awake()
        {
            this._slider.onValueChanged.AddListener(this.SliderOnValueChanged);
        }

        private void SliderOnValueChanged(float value)
        {
            // The mask's alpha is the inverse of the value, so a value of 0.3 gives an alpha of
            // 0.7.
            this._meterMask.SetAlpha(1f - value);
            this.PowerChanged?.Invoke(value);
        }

        private void OnReleased(float value)
        {
            // A value equal to the threshold is dropped. With a threshold of 0.1, a release at
            // exactly 0.1 raises nothing.
            if (PowerTreshold >= value)
            {
                return;
            }
            
            this.Released?.Invoke(value);
        }

        #endregion
    }
}
