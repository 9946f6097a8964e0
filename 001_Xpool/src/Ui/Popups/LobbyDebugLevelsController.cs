/*
 * Debug panel logic for moving the player between levels. Each button changes the player profile
 * and then refreshes the view with the current play level and the last level. Next grants the
 * economy service's level reward as it advances. Previous and move change the level without a
 * reward. Reset rebuilds the profile from the initial user id and balance against the current
 * districts and keeps the chosen avatar (the avatar screen comes only at start). The static data
 * snapshot is taken once in the constructor.
 */
using Infra.Controllers.Core;
using XPool.Economy;
using XPool.GameData.StaticData;

namespace XPool.UI.Popups
{
public class LobbyDebugLevelsController : ControllerBase
{
    private readonly GameStaticData _gameStaticData;
    private readonly InitialDataSettings _initialDataSettings;
    private readonly PlayerProfile _playerProfile;
    private readonly IEconomyService _economyService;
    private readonly ILobbyDebugLevelsView _levelsView;

    public LobbyDebugLevelsController
    (
        IGameStaticDataProvider gameStaticDataProvider,
        InitialDataSettings initialDataSettings,
        PlayerProfile playerProfile,
        ControllerFactory controllerFactory,
        IEconomyService economyService,
        ILobbyDebugLevelsView levelsView
    ) 
        : base(controllerFactory)
    {
        // Current is read only here, so reset keeps using this object even if the provider later
        // returns a different one.
        _gameStaticData = gameStaticDataProvider.Current;
        _initialDataSettings = initialDataSettings;
        _playerProfile = playerProfile;
        _economyService = economyService;
        _levelsView = levelsView;
    }

    protected override void OnStart()
    {
        UpdateLevelsView();
    }

    protected override void AddEventHandlers()
    {
        base.AddEventHandlers();

        _levelsView.MoveButtonClicked += LevelsViewOnMoveButtonClicked;
        _levelsView.NextButtonClicked += LevelsViewOnNextButtonClicked;
        _levelsView.PrevButtonClicked += LevelsViewOnPrevButtonClicked;
        _levelsView.ResetButtonClicked += LevelsViewOnResetButtonClicked;
    }

    protected override void RemoveEventHandlers()
    {
        _levelsView.MoveButtonClicked -= LevelsViewOnMoveButtonClicked;
        _levelsView.NextButtonClicked -= LevelsViewOnNextButtonClicked;
        _levelsView.PrevButtonClicked -= LevelsViewOnPrevButtonClicked;
        _levelsView.ResetButtonClicked -= LevelsViewOnResetButtonClicked;
        
        base.RemoveEventHandlers();
    }

    private void UpdateLevelsView()
    {
        _levelsView.CurrentLevel = (int) _playerProfile.PlayLevel.Id;
        _levelsView.MaxLevel = (int) _playerProfile.GetLastLevel().Id;
    }

    private void LevelsViewOnResetButtonClicked()
    {
        var avatarId = _playerProfile.PlayerAvatarId;
        _playerProfile.UpdateProfile(
            PlayerProfileData.Create(
                _initialDataSettings.UserId, 
                _initialDataSettings.InitialBalance
            ), 
            _gameStaticData.Districts
        );
        _playerProfile.PlayerAvatarId = avatarId;
        
        UpdateLevelsView();
    }

    private void LevelsViewOnPrevButtonClicked()
    {
        _playerProfile.MoveToPreviousLevel();
        UpdateLevelsView();
    }

    private void LevelsViewOnNextButtonClicked()
    {
        // The reward is taken from the economy service at the moment of the click and handed to
        // the profile together with the move.
        _playerProfile.MoveToNextLevel(_economyService.GetLevelReward());
        UpdateLevelsView();
    }

    private void LevelsViewOnMoveButtonClicked(int level)
    {
        // The view sends 0 when the typed text is not a whole number, so a bad entry asks the
        // profile for level 0.
        _playerProfile.MoveToLevel((uint) level);
        UpdateLevelsView();
    }
}
}
