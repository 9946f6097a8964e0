/*
 * The table's debug popup: opens the physics tuning panel over the level and completes when the panel
 * is closed.
 */
using Infra.Controllers.Core;
using XPool.UI.Popups;

namespace XPool.Popups.LevelDebugPopup
{
    public class LevelDebugPopupController : ControllerWithResultBase
    {
        public LevelDebugPopupController(ControllerFactory controllerFactory) : base(controllerFactory)
        {
        }

        protected override async void OnStart()
        {
            await this.CreateAndAddController<PhysicsSettingsViewController, ControllerResultBase>();
            Complete(new ControllerResultBase(this));
        }
    }
}
