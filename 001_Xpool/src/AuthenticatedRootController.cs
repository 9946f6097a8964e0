/*
 * Runs the session after authentication. It loads the AuthResult profile into the shared
 * PlayerProfile and shows the GDPR popup. If no avatar is set it runs the avatar chooser, reports
 * analytics, and then alternates between lobby and table with no end. Each lobby result saves map
 * data and opens the table, and each table result reopens the lobby with the table outcome. The
 * finished child controller is removed before the next one starts.
 */
using System.Threading.Tasks;
using Infra.Controllers.Core;
using XPool.Lobby;
using XPool.Table;
using XPool.UI.Popups;

namespace XPool
{
    public class AuthenticatedRootController : ControllerBase
    {
        private readonly PlayerProfile _playerProfile;
        private readonly Services.ISimplifiedAnalytic _simplifiedAnalytic;
        private readonly MapDataProvider _mapDataProvider;
        private readonly GameData.StaticData.GameStaticData _gameStaticData;

        private AuthResult _authResult;
        private double _possibleEarnAmount;

        public AuthenticatedRootController(PlayerProfile playerProfile,
                                           Services.ISimplifiedAnalytic simplifiedAnalytic,
                                           IGameStaticDataProvider gameStaticDataProvider,
                                           ControllerFactory controllerFactory, MapDataProvider mapDataProvider) : base(controllerFactory)
        {
            _playerProfile = playerProfile;
            _gameStaticData = gameStaticDataProvider.Current;
            _simplifiedAnalytic = simplifiedAnalytic;
            _mapDataProvider = mapDataProvider;
        }

        /// <summary>
        /// Precondition: the start argument must be an AuthResult, because Process reads this field
        /// without a null check.
        /// </summary>
        protected override void SetArg(object arg)
        {
            _authResult = arg as AuthResult;
        }

        protected override async void OnStart()
        {
            await Process();
        }

        private async Task Process()
        {
            _playerProfile.UpdateProfile(_authResult.ProfileData, _gameStaticData.Districts);
            await this.CreateAndAddController<GdprPopupController, bool>();
            // A stop requested while the popup was open ends the flow here, so no analytics or
            // later screens start after shutdown.
            if (StopToken.IsCancellationRequested)
            {
                return;
            }

            // PlayerCreated is sent only for a profile made in this run, and it goes before
            // SessionStart, so a new player's first session reports both events.
            if (_authResult.IsNewProfile)
            {
                _simplifiedAnalytic.PlayerCreated();
            }

            _simplifiedAnalytic.SessionStart();
            if (string.IsNullOrEmpty(_playerProfile.PlayerAvatarId))
            {
                await this.CreateAndAddController<ChooseAvatarController, ControllerResultBase>();
                if (StopToken.IsCancellationRequested)
                {
                    return;
                }
            }

            ShowLobby();
        }

        /// <summary>
        /// The lobby gets the last table outcome as its start argument; the first call from Process
        /// passes None.
        /// </summary>
        private void ShowLobby(TableResultEnum tableResult = TableResultEnum.None)
        {
            CreateAndStart<LobbyController>(tableResult).WaitForResult(ProcessLobbyResult);
        }

        private void ShowTable()
        {
            CreateAndStart<TableController>().WaitForResult(ProcessTableResult);
        }

        private Task ProcessLobbyResult(ControllerResultBase controllerResult)
        {
            _mapDataProvider.SaveMapData();
            RemoveController(controllerResult.Controller);
            ShowTable();
            return Task.CompletedTask;
        }

        private Task ProcessTableResult(TableResult tableResult)
        {
            RemoveController(tableResult.Controller);
            ShowLobby(tableResult.Result);
            return Task.CompletedTask;
        }
    }
}
