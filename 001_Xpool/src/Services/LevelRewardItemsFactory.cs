/*
 * Creates a fresh copy of the reward view prefab registered for a reward type, taking the first
 * matching map entry.
 */
using System.Linq;
using XPool.UI.Popups;
using Zenject;
using Object = UnityEngine.Object;

namespace XPool.Services
{
    public class LevelRewardItemsFactory : PlaceholderFactory<LevelRewardType, LevelRewardItemView>
    {
        private readonly LevelRewardItemMap[] _itemsMaps;

        public LevelRewardItemsFactory(LevelRewardItemMap[] itemsMaps)
        {
            _itemsMaps = itemsMaps;
        }

        public override LevelRewardItemView Create(LevelRewardType rewardType)
        {
            // First throws InvalidOperationException when no map entry has the requested type.
            return Object.Instantiate(
                _itemsMaps.First(itemsMap => itemsMap.RewardType == rewardType).RewardPrefab);
        }
    }
}
