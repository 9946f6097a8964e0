/*
 * The lobby's debug button (debug builds): opens the debug popup and waits until it closes.
 */
using Infra.Controllers.Core;
using Xpool.Ui.Settings;
using Zenject;

namespace XPool.UI.Popups
{
    public class LobbyDebugButtonController : AbstractSettingButtonController
    {
        public LobbyDebugButtonController(ControllerFactory controllerFactory,
            [Inject(Id = "LobbyDebugButton")] SettingButtonView[] settingButtonViews) : base(controllerFactory, settingButtonViews)
        {
        }

        protected override async void SettingButtonViewOnClicked(string id)
        {
            await this.CreateAndAddController<LobbyDebugPopupController, ControllerResultBase>();
        }
    }
}
