/*
 * Wraps the map's district array and answers lookups over its levels. Each lookup scans the array
 * in order and returns the first match or null, except the completed count. IsEquals compares two
 * maps by level states only.
 */
namespace XPool.Lobby.UI
{
    using System.Linq;

    public class MapData
    {
        public DistrictData[] DistrictsData { get; }

        public MapData(DistrictData[] districtData)
        {
            DistrictsData = districtData;
        }

        /// <summary>
        /// Returns the first district holding a level with this Index, or null if none does.
        /// </summary>
        public DistrictData GetDistrictData(uint levelIndex)
        {
            return DistrictsData
                    .FirstOrDefault(d => d.LevelsData.Any(l => l.Index == levelIndex));
        }

        /// <summary>
        /// Returns the first district containing a level in the Current state, or null if none
        /// does.
        /// </summary>
        public DistrictData GetCurrentDistrict()
        {
            DistrictData districtData = null;

            for (int i = 0; i < DistrictsData.Length; ++i)
            {
                districtData = DistrictsData[i];
                if (districtData.LevelsData
                    .Any(l => l.LevelState == LevelState.Current))
                {
                    return districtData;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Counts Completed levels across all districts: 3 completed in one district and 2 in
        /// another give 5.
        /// </summary>
        public int GetGlobalLevelIndex()
        {
            return DistrictsData
                .SelectMany(districtData => districtData.LevelsData)
                .Count(level => level.LevelState == LevelState.Completed);
        }

        /// <summary>
        /// Compares only array lengths and per-position LevelState. Names, types and indices are
        /// ignored, so the same states in a different order count as unequal.
        /// </summary>
        public bool IsEquals(MapData other)
        {
            if (DistrictsData.Length != other.DistrictsData.Length)
            {
                return false;
            }

            for (int i = 0; i < other.DistrictsData.Length; ++i)
            {
                var levelsDataCurrent = DistrictsData[i].LevelsData;
                var levelsDataOther = other.DistrictsData[i].LevelsData;

                if (levelsDataCurrent.Length != levelsDataOther.Length)
                {
                    return false;
                }

                for (int j = 0; j < levelsDataOther.Length; ++j)
                {
                    if (levelsDataOther[j].LevelState != levelsDataCurrent[j].LevelState)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
