/*
 * Base class for settings rows backed by toggles. Every change on a SettingToggleView goes to
 * SettingViewOnSettingChanged along with the view's Id, and SetSettingChecked pushes a value back
 * onto the views. The subscriptions end when the controller stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infra.Controllers.Core;

namespace Xpool.Ui.Settings
{
    public abstract class AbstractSettingToggleController : ControllerBase
    {
        private readonly SettingToggleView[] _settingViews;
        private readonly Dictionary<SettingToggleView, Action<bool>> _handlers = new Dictionary<SettingToggleView, Action<bool>>();

        protected abstract void SettingViewOnSettingChanged(bool isChecked, string id);

        protected AbstractSettingToggleController(
            ControllerFactory controllerFactory,
            SettingToggleView[] settingViews
        )
            : base(controllerFactory)
        {
            _settingViews = settingViews;
        }

        protected override void OnStart()
        {
        }

        protected override void AddEventHandlers()
        {
            base.AddEventHandlers();
            foreach (var settingView in _settingViews)
                settingView.SettingChanged += _handlers[settingView] = (val) => SettingViewOnSettingChanged(val, settingView.Id);
        }

        protected override void RemoveEventHandlers()
        {
            foreach (var handler in _handlers)
                handler.Key.SettingChanged -= handler.Value;
            _handlers.Clear();
            base.RemoveEventHandlers();
        }

        /// <summary>
        /// An empty id updates every view. Otherwise only views with that exact Id change, so an
        /// unknown id changes nothing and views that share an Id all update.
        /// </summary>
        protected void SetSettingChecked(bool isChecked, string id = "")
        {
            var selectedSettingViews = string.IsNullOrEmpty(id)
                ? _settingViews
                : _settingViews.Where(settingView => settingView.Id == id).ToArray();

            foreach (var settingView in selectedSettingViews)
                settingView.IsOn = isChecked;
        }
    }
}
