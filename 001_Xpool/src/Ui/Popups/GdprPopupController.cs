/*
 * Gates play behind privacy consent. A player who has already accepted completes at once with
 * true; anyone else sees the consent view until they press accept. Accepting stores the flag on
 * the player profile, reports the consent to analytics and completes with true, so every path that
 * finishes yields true. Link clicks from the view open the matching legal page in the system
 * browser and leave the popup open.
 */
using Infra.Controllers.Core;
using UnityEngine;
using XPool.Services;

namespace XPool.UI.Popups
{
public class GdprPopupController : ControllerWithResultBase<bool>
{
    private readonly PlayerProfile _playerProfile;
    private readonly IGdprPopup _popupView;
    private readonly ISimplifiedAnalytic _simplifiedAnalytic;

    public GdprPopupController
    (
        PlayerProfile playerProfile,
        IGdprPopup popupView,
        ISimplifiedAnalytic simplifiedAnalytic,
        ControllerFactory controllerFactory
    ) 
        : base(controllerFactory)
    {
        _playerProfile = playerProfile;
        _popupView = popupView;
        _simplifiedAnalytic = simplifiedAnalytic;
    }

    protected override void OnStart()
    {
        // Returning right after Complete skips showing the view, so a player who has already
        // accepted never sees the popup.
        if (_playerProfile.IsGdprAccepted)
        {
            Complete(true);
            return;
        }
        
        _popupView.SetActive(true);
    }
    
    protected override void OnStop()
    {
        _popupView.SetActive(false);
    }

    protected override void AddEventHandlers()
    {
        _popupView.AcceptButtonClicked += OnAcceptButtonClicked;
        _popupView.GdprLinkClicked += GdprLinkClicked;
    }

    protected override void RemoveEventHandlers()
    {
        _popupView.AcceptButtonClicked -= OnAcceptButtonClicked;
        _popupView.GdprLinkClicked -= GdprLinkClicked;
    }

    private void OnAcceptButtonClicked()
    {
        // The flag is set before Complete, so the next start of this controller takes the early
        // exit in OnStart.
        _playerProfile.IsGdprAccepted = true;
        const int gdprSchemaVersion = 1;
        _simplifiedAnalytic.GDPR("https://www.gamestudio.example/privacy-policy/",
                                 "https://www.gamestudio.example/terms-of-service/", gdprSchemaVersion);
        Complete(true);
    }

    /// <summary>
    /// Only the two known link types open a page; any other value falls through the switch and does
    /// nothing.
    /// </summary>
    private void GdprLinkClicked(GdprLinkType linkType)
    {
        switch (linkType)
        {
            case GdprLinkType.TermOfUse:
                Application.OpenURL("https://www.gamestudio.example/terms-of-service/");
                break;
            case GdprLinkType.PrivacyPolicy:
                Application.OpenURL("https://www.gamestudio.example/privacy-policy/");
                break;
        }
    }
}
}
