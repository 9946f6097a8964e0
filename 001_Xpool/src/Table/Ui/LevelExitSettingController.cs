/*
 * Handles the exit button in the table settings. Before the first shot the table closes at once.
 * Otherwise ExitTablePopupController asks for confirmation, a true answer closes the table, and
 * SettingClickedEvent is dispatched either way once the popup completes.
 */
using Infra.Controllers.Core;
using JetBrains.Annotations;
using Xpool.Ui.Settings;
using XPool.Table;
using XPool.Table.Handler;
using XPool.UI.Popups;
using Zenject;

namespace Xpool.Table.Ui
{
    public class LevelExitSettingController : AbstractSettingButtonController
    {
        private const string ViewId = "ExitSetting";
        private readonly ISystemHandlerManager _systemHandlerManager;

        public LevelExitSettingController(
            ControllerFactory controllerFactory,
            ISystemHandlerManager systemHandlerManager,
            [Inject(Id = "ExitSetting")] SettingButtonView[] settingButtonView
        )
            : base(
                controllerFactory,
                settingButtonView)
        {
            _systemHandlerManager = systemHandlerManager;
        }

        protected override async void SettingButtonViewOnClicked(string id)
        {
            if (!_systemHandlerManager.GetHandler<ShotCountHandler>().DidShot)
            {
                // On this early path only CloseTableEvent is sent, without a SettingClickedEvent.
                DispatchBubblingEvent(new CloseTableEvent(restartTable: false));
                return;
            }

            var result = await this.CreateAndAddController<ExitTablePopupController, bool>();
            // If the popup did not complete, or this controller was stopped while the popup was
            // open, nothing further is dispatched.
            if (!result.IsCompleted || StopToken.IsCancellationRequested)
                return;

            if (result.Result)
                DispatchBubblingEvent(new CloseTableEvent(restartTable: false));
            
            DispatchBubblingEvent(new SettingClickedEvent());
        }
    }
}
