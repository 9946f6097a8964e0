/*
 * Before a level starts, shows the before-boss-level dialog for the current district with the idle
 * boss pose, but only when the profile reports the current level as a boss level. It derives from
 * ControllerBase rather than ControllerWithResultBase, so it reports no result when the popup call
 * returns.
 */
using Infra.Controllers.Core;

namespace XPool.Table.Controller
{
    public class BossDialogBeforeGameController : ControllerBase
    {
        private readonly PlayerProfile _playerProfile;
        private readonly XPool.UI.Popups.Settings.BossDialogParametersFactory _bossDialogParametersFactory;
        private TableData _tableData;

        public BossDialogBeforeGameController(PlayerProfile playerProfile, 
            XPool.UI.Popups.Settings.BossDialogParametersFactory bossDialogParametersFactory,
            ControllerFactory controllerFactory)
            : base(controllerFactory)
        {
            _playerProfile = playerProfile;
            _bossDialogParametersFactory = bossDialogParametersFactory;
        }

        protected override async void OnStart()
        {
            // On a level that is not a boss level, OnStart does nothing.
            if (_playerProfile.IsCurrentLevelBoss())
            {
                // Uses the current district id unchanged, unlike the after-game dialog's win case.
                await this.CreateAndAddController<XPool.UI.Popups.BossDialogPopupController, ControllerResultBase>(_bossDialogParametersFactory.Create(_playerProfile.CurrentDistrict.Id, 
                    XPool.UI.Popups.Settings.BossDialogType.BeforeBossLevel, XPool.UI.Popups.BossType.Idle));
            }
            
        }
    }
}
