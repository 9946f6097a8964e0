/*
 * Enable and Disable each raise OnSwitched once, carrying a "disabled" flag of false or true. No
 * state is stored, so repeated calls raise the event again.
 */
namespace XPool.Table.UI
{
    using System;

    public class InputSwitch : IInputSwitch, IInputSwitchObserver
    {
        public void Enable()
        {
            OnSwitched?.Invoke(false);
        }

        public void Disable()
        {
           OnSwitched?.Invoke(true);
        }

        public event Action<bool> OnSwitched;
    }
}
