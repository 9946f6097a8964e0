/*
 * Shaded tutorial layer toggled on or off, raising Click and exposing its mask parent.
 */
using Infra.Core;
using System;
using UnityEngine;

namespace XPool.Tutorial
{
    public interface ITutorialShadedArea
    {
        event Action Click;
        void Toggle(bool isOn);
        RectTransform GetMasksParent();
    }
}
