/*
 * Serializable pair that links a level reward type to the prefab view that LevelRewardItemsFactory
 * instantiates for it.
 */
using System;
using XPool.UI.Popups;
using UnityEngine;

namespace XPool.Services
{
    [Serializable]
    public class LevelRewardItemMap
    {
        [SerializeField] public LevelRewardType RewardType;
        [SerializeField] public LevelRewardItemView RewardPrefab;
    }
}
