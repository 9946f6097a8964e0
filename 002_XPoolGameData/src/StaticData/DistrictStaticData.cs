/*
 * Serializable data for one district, holding its levels in a list that starts empty, not null.
 */
using System;
using System.Collections.Generic;

namespace XPool.GameData.StaticData
{
    [Serializable]
    public class DistrictStaticData
    {
        public ushort Id;
        public string Name;
        public List<LevelStaticData> Levels = new List<LevelStaticData>();
        public bool IsComingSoon;
    }
}
