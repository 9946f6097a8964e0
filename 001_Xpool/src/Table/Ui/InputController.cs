/*
 * Turns table UI input into ECS event entities. Area drags become cue drag events, wheel drags
 * become instant cue rotations, and power slider changes and releases become cue pulling events. A
 * release also plays a hit sound picked by power. SetArg must supply the EntityManager before
 * OnStart builds the archetypes and shows the table screen. The controller listens to the input
 * switch from the moment it is attached. UI events are subscribed only when the switch reports
 * enabled input, and unsubscribed when it reports disabled or when handlers are removed.
 */
namespace XPool.Table.UI
{
    using System;
    using System.Collections.Generic;
    using ECS.Components;
    using Infra.Controllers.Core;
    using Unity.Entities;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using XPool.UI;

    public class InputController : ControllerBase
    {
        private readonly InputSettings _inputSettings;
        private readonly IInputSwitchObserver _inputSwitchObserver;
        private readonly List<IDragArea> _dragAreas;
        private readonly ITableScreen _tableScreen;
        private readonly IList<IInteractive> _interactives;
        private readonly XPool.Services.ISoundsManager _soundsManager;

        private EntityManager _entityManager;

        private EntityArchetype _inputArchetype;
        private EntityArchetype _wheelInputArchetype;
        private EntityArchetype _releaseArchetype;
        private EntityArchetype _powerArchetype;

        /// <summary>
        /// Ordered from weakest to strongest. PlayCueShotAudio picks one by power segment.
        /// </summary>
        private static readonly string[] WBallHitSounds = {"WBallHitLow", "WBallHitMedium", "WBallHitHigh"};

        public InputController(List<IDragArea> dragAreas,
                               ITableScreen tableScreen,
                               IList<IInteractive> interactives,
                               IInputSwitchObserver inputSwitchObserver,
                               InputSettings inputSettings,
                               ControllerFactory controllerFactory,
                               XPool.Services.ISoundsManager soundsManager)
            : base(controllerFactory)
        {
            _dragAreas = dragAreas;
            _tableScreen = tableScreen;
            _interactives = interactives;
            _inputSwitchObserver = inputSwitchObserver;
            _inputSettings = inputSettings;
            this._soundsManager = soundsManager;
        }

        protected override void SetArg(object arg)
        {
            // Any argument other than an EntityManager makes this cast throw. OnStart needs the
            // manager that is set here.
            _entityManager = (EntityManager) arg;
        }

        protected override void OnStart()
        {
            // Each input event entity carries an EventLifetime component alongside its payload.
            _inputArchetype = _entityManager.CreateArchetype(typeof(DragDirection), typeof(DragDisplacementSource),
                                                             typeof(DragSensitivity), typeof(EventLifetime)
                                                            );

            _wheelInputArchetype = _entityManager.CreateArchetype(typeof(InstantCueRotationEvent), typeof(EventLifetime));
            // The release archetype carries both CuePullingEvent and CuePullingAppliedEvent, which
            // distinguishes it from the plain power-change entity.
            _releaseArchetype = _entityManager.CreateArchetype(typeof(CuePullingEvent), typeof(CuePullingAppliedEvent),
                                                               typeof(EventLifetime)
                                                              );

            _powerArchetype = _entityManager.CreateArchetype(typeof(CuePullingEvent), typeof(EventLifetime));

            // The threshold is set before the screen is shown, so releases below it are filtered
            // from the start.
            _tableScreen.PowerView.PowerTreshold = _inputSettings.DefaultPowerTreshold;
            _tableScreen.SetActive(true);
        }

        protected override void OnStop()
        {
            _tableScreen.SetActive(false);
        }

        protected override void AddEventHandlers()
        {
            // Input events are not subscribed here. They wait for the switch to report enabled
            // input through InputSwitched(false).
            _inputSwitchObserver.OnSwitched += InputSwitched;
        }

        protected override void RemoveEventHandlers()
        {
            // Unsubscribing handlers that are not attached has no effect, so this is harmless if
            // input was never enabled.
            UnsubscribeInputEvents();

            _inputSwitchObserver.OnSwitched -= InputSwitched;
        }

        #region Private

        /// <summary>
        /// Each call adds the handlers again. Two enables without a disable in between would make
        /// every UI event produce two entities.
        /// </summary>
        private void SubscribeInputEvents()
        {
            foreach (var dragArea in _dragAreas)
            {
                dragArea.Dragged += DragArea_Dragged;
            }

            _tableScreen.PowerView.PowerChanged += PowerView_PowerChanged;
            _tableScreen.PowerView.Released += PowerView_Released;
            _tableScreen.DragWheel.Dragged += DragWheel_Dragged;
            _tableScreen.DragWheel.BeginDrag += this.DragWheelOnBeginDrag;
            _tableScreen.DragWheel.EndDrag += this.DragWheelOnEndDrag;
        }

