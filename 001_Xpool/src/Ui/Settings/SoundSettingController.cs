/*
 * Keeps the sound effect toggles and ISoundsManager.IsSfxEnabled in step. On start all views show
 * the current flag, and every toggle change is written back to the manager.
 */
using Infra.Controllers.Core;
using JetBrains.Annotations;
using XPool.Services;
using Zenject;

namespace Xpool.Ui.Settings
{
    public class SoundSettingController : AbstractSettingToggleController
    {
        private readonly ISoundsManager _soundsManager;

        public SoundSettingController(
            ISoundsManager soundsManager,
            ControllerFactory controllerFactory,
            [Inject(Id = "SoundsSetting")] SettingToggleView[] settingViews
        )
            : base(controllerFactory, settingViews)
        {
            _soundsManager = soundsManager;
        }

        protected override void OnStart()
        {
            base.OnStart();

            SetSettingChecked(_soundsManager.IsSfxEnabled);
        }

        protected override void SettingViewOnSettingChanged(bool isChecked, string id)
        {
            // The id is ignored, so every view injected as "SoundsSetting" drives the same flag.
            _soundsManager.IsSfxEnabled = isChecked;
        }
    }
}
