/*
 * Shows the player's avatar by passing PlayerProfile.PlayerAvatarId to the avatar button view. The
 * picture is set once, when the controller starts.
 */
using Infra.Controllers.Core;
using JetBrains.Annotations;
using XPool;

namespace Xpool.Table.Ui
{
    public class AvatarButtonController : ControllerBase
    {
        private readonly AvatarButtonView _avatarButtonView;
        private readonly PlayerProfile _playerProfile;
        
        public AvatarButtonController(
            ControllerFactory controllerFactory,
            AvatarButtonView avatarButtonView,
            PlayerProfile playerProfile
        )
            : base(controllerFactory)
        {
            _avatarButtonView = avatarButtonView;
            _playerProfile = playerProfile;
        }

        protected override void OnStart()
        {
            // The id is used as a sprite name in the view's atlas.
            _avatarButtonView.AvatarId = _playerProfile.PlayerAvatarId;
        }
    }
}
