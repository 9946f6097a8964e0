/*
 * The lobby: shows the lobby screen with the balance bar and starts the Play button, the districts
 * map (animated to the new progress after a win), the avatar, the energy counter, the harvest bar
 * and the boss card, with the lobby music. Once the map has animated, Play is enabled again. The
 * harvesting tutorial shows when the harvest bar asks for it. The lobby completes when Play does,
 * to leave for the table; on stop its views are hidden and the music is paused, to be resumed on
 * the next visit.
 */
using System.Threading.Tasks;
using Infra.Controllers.Core;
using UnityEngine;
using XPool.Lobby.Controller;
using XPool.Lobby.UI;
using XPool.Lobby.UI.DistrictsMap;
using XPool.Services;
using XPool.Table;

namespace XPool.Lobby
{
    public partial class LobbyController : ControllerWithResultBase
    {
        private readonly ILobbyScreen _lobbyScreen;
        private readonly IBalanceTopView _balanceTopView;
        private readonly IBalance _balance;
        private readonly ISoundsManager _soundsManager;
        private readonly LobbyBackSoundData _backSoundData;
        private readonly VolumeMultiplier _resumeVolume = new VolumeMultiplier();

        private TableResultEnum _tableResult;
        private PlayController _playController;

        public LobbyController(ILobbyScreen lobbyScreen, IBalanceTopView balanceTopView, IBalance balance,
                               ISoundsManager soundsManager, LobbyBackSoundData backSoundData,
                               ControllerFactory controllerFactory)
            : base(controllerFactory)
        {
            _lobbyScreen = lobbyScreen;
            _balanceTopView = balanceTopView;
            _balance = balance;
            _soundsManager = soundsManager;
            _backSoundData = backSoundData;
        }

        protected override void SetArg(object arg)
        {
            _tableResult = (TableResultEnum) arg;
        }

        protected override void OnStart()
        {
            _lobbyScreen.SetActive(true);
            _balanceTopView.SetActive(true);
            UpdateBalance();
            PlayMusic();

            // Play first: the map may report its animation done while it starts.
            _playController = CreateAndStart<PlayController>(_tableResult);
            _playController.WaitForResult(OnPlayed);
            CreateAndStart<DistrictsMapController>(_tableResult == TableResultEnum.Win);
            CreateAndStart<PlayerAvatarController>();
            CreateAndStart<EnergyController>();
            CreateAndStart<HarvestController>();
            CreateAndStart<BossController>();
            CreateAndStart<XPool.UI.Popups.LobbySettingsButtonController>();
        }

        protected override void OnStop()
        {
            _soundsManager.PauseSounds(SoundsTags.LobbyBack, true);
            _soundsManager.RemoveVolumeMultiplier(SoundsTags.LobbyBack, _resumeVolume, true);
            _balanceTopView.SetActive(false);
            _lobbyScreen.SetActive(false);
        }

        protected override void AddEventHandlers()
        {
            _balance.Changed += UpdateBalance;
        }

        protected override void RemoveEventHandlers()
        {
            _balance.Changed -= UpdateBalance;
        }

        protected override bool HandleEvent(object e)
        {
            if (e is ProgressBarAnimationEvent progressBarAnimationEvent)
            {
                // HandleEvent is protected, so the event reaches Play from a child started under it.
                _ = _playController.CreateAndAddController<EventRelay, bool>(
                    new PlayButtonStateEvent(progressBarAnimationEvent.IsAnimationCompleted));
                return true;
            }

            if (e is ShowHarvestTutorialEvent)
            {
                _ = this.CreateAndAddController<HarvestTutorialController, ControllerResultBase>();
                return true;
            }

            return base.HandleEvent(e);
        }

        private void UpdateBalance()
        {
            _balanceTopView.SetBalance(_balance.Value);
        }

        private void PlayMusic()
        {
            if (_tableResult == TableResultEnum.None)
            {
                _soundsManager.PlaySound(SoundsIds.LobbyBack, SoundsTags.LobbyBack, PlayType.StopAndPlay, true);
                var startPoints = _backSoundData.TracksStartPoints;
                if (startPoints.Length > 0)
                {
                    _soundsManager.ChangeCurrentTime(SoundsIds.LobbyBack, startPoints[Random.Range(0, startPoints.Length)]);
                }

                return;
            }

            _soundsManager.ResumeSounds(SoundsTags.LobbyBack, true);
            _soundsManager.AddDynamicVolumeMultiplier(SoundsTags.LobbyBack, _resumeVolume,
                _backSoundData.ResumeCurve, _backSoundData.ResumeDuration, true);
            _soundsManager.PlaySound(SoundsIds.LobbyBack, SoundsTags.LobbyBack, PlayType.IfNotPlaying, true);
        }

        private Task OnPlayed(PlayResult playResult)
        {
            Complete(new ControllerResultBase(this));
            return Task.CompletedTask;
        }

        /// <summary>Offers its argument, as an event, to the controller it is started under, then completes.</summary>
        private class EventRelay : ControllerWithResultBase<bool>
        {
            private object _event;

            public EventRelay(ControllerFactory controllerFactory) : base(controllerFactory)
            {
            }

            protected override void SetArg(object arg)
            {
                _event = arg;
            }

            protected override void OnStart()
            {
                DispatchBubblingEvent(_event);
                Complete(true);
            }
        }
    }
}
