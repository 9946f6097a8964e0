/*
 * Shows a generic title-and-message popup built from a GenericPopupData argument, plays open and
 * close sounds, and completes with a bool. The view is filled in OnStart, so SetArg must have
 * supplied the data before the controller starts. Close and accept clicks from the view are the
 * only ways the popup completes.
 */
using Infra.Controllers.Core;
using XPool.Services;

namespace XPool.UI.Popups
{
public class GenericPopupController : ControllerWithResultBase<bool>
{
    private readonly IGenericPopupView _popupView;
    private readonly ISoundsManager _soundsManager;
    private GenericPopupData _data;

    public GenericPopupController
    (
        ControllerFactory controllerFactory,
        IGenericPopupView popupView,
        ISoundsManager soundsManager
    ) 
        : base(controllerFactory)
    {
        _popupView = popupView;
        _soundsManager = soundsManager;
    }

    protected override void OnStart()
    {
        base.OnStart();
        // IsAcceptable shows or hides the accept button in the view.
        _popupView.IsAcceptable = _data.IsAcceptable;
        _popupView.Title = _data.Title;
        _popupView.Description = _data.Description;
        _popupView.SetActive(true);
        
        // The close sound is stopped before the open sound plays, so a quick reopen does not
        // overlap the previous close.
        _soundsManager.StopSounds("GeneralPopupClose", false);
        _soundsManager.PlaySound("GeneralPopupOpen", "Popup", PlayType.StopAndPlay, false);
    }

    protected override void SetArg(object arg)
    {
        // Any other argument type is ignored and leaves _data as it was.
        if (arg is GenericPopupData popupData)
        {
           _data = popupData; 
        }
    }

    protected override void AddEventHandlers()
    {
        base.AddEventHandlers();
        
        _popupView.CloseButtonClicked += PopupViewOnCloseButtonClicked;
        _popupView.AcceptButtonClicked += PopupViewOnAcceptButtonClicked;
    }
    
    protected override void RemoveEventHandlers()
    {
        _popupView.CloseButtonClicked -= PopupViewOnCloseButtonClicked;
        _popupView.AcceptButtonClicked -= PopupViewOnAcceptButtonClicked;
        base.RemoveEventHandlers();
    }

    protected override void OnStop()
    {
        _popupView.SetActive(false);
        
        _soundsManager.StopSounds("GeneralPopupOpen", false);
        _soundsManager.PlaySound("GeneralPopupClose", "Popup", PlayType.Independent, false);

        base.OnStop();
    }
    
    private void PopupViewOnCloseButtonClicked()
    {
        // Closing an acceptable popup yields false, and closing a plain message yields true.
        // IsAcceptable true gives Complete(false); IsAcceptable false gives Complete(true).
        Complete(!_data.IsAcceptable);
    }
    
    private void PopupViewOnAcceptButtonClicked()
    {
        Complete(true);
    }
}
}
