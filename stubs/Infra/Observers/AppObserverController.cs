// Stand-in for Infra.Observers (the maker's library): AppObserverController listens to the engine's application
// messages; focus changes go out through ApplicationEvents, quitting bubbles an ApplicationQuttingEvent.
using System;
using Infra.Controllers.Core;
using UnityEngine;

namespace Infra.Observers
{
    public class ApplicationQuttingEvent
    {
    }

    // Bind as a single instance: AppObserverController raises it, controllers subscribe.
    public class ApplicationEvents
    {
        private bool _hasFocus = true;

        public event Action FocusLost;
        public event Action FocusRestore;

        // Focus and pause messages may both arrive for one change: only a change is raised.
        internal void SetFocus(bool hasFocus)
        {
            if (hasFocus == _hasFocus)
                return;
            _hasFocus = hasFocus;
            (hasFocus ? FocusRestore : FocusLost)?.Invoke();
        }
    }

    public class AppObserverController : ControllerBase
    {
        private readonly ApplicationEvents _applicationEvents;
        private GameObject _observer;

        public AppObserverController(ControllerFactory controllerFactory, ApplicationEvents applicationEvents)
            : base(controllerFactory)
        {
            _applicationEvents = applicationEvents;
        }

        protected override void OnStart()
        {
            _observer = new GameObject("ApplicationObserver");
            UnityEngine.Object.DontDestroyOnLoad(_observer);
            var messages = _observer.AddComponent<ApplicationMessages>();
            messages.Focus = _applicationEvents.SetFocus;
            messages.Quit = () => DispatchBubblingEvent(new ApplicationQuttingEvent());
        }

        protected override void OnStop()
        {
            if (_observer != null)
                UnityEngine.Object.Destroy(_observer);
        }
    }

    internal class ApplicationMessages : MonoBehaviour
    {
        internal Action<bool> Focus;
        internal Action Quit;

        private void OnApplicationFocus(bool hasFocus) => Focus?.Invoke(hasFocus);

        private void OnApplicationPause(bool isPaused) => Focus?.Invoke(!isPaused);

        private void OnApplicationQuit() => Quit?.Invoke();
    }
}
