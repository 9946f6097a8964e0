/*
 * Top-bar view showing a long balance, toggled on or off.
 */
using XPool.UI;

namespace XPool.Lobby.UI
{
    public interface IBalanceTopView : IView
    {
        void SetActive(bool isActive);
        void SetBalance(long value);
    }
}
