/*
 * Plays the sounds listed in SoundsData: each is a clip loaded from Resources, played on an
 * AudioSourcePlayer that SoundsContainer (a prefab that says how many sources of a type it keeps)
 * hands out for its type, and found again by id or tag to be stopped, paused, resumed, moved or
 * faded; a finished sound is dropped. The music and sound effects switches mute the sounds of their
 * type and are kept in local storage. Views ask for sounds as sound requesters.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XLog;
using Logger = XLog.Logger;

namespace XPool.Services
{
    /// <summary>
    /// _sounds lists every sound started and not yet dropped. A sound enters in PlaySound and
    /// leaves in Drop when its player reports PlayFinished. Id and tag lookups search only this
    /// list.
    /// </summary>
    public class SoundsManager : ISoundsManager, IAudioSettingsHandler
    {
        private const string SfxEnabledKey = "IsSfxEnabled";
        private const string MusicEnabledKey = "IsMusicEnabled";
        private static readonly Logger Logger = LogManager.Default.GetLogger(nameof(SoundsManager));

        private readonly SoundsData _soundsData;
        private readonly ILocalStorage _localStorage;
        private readonly List<Sound> _sounds = new List<Sound>();
        private bool _isSfxEnabled;
        private bool _isMusicEnabled;
        private SoundsContainer _container;

        public SoundsManager(SoundsData soundsData, ILocalStorage localStorage)
        {
            _soundsData = soundsData;
            _localStorage = localStorage;
            // Read as bool?, so a missing file, which reads as null, means enabled. Reading a
            // plain bool would turn a missing file into false.
            _isSfxEnabled = localStorage.GetData<bool?>(SfxEnabledKey) ?? true;
            _isMusicEnabled = localStorage.GetData<bool?>(MusicEnabledKey) ?? true;
        }

        public bool IsSfxEnabled
        {
            get => _isSfxEnabled;
            set => SetEnabled(ref _isSfxEnabled, value, SfxEnabledKey, SoundType.Sfx);
        }

        public bool IsMusicEnabled
        {
            get => _isMusicEnabled;
            set => SetEnabled(ref _isMusicEnabled, value, MusicEnabledKey, SoundType.Music);
        }

        private SoundsContainer Container
        {
            get
            {
                // The container is built on first use from the Resources prefab named after the
                // class and kept across scene loads. Unity's null check is also true once it is
                // destroyed, so it is then rebuilt.
                if (_container == null)
                {
                    _container = Object.Instantiate(Resources.Load<SoundsContainer>(nameof(SoundsContainer)));
                    _container.name = nameof(SoundsContainer);
                    Object.DontDestroyOnLoad(_container.gameObject);
                }

                return _container;
            }
        }

        public void PlaySound(string soundId, string soundTag = "", PlayType playType = PlayType.Independent, bool isLooped = false)
        {
            var info = _soundsData.Sounds.FirstOrDefault(sound => sound.Id == soundId);
            // An id not in SoundsData only logs a warning; nothing plays.
            if (info == null)
            {
                Logger.Warn($"No sound {soundId}");
                return;
            }

            // StopAndPlay stops every sound with this id first. IfNotPlaying returns when any
            // sound with this id is still in the list, paused or not, so a resumed track is not
            // started twice.
            if (playType == PlayType.StopAndPlay)
            {
                StopSounds(soundId);
            }
            else if (playType == PlayType.IfNotPlaying && Find(soundId, false).Any())
            {
                return;
            }

            // One source per sound, taken from the container's pool for the sound's type (music or
            // effects).
            var player = Container.GetSource(info.Type);
            player.name = soundId;
            player.Clip = Resources.Load<AudioClip>(_soundsData.ResourcesPath + "/" + info.AudioFileName);
            player.BaseVolume = info.Volume;
            player.IsLooped = isLooped;
            // A switched-off type still plays, only muted, so turning the switch on later unmutes
            // it mid-play.
            player.IsMuted = !IsEnabled(info.Type);
            var played = new Sound {Info = info, Player = player, Tag = soundTag};
            // The handler closes over this exact entry, so only this sound is dropped when its
            // player finishes.
            player.PlayFinished += () => Drop(played);
            _sounds.Add(played);
            player.SafePlay();
            Logger.Debug($"play {soundId}");
        }

        public void StopSounds(string soundIdOrTag, bool isTag = false)
        {
            foreach (var sound in Find(soundIdOrTag, isTag))
            {
                sound.Player.SafeStop();
            }
        }

        public void PauseSounds(string soundIdOrTag, bool isTag = false)
        {
            foreach (var sound in Find(soundIdOrTag, isTag))
            {
                sound.Player.SafePause();
            }
        }

        public void ResumeSounds(string soundIdOrTag, bool isTag = false)
        {
            foreach (var sound in Find(soundIdOrTag, isTag))
            {
                sound.Player.SafePlay();
            }
        }

        public void AddVolumeMultiplier(string soundIdOrTag, VolumeMultiplier multiplier, bool isTag = false)
        {
            foreach (var sound in Find(soundIdOrTag, isTag))
            {
                sound.Player.AddVolumeMultiplier(multiplier);
            }
        }

        public void RemoveVolumeMultiplier(string soundIdOrTag, VolumeMultiplier multiplier, bool isTag = false)
        {
            foreach (var sound in Find(soundIdOrTag, isTag))
            {
                sound.Player.RemoveVolumeMultiplier(multiplier);
            }
        }

        public void AddDynamicVolumeMultiplier(string soundIdOrTag, VolumeMultiplier multiplier, AnimationCurve curve, float duration, bool isTag = false)
        {
            foreach (var sound in Find(soundIdOrTag, isTag))
            {
                sound.Player.AddDynamicVolumeMultiplier(multiplier, curve, duration);
            }
        }

        /// <summary>
        /// Moves every sound with this id to the given time in seconds. Tags are not searched.
        /// </summary>
        public void ChangeCurrentTime(string soundId, float value)
        {
            foreach (var sound in Find(soundId, false))
            {
                sound.Player.CurrentTime = value;
            }
        }

        public void AddSoundRequester(ISoundRequester requester)
        {
            requester.RequestSoundPlay += OnRequestSoundPlay;
            requester.RequestSoundStop += OnRequestSoundStop;
        }

        public void RemoveSoundRequester(ISoundRequester requester)
        {
            requester.RequestSoundPlay -= OnRequestSoundPlay;
            requester.RequestSoundStop -= OnRequestSoundStop;
        }

        private void OnRequestSoundPlay(SoundRequestedInfo info) => PlaySound(info.SoundId, info.SoundTag, info.PlayType, info.IsLooped);

        /// <summary>
        /// Stop requests match by id only; the request's tag is ignored.
        /// </summary>
        private void OnRequestSoundStop(SoundRequestedInfo info) => StopSounds(info.SoundId);

        /// <summary>
        /// Returns a copy, so the loops above keep working if _sounds changes while they run.
        /// Untagged sounds have the tag "", so searching the tag "" matches all of them.
        /// </summary>
        private Sound[] Find(string soundIdOrTag, bool isTag) =>
            _sounds.Where(sound => (isTag ? sound.Tag : sound.Info.Id) == soundIdOrTag).ToArray();

        private bool IsEnabled(SoundType type) => type == SoundType.Music ? _isMusicEnabled : _isSfxEnabled;

        /// <summary>
        /// Writes the value as bool? to match the read in the constructor, on every set even if
        /// unchanged. It then mutes or unmutes only the listed sounds of that type.
        /// </summary>
        private void SetEnabled(ref bool isEnabled, bool value, string key, SoundType type)
        {
            isEnabled = value;
            _localStorage.SetData(key, (bool?) value);
            foreach (var sound in _sounds.Where(sound => sound.Info.Type == type))
            {
                sound.Player.IsMuted = !value;
            }
        }

        // A stopped player may be stopped again by the container, so a sound is dropped once.
        private void Drop(Sound sound)
        {
            if (_sounds.Remove(sound))
            {
                // The player's GameObject is destroyed, not handed back for reuse.
                Object.Destroy(sound.Player.gameObject);
            }
        }
    }
}
