/*
 * Raises OnSwitched with a bool on or off state.
 */
using System;

namespace XPool.Table.UI
{
    public interface IInputSwitchObserver
    {
        event Action<bool> OnSwitched;
    }
}
