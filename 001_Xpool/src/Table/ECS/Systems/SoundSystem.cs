/*
 * Plays a collision sound during a trick shot for each unprocessed collision event. The event's
 * Self must be on a ball layer, and the Other entity must carry CollisionSoundDataComponent. The
 * sound id comes from that component: the white-ball id when Self has WhiteBall, otherwise the
 * general id. No EventProcessed tag is added here, so the same events stay readable by other
 * systems in the same update.
 */
using Unity.Entities;
using XPool.Services;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    /// <summary>
    /// Play a sound when collision event is initiate
    /// </summary>
    [UpdateInGroup(typeof(PhysicSystemsGroup))]
    [DisableAutoCreation]
    public class SoundSystem : XPoolStateSystem
    {
        private readonly GuidelineSettings _guidelineSettings;
        private readonly ISoundsManager _soundsManager;

        [Inject] private CollisionData _collisionData;

        public SoundSystem(GuidelineSettings guidelineSettings, ISoundsManager soundsManager)
        {
            _guidelineSettings = guidelineSettings;
            _soundsManager = soundsManager;
        }

        protected override void OnTrickShot()
        {
            for (int i = 0; i < _collisionData.Length; i++)
            {
                CollisionEvent collisionEvent = _collisionData.Collision[i];
                int selfLayer = collisionEvent.SelfLayer;

                if (_guidelineSettings.IsBall(selfLayer))
                {
                    // Other entities without sound data, such as balls lacking the component,
                    // produce no sound.
                    if (EntityManager.HasComponent<CollisionSoundDataComponent>(collisionEvent.Other))
                    {
                        CollisionSoundDataComponent soundData = EntityManager
                            .GetComponentObject<CollisionSoundDataComponent>(collisionEvent.Other);

                        string soundId = EntityManager.HasComponent<WhiteBall>(collisionEvent.Self) ? soundData.WhiteBallSoundId : soundData.GeneralBallSoundId;

                        // The sound is requested with the "Table" argument and
                        // PlayType.Independent.
                        _soundsManager.PlaySound(soundId, "Table", PlayType.Independent);
                    }
                }
            }
        }

        private struct CollisionData
        {
            public readonly int Length;
            public EntityArray Entities;
            public ComponentDataArray<CollisionEvent> Collision;
            private SubtractiveComponent<EventProcessed> _eventProcessed;
        }
    }
}
