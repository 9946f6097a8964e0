/*
 * Keeps the music toggles and ISoundsManager.IsMusicEnabled in step. On start every view shows the
 * current value, and a change on any view is written straight back to the manager.
 */
using Infra.Controllers.Core;
using JetBrains.Annotations;
using XPool.Services;
using Zenject;

namespace Xpool.Ui.Settings
{
    public class MusicSettingController : AbstractSettingToggleController
    {
        private readonly ISoundsManager _soundsManager;

        public MusicSettingController(
            ISoundsManager soundsManager,
            ControllerFactory controllerFactory,
            [Inject(Id = "MusicSetting")] SettingToggleView[] settingViews
        )
            : base(controllerFactory, settingViews)
        {
            _soundsManager = soundsManager;
        }

        protected override void OnStart()
        {
            base.OnStart();

            SetSettingChecked(_soundsManager.IsMusicEnabled);
        }

        protected override void SettingViewOnSettingChanged(bool isChecked, string id)
        {
            // The id is ignored, so all views bound under "MusicSetting" control the same flag.
            _soundsManager.IsMusicEnabled = isChecked;
        }
    }
}
