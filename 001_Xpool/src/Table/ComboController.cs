/*
 * Plays combo animations and their sounds during play. On start it creates five ECS combo systems
 * and hands a ComboHandler to ComboValidationSystem. The handler's four callbacks start the
 * through-ball, through-wall, multi-ball and no-miss animations one second apart within a trick
 * shot, and each plays its sound when the view next raises BeginAnimation. On stop the view is
 * disposed and the systems leave the active world.
 */
using System;
using System.Collections.Generic;
using Infra.Controllers.Core;
using JetBrains.Annotations;
using Unity.Entities;
using UnityEngine;
using XPool.Services;
using XPool.Table;
using XPool.Table.ECS.Systems;
using XPool.Table.Handler;
using XPool.Table.UI;

namespace Xpool.Table
{
    public class ComboController : ControllerBase
    {
        /// <summary>
        /// Seconds added to the start delay for each further combo in the same trick shot.
        /// </summary>
        private const float DelayDelta = 1f;

        private readonly IComboView _comboView;
        private readonly ISoundsManager _soundsManager;
        private readonly IList<ComponentSystemBase> _ecsSystems;
        private readonly ComboTrickShotHandler _comboTrickShotHandler;
        private readonly ComboHandler _comboHandler;

        /// <summary>
        /// Running start delay for the next combo animation. It is reset to 0 when the trick shot
        /// ends.
        /// </summary>
        private float _delay;

        public ComboController(
            IComboView comboView,
            ISystemHandlerManager systemHandlerManager,
            ControllerFactory controllerFactory,
            ISoundsManager soundsManager)
            : base(controllerFactory)
        {
            _comboView = comboView;
            _soundsManager = soundsManager;
            _ecsSystems = new List<ComponentSystemBase>();

            _comboTrickShotHandler = systemHandlerManager.GetHandler<ComboTrickShotHandler>();

            _comboHandler = new ComboHandler(
                () =>
                {
                    // playSoundOnce starts as an empty delegate so the handler below can refer to it. After
                    // the += it is the exact delegate that gets subscribed, so the -= removes it
                    // after its first call and the sound plays once.
                    Action playSoundOnce = () => { };
                    playSoundOnce += () =>
                    {
                        _soundsManager.PlaySound("ThroughBall", "Table", PlayType.Independent);
                        _comboView.BeginAnimation -= playSoundOnce;
                    };

                    _comboView.BeginAnimation += playSoundOnce;
                    _comboView.PlayThroughBallAnimation(_delay);
                    // If the through-ball callback runs first and the multi-ball callback second,
                    // their animations start at delays 0 and 1, and a third combo would start at
                    // 2.
                    _delay += DelayDelta;
                },
                () =>
                {
                    Action playSoundOnce = () => { };
                    playSoundOnce += () =>
                    {
                        _soundsManager.PlaySound("ThroughWall", "Table", PlayType.Independent);
                        _comboView.BeginAnimation -= playSoundOnce;
                    };

                    _comboView.BeginAnimation += playSoundOnce;
                    _comboView.PlayThroughWallAnimation(_delay);
                    _delay += DelayDelta;
                },
                () =>
                {
                    Action playSoundOnce = () => { };
                    playSoundOnce += () =>
                    {
                        _soundsManager.PlaySound("MultiBall", "Table", PlayType.Independent);
                        _comboView.BeginAnimation -= playSoundOnce;
                    };

                    _comboView.BeginAnimation += playSoundOnce;
                    _comboView.PlayMultiBallAnimation(_delay);
                    _delay += DelayDelta;
                },
                (timesCount) =>
                {
                    Action playSoundOnce = () => { };
                    playSoundOnce += () =>
                    {
                        _soundsManager.PlaySound("NoMiss", "Table", PlayType.Independent);
                        _comboView.BeginAnimation -= playSoundOnce;
                    };
                    
                    _comboView.BeginAnimation += playSoundOnce;
                    _comboView.PlayNoMissAnimation(timesCount, _delay);
                    _delay += DelayDelta;
                }
            );

            // Resetting here makes the first animation of the next trick shot start without delay.
            _comboHandler.TrickShotEnded = () => _delay = 0;
        }
        
        protected override void OnStart()
        {
            CreateEcsSystems();
        }

        protected override void OnStop()
        {
            _comboView.Dispose();
            DestroyEcsSystems();
        }

        private void CreateEcsSystems()
        {
            // The combo handler and the trick-shot handler are passed as constructor arguments.
            // The other four systems take none.
            _ecsSystems.Add(World.Active.CreateManager<ComboValidationSystem>(_comboHandler, _comboTrickShotHandler));
            _ecsSystems.Add(World.Active.CreateManager<ThroughBallComboSystem>());
            _ecsSystems.Add(World.Active.CreateManager<ThroughWallComboSystem>());
            _ecsSystems.Add(World.Active.CreateManager<MultiBallComboSystem>());
            _ecsSystems.Add(World.Active.CreateManager<NoMissComboSystem>());

            // UpdatePlayerLoop rebuilds Unity's player loop from the world so the new systems get
            // updated. DestroyEcsSystems repeats it so the removed systems leave the loop.
            ScriptBehaviourUpdateOrder.UpdatePlayerLoop(World.Active);
        }

        private void DestroyEcsSystems()
        {
            foreach (var system in _ecsSystems)
            {
                // Each system is disabled and then destroyed. The list is cleared afterwards so a
                // later start builds a fresh set.
                system.Enabled = false;
                World.Active.DestroyManager(system);
            }

            _ecsSystems.Clear();
            ScriptBehaviourUpdateOrder.UpdatePlayerLoop(World.Active);
        }
    }
}
