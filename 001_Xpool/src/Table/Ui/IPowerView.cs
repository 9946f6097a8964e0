/*
 * Interactive power control reporting changes and release as floats, with a threshold and x
 * placement.
 */
using System;
using Infra.Core;
using XPool.UI;

namespace XPool.Table.UI
{
    public interface IPowerView : IInteractive
    {
        event Action<float> PowerChanged;
        event Action<float> Released;
        
        float PowerTreshold { get; set; }
        void SetXPosition(float x);
    }
}
