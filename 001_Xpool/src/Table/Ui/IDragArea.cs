/*
 * Drag surface forwarding raw pointer data, toggled on or off.
 */
using System;
using UnityEngine.EventSystems;

namespace XPool.Table.UI
{
    public interface IDragArea
    {
        event Action<PointerEventData> Dragged;
        void SetActive(bool isActive);
    }
}
