/*
 * Passes drag events from a UI area on to subscribers of Dragged, unless the area has been
 * switched off with SetActive.
 */
namespace XPool.Table.UI
{
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class DragArea : MonoBehaviour, IDragArea, IDragHandler
    {
        public event Action<PointerEventData> Dragged;

        /// <summary>
        /// Starts active. While it is false, drags are dropped, not queued.
        /// </summary>
        private bool _isActive = true;

        public void SetActive(bool isActive)
        {
            _isActive = isActive;
        }

        #region IDragHandler

        public void OnDrag(PointerEventData eventData)
        {
            if (_isActive)
            {
                OnDragged(eventData);
            }
        }

        #endregion

        #region Private

        private void OnDragged(PointerEventData eventData)
        {
            Dragged?.Invoke(eventData);
        }

        #endregion
    }
}
