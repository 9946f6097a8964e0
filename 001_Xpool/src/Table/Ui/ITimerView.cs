/*
 * Timer display set from a float and toggled on or off.
 */
using Infra.Core;

namespace XPool.Table.UI
{
    public interface ITimerView
    {
        void SetTimer(float value);
        void SetActive(bool isActive);
    }
}
