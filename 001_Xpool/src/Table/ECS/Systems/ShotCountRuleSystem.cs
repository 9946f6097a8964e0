/*
 * Enforces a shot limit through ShotCountHandler. The handler is told of each trick shot at its
 * start and is decreased at its end. At cueing start, if no moves are left, the system asks
 * AdditionalShotsHandler to buy more. If the count is still not positive afterwards, it creates a
 * NegativeGameRuleEvent carrying the rule type given to the constructor.
 */
using Unity.Entities;
using XPool.GameData.StaticData.Rules;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(NegativeRulesSystemsGroup))]
    public class ShotCountRuleSystem : XPoolStateSystem
    {
        private readonly Handler.ShotCountHandler _shotCountHandler;
        private readonly RuleType _shotRule;
        private readonly AdditionalShotsHandler _additionalShotsHandler;

        private EntityArchetype _negativeGameRuleArchetype;

        public ShotCountRuleSystem(Handler.ShotCountHandler shotCountHandler, AdditionalShotsHandler additionalShotsHandler, RuleType shotRule)
        {
            _shotCountHandler = shotCountHandler;
            _additionalShotsHandler = additionalShotsHandler;
            _shotRule = shotRule;
        }

        protected override void OnCreateManager()
        {
            _negativeGameRuleArchetype
                = EntityManager.CreateArchetype(typeof(NegativeGameRuleEvent), typeof(EventLifetime));
        }

        protected override void OnTrickShotStart()
        {
            _shotCountHandler.Shot();
        }

        protected override void OnTrickShotEnd()
        {
            _shotCountHandler.Decrease();
        }

        protected override void OnCueingStart()
        {
            if (_shotCountHandler.MovesLeft <= 0)
            {
                LogInfo("Allowed shot count exceeded");

                // ProcessOutOfShots is async void, so cueing start returns before the purchase
                // completes.
                ProcessOutOfShots();
            }
        }

        private async void ProcessOutOfShots()
        {
            var count = await _additionalShotsHandler.TryBuyAdditionalShots();

            if (count == 0)
            {
                LogError($"Can't buy additional shots");
            }

            LogInfo($"Allowed shot count exceeded. Purchased shots: {count}");

            // Example: with zero moves left, a purchase of 3 leaves 3 moves and no event is
            // created. A purchase of 0 leaves 0 moves and the event is created.
            _shotCountHandler.Increase(count);

            if (_shotCountHandler.MovesLeft <= 0)
            {
                var negativeGameRuleEntity = EntityManager.CreateEntity(_negativeGameRuleArchetype);
                EntityManager.SetComponentData(negativeGameRuleEntity,
                    new NegativeGameRuleEvent {RuleType = _shotRule});
            }
        }
    }
}
