/*
 * Runs the table settings popup as a controller that completes with true. Starting it creates the
 * sound, music and exit child controllers, shows the view and plays the open sound. It completes
 * when the view reports a click on itself or a SettingClickedEvent comes in. Stopping hides the
 * view and plays the close sound.
 */
using System.Diagnostics;
using Infra.Controllers.Core;
using JetBrains.Annotations;
using UnityEngine;
using Xpool.Ui.Settings;
using XPool.Services;

namespace Xpool.Table.Ui
{
    public class TableSettingsController : ControllerWithResultBase<bool>
    {
        private readonly TableSettingsView _settingsView;
        private readonly ISoundsManager _soundsManager;

        public TableSettingsController(ControllerFactory controllerFactory, TableSettingsView settingsView, ISoundsManager soundsManager)
            : base(controllerFactory)
        {
            _settingsView = settingsView;
            _soundsManager = soundsManager;
        }

        protected override void OnStart()
        {
            CreateAndStart<SoundSettingController>();
            CreateAndStart<MusicSettingController>();
            CreateAndStart<LevelExitSettingController>();
            AddDebugController();
            _settingsView.gameObject.SetActive(true);
            // The close sound is stopped first so a close sound still playing from the last
            // dismissal does not overlap the open sound. OnStop does the same the other way round.
            _soundsManager.StopSounds("GeneralPopupClose");
            _soundsManager.PlaySound("GeneralPopupOpen", "Popup", PlayType.StopAndPlay);
        }

        [Conditional("DEBUG")]
        private void AddDebugController()
        {
            CreateAndStart<LevelDebugSettingController>();
        }

        protected override void OnStop()
        {
            _settingsView.gameObject.SetActive(false);
            _soundsManager.StopSounds("GeneralPopupOpen");
            _soundsManager.PlaySound("GeneralPopupClose", "Popup", PlayType.Independent);
            base.OnStop();
        }

        protected override void AddEventHandlers()
        {
            base.AddEventHandlers();
            _settingsView.SettingsClose += SettingsViewOnSettingsClose;
        }

        protected override void RemoveEventHandlers()
        {
            _settingsView.SettingsClose -= SettingsViewOnSettingsClose;
            base.RemoveEventHandlers();
        }

        protected override bool HandleEvent(object e)
        {
            if (e is SettingClickedEvent)
            {
                // Every completion passes true, so the result does not tell which path closed the
                // popup.
                Complete(true);
                return true;
            }

            return false;
        }

        private void SettingsViewOnSettingsClose()
        {
            Complete(true);
        }
    }
}
