/*
 * Drives a list of parallax layers from the horizontal scroll of the ScrollRect on the same
 * object, passing every scroll change on to each layer as a 0–1 position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.UI.ParallaxEffect
{
    [RequireComponent(typeof(ScrollRect))]
    public class ParallaxView : MonoBehaviour
    {
        [SerializeField] private List<ParallaxLayer> _layers;

        private ScrollRect _scrollRect;

        private void Awake()
        {
            Initialize();
        }

        //Called by ScrollRect when move
        public void OnDrag(Vector2 vector)
        {
            // if _layers wasn't set properly, skip it
            if (_layers.Count == 0)
            {
                return;
            }

            for (var i = 0; i < _layers.Count; i++)
            {
                // The event's own vector is ignored; each layer gets the ScrollRect's horizontal
                // normalized position instead.
                _layers[i].Move(_scrollRect.horizontalNormalizedPosition);
            }
        }
        
        private void Initialize()
        {
            // if _layers wasn't set by hand
            if (_layers == null)
            {
                // An empty list keeps the Count check in OnDrag from hitting a null list.
                _layers = new List<ParallaxLayer>();
            }

            _scrollRect = GetComponent<ScrollRect>();
            _scrollRect.onValueChanged.AddListener(OnDrag);
        }
    }
}
