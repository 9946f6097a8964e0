/*
 * Introduces the current play level. On start it builds one objective item per rule of the
 * profile's play level, places the items in the view with the level number, and plays an entry
 * sound. Accept completes with true and close with false. On stop the sounds are stopped, the view
 * is hidden and the objective items are destroyed, so each showing builds a fresh list.
 */
using System.Linq;
using Infra.Controllers.Core;
using XPool.Services;
using XPool.Services.ObjectiveItem;

namespace XPool.UI.Popups
{
public class LevelEnterPopupController : ControllerWithResultBase<bool>
{
    private readonly ILevelEnterPopupView _popupView;
    private readonly PlayerProfile _playerProfile;
    private readonly ObjectiveItemsFactory _objectiveItemsFactory;
    private readonly ISoundsManager _soundsManager;
    
    private BaseObjectiveItem[] _objectiveItems;

    public LevelEnterPopupController
    (
        ControllerFactory controllerFactory,
        ILevelEnterPopupView popupView,
        PlayerProfile playerProfile,
        ObjectiveItemsFactory objectiveItemsFactory,
        ISoundsManager soundsManager
    )
        : base(controllerFactory) 
    { 
        _popupView = popupView;
        _playerProfile = playerProfile;
        _objectiveItemsFactory = objectiveItemsFactory;
        _soundsManager = soundsManager;
    }
    
    protected override void OnStart()
    {
        base.OnStart();
        _popupView.SetActive(true);
        ConfigurePopup();

        _soundsManager.PlaySound("LevelEnterPopup", "Popup", PlayType.Independent, false);
    }

    protected override void SetArg(object arg)
    {
        base.SetArg(arg);
        // Button handlers are attached here when the argument is set and detached in
        // RemoveEventHandlers.
        _popupView.AcceptButtonClicked += AcceptButtonOnClicked;
        _popupView.CloseButtonClicked += CloseButtonOnClicked;
    }

    protected override void RemoveEventHandlers()
    {
        _popupView.AcceptButtonClicked -= AcceptButtonOnClicked;
        _popupView.CloseButtonClicked -= CloseButtonOnClicked;
        base.RemoveEventHandlers();
    }
    
    protected override void OnStop()
    {
        _soundsManager.StopSounds("Popup", true);
        
        _popupView.SetActive(false);
        Clean();
        base.OnStop();
    }
    
    private void CloseButtonOnClicked()
    {
        Complete(false);
    }

    private void AcceptButtonOnClicked()
    {
        Complete(true);
    }

    private void ConfigurePopup()
    {
        // Select keeps rule order, so objectives appear in the order the level lists its rules. A
        // level with no rules gives an empty array and no objective rows.
        _objectiveItems = _playerProfile.PlayLevel.Rules.Select(rule => _objectiveItemsFactory.Create(rule)).ToArray();
        _popupView.AddObjectives(_objectiveItems);
        _popupView.Level = (int)_playerProfile.PlayLevel.Id;
    }

    private void Clean()
    {
        // Relies on the _objectiveItems that ConfigurePopup built, so a stop must follow a start.
        foreach (var item in _objectiveItems)
        {
            UnityEngine.Object.Destroy(item.gameObject);
        }
    }
}
}
