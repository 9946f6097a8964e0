/*
 * Source of play and stop requests, each carrying SoundRequestedInfo.
 */
using System;

namespace XPool.Services
{
    public interface ISoundRequester
    {
        event Action<SoundRequestedInfo> RequestSoundPlay;
        event Action<SoundRequestedInfo> RequestSoundStop;
    }
}
