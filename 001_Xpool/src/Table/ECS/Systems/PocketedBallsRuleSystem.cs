/*
 * Rewards clearing the table. When a trick shot ends with no Foul entity present and every object
 * ball (not white, bomb or optional) holding InPocket, it queues a PositiveGameRule entity with an
 * EventLifetime.
 */
using Unity.Collections;
using Unity.Entities;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;
using XLog;
using XLog.Unity;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(PositiveRulesSystemsGroup))]
    public class PocketedBallsRuleSystem : XPoolStateSystem
    {
        [Inject] private FoulData _foulData;
        [Inject] private ObjectBallData _objectBallData;

        private EntityArchetype _positiveGameRuleArchetype;
        private static readonly Logger Logger = LogManager.Default.GetLogger(nameof(PocketedBallsRuleSystem));

        protected override void OnCreateManager()
        {
            _positiveGameRuleArchetype =
                EntityManager.CreateArchetype(typeof(PositiveGameRule), typeof(EventLifetime));
        }

        protected override void OnTrickShotEnd()
        {
            bool isAllInPockets = true;

            // The loop stops at the first ball that fails the check. Example: with three object
            // balls and the second not pocketed, the checks give true, then false, then exit, and
            // no entity is created. With zero object balls the body never runs and the flag stays
            // true, so the entity is created whatever the foul count.
            for (int i = 0; i < _objectBallData.Length && isAllInPockets; i++)
            {
                isAllInPockets = _foulData.Length == 0 && EntityManager.HasComponent<InPocket>(_objectBallData.Entities[i]);
            }

            if (isAllInPockets)
            {
                Logger.Info(XPoolLogGroups.EcsSystems, $"Create all in pockets entity");
                PostUpdateCommands.CreateEntity(_positiveGameRuleArchetype);
            }
        }

        private struct ObjectBallData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<Ball> Ball;
            public SubtractiveComponent<WhiteBall> WhiteBall;
            public SubtractiveComponent<BombBall> BombBall;
            public SubtractiveComponent<OptionalBall> OptionalBall;
        }

        private struct FoulData
        {
            public readonly int Length;
            [ReadOnly] public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<Foul> Foul;
        }
    }
}
