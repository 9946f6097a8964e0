/*
 * The lobby's settings button: opens the settings popup and waits until it closes. In a debug
 * build it also runs the lobby's debug button.
 */
using System.Diagnostics;
using Infra.Controllers.Core;
using Xpool.Ui.Settings;
using Zenject;

namespace XPool.UI.Popups
{
    public class LobbySettingsButtonController : AbstractSettingButtonController
    {
        public LobbySettingsButtonController(ControllerFactory controllerFactory,
            [Inject(Id = "LobbySettingsButton")] SettingButtonView[] settingButtonViews) : base(controllerFactory, settingButtonViews)
        {
        }

        protected override void OnStart()
        {
            AddDebugController();
        }

        protected override async void SettingButtonViewOnClicked(string id)
        {
            await this.CreateAndAddController<LobbySettingsPopupController, ControllerResultBase>();
        }

        [Conditional("DEBUG")]
        private void AddDebugController()
        {
            CreateAndStart<LobbyDebugButtonController>();
        }
    }
}
