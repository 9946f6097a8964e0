/*
 * Decides once per trick whether it has ended, running after both rule groups. Unless
 * TrickCompleteHandler already reports completion, any unprocessed NegativeGameRuleEvent fails the
 * trick. Otherwise any unprocessed PositiveGameRule completes it. Once completed, InGame removal
 * is queued for the table entities. Every rule entity seen this frame then gets EventProcessed
 * queued, and the SubtractiveComponent filters drop it from the next frame's groups.
 */
using Unity.Collections;
using Unity.Entities;
using XLog;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateAfter(typeof(PositiveRulesSystemsGroup))]
    [UpdateAfter(typeof(NegativeRulesSystemsGroup))]
    public partial class GameFinishCheckingSystem : EcsBaseSystem
    {
        private static readonly Logger Logger = LogManager.Default.GetLogger("GameFinishCheckingSystem");

        struct NegativeGameRuleData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<NegativeGameRuleEvent> NegativeGameRule;
            /// <summary>
            /// Excludes rule entities already marked, so each event is judged only once.
            /// </summary>
            SubtractiveComponent<EventProcessed> _eventProcessed;
        }

        struct PositiveGameRuleData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<PositiveGameRule> PositiveGameRule;
            SubtractiveComponent<EventProcessed> _eventProcessed;
        }

        struct TableInGameStateData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<TableState> Table;
            [ReadOnly] public ComponentDataArray<InGame> InGame;
        }
        
        [Inject] private NegativeGameRuleData _negativeRules;
        [Inject] private PositiveGameRuleData _positiveRules;
        [Inject] private TableInGameStateData _tableInGameState;

        private readonly TrickCompleteHandler _trickCompleteHandler;
		
        public GameFinishCheckingSystem(TrickCompleteHandler trickCompleteHandler) : base (LogLevel.Error)
        {
            _trickCompleteHandler = trickCompleteHandler;
        }

        protected override void OnUpdate()
        {
            // After completion the system returns early, so later rule entities are no longer
            // marked processed.
            if (_trickCompleteHandler.IsCompleted)
            {
                return;
            }

            // Negative is checked first, so a frame with both kinds of event fails the trick.
            if (NegativeFinishReached())
            {
                Logger.Info(XPoolLogGroups.EcsSystems, "Negative game finish reached!");
                // Only the first event's rule type is reported. With two negative events, index 0
                // decides.
                _trickCompleteHandler.CompleteTrickWithFail(_negativeRules.NegativeGameRule[0].RuleType);
            }
            else if (PositiveFinishReached())
            {
                Logger.Info(XPoolLogGroups.EcsSystems, "Positive game finish reached!");
                _trickCompleteHandler.CompleteTrickSuccessfully();
            }
            
            // Checked again because completion may have happened just above in this frame.
            if (_trickCompleteHandler.IsCompleted)
            {
                for (int i = 0; i < _tableInGameState.Length; i++)
                {
                    // The group requires InGame, so the helper's presence check succeeds and the
                    // removal is queued.
                    RemoveComponent<InGame>(_tableInGameState.Entities[i]);
                }
            }
            
            // Marking happens whatever the outcome, including frames where nothing completed.
            for (var i = 0; i < _negativeRules.Length; i++)
            {
                PostUpdateCommands.AddComponent(_negativeRules.Entities[i], new EventProcessed());
            }

            for (var i = 0; i < _positiveRules.Length; i++)
            {
                PostUpdateCommands.AddComponent(_positiveRules.Entities[i], new EventProcessed());
            }
        }
        
        private bool PositiveFinishReached()
        {
            return _positiveRules.Length > 0;
        }
            
        private bool NegativeFinishReached()
        {
            return _negativeRules.Length > 0;
        }
    }
}
