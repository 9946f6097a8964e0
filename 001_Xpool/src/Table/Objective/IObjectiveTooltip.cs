/*
 * Tooltip holding a settable GameObject item, shown and hidden with matching events and placed
 * along x.
 */
using Infra.Core;
using System;
using UnityEngine;

namespace XPool.Table.Objective
{
    public interface IObjectiveTooltip : IUnityDisposable
    {
        event Action Shown;
        event Action Hidden;

        GameObject Item {
            get;
            set;
        }

        void Show();
        void Hide();
        void SetTooltipXPositionTo(float x);
    }
}
