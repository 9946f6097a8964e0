/*
 * Mutable data for one district: its name, club and levels.
 */
namespace XPool.Lobby.UI
{
    public class DistrictData
    {
        public string DistrictName;
        public ClubData ClubData;
        public LevelData[] LevelsData;
    }
}
