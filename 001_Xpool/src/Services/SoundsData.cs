/*
 * Serializable set of SoundInfo entries plus a ResourcesPath string.
 */
using System;
using System.Collections.Generic;

namespace XPool.Services
{
    [Serializable]
    public class SoundsData
    {
        public string ResourcesPath;
        public List<SoundInfo> Sounds;
    }
}
