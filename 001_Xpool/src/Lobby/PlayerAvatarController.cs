/*
 * Shows the player's avatar from the profile on start and hides it on stop. Between start and
 * stop, it re-applies the picture whenever the profile raises PlayerAvatarChanged. A non-empty
 * avatar id must already be in the profile when the controller starts.
 */
using System;
using Infra.Controllers.Core;
using XPool.Lobby.UI;

namespace XPool.Lobby
{
    public class PlayerAvatarController : ControllerBase
    {
        private readonly IPlayerAvatarView _playerAvatarView;
        private readonly PlayerProfile _playerProfile;

        public PlayerAvatarController(
            IPlayerAvatarView playerAvatarView,
            PlayerProfile playerProfile,
            ControllerFactory controllerFactory)
            : base(controllerFactory)
        {
            _playerAvatarView = playerAvatarView;
            _playerProfile = playerProfile;
        }

        protected override void OnStart()
        {
            string playerAvatarId = _playerProfile.PlayerAvatarId;
            // A null or empty id throws before the view is touched, so the view is neither updated
            // nor shown.
            if (string.IsNullOrEmpty(playerAvatarId))
            {
                throw new NullReferenceException("Avatar ID not found in PlayerProfile");
            }

            _playerAvatarView.SetAvatar(playerAvatarId);
            _playerAvatarView.SetActive(true);
        }

        protected override void OnStop()
        {
            _playerAvatarView.SetActive(false);
        }

        protected override void AddEventHandlers()
        {
            _playerProfile.PlayerAvatarChanged += OnPlayerAvatarChanged;
        }

        protected override void RemoveEventHandlers()
        {
            _playerProfile.PlayerAvatarChanged -= OnPlayerAvatarChanged;
        }

        private void OnPlayerAvatarChanged(string playerAvatarId)
        {
            // Unlike OnStart, the change handler forwards the new id without the emptiness check.
            _playerAvatarView.SetAvatar(playerAvatarId);
        }
    }
}
