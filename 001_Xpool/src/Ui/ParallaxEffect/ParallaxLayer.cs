/*
 * Parallax layer that shifts its RectTransform horizontally from a normalized scroll value, scaled
 * by its own speed factor and direction.
 */
using UnityEngine;

namespace XPool.UI.ParallaxEffect
{
    public class ParallaxLayer : MonoBehaviour
    {
        private RectTransform _rect;

        [SerializeField, Range(0,1)] private float _speedFactor = 0;
        [SerializeField] private ParallaxLayerDirection _direction;

        public enum ParallaxLayerDirection
        {
            Left = -1,
            Right = 1,
        }

        private void Awake()
        {
            Initialize();
        }

        public void Move(float value)
        {
            value = Mathf.Clamp01(value);
            
            var width = _rect.sizeDelta.x / 2;

            // Example: a width of 800 gives a half-width of 400, and a value of 0.25 lerps to
            // -200; direction Left (-1) turns that into 200, and a speed factor of 0.5 gives x =
            // 100.
            var xPos = Mathf.Lerp(-width, width, value) * (int)_direction * _speedFactor;
            
            _rect.localPosition = new Vector2(x: xPos, y: _rect.localPosition.y);
        }
        
        private void Initialize()
        {
            _rect = GetComponent<RectTransform>();
        }
    }
}
