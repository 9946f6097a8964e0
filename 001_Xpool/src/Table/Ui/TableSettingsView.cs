/*
 * Raises SettingsClose on any pointer click that lands on this object, or on a child with no click
 * handler of its own.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Xpool.Table.Ui
{
    public class TableSettingsView : MonoBehaviour, IPointerClickHandler
    {
        public event Action SettingsClose;
        
        public void OnPointerClick(PointerEventData eventData)
        {
            SettingsClose?.Invoke();
        }
    }
}
