/*
 * Debug toggle that mirrors and sets whether the debug display is hidden. It uses the shared
 * setting-toggle views injected under the LobbyDebugDisplayInfo id.
 */
using Infra.Controllers.Core;
using UnityEngine;
using Xpool.Ui.Settings;
using Zenject;

namespace XPool.UI.Popups
{
public class LobbyDebugDisplayInfoController : AbstractSettingToggleController
{
    private readonly IDebugDisplayService _debugDisplayService;
    private readonly SettingToggleView[] _settingViews;

    public LobbyDebugDisplayInfoController
    (
        ControllerFactory controllerFactory,
        IDebugDisplayService debugDisplayService,
        [Inject(Id = "LobbyDebugDisplayInfo")] SettingToggleView[] settingViews
    ) 
        : base(controllerFactory, settingViews)
    {
        _debugDisplayService = debugDisplayService;
        _settingViews = settingViews;
    }

    protected override void OnStart()
    {
        base.OnStart();
        // On start the toggle is checked to match the service's current Hidden state, so the panel
        // shows the live value.
        SetSettingChecked(_debugDisplayService.Hidden, "");
    }

    protected override void SettingViewOnSettingChanged(bool isChecked, string id)
    {
        _debugDisplayService.Hide(isChecked);
    }
}
}
