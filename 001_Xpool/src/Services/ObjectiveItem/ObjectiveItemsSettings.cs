/*
 * The objective item prefab of each rule type, as set on the ObjectiveItemsInstaller asset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XPool.GameData.StaticData.Rules;
using XPool.UI.Popups;

namespace XPool.Services.ObjectiveItem
{
    [Serializable]
    public class ObjectiveItemsSettings
    {
        public List<ObjectiveItemMap> Items;

        public BaseObjectiveItem GetPrefab(RuleType ruleType) => Items.First(item => item.RuleType == ruleType).Prefab;
    }

    [Serializable]
    public class ObjectiveItemMap
    {
        public RuleType RuleType;
        public BaseObjectiveItem Prefab;
    }
}
