/*
 * Builds the districts map from the static data and the player's progress: every level numbered
 * from 1 across districts, Completed before the level to play, Current for it, Locked after it, a
 * district's last level its boss; the coming-soon district, which has no name, an empty one. The map
 * saved before a table lets the lobby animate from it.
 */
using System.Linq;
using XPool.Lobby.UI;

namespace XPool.Lobby
{
    public class MapDataProvider
    {
        private readonly PlayerProfile _playerProfile;
        private readonly IGameStaticDataProvider _gameStaticDataProvider;

        public MapDataProvider(PlayerProfile playerProfile, IGameStaticDataProvider gameStaticDataProvider)
        {
            _playerProfile = playerProfile;
            _gameStaticDataProvider = gameStaticDataProvider;
        }

        public MapData SavedMapData { get; private set; }

        public void SaveMapData() => SavedMapData = GetActualMapData();

        public MapData GetActualMapData()
        {
            var playLevelId = _playerProfile.PlayLevel.Id;
            uint index = 0;
            return new MapData(_gameStaticDataProvider.Current.Districts.Select(district =>
            {
                var levels = district.Levels.Select((level, i) => new LevelData
                {
                    Index = ++index,
                    LevelState = level.Id < playLevelId ? LevelState.Completed
                        : level.Id == playLevelId ? LevelState.Current : LevelState.Locked,
                    LevelType = i == district.Levels.Count - 1 ? LevelType.Boss : LevelType.Common
                }).ToArray();
                var name = district.Name ?? string.Empty;
                return new DistrictData
                {
                    DistrictName = name,
                    ClubData = new ClubData
                    {
                        Name = name,
                        ClubState = levels.All(level => level.LevelState == LevelState.Completed) ? ClubState.Owned
                            : levels.Any(level => level.LevelState == LevelState.Current) ? ClubState.Unlocked : ClubState.Locked
                    },
                    LevelsData = levels
                };
            }).ToArray());
        }
    }
}
