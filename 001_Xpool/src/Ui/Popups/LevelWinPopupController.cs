/*
 * Shows the level-won popup from a LevelWinPopupData argument: the level number, the avatar, the
 * total reward, a title and button caption chosen from the level, and one row each for the base,
 * moves and combo rewards. The factory builds the reward rows when the popup starts, and they are
 * destroyed when it stops. Both buttons lead to the same close path. On boss levels that path
 * first runs the post-game boss dialog with a win result, and the popup always completes with
 * true.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Infra.Controllers.Core;
using XPool.Services;
using XPool.Table;
using XPool.Table.Controller;

namespace XPool.UI.Popups
{
public class LevelWinPopupController : ControllerWithResultBase<bool>
{
    private const int FirstLevelId = 1;
    private readonly ILevelWinPopupView _popupView;
    private readonly LevelRewardItemsFactory _rewardItemsFactory;
    private readonly PlayerProfile _playerProfile;
    private readonly ISoundsManager _soundsManager;
    private LevelRewardItemView[] _rewardsViews;
    private LevelWinPopupData _levelWinData;
    
    public LevelWinPopupController
    (
        ControllerFactory controllerFactory,
        ILevelWinPopupView popupView,
        LevelRewardItemsFactory rewardItemsFactory,
        PlayerProfile playerProfile,
        ISoundsManager soundsManager
    ) 
        : base(controllerFactory)
    { 
        _popupView = popupView;
        _rewardItemsFactory = rewardItemsFactory;
        _playerProfile = playerProfile;
        _soundsManager = soundsManager;
    }

    protected override void OnStart()
    {
        _popupView.SetActive(true);
        base.OnStart();
        InitializePopup();
        
        _soundsManager.PlaySound("LevelWinPopup", "Popup", PlayType.Independent, false);
    }

    protected override void OnStop()
    {
        _soundsManager.StopSounds("Popup", true);
        
        _popupView.SetActive(false);
        // Clean relies on the _rewardsViews that InitializePopup built, so OnStop must follow
        // OnStart.
        Clean();
        base.OnStop();
    }

    protected override void AddEventHandlers()
    {
        base.AddEventHandlers();
        _popupView.AcceptButtonClicked += OnAcceptButtonClicked;
        _popupView.CloseButtonClicked += OnCloseButtonClicked;
    }

    protected override void RemoveEventHandlers()
    {
        _popupView.AcceptButtonClicked -= OnAcceptButtonClicked;
        _popupView.CloseButtonClicked -= OnCloseButtonClicked;
        base.RemoveEventHandlers();
    }

    protected override void SetArg(object arg)
    {
        // The argument must be a LevelWinPopupData; any other value leaves _levelWinData null.
        _levelWinData = arg as LevelWinPopupData;
    }
    
    private async void OnAcceptButtonClicked()
    {
        await Closing();
    }

    private async void OnCloseButtonClicked()
    {
        await Closing();
    }

    private void InitializePopup()
    {
        _popupView.Level = _levelWinData.LevelId;
        _popupView.AvatarId = _playerProfile.PlayerAvatarId;
        _popupView.TotalRewards = _levelWinData.LevelReward;
        // Level 1 gets one of the random titles; every other level shows the fixed "YOU WON!"
        // title.
        _popupView.IsRandomTitle = _levelWinData.LevelId == FirstLevelId;
        // Boss levels change the button caption to "OWN DISTRICT".
        _popupView.IsOwnDistrict = _levelWinData.IsBossLevel;
        _rewardsViews = CreateLevelRewardsViews();
        _popupView.AddRewards(_rewardsViews);
    }

    /// <summary>
    /// Rows appear in insertion order: base, moves, combo. Amounts of zero or less show as a dash
    /// placeholder in LevelRewardItemView.
    /// </summary>
    private LevelRewardItemView[] CreateLevelRewardsViews()
    {
        var rewards = new List<LevelRewardItemView>();
        
        var completeRewardView = _rewardItemsFactory.Create(LevelRewardType.Complete);
        completeRewardView.Value = _levelWinData.BaseReward;
        rewards.Add(completeRewardView);
        
        // The moves amount goes into the row the factory makes for LevelRewardType.Attempts.
        var movesRewardView = _rewardItemsFactory.Create(LevelRewardType.Attempts);
        movesRewardView.Value = _levelWinData.MovesReward;
        rewards.Add(movesRewardView);
        
        var comboRewardView = _rewardItemsFactory.Create(LevelRewardType.Combo);
        comboRewardView.Value = _levelWinData.ComboReward;
        rewards.Add(comboRewardView);

        return rewards.ToArray();
    }
    
    private async Task Closing()
    {
        if (_levelWinData.IsBossLevel)
        {
            // The boss dialog is awaited, so the win result is delivered only after that dialog
            // finishes.
            await this.CreateAndAddController<BossDialogAfterGameController, ControllerResultBase>(TableResultEnum.Win);
        }

        Complete(true);
    }

    private void Clean()
    {
        // Destroying the rows stops them from piling up in the view's container when the popup is
        // shown again.
        foreach (var item in _rewardsViews)
        {
            UnityEngine.Object.Destroy(item.gameObject);
        }
    }
}
}
