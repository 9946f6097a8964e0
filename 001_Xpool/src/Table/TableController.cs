/*
 * Runs a table session. On start it flags the player as in game, builds TableData from the current
 * level with a tutorial flag, starts the table child controllers, and plays entry and ambience
 * sounds. When a CloseTableEvent arrives, it attaches the level, marks the level finished, starts
 * ProcessLevelResultController and saves the profile. When that controller's result arrives, it
 * removes the controller and completes with the same outcome and level data, naming itself as the
 * controller.
 */
using System.Threading.Tasks;
using Infra.Controllers.Core;
using XPool.GameData.StaticData;
using XPool.Services;
using XPool.Table.Controller;
using XPool.Table.UI;
using Xpool.Table.Ui;

namespace XPool.Table
{
    public class TableController : ControllerWithResultBase<TableResult>
    {
        private readonly PlayerProfile _playerProfile;
        private readonly IPlayerIngamePosition _playerIngamePosition;
        private readonly ISimplifiedAnalytic _simplifiedAnalytic;
        private readonly ISoundsManager _soundsManager;
        private readonly IPlayerProfileService _playerProfileService;

        public TableController(PlayerProfile playerProfile, 
            IPlayerIngamePosition playerIngamePosition,
            ISimplifiedAnalytic simplifiedAnalytic,
            IPlayerProfileService playerProfileService, 
            ControllerFactory controllerFactory,
            ISoundsManager soundsManager) :
            base(controllerFactory)
        {
            _playerProfile = playerProfile;
            _playerIngamePosition = playerIngamePosition;
            _simplifiedAnalytic = simplifiedAnalytic;
            _playerProfileService = playerProfileService;
            _soundsManager = soundsManager;
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Reset at every start so a flag left over from a previous level does not carry over.
            _playerIngamePosition.Ingame = true;
            _playerIngamePosition.LevelFinished = false;

            // The tutorial flag stays true until the TableControls scene is completed, which
            // ProcessLevelResultController does after a win.
            var tableData = new TableData(_playerProfile.PlayLevel, !_playerProfile.IsTutorialSceneCompleted(TutorialScene.TableControls));
            
            CreateAndStart<EcsTableController>(tableData);
            CreateAndStart<AvatarButtonController>(null);
            CreateAndStart<TableSettingsButtonController>(null);
            CreateAndStart<EnergyObserverController>(null);
            CreateAndStart<BossDialogBeforeGameController>(null);
            CreateAndStart<ToolsAdjustController>(null);
                        
            _soundsManager.PlaySound("EnterLevel", "Table", PlayType.Independent);
            // The ambience key is built from the district id; for example, district 3 plays
            // DistrictAmbience_3. Both sounds use the Table group so OnStop can stop them
            // together.
            _soundsManager.PlaySound($"DistrictAmbience_{_playerProfile.CurrentDistrict.Id}", "Table",
                PlayType.Independent, true);
        }

        protected override void OnStop()
        {
            _playerIngamePosition.Ingame = false;
            // Stops every sound started under the Table group.
            _soundsManager.StopSounds("Table", true);
            
            base.OnStop();
        }

        protected override bool HandleEvent(object e)
        {

            // Only CloseTableEvent is handled here; any other event goes to the base class.
            switch (e)
            {
                case CloseTableEvent closeTableEvent:
                    // Filled in here because ProcessLevelResultController reads LevelData when
                    // building its result.
                    closeTableEvent.LevelData = _playerProfile.PlayLevel;
                    _playerIngamePosition.LevelFinished = true;

                    var controller = CreateAndStart<ProcessLevelResultController>(closeTableEvent);
                    // ProcessLevelResult runs when the result controller completes.
                    controller.WaitForResult(ProcessLevelResult);

                    _playerProfileService.SaveProfile();
                    // Returning true marks the event as handled.
                    return true;
            }

            return base.HandleEvent(e);
        }

        private Task ProcessLevelResult(TableResult tableResult)
        {
            // Removes the finished child before completing, then rewraps its result with this
            // controller as the source.
            RemoveController(tableResult.Controller);

            Complete(new TableResult(tableResult.Result, tableResult.LevelData, this));
            return Task.CompletedTask;
        }

    }
}
