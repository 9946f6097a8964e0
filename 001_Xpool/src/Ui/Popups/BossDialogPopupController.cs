/*
 * Controller for a boss dialog. It takes its parameters from the start argument and loads the
 * district's sprite atlas to find the boss sprite. It then fills and shows the popup, and
 * completes when the close button is pressed. The atlas manager is created in OnStart and unloaded
 * in OnStop.
 */
using Infra.Controllers.Core;
using XPool.Lobby.UI;
using XPool.Services;
using XPool.UI.Popups.Settings;

namespace XPool.UI.Popups
{
    public class BossDialogPopupController : ControllerWithResultBase
    {
        private readonly IBossDialogPopup _bossDialogPopup;
        private readonly PlayerProfile _playerProfile;
        private readonly AtlasManagerFactory _atlasManagerFactory;
        private readonly BossDialogParametersFactory _bossDialogParametersFactory;

        private BossDialogParameters _parameters;
        private AtlasManager _atlasManager;
        
        public BossDialogPopupController(IBossDialogPopup bossDialogPopup, PlayerProfile playerProfile, AtlasManagerFactory atlasManagerFactory, BossDialogParametersFactory bossDialogParametersFactory, ControllerFactory controllerFactory) : base(controllerFactory)
        {
            _bossDialogPopup = bossDialogPopup;
            _playerProfile = playerProfile;
            _atlasManagerFactory = atlasManagerFactory;
            _bossDialogParametersFactory = bossDialogParametersFactory;
        }

        /// <summary>
        /// An argument that is not BossDialogParameters, including null, is replaced by parameters
        /// for district 1, the after-avatar-choosing dialog and the idle boss.
        /// </summary>
        protected override void SetArg(object arg)
        {
            _parameters = arg as BossDialogParameters;
            
            if (_parameters == null)
            {
                _parameters = _bossDialogParametersFactory.Create(1,
                    BossDialogType.AfterAvatarChoosing, 
                    BossType.Idle);
            }
        }

        protected override void OnStart()
        {
            if (_parameters == null)
            {
                // complete if there is no parameters
                Complete(new ControllerResultBase(this));
                return;
            }
            
            // The district id picks the atlas name and the boss type picks the sprite name; e.g.
            // BossType.Defeated maps to boss_defeated.
            _atlasManager = _atlasManagerFactory.Create(DistrictAtlasName.Get(_parameters.DistrictId));   
            var bossSprite = _atlasManager.GetSprite(BossTypeName.GetName(_parameters.BossType));
            
            // If the controller was stopped in the meantime, the popup is left untouched and no
            // close handler is attached.
            if (StopToken.IsCancellationRequested)
            {
                return;
            }

            _bossDialogPopup.SetParameters(_parameters, bossSprite);
            _bossDialogPopup.SetActive(true);
            // The handler is attached only after the popup is shown; the removal in OnStop clears
            // all listeners on the close button.
            _bossDialogPopup.Close += BossDialogPopupOnClose;
        }

        protected override void OnStop()
        {
            _bossDialogPopup.SetActive(false);
            _bossDialogPopup.Close -= BossDialogPopupOnClose;
            _atlasManager?.Unload();
        }
        
        private void BossDialogPopupOnClose()
        {
            Complete(new ControllerResultBase(this));
        }
    }
}
