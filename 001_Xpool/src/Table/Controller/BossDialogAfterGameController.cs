/*
 * Shows the boss dialog popup after a boss level ends, then completes with a plain
 * ControllerResultBase. SetArg must run before OnStart, because the table result it stores picks
 * both the boss pose and the district id. OnStart awaits the popup controller call before calling
 * Complete, so this controller finishes only after that call returns.
 */
using System;
using Infra.Controllers.Core;

namespace XPool.Table.Controller
{
    public class BossDialogAfterGameController : ControllerWithResultBase
    {
        private readonly PlayerProfile _playerProfile;
        private readonly XPool.UI.Popups.Settings.BossDialogParametersFactory _bossDialogParametersFactory;
        /// <summary>
        /// Set only in SetArg and read once in OnStart.
        /// </summary>
        private TableResultEnum _tableResult;
            
        public BossDialogAfterGameController(PlayerProfile playerProfile,
            XPool.UI.Popups.Settings.BossDialogParametersFactory bossDialogParametersFactory,
            ControllerFactory controllerFactory)
            : base(controllerFactory)
        {
            _playerProfile = playerProfile;
            _bossDialogParametersFactory = bossDialogParametersFactory;
        }

        protected override void SetArg(object arg)
        {
            // Unboxing cast: an argument that is not a TableResultEnum throws
            // InvalidCastException, and null throws NullReferenceException.
            _tableResult = (TableResultEnum)arg;
        }

        protected override async void OnStart()
        {
            var bossType = _tableResult == TableResultEnum.Win ? XPool.UI.Popups.BossType.Defeated : XPool.UI.Popups.BossType.Idle;
            // A win uses the previous district id and any other result keeps the current one, e.g.
            // current district 5 gives 4 on a win and 5 otherwise.
            int districtId = _tableResult == TableResultEnum.Win ? _playerProfile.CurrentDistrict.Id - 1 : _playerProfile.CurrentDistrict.Id;
            
            await this.CreateAndAddController<XPool.UI.Popups.BossDialogPopupController, ControllerResultBase>(_bossDialogParametersFactory.Create(districtId, 
                XPool.UI.Popups.Settings.BossDialogType.AfterBossLevel, bossType));
            // Reached only after the awaited popup call returns.
            Complete(new ControllerResultBase(this));
        }
    }
}
