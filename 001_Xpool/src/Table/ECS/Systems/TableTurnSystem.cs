/*
 * Drives the table's turn phases as flag components on the table entity. It watches whether the
 * in-game table is at peace, steps a cursor through a fixed six-entry cycle of state masks, and
 * SetState adds a component for each set flag and removes one for each clear flag. Input is
 * enabled on entering a mask with CueingStart and disabled on entering one with CueingEnd. While
 * the table is out of the game, every flag component is removed each frame, but the cycle position
 * is kept.
 */
namespace XPool.Table.ECS.Systems
{
    using System;
    using UnityEngine;
    using XLog;
    using Unity.Collections;
    using Unity.Entities;
    using UI;
    using Components;
    using UpdateGroups;
    
    
    [DisableAutoCreation]
    [UpdateInGroup(typeof(TableStateGroup))]
    [UpdateAfter(typeof(TablePeaceSystem))]
    public class TableTurnSystem : EcsBaseSystem
    {
        /// <summary>
        /// Each flag maps by position to one entry of _applyStates, because SetState walks
        /// Enum.GetValues in ascending value order: None is entry 0, CueingStart 1, and so on up to
        /// TrickShotEnd 6. A new flag needs an entry in the same position and a larger array.
        /// </summary>
        [Flags]
        private enum State
        {
            None = 0,
            CueingStart = 1,
            Cueing = 1 << 1,
            CueingEnd = 1 << 2,
            TrickShotStart = 1 << 3,
            TrickShot = 1 << 4,
            TrickShotEnd = 1 << 5
        }
        
        /// <summary>
        /// Counts the steps taken; starting at -1 makes the first step land on entry 0 of _states.
        /// </summary>
        private int _iterationState = -1;
        /// <summary>
        /// Cursor into _states, kept in 0..5 by the modulo; its value decides which of the two Set
        /// methods may advance.
        /// </summary>
        private int _indexState;
        private State _tableStateMask = State.CueingStart;
        private readonly State[] _states;
        private Tuple<Action<Entity>, Action<Entity>>[] _applyStates;
        private readonly Array _stateValues;
        private readonly IInputSwitch _inputSwitch;
        
        [Inject]
        private TableInPeaceData _tableInPeace;
        [Inject]
        private TableNotInPeaceData _tableNotInPeace;
        [Inject]
        private TableOffGameData _tableOffGame;
        
        public TableTurnSystem(IInputSwitch inputSwitch) : base(LogLevel.Info)
        {
            // The cycle: at peace it goes from cueing start to cueing. Once the table is not at
            // peace it passes through cueing end, trick shot start and trick shot. Back at peace
            // it ends the trick shot and wraps to entry 0. The single-flag entries 1 and 4 are
            // where it waits.
            _states = new[] {
                State.CueingStart | State.Cueing,
                State.Cueing,
                State.Cueing | State.CueingEnd,
                State.TrickShotStart | State.TrickShot,
                State.TrickShot,
                State.TrickShot | State.TrickShotEnd,
            };

            _inputSwitch = inputSwitch;
            _stateValues = Enum.GetValues(typeof(State));
            _applyStates = new Tuple<Action<Entity>, Action<Entity>>[7];
            // Entry 0 belongs to None. Both actions are empty because None matches every mask.
            _applyStates[0] = new Tuple<Action<Entity>, Action<Entity>>(
                entity => { },
                entity => { }
            );
            _applyStates[1] = new Tuple<Action<Entity>, Action<Entity>>(
                entity => { AddComponent(entity, new CueingStart()); },
                entity => { RemoveComponent<CueingStart>(entity); }
            );
            _applyStates[2] = new Tuple<Action<Entity>, Action<Entity>>(
                entity => { AddComponent(entity, new Cueing()); },
                entity => { RemoveComponent<Cueing>(entity); }
            );
            _applyStates[3] = new Tuple<Action<Entity>, Action<Entity>>(
                entity => { AddComponent(entity, new CueingEnd()); },
                entity => { RemoveComponent<CueingEnd>(entity); }
            );
            _applyStates[4] = new Tuple<Action<Entity>, Action<Entity>>(
                entity => { AddComponent(entity, new TrickShotStart()); },
                entity => { RemoveComponent<TrickShotStart>(entity); }
            );
            _applyStates[5] = new Tuple<Action<Entity>, Action<Entity>>(
                entity => { AddComponent(entity, new TrickShot()); },
                entity => { RemoveComponent<TrickShot>(entity); }
            );
            _applyStates[6] = new Tuple<Action<Entity>, Action<Entity>>(
                entity => { AddComponent(entity, new TrickShotEnd()); },
                entity => { RemoveComponent<TrickShotEnd>(entity); }
            );
        }

