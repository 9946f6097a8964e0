/*
 * Chooses which GameStaticData the game uses. At construction it compares the built-in data with
 * the copy in local storage and replaces the stored copy when it is missing or has a lower
 * version. Later, remote data replaces the current data only when its version is not lower than
 * the local one. Accepted remote data gets an extra coming-soon district and is saved to local
 * storage.
 */
using System.Collections.Generic;
using System.Linq;
using XLog;
using XPool.GameData;
using XPool.GameData.StaticData;

namespace XPool
{
    public class GameStaticDataProvider : IGameStaticDataProvider
    {
        private readonly GameStaticData _builtinData;
        private readonly GameStaticData _localData;
        private readonly ILocalStorage _localStorage;
        private GameStaticData _current;

        protected Logger Logger = LogManager.Default.GetLogger(nameof(GameStaticDataProvider));

        public GameStaticDataProvider(GameStaticData builtinData, ILocalStorage localStorage)
        {
            _builtinData = builtinData;

            _localStorage = localStorage;
            _localData = _localStorage.GetData<GameStaticData>();

            // Example: built-in version 5 with stored version 3 rewrites storage with the built-in
            // data, while stored version 5 or 6 keeps the stored copy.
            if (_localData == null || _builtinData.Version > _localData.Version)
            {
                Logger.Trace(("Local game static data was updated"));
                _localData = _builtinData;
                _localStorage.ClearData<GameStaticData>();
                _localStorage.SetData(_builtinData);
            }
            else
            {
                Logger.Trace(("Local game static data is uptodate"));
            }

            _current = _localData;
        }

        public GameStaticData Current => _current ?? _localData;

        public void SetData(GameStaticData remoteData)
        {
            Logger.Trace($"SetData, remove version: {remoteData.Version}, local version {_localData.Version}");
            // The comparison is against the data chosen at construction, not the latest accepted
            // remote data, and equal versions are accepted.
            if (remoteData.Version >= _localData.Version)
            {
                AddCoomingSoonDistrict(remoteData);
                _current = remoteData;
                _localStorage.SetData(remoteData);
            }
            else
            {
                Logger.Warn($"Remote data has lower version {remoteData.Version}, local version {_localData.Version}");
            }
        }

        public void SetData(string bytes)
        {
            var remoteData = Utils.DeserializeJson<GameStaticData>(bytes);
            SetData(remoteData);
        }

        /// <summary>
        /// Appends one district after the last one, with an Id one higher, a single level numbered
        /// one past the last level of the last district, and IsComingSoon set. For example, a last
        /// district 7 whose last level is 70 gives district 8 with level 71. At least one district
        /// with at least one level must exist.
        /// </summary>
        private void AddCoomingSoonDistrict(GameStaticData remoteData)
        {
            var coutingSoonDistricts = remoteData.Districts.ToList();
            var lastDict = remoteData.Districts.Last();
            var lastDistId = lastDict.Id;
            var lastLevelId = lastDict.Levels.Last().Id;
            var infiniteLevel = new LevelStaticData {Id = lastLevelId + 1};

            var coommingSoonDistrict = new DistrictStaticData
            {
                Id = (ushort) (lastDistId + 1),
                Levels = new List<LevelStaticData> {infiniteLevel},
                IsComingSoon = true
            };
            coutingSoonDistricts.Add(coommingSoonDistrict);
            remoteData.Districts = coutingSoonDistricts.ToArray();
        }
    }
}
