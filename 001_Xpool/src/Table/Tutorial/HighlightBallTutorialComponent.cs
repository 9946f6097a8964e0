/*
 * Makes a ball pulse by animating the emission colour of the first child renderer's material. The
 * loop plays two blinks, turns emission off, waits two seconds, and repeats until stopped.
 * Starting again first stops any running loop.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace XPool.Table.Tutorial {
    public class HighlightBallTutorialComponent : MonoBehaviour {
        private Coroutine _highlightRoutine;
        private IEnumerator _highlightAnimation;
        private Material _material;

        public void StartHighlightAnimation() {
            StopHighlightAnimation();
            // Only the first renderer found among this object and its children is animated.
            _material = gameObject.GetComponentsInChildren<Renderer>().First()?.material;
            if (_material != null) {
                _highlightRoutine = StartCoroutine(HighlightAnimation());
            }
        }

        public void StopHighlightAnimation() {
            // Emission is reset only if an animation was running; with no routine this does
            // nothing.
            if (_highlightRoutine != null) {
                StopCoroutine(_highlightRoutine);
                _highlightRoutine = null;
                if (_material != null) {
                    StopEmission();
                    _material = null;
                }
            }
        }

        private void StopEmission() {
            if (_material != null) {
                _material.DisableKeyword("_EMISSION");
                _material.SetColor("_EmissionColor", new Color(0, 0, 0));
            }
        }

        /// <summary>
        /// Endless until StopHighlightAnimation stops the coroutine.
        /// </summary>
        private IEnumerator HighlightAnimation() {
            while (true) {
                yield return BlinkAnimation();
                yield return BlinkAnimation();
                StopEmission();
                yield return new WaitForSeconds(2f);
            }
        }

        private IEnumerator BlinkAnimation() {
            var startValue = 0f;
            var endValue = 0.2f;
            var currentvalue = startValue;
            var direction = 1;
            var speed = 0.1f;
            var switchCount = 0;
            _material.EnableKeyword("_EMISSION");
            while (switchCount < 2) {
                // Each frame moves by 0.1 × 0.2 = 0.02, so one rise to 0.2 and fall back to 0
                // takes roughly ten frames each way; two reversals end one blink.
                currentvalue += direction * speed * endValue;
                _material.SetColor("_EmissionColor", new Color(currentvalue, currentvalue, currentvalue));
                if (currentvalue >= endValue || currentvalue <= startValue) {
                    direction *= -1;
                    currentvalue = currentvalue <= startValue ? 0f : endValue;
                    switchCount++;
                }
                yield return null;
            }
        }
    }
}
