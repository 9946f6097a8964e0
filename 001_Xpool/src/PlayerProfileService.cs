/*
 * Writes the player profile to local storage whenever it changes, and on request.
 */
using System.Threading;

namespace XPool
{
    public class PlayerProfileService : IPlayerProfileService
    {
        private readonly PlayerProfile _playerProfile;
        private readonly ILocalStorage _localStorage;

        public PlayerProfileService(PlayerProfile playerProfile, ILocalStorage localStorage)
        {
            _playerProfile = playerProfile;
            _localStorage = localStorage;
        }

        /// <summary>
        /// Subscribes once per call, so a second call would make each change write twice. The token
        /// is not used.
        /// </summary>
        public void Initialize(CancellationToken stopToken)
        {
            _playerProfile.Changed += SaveProfile;
        }

        /// <summary>
        /// Writes the whole data object under its type name, PlayerProfileData, replacing the
        /// previous file.
        /// </summary>
        public void SaveProfile() => _localStorage.SetData(_playerProfile.Data);

        /// <summary>
        /// Unsubscribes, so changes after this are saved only by explicit SaveProfile calls.
        /// </summary>
        public void Dispose()
        {
            _playerProfile.Changed -= SaveProfile;
        }
    }
}
