/*
 * The lobby's boss card: the boss of the current district, that is its last level, with the
 * level's name and phrase and the district's boss picture.
 */
using System.Linq;
using Infra.Controllers.Core;
using XPool.Lobby.UI;

namespace XPool.Lobby.Controller
{
    public class BossController : ControllerBase
    {
        private readonly IBossView _bossView;
        private readonly PlayerProfile _playerProfile;

        public BossController(IBossView bossView, PlayerProfile playerProfile, ControllerFactory controllerFactory)
            : base(controllerFactory)
        {
            _bossView = bossView;
            _playerProfile = playerProfile;
        }

        protected override void OnStart()
        {
            UpdateView();
        }

        /// <summary>
        /// Hiding on stop leaves the card hidden until the next start's UpdateView shows it again.
        /// </summary>
        protected override void OnStop()
        {
            _bossView.SetActive(false);
        }

        protected override void AddEventHandlers()
        {
            _playerProfile.ProgressChanged += UpdateView;
        }

        protected override void RemoveEventHandlers()
        {
            _playerProfile.ProgressChanged -= UpdateView;
        }

        /// <summary>
        /// Runs on start and on every ProgressChanged, so the card follows the player into a new
        /// district. The district's last level is taken as its boss; a district with no levels
        /// hides the card and leaves its earlier name, phrase and picture as they were.
        /// </summary>
        private void UpdateView()
        {
            var district = _playerProfile.CurrentDistrict;
            var bossLevel = district.Levels.LastOrDefault();
            _bossView.SetActive(bossLevel != null);
            if (bossLevel != null)
            {
                _bossView.Name = bossLevel.Name;
                _bossView.Phrase = bossLevel.BossPhrase;
                // The picture is chosen by the district's id, not by the boss level.
                _bossView.SetAvatar(DistrictAtlasName.Get(district.Id));
            }
        }
    }
}
