/*
 * Drives the lobby play button and ends this controller with a PlayResult once a level entry
 * succeeds. The table outcome received through SetArg sets the starting state. A coming-soon
 * district disables the button and shows its coming-soon text. A Win leaves the Play text showing
 * but not clickable. A Retry starts an entry attempt without waiting for a click.
 * PlayButtonStateEvent toggles clickability later, but coming soon still takes priority. Clicks
 * and Retry both go through TryEnterLevel.
 */
namespace XPool.Lobby
{
    using System.Threading.Tasks;
    using Infra.Controllers.Core;
    using XPool.Lobby;
    using XPool.Lobby.UI;
    using XPool.Table;

    public class PlayController : ControllerWithResultBase<PlayResult>
    {
        private readonly IPlayButtonView _playButton;
        private readonly PlayerProfile _playerProfile;

        private TableResultEnum _tableResult;

        public PlayController(
            IPlayButtonView playButton,
            PlayerProfile playerProfile,
            ControllerFactory controllerFactory)
            : base(controllerFactory)
        {
            _playButton = playButton;
            _playerProfile = playerProfile;
        }

        protected override void SetArg(object arg)
        {
            // Unboxing cast: arg must be a boxed TableResultEnum; null throws
            // NullReferenceException and any other type throws InvalidCastException.
            _tableResult = (TableResultEnum)arg;
        }

        /// <summary>
        /// async void: the caller does not wait for a Retry entry attempt to finish.
        /// </summary>
        protected override async void OnStart()
        {
            base.OnStart();

            bool isComingSoon = _playerProfile.CurrentDistrict.IsComingSoon;
            if (isComingSoon)
            {
                SetComingSoon();
            }
            else
            {
                // Only a Win disables the button; every other outcome, Retry included, leaves it
                // clickable.
                _playButton.SetInteractable(_tableResult != TableResultEnum.Win);
                _playButton.SetPlayText();

                if (_tableResult == TableResultEnum.Retry)
                {
                    await TryEnterLevel();
                }
            }

        }

        protected override void AddEventHandlers()
        {
            _playButton.ClickAction += PlayButton_OnClick;
        }

        protected override void RemoveEventHandlers()
        {
            _playButton.ClickAction -= PlayButton_OnClick;
        }

        protected override bool HandleEvent(object e)
        {
            if (e is PlayButtonStateEvent playButtonStateEvent)
            {
                var isComingSoon = _playerProfile.CurrentDistrict.IsComingSoon;
                if (isComingSoon)
                {
                    SetComingSoon();
                }
                else
                {
                    _playButton.SetInteractable(playButtonStateEvent.IsActive);
                }

                // Returning true marks the event as handled, so the base handler is skipped for
                // it.
                return true;
            }

            return base.HandleEvent(e);
        }

        private void SetComingSoon()
        {
            _playButton.SetInteractable(false);
            _playButton.SetComingSoonText();
        }

        private async void PlayButton_OnClick()
        {
            Logger.Debug($"{nameof(PlayButton_OnClick)}");
            await TryEnterLevel();
        }

        private async Task TryEnterLevel()
        {
            var enterResultAsync = await this.CreateAndAddController<LevelEnterController, bool>(null);
            // Complete is reached only when the child finished and returned true; otherwise this
            // controller keeps running and waits for another click or Retry.
            if (enterResultAsync.IsCompleted && enterResultAsync.Result)
            {
                Complete(new PlayResult(this));
            }
        }
    }

    /// <summary>
    /// Carries no data beyond the originating controller, which it passes to the base result.
    /// </summary>
    public class PlayResult : ControllerResultBase
    {
        public PlayResult(ControllerBase controller) : base(controller)
        { }
    }
}
