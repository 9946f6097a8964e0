/*
 * Handles the end of a table session. On start it shows the balance bar, reports the game end to
 * analytics with rewards and move counts, and marks the controls tutorial done after a first win.
 * It then branches on the result: a win advances the player and shows the win popup; a loss spends
 * energy if a shot was taken and shows the lose popup; a quit spends energy the same way and
 * completes at once. The controller completes with a TableResult holding the mapped outcome and
 * the level data from the CloseTableEvent passed in as its argument.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Infra.Controllers.Core;
using XPool.Economy;
using XPool.Energy;
using XPool.Formatters;
using XPool.GameData.StaticData;
using XPool.GameData.StaticData.Rules;
using XPool.Lobby.UI;
using XPool.Services;
using XPool.Table.Handler;
using XPool.Table.Objective;
using XPool.UI.Popups;

namespace XPool.Table
{
    public class ProcessLevelResultController : ControllerWithResultBase<TableResult>
    {
        private const string BossDefeatedName = "boss_defeated";
        private const string BossIdleName = "boss_idle";
        private readonly IMoneyFormatter _moneyFormatter;
        private readonly PlayerProfile _playerProfile;
        private readonly IBalanceTopView _balanceTopView;
        private readonly ISimplifiedAnalytic _simplifiedAnalytic;
        private readonly IEconomyService _economyService;
        private readonly IObjectivePanel _objectivePanel;
        private readonly IBalance _balance;
        private readonly IEnergyService _energyService;
        private readonly ISystemHandlerManager _systemHandlerManager;
        private readonly AtlasManagerFactory _atlasManagerFactory;
        /// <summary>
        /// Set from the start argument; every later step reads GameResult and LevelData from it.
        /// </summary>
        private CloseTableEvent _tableResult;

        public ProcessLevelResultController(PlayerProfile playerProfile, ILocalStorage localStorage,
            IBalanceTopView balanceTopView, IMoneyFormatter moneyFormatter,
            ISimplifiedAnalytic simplifiedAnalytic,
            ISystemHandlerManager systemHandlerManager,
            IEconomyService economyService,
            IObjectivePanel objectivePanel,
            ControllerFactory controllerFactory,
            IBalance balance,
            IEnergyService energyService) :
            base(controllerFactory)
        {
            _playerProfile = playerProfile;
            _moneyFormatter = moneyFormatter;
            _balanceTopView = balanceTopView;
            _simplifiedAnalytic = simplifiedAnalytic;
            _economyService = economyService;
            _objectivePanel = objectivePanel;
            _balance = balance;
            _energyService = energyService;
            _systemHandlerManager = systemHandlerManager;
        }

        protected override void SetArg(object arg)
        {
            // The as-cast yields null for any argument that is not a CloseTableEvent, and OnStart
            // then fails when it reads the result.
            _tableResult = arg as CloseTableEvent;
        }

        protected override void OnStart()
        {
            base.OnStart();

            _balanceTopView.SetActive(true);
            // The balance is read before ProcessLevel runs.
            _balanceTopView.SetBalance(_playerProfile.Balance.Value);
            // ProcessLevel is async void, so OnStart continues once it reaches its first await.
            // CompleteTutorial therefore runs while a popup is still open and, on a win, after
            // MovePlayerToNextLevel.
            ProcessLevel(_tableResult);
            CompleteTutorial(_tableResult.GameResult);
        }

        protected override void OnStop()
        {
            _balanceTopView.SetActive(false);
        }

        private void CompleteTutorial(GameCode.Table.GameResult gameResult)
        {
            // Only a win counts; the scene is completed and the analytics event is sent only the
            // first time.
            if (gameResult == GameCode.Table.GameResult.Win)
            {
                if (!_playerProfile.IsTutorialSceneCompleted(TutorialScene.TableControls))
                {
                    _playerProfile.CompleteTutorialScene(TutorialScene.TableControls);
                    _simplifiedAnalytic.TutorialComplete();
                }
            }
        }
        /// <summary>
        /// As an async void method, its exceptions are not returned to OnStart, including the
        /// ArgumentOutOfRangeException thrown for an unlisted result.
        /// </summary>
        private async void ProcessLevel(CloseTableEvent closeTableEvent)
        {
            var shotCountHandler = _systemHandlerManager.GetHandler<ShotCountHandler>();
            var comboHandler = _systemHandlerManager.GetHandler<ComboTrickShotHandler>();

            // Rewards are truncated to int and clamped at zero for analytics. For example, -3.7
            // becomes -3 and then 0, while 12.9 becomes 12.
            var levelReward = Math.Max(0, (int)_economyService.GetLevelReward());
            var leftMovesReward = Math.Max(0, (int)_economyService.GetMovesReward());
            var comboReward = Math.Max(0, (int)_economyService.GetComboReward());

            // For example, 10 total moves with 3 left gives 7 spent.
            var movesSpent = shotCountHandler.MovesTotal - shotCountHandler.MovesLeft;
            var movesInitial = shotCountHandler.MovesInitial;
            // Base price plus boss reward, cast to int without the zero clamp applied to the
            // rewards above.
            var gameReward = (int)(_economyService.GetDistrictBasePrice() + _economyService.GetBossReward());
            var completedTasks = _objectivePanel.GetCompletedObjectives().Count;
            _simplifiedAnalytic.GameEnd(closeTableEvent.GameResult, levelReward, movesSpent, movesInitial,
                shotCountHandler.MovesLeft,
                leftMovesReward, comboHandler.Combos, comboReward, gameReward, completedTasks);

            switch (closeTableEvent.GameResult)
            {
                // The win path spends no energy; lose and quit go through ProcessEnergy.
                case GameCode.Table.GameResult.Win:
                    await ProcessLevelSuccess();
                    break;
                case GameCode.Table.GameResult.Lose:
                    ProcessEnergy();
                    await ProcessLevelFail(closeTableEvent.FailedRule);
                    break;
                case GameCode.Table.GameResult.Quit:
                    ProcessEnergy();
                    ProcessLevelCanceled();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void ProcessEnergy()
        {
            var shotCountHandler = _systemHandlerManager.GetHandler<ShotCountHandler>();
            // Energy is spent only if at least one shot was taken, so leaving before the first
            // shot costs nothing.
            if (shotCountHandler.DidShot)
            {
                _playerProfile.Energy.TrySpentEnergy();
            }
        }

        private async Task ProcessLevelFail(RuleType failedRule)
        {
            Logger.Debug($"ProcessLevelFail");

            var res = await this.CreateAndAddController<LevelLosePopupController, bool>(
                _playerProfile.IsCurrentLevelBoss());

            // When the popup result is not completed, no result is produced here.
            if (!res.IsCompleted)
            {
                return;
            }

            var continueGame = res.Result;

            // True from the popup maps to Retry; false maps to Lose.
            CompleteController(continueGame ? TableResultEnum.Retry : TableResultEnum.Lose);
        }

        private System.Collections.Generic.List<System.Tuple<RuleBaseStaticData, bool>> GetRules(RuleType failedRule)
        {
            var goalHandler = _systemHandlerManager.GetHandler<GoalHandler>();
            var failedRules = goalHandler.FailedSpecificRules;

            return _playerProfile.PlayLevel.Rules.Select(r => new Tuple<RuleBaseStaticData, bool>(r, GetRuleFailState(r, failedRules, failedRule))).ToList();
        }

        private bool GetRuleFailState(RuleBaseStaticData rule, System.Collections.Generic.List<RuleBaseStaticData> failedRules, RuleType failedRule)
        {
            switch (rule)
            {
                case SinkCertainBall sinkCertainBall:
                    return !failedRules.Any(i =>
                        i is SinkCertainBall failedBall && failedBall.BallId == sinkCertainBall.BallId);
                default:
                    return rule.Id != failedRule;
            }
        }

        private async Task ProcessLevelSuccess()
        {
            Logger.Debug($"ProcessLevelSuccess");

            // The level id and boss flag are read before MovePlayerToNextLevel, so they describe
            // the level just played.
            var popupData = new LevelWinPopupData()
            {
                IsBossLevel = _playerProfile.IsCurrentLevelBoss(),
                LevelId = (int) _playerProfile.PlayLevel.Id,
                BaseReward = _economyService.GetDistrictBasePrice() + _economyService.GetBossReward(),
                ComboReward = _economyService.GetComboReward(), LevelReward = _economyService.GetLevelReward(),
                MovesReward = _economyService.GetMovesReward()
            };
            // Progress is applied before the popup opens, so an incomplete popup result does not
            // undo the advance.
            MovePlayerToNextLevel();
            var completed = await this.CreateAndAddController<LevelWinPopupController, bool>(popupData);

            if (!completed.IsCompleted)
            {
                return;
            }

            CompleteController(TableResultEnum.Win);
        }

        private void ProcessLevelCanceled()
        {
            Logger.Debug($"ProcessLevelCanceled");

            CompleteController(TableResultEnum.Quit);
        }

        private void CompleteController(TableResultEnum tableResult)
        {
            Logger.Debug($"Result of {this} is: {tableResult}");
            
            // LevelData comes from the close event, which TableController fills in before starting
            // this controller.
            Complete(new TableResult(tableResult, _tableResult.LevelData, this));
        }
        private void MovePlayerToNextLevel()
        {
            // Compares district ids before and after the move and reports a new district only when
            // they differ.
            var oldDistrict = _playerProfile.CurrentDistrict;
            _playerProfile.MoveToNextLevel(_economyService.GetLevelReward());
            var newDistrict = _playerProfile.CurrentDistrict;
            if (oldDistrict.Id != newDistrict.Id)
            {
                _simplifiedAnalytic.NewDistrict(newDistrict.Name, newDistrict.Id, oldDistrict.Name);
            }
        }
    }
}
