/*
 * Raises OnMinimapClicked when the minimap is clicked, and lets a layout controller set its
 * horizontal position.
 */
namespace XPool.Table.UI
{
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using Xpool.Utils;

    public class HitPointMinimap: MonoBehaviour, IPointerClickHandler
    {
        public event Action OnMinimapClicked;
        
        /// <summary>
        /// Implemented explicitly, so this is reached through the event system rather than through
        /// the class's public surface.
        /// </summary>
        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            OnMinimapClicked?.Invoke();
        }
        
        public void SetXPosition(float x)
        {
            this.gameObject.SetXPosition(x);
        }
    }
}
