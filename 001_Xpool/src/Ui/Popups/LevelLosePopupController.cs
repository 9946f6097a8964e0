/*
 * Shows the level-lost popup for the current play level with the player's avatar and a fixed
 * energy value of minus one. It completes with true for retry and false for close. The start
 * argument must be a boxed bool saying whether the level was a boss level. On boss levels a
 * post-game boss dialog runs to its end before the result is delivered.
 */
using System.Threading.Tasks;
using Infra.Controllers.Core;
using XPool.Services;
using XPool.Table;
using XPool.Table.Controller;

namespace XPool.UI.Popups
{
public class LevelLosePopupController : ControllerWithResultBase<bool>
{
    private const int DefaultLoseEnergyValue = -1;
    private readonly ILevelLosePopupView _popupView;
    private readonly PlayerProfile _playerProfile;
    private readonly ISoundsManager _soundsManager;
    private readonly AtlasManagerFactory _atlasManagerFactory;
    
    private bool _isBossLevel;

    public LevelLosePopupController
    (
        ControllerFactory controllerFactory,
        ILevelLosePopupView popupView,
        PlayerProfile playerProfile,
        ISoundsManager soundsManager
    ) 
        : base(controllerFactory)
    {
        _popupView = popupView;
        _playerProfile = playerProfile;
        _soundsManager = soundsManager;
    }

    protected override void SetArg(object arg)
    {
        // The unboxing cast throws if the argument is null or is not a bool.
        _isBossLevel = (bool) arg;
    }

    protected override void OnStart()
    {
        _popupView.SetActive(true);
        _popupView.Level = (int) _playerProfile.PlayLevel.Id;
        _popupView.AvatarId = _playerProfile.PlayerAvatarId;
        _popupView.Energy = DefaultLoseEnergyValue;
    }
    
    protected override void OnStop()
    {
        _popupView.SetActive(false);
    }

    protected override void AddEventHandlers()
    {
        base.AddEventHandlers();
        _popupView.AcceptButtonClicked += AcceptButtonOnClicked;
        _popupView.CloseButtonClicked += CloseButtonOnClicked;
    }
    
    protected override void RemoveEventHandlers()
    {
        _popupView.AcceptButtonClicked -= AcceptButtonOnClicked;
        _popupView.CloseButtonClicked -= CloseButtonOnClicked;
        base.RemoveEventHandlers();
    }
    
    private async void CloseButtonOnClicked()
    {
        await Closing(false);
    }

    private async void AcceptButtonOnClicked()
    {
        await Closing(true);
    }

    private async Task Closing(bool isRetry)
    {
        if (_isBossLevel)
        {
            // Retry passes TableResultEnum.Lose to the boss dialog and close passes
            // TableResultEnum.Quit. Complete waits until that child controller has finished.
            await this.CreateAndAddController<BossDialogAfterGameController, ControllerResultBase>(isRetry ? TableResultEnum.Lose : TableResultEnum.Quit);
        }
        
        Complete(isRetry);
    }
}
}
