/*
 * Shows boss phrase popups for new BossPhraseEvent entities, but only while at least one InGame
 * entity exists. Each event not yet marked EventProcessed goes to the handler unless a popup for
 * the same phrase is already present. Only events that were shown get marked, so a suppressed
 * event stays unprocessed and is tried again next frame. The handler is closed when the system is
 * destroyed.
 */
using Unity.Collections;
using Unity.Entities;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(TrainingSystemsGroup))]
    public class BossPhraseSystem : ComponentSystem
    {
        private readonly BossPhraseHandler _bossPhraseHandler;

        [Inject] RulesDataAdded _rulesDataAdded;
        [Inject] InGameData _inGameData;

        /// <summary>
        /// The handler comes from the caller; this system only uses it and closes it.
        /// </summary>
        public BossPhraseSystem(BossPhraseHandler bossPhraseHandler)
        {
            _bossPhraseHandler = bossPhraseHandler;
        }

        protected override void OnDestroyManager()
        {
            base.OnDestroyManager();
            _bossPhraseHandler.Close();
        }

        protected override void OnUpdate()
        {
            // Outside a game, events are left unmarked and wait until an InGame entity appears.
            if(_inGameData.Length > 0)
            {
                for (int i = 0; i < _rulesDataAdded.Length; i++)
                {
                    if (!_bossPhraseHandler.IsPopupPresent(_rulesDataAdded.BossPhrases[i]))
                    {
                        _bossPhraseHandler.ShowPopup(_rulesDataAdded.BossPhrases[i]);

                        PostUpdateCommands.AddComponent(_rulesDataAdded.Entities[i], new EventProcessed());
                    }
                }
            }
        }

        struct InGameData
        {
            public readonly int Length;
            [ReadOnly]
            public ComponentDataArray<InGame> InGame;
        }

        struct RulesDataAdded
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly]
            public ComponentDataArray<BossPhraseEvent> BossPhrases;
            SubtractiveComponent<EventProcessed> _eventProcessed;
        }
    }
}
