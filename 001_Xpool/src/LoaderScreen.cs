/*
 * Progress bar for the loader that eases the slider toward the highest progress set so far. Lower
 * values are ignored, and each new target restarts the easing time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace XPool
{
    public class LoaderScreen : MonoBehaviour, ILoaderView
    {
        [SerializeField] private Slider _progressSlider;

        private float _targetValue = 0.1f;
        private float _time;

        public float Progress01
        {
            get => _progressSlider.value;
            set
            {
                if (value > _targetValue)
                {
                    _targetValue = Mathf.Max(value, _progressSlider.minValue);
                    _time = Time.realtimeSinceStartup;
                }
            }
        }

        private void Update()
        {
            // The lerp factor grows with the time since the last new target and reaches 1 after
            // two seconds; one second in, each frame moves halfway to the target.
            _progressSlider.value = Mathf.Lerp(_progressSlider.value, _targetValue, (Time.realtimeSinceStartup - _time) / 2);
        }
    }
}
