/*
 * Shows the harvesting tutorial boss dialog for the current district with the idle boss pose,
 * awaits the popup controller call and then completes with a plain ControllerResultBase. It takes
 * no argument and checks no condition, so every start shows the dialog.
 */
using Infra.Controllers.Core;

namespace XPool.Table.Controller
{
    public class BossDialogHarvestingGameController : ControllerWithResultBase
    {
        private readonly PlayerProfile _playerProfile;
        private readonly XPool.UI.Popups.Settings.BossDialogParametersFactory _bossDialogParametersFactory;

        public BossDialogHarvestingGameController(PlayerProfile playerProfile, 
            XPool.UI.Popups.Settings.BossDialogParametersFactory bossDialogParametersFactory,
            ControllerFactory controllerFactory)
            : base(controllerFactory)
        {
            _playerProfile = playerProfile;
            _bossDialogParametersFactory = bossDialogParametersFactory;
        }

        protected override async void OnStart()
        {
             await this.CreateAndAddController<XPool.UI.Popups.BossDialogPopupController, ControllerResultBase>(_bossDialogParametersFactory.Create(
                    _playerProfile.CurrentDistrict.Id,
                    XPool.UI.Popups.Settings.BossDialogType.HarvestingTutorial, XPool.UI.Popups.BossType.Idle));
            // Completion follows the await, so anything waiting on this controller's result is
            // released only after the popup call has returned.
            Complete(new ControllerResultBase(this));
        }
    }
}
