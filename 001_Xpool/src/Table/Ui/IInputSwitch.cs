/*
 * Turns input on or off.
 */
namespace XPool.Table.UI
{
    public interface IInputSwitch
    {
        void Enable();
        void Disable();
    }
}
