/*
 * Lose popup adding a write-only energy value to the shared base.
 */
namespace XPool.UI.Popups
{
    public interface ILevelLosePopupView : ILevelCompleteBasePopupView
    {
        int Energy { set; }
    }
}
