/*
 * Pairs a level reward category with its amount.
 */
using XPool.Services;

namespace XPool.UI.Popups
{
    public class LevelRewardData
    {
        public LevelRewardType Type;
        public long Value;
    }
}