        protected override void OnUpdate()
        {
            // Leaving the game takes priority over the peace checks; each query uses only its
            // first entity.
            if (_tableOffGame.Length > 0)
            {
                SetTableInGameOff();
                return;
            }

            if (_tableInPeace.Length > 0)
            {
                SetTableInPeace(_tableInPeace.Entities[0]);
            }
            else if (_tableNotInPeace.Length > 0)
            {
                SetTableNotInPeace(_tableNotInPeace.Entities[0]);
            }
        }

        private void SetTableInGameOff()
        {
            SetState(_tableOffGame.Entities[0], State.None);
        }
        
        private void SetTableInPeace(Entity tableEntity)
        {

            // At peace the cursor advances only from entries 0, 4 and 5. Entering peace at entry 4
            // gives 5 (TrickShot and TrickShotEnd); the next peaceful frame wraps to 0
            // (CueingStart and Cueing, input on); the frame after gives 1, where it stays. Each
            // start and end flag therefore lasts one step.
            if (_indexState >= 1 && _indexState <= 3)
                return;
            
            _iterationState++;
            _indexState = _iterationState % _states.Length;
            _tableStateMask = _states[_indexState];
            
            if((_tableStateMask & State.CueingStart) == State.CueingStart)
                _inputSwitch.Enable();
            
            SetState(tableEntity, _tableStateMask);
        }
        
        private void SetTableNotInPeace(Entity tableEntity)
        {
            // When not at peace the cursor advances only from entries 1 to 3. From 1 (Cueing) it
            // moves to 2 and turns input off, then to 3, then to 4 (TrickShot), where it waits for
            // the table to settle.
            if (_indexState < 1 || _indexState > 3)
                return;
            
            _iterationState++;
            _indexState = _iterationState % _states.Length;
            _tableStateMask = _states[_indexState];
            
            if((_tableStateMask & State.CueingEnd) == State.CueingEnd)
                _inputSwitch.Disable();

            SetState(tableEntity, _tableStateMask);
        }

        private void SetState(Entity entity, State mask)
        {
            int index = -1;
            // Example: the mask Cueing | CueingEnd adds Cueing and CueingEnd and removes the other
            // four flag components, while the mask None removes all six.
            foreach (State state in _stateValues)
            {
                index++;
                if ((mask & state) == state)
                    _applyStates[index].Item1(entity);
                else 
                    _applyStates[index].Item2(entity);
            }
        }
        
        /// <summary>
        /// Writes one warning line per flag of the current mask; the None line always reads TRUE.
        /// </summary>
        private void PrintState()
        {
            _logger.Warn("=================TABLE STATE========================");
            
            foreach (State state in _stateValues)
            {
                _logger.Warn((_tableStateMask & state) == state ? $"{state} == TRUE" : $"{state} == FALSE");
            }
        }
        
        /// <summary>
        /// Matches in-game table entities that are at peace.
        /// </summary>
        private struct TableInPeaceData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<TableState> Table;
            [ReadOnly] public ComponentDataArray<InPeace> InPeace;
            [ReadOnly] public ComponentDataArray<InGame> InGame;
        }
        
        /// <summary>
        /// Matches in-game table entities that are not at peace.
        /// </summary>
        private struct TableNotInPeaceData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<TableState> Table;
            [ReadOnly] public SubtractiveComponent<InPeace> InPeace;
            [ReadOnly] public ComponentDataArray<InGame> InGame;
        }
        
        /// <summary>
        /// Matches table entities without InGame.
        /// </summary>
        private struct TableOffGameData
        {
            public readonly int Length;
            public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<TableState> Table;
            public SubtractiveComponent<InGame> InGame;
        }
    }
}
