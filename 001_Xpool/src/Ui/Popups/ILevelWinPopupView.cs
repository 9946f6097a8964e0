/*
 * Win popup adding total rewards, reward item views and two title or ownership flags.
 */
using UnityEngine;

namespace XPool.UI.Popups
{
    public interface ILevelWinPopupView : ILevelCompleteBasePopupView
    {
        long TotalRewards { set; }
        void AddRewards(params LevelRewardItemView[] rewardViews);
        bool IsOwnDistrict { set; }
        bool IsRandomTitle { set; }
    }
}
