using Infra.Controllers.Core;

namespace XPool.UI.Popups {
    /// <summary>
    /// Runs the lobby debug popup. On start it shows the view and then creates and starts two child
    /// controllers, one for levels and one for display info. The close button completes the
    /// controller with a plain result, and stopping hides the view before the base stop runs.
    /// </summary>
    public class LobbyDebugPopupController : ControllerWithResultBase {
        private readonly ILobbyDebugPopupView _popupView;

        public LobbyDebugPopupController(ControllerFactory controllerFactory, ILobbyDebugPopupView lobbyDebugPopupView) :
            base(controllerFactory) {
            _popupView = lobbyDebugPopupView;
        }


        protected override void OnStart() {
            base.OnStart();
            _popupView.SetActive(true);
            AddControllers();
        }

        protected override void AddEventHandlers() {
            base.AddEventHandlers();
            // The base handlers are added first and removed last, so the subscriptions are undone
            // in reverse order.
            _popupView.CloseButtonClicked += PopupViewOnCloseButtonClicked;
        }


        protected override void RemoveEventHandlers() {
            _popupView.CloseButtonClicked -= PopupViewOnCloseButtonClicked;
            base.RemoveEventHandlers();
        }

        protected override void OnStop() {
            _popupView.SetActive(false);
            base.OnStop();
        }

        private void AddControllers() {
            CreateAndStart<LobbyDebugLevelsController>();
            CreateAndStart<LobbyDebugDisplayInfoController>();
        }

        private void PopupViewOnCloseButtonClicked() => Complete(new ControllerResultBase(this));
    }
}
