/*
 * Interactive wheel reporting float drag values between begin and end events.
 */
using System;
using Infra.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using XPool.UI;

namespace XPool.Table.UI
{
    public interface IDragWheel : IInteractive
    {
        event Action<float> Dragged;
        event Action BeginDrag;
        event Action EndDrag;
    }
}
