/*
 * Re-raises any pointer click on this object, or on a child with no click handler of its own, as
 * Clicked.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Xpool.Table.Ui
{
    public class TouchHookObject : MonoBehaviour, IPointerClickHandler
    {
        public event Action Clicked;

        public void OnPointerClick(PointerEventData eventData)
        {
            Clicked?.Invoke();
        }
    }
}
