/*
 * Sound playback contract: sounds are addressed by id, or by tag when isTag is true, so one call
 * can stop, pause, resume or rescale a whole group such as every sound tagged Table. SoundsTags
 * holds the shared tag strings, and PlayType is chosen per PlaySound call. Volume multipliers are
 * added and removed in pairs, and requesters can be registered to ask for sounds through events.
 */
using UnityEngine;

namespace XPool.Services
{
    public enum SoundType
    {
        Music, Sfx
    }
    
    public enum PlayStatus
    {
        Playing, Paused, Stopped
    }

    public static class SoundsTags
    {
        public const string Table = "Table";
        public const string Lobby = "Lobby";
        public const string LobbyBack = "LobbyBack";
        public const string Popup = "Popup";
    }

    public enum PlayType
    {
        StopAndPlay,
        IfNotPlaying,
        Independent,
    }
    public interface ISoundsManager
    {
        /// <summary>
        /// Defaults: empty tag, Independent, not looped.
        /// </summary>
        void PlaySound(string soundId, string soundTag = "", PlayType playType = PlayType.Independent, bool isLooped = false);
        void StopSounds(string soundIdOrTag, bool isTag = false);
        void PauseSounds(string soundIdOrTag, bool isTag = false);
        void ResumeSounds(string soundIdOrTag, bool isTag = false);
        void AddVolumeMultiplier(string soundIdOrTag, VolumeMultiplier multiplier, bool isTag = false);
        void RemoveVolumeMultiplier(string soundIdOrTag, VolumeMultiplier multiplier, bool isTag = false);
        void AddDynamicVolumeMultiplier(string soundIdOrTag, VolumeMultiplier multiplier, AnimationCurve curve, float duration, bool isTag = false);
        void ChangeCurrentTime(string soundId, float value);
        bool IsSfxEnabled { get; set; }        
        bool IsMusicEnabled { get; set; }        
        void AddSoundRequester(ISoundRequester requester);
        void RemoveSoundRequester(ISoundRequester requester);
    }
}
