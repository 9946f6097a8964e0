/*
 * First-run avatar choice: Next and Prev cycle through the configured avatars while the hand points
 * at the choose button; Choose stores the avatar on the profile, reports it to analytics, shows the
 * boss's welcome dialog and completes.
 */
using System.Linq;
using Infra.Controllers.Core;
using XPool.Lobby.UI;
using XPool.Services;
using XPool.Tutorial;
using XPool.UI.Popups;

namespace XPool.Lobby
{
    public class ChooseAvatarController : ControllerWithResultBase
    {
        private readonly IChooseAvatarScreen _screen;
        private readonly IPointerView _pointerView;
        private readonly PlayerProfile _playerProfile;
        private readonly ISimplifiedAnalytic _simplifiedAnalytic;
        /// <summary>
        /// Filled in OnStart from the screen's configuration; _index starts at 0, so the first
        /// configured avatar is shown first.
        /// </summary>
        private string[] _avatarIds;
        private int _index;

        public ChooseAvatarController(IChooseAvatarScreen screen, IPointerView pointerView, PlayerProfile playerProfile,
                                      ISimplifiedAnalytic simplifiedAnalytic, ControllerFactory controllerFactory)
            : base(controllerFactory)
        {
            _screen = screen;
            _pointerView = pointerView;
            _playerProfile = playerProfile;
            _simplifiedAnalytic = simplifiedAnalytic;
        }

        /// <summary>
        /// Needs at least one configured avatar; the pointer is moved to the screen's hand pivot
        /// before it is made visible.
        /// </summary>
        protected override void OnStart()
        {
            _avatarIds = _screen.Configuration.GetAvatarsId();
            _screen.SetActive(true);
            _screen.SetAvatar(_avatarIds[_index]);
            _pointerView.SetToPosition(_screen.TutorialHandPivot);
            _pointerView.SetActive(true);
        }

        protected override void OnStop()
        {
            _screen.SetActive(false);
            _pointerView.SetActive(false);
        }

        protected override void AddEventHandlers()
        {
            _screen.NextButtonEvent += OnNext;
            _screen.PrevButtonEvent += OnPrev;
            _screen.ChooseButtonEvent += OnChoose;
        }

        /// <summary>
        /// Removes the same three handlers AddEventHandlers subscribed, so button presses stop
        /// reaching this controller.
        /// </summary>
        protected override void RemoveEventHandlers()
        {
            _screen.NextButtonEvent -= OnNext;
            _screen.PrevButtonEvent -= OnPrev;
            _screen.ChooseButtonEvent -= OnChoose;
        }

        private void OnNext() => Show(_index + 1);

        private void OnPrev() => Show(_index - 1);

        private void Show(int index)
        {
            // Adding the length before the modulo keeps the index in range when stepping back from
            // 0: with 4 avatars, Prev from 0 gives (-1 + 4) % 4 = 3, and Next from 3 gives 4 % 4 =
            // 0.
            _index = (index + _avatarIds.Length) % _avatarIds.Length;
            _screen.SetAvatar(_avatarIds[_index]);
        }

        /// <summary>
        /// The profile is updated and both views hidden before the boss dialog is awaited; this
        /// controller completes only after the dialog's controller finishes.
        /// </summary>
        private async void OnChoose()
        {
            var chosen = _avatarIds[_index];
            _playerProfile.PlayerAvatarId = chosen;
            // Analytics gets the chosen id and the other ids joined by commas: choosing b from a,
            // b, c reports b and "a,c".
            _simplifiedAnalytic.ChooseAvatar(chosen, string.Join(",", _avatarIds.Where(id => id != chosen)));
            _screen.SetActive(false);
            _pointerView.SetActive(false);
            await this.CreateAndAddController<BossDialogPopupController, ControllerResultBase>();
            Complete(new ControllerResultBase(this));
        }
    }
}
