/*
 * Shows the given ball ids and toggles visibility.
 */
using Infra.Core;

namespace XPool.Table.UI
{
    public interface INextBallTargetView
    {
        void SetActive(bool isActive);
        void ShowBalls(params byte[] ids);
    }
}
