/*
 * Tutorial overlay whose left mask moves along x.
 */
namespace XPool.Table.UI
{
    public interface ITutorialOverlay
    {
        void SetXPositionLeftMask(float x);
    }
}
