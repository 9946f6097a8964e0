/*
 * Serializable description of a sound request: the sound id, the tag to attach, whether it loops,
 * and its play type.
 */
using System;

namespace XPool.Services
{
    [Serializable]
    public class SoundRequestedInfo
    {
        public string SoundId;
        public string SoundTag;
        public bool IsLooped;
        public PlayType PlayType;
    }
}
