/*
 * Refunds the energy charged for a shot if the app loses focus during a level and regains it with
 * energy unchanged. On focus loss, it checks that a shot was made and the level is not finished,
 * then attempts one spend and remembers the energy left. On focus restore, AddEnergy is called
 * only if the current energy still equals that remembered value, which is then forgotten, so a
 * focus loss that spent nothing refunds nothing. Both handlers are subscribed in
 * AddEventHandlers and removed in RemoveEventHandlers, alongside the base class handlers.
 */
using Infra.Controllers.Core;
using XPool.Services;
using XPool.Table.Handler;
using Infra.Observers;

namespace XPool.Table.Controller
{
    public class EnergyObserverController : ControllerBase
    {
        private readonly IPlayerIngamePosition _playerIngamePosition;
        private readonly ISystemHandlerManager _systemHandlerManager;
        private readonly PlayerProfile _playerProfile;
        private readonly ApplicationEvents _applicationEvents;

        private uint? _energyBeforeAppPause;

        public EnergyObserverController(IPlayerIngamePosition playerIngamePosition,
            ISystemHandlerManager systemHandlerManager, PlayerProfile playerProfile, ApplicationEvents applicationEvents,
            ControllerFactory controllerFactory) : base(controllerFactory)
        {
            _playerIngamePosition = playerIngamePosition;
            _systemHandlerManager = systemHandlerManager;
            _playerProfile = playerProfile;
            _applicationEvents = applicationEvents;
        }
        protected override void OnStart()
        {
        }

        protected override void AddEventHandlers()
        {
            base.AddEventHandlers();
            _applicationEvents.FocusLost += ApplicationEvents_FocusLost;
            _applicationEvents.FocusRestore += ApplicationEvents_FocusRestore;
        }

        protected override void RemoveEventHandlers()
        {
            _applicationEvents.FocusLost -= ApplicationEvents_FocusLost;
            _applicationEvents.FocusRestore -= ApplicationEvents_FocusRestore;
            base.RemoveEventHandlers();
        }

        private void ApplicationEvents_FocusRestore()
        {
            // Example: if the spend on focus loss left 4, then 4 is stored; if energy is still 4
            // on return, AddEnergy runs, but if something changed the energy in between, nothing
            // is refunded.
            if (_energyBeforeAppPause == _playerProfile.Energy.Energy)
            {
                _playerProfile.Energy.AddEnergy();
            }

            _energyBeforeAppPause = null;
        }

        private void ApplicationEvents_FocusLost()
        {
            var shotHandler = _systemHandlerManager.GetHandler<ShotCountHandler>();
            // TrySpentEnergy is evaluated last, so energy is charged only when the shot and level
            // checks pass, and the value is stored only when the spend succeeds.
            if (shotHandler.DidShot && !_playerIngamePosition.LevelFinished && _playerProfile.Energy.TrySpentEnergy())
            {
                _energyBeforeAppPause = _playerProfile.Energy.Energy;
            }
        }
    }
}
