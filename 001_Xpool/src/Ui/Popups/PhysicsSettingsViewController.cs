using Infra.Controllers.Core;

namespace XPool.UI.Popups {
    /// <summary>
    /// Opens the physics settings view when started and closes it when stopped. The view's close
    /// button completes the controller with a plain result. The close event is connected through
    /// the base class's add and remove handler hooks.
    /// </summary>
    public class PhysicsSettingsViewController : ControllerWithResultBase {

        private readonly IPhysicsSettingsView _physicsSettingsView;

        public PhysicsSettingsViewController(IPhysicsSettingsView physicsSettingsView, ControllerFactory controllerFactory) : base(controllerFactory) {
            _physicsSettingsView = physicsSettingsView;
        }
        

        protected override void OnStart() {
            base.OnStart();
            _physicsSettingsView.Open();
        }

        protected override void OnStop() {
            _physicsSettingsView.Close();
        }


        protected override void AddEventHandlers() {
            _physicsSettingsView.CloseButtonClick += PhysicsSettingsView_CloseButtonClick;
        }

        protected override void RemoveEventHandlers() {
            _physicsSettingsView.CloseButtonClick -= PhysicsSettingsView_CloseButtonClick;
        }


        private void PhysicsSettingsView_CloseButtonClick() {
            Complete(new ControllerResultBase(this));
        }
    }
}