        private void UnsubscribeInputEvents()
        {
            foreach (var dragArea in _dragAreas)
            {
                dragArea.Dragged -= DragArea_Dragged;
            }

            _tableScreen.PowerView.PowerChanged -= PowerView_PowerChanged;
            _tableScreen.PowerView.Released -= PowerView_Released;
            _tableScreen.DragWheel.Dragged -= DragWheel_Dragged;
            _tableScreen.DragWheel.BeginDrag -= this.DragWheelOnBeginDrag;
            _tableScreen.DragWheel.EndDrag -= this.DragWheelOnEndDrag;
        }

        private void CreateDragInputEntity(Vector2 delta, Vector2 displacementSource)
        {
            Logger.Info(XPoolLogGroups.InputController,
                        $"CreateInputEntity. delta: {delta} displacement {displacementSource}"
                       );

            var entity = _entityManager.CreateEntity(_inputArchetype);
            _entityManager.SetComponentData(entity, new DragDirection { Value     = delta          });
            _entityManager.SetComponentData(entity, new DragDisplacementSource { Value = displacementSource });
            // Sensitivity is multiplied by the frame time at which the drag arrives. For example,
            // a factor of 2 at 0.016 s gives 0.032.
            _entityManager.SetComponentData(entity, new DragSensitivity { Value        = _inputSettings.CueSensitivityKf * Time.deltaTime });
        }

        private void CreatePowerEntity(float value)
        {
            Logger.Info(XPoolLogGroups.InputController, $"CreatePowerEntity. current value: {value}");
            var entity = _entityManager.CreateEntity(_powerArchetype);
            _entityManager.SetComponentData(entity, new CuePullingEvent {Power = value});
        }

        private void CreateReleaseEntity(float value)
        {
            Logger.Info(XPoolLogGroups.InputController,
                        $"CreateReleaseEntity. Power value : {value}"
                       );
            var entity = _entityManager.CreateEntity(_releaseArchetype);
            _entityManager.SetComponentData(entity, new CuePullingEvent {Power = value});
        }

        /// <summary>
        /// With three sounds, each segment is 1/3 wide. A power of 0.2 picks the low sound and 0.5
        /// picks the medium one. A power of 1.0 gives floor(3) = 3, which is capped to 2, the high
        /// sound.
        /// </summary>
        private void PlayCueShotAudio(float power)
        {
            float segmentMaxValue = 1f / WBallHitSounds.Length;
            int index = Math.Min(Mathf.FloorToInt(power / segmentMaxValue), WBallHitSounds.Length - 1);
            _soundsManager.PlaySound(WBallHitSounds[index], "Table", XPool.Services.PlayType.StopAndPlay, false);
        }

        private void DragArea_Dragged(PointerEventData pointerEventData)
        {
            // The pointer's screen position is passed as the displacement source, next to the
            // frame's drag delta.
            CreateDragInputEntity(pointerEventData.delta, pointerEventData.position);
        }

        private void DragWheelOnEndDrag()
        {
            this._soundsManager.StopSounds("FineCalibration", false);
        }

        private void DragWheelOnBeginDrag()
        {
            // The sound loops and only starts if it is not already playing, so repeated BeginDrag
            // calls do not restart it.
            this._soundsManager.PlaySound("FineCalibration", "Table", XPool.Services.PlayType.IfNotPlaying, true);
        }

        private void DragWheel_Dragged(float value)
        {
            var entity = _entityManager.CreateEntity(_wheelInputArchetype);
            // The wheel delta is negated and scaled. For example, 0.01 with a factor of 100 gives
            // an angle of -1.
            _entityManager.SetComponentData(entity, new InstantCueRotationEvent {Angle = -value * _inputSettings.WheelDragKf});
        }

        private void PowerView_Released(float value)
        {
            // PowerView raises Released only above its threshold, so weak releases create no
            // entity and play no sound.
            CreateReleaseEntity(value);
            PlayCueShotAudio(value);
        }

        private void PowerView_PowerChanged(float value)
        {
            CreatePowerEntity(value);
        }

        private void InputSwitched(bool disabled)
        {
            // Interactive widgets are switched together with the event subscriptions, so disabled
            // input both greys out the controls and drops their events.
            ToggleInteractives(disabled);
            if (disabled)
            {
                UnsubscribeInputEvents();
            }
            else
            {
                SubscribeInputEvents();
            }
        }

        private void ToggleInteractives(bool disabled)
        {
            foreach (var interactive in _interactives)
            {
                interactive.SetInteractive(!disabled);
            }
        }

        #endregion
    }
}
