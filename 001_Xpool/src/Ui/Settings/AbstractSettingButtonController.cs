/*
 * Base class for settings rows backed by buttons. It subscribes to every injected
 * SettingButtonView and passes each click, tagged with that view's Id, to the subclass's
 * SettingButtonViewOnClicked.
 */
using Infra.Controllers.Core;

namespace Xpool.Ui.Settings
{
    public abstract class AbstractSettingButtonController : ControllerBase
    {
        private readonly SettingButtonView[] _settingButtonViews;

        protected abstract void SettingButtonViewOnClicked(string id);

        protected AbstractSettingButtonController(
            ControllerFactory controllerFactory,
            SettingButtonView[] settingButtonViews
        )
            : base(controllerFactory)
        {
            _settingButtonViews = settingButtonViews;
        }

        protected override void OnStart()
        {
        }

        protected override void AddEventHandlers()
        {
            base.AddEventHandlers();
            foreach (var settingButtonView in _settingButtonViews)
                settingButtonView.Clicked += () => SettingButtonViewOnClicked(settingButtonView.Id);
        }
    }
}
