/*
 * Serializable payload of the prelogin config: a version, the default static-data URL and named
 * alternative URLs.
 */
using System;
using System.Collections.Generic;

namespace XPool.Config
{
    [Serializable]
    public class PreloginData
    {
        public ushort Version = 0;
        public string GameStaticDataUrl;
        public List<PreloginDevDataItem> GameStaticDataUrls;
    }
}
