/*
 * Shows the level debug button while the controller runs and hides it when stopped. A click opens
 * the level debug popup, waits for it to finish, then dispatches a bubbling SettingClickedEvent.
 */
using Infra.Controllers.Core;
using JetBrains.Annotations;
using Xpool.Ui.Settings;
using XPool.Popups.LevelDebugPopup;
using Zenject;

namespace Xpool.Table.Ui
{
    public class LevelDebugSettingController : AbstractSettingButtonController
    {
        private readonly SettingButtonView[] _settingButtonView;
        private const string ViewId = "LevelDebugSetting";

        public LevelDebugSettingController(
            ControllerFactory controllerFactory,
            [Inject(Id = "LevelDebugSetting")] SettingButtonView[] settingButtonView
        )
            : base(
                controllerFactory,
                settingButtonView)
        {
            _settingButtonView = settingButtonView;
        }

        protected override void OnStart()
        {
            base.OnStart();

            // The views are kept in a second field because the base class holds its array
            // privately.
            foreach (var settingButtonView in _settingButtonView)
                settingButtonView.gameObject.SetActive(true);
        }

        protected override void OnStop()
        {
            foreach (var settingButtonView in _settingButtonView)
                settingButtonView.gameObject.SetActive(false);

            base.OnStop();
        }

        protected override async void SettingButtonViewOnClicked(string id)
        {
            // The popup's result is not read, and the event below is dispatched whatever it
            // returned.
            await this.CreateAndAddController<LevelDebugPopupController, ControllerResultBase>();
            DispatchBubblingEvent(new SettingClickedEvent());
        }
    }
}
