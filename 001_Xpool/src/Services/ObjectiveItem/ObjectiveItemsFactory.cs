/*
 * Makes the objective item of a level rule from the prefab that ObjectiveItemsSettings gives its
 * rule type.
 */
using XPool.GameData.StaticData.Rules;
using XPool.UI.Popups;
using Zenject;
using Object = UnityEngine.Object;

namespace XPool.Services.ObjectiveItem
{
    public class ObjectiveItemsFactory : PlaceholderFactory<RuleBaseStaticData, BaseObjectiveItem>
    {
        private readonly ObjectiveItemsSettings _settings;

        public ObjectiveItemsFactory(ObjectiveItemsSettings settings)
        {
            _settings = settings;
        }

        public override BaseObjectiveItem Create(RuleBaseStaticData rule)
        {
            return Object.Instantiate(_settings.GetPrefab(rule.Id));
        }
    }
}
