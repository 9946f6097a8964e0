/*
 * Opens the table settings controller when any injected settings button bound with the
 * TableSettingsButton id is clicked; the clicked id is not used.
 */
using Infra.Controllers.Core;
using Xpool.Table.Ui;
using Xpool.Ui.Settings;
using Zenject;

namespace XPool.Table
{
    public class TableSettingsButtonController : AbstractSettingButtonController
    {
        public TableSettingsButtonController(ControllerFactory controllerFactory,
            [Inject(Id = "TableSettingsButton")] SettingButtonView[] settingButtonViews) : base(controllerFactory, settingButtonViews)
        {
        }

        /// <summary>
        /// Async void handler: the awaited result is discarded, and exceptions are not passed back
        /// to the caller.
        /// </summary>
        protected override async void SettingButtonViewOnClicked(string id)
        {
            await this.CreateAndAddController<TableSettingsController, bool>(null);
        }

    }
}
