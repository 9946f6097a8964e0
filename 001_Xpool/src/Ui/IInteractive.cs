/*
 * Anything whose user interaction can be turned on or off.
 */
namespace XPool.UI
{
    public interface IInteractive
    {
        void SetInteractive(bool isInteractive);
    }
}
