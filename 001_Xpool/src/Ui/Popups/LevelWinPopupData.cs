/*
 * Argument for the win popup: the level, the boss flag, the total reward and the three reward
 * parts shown as separate rows.
 */
namespace XPool.UI.Popups
{
    public class LevelWinPopupData
    {
        public bool IsBossLevel { get; set; }
        public int LevelId { get; set; }
        public long LevelReward { get; set; }
        public long BaseReward { get; set; }
        public long ComboReward { get; set; }
        public long MovesReward { get; set; }
    }
}
