/*
 * Base class for settings rows backed by buttons. It subscribes to every injected
 * SettingButtonView and passes each click, tagged with that view's Id, to the subclass's
 * SettingButtonViewOnClicked; the subscriptions end when the controller stops.
 */
using System;
using System.Collections.Generic;
using Infra.Controllers.Core;

namespace Xpool.Ui.Settings
{
    public abstract class AbstractSettingButtonController : ControllerBase
    {
        private readonly SettingButtonView[] _settingButtonViews;
        private readonly Dictionary<SettingButtonView, Action> _handlers = new Dictionary<SettingButtonView, Action>();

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
                settingButtonView.Clicked += _handlers[settingButtonView] = () => SettingButtonViewOnClicked(settingButtonView.Id);
        }

        protected override void RemoveEventHandlers()
        {
            foreach (var handler in _handlers)
                handler.Key.Clicked -= handler.Value;
            _handlers.Clear();
            base.RemoveEventHandlers();
        }
    }
}
