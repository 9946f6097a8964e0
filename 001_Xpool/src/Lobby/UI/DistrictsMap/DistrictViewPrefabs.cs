/*
 * Serializable bundle of the three prefabs DistrictController instantiates. The prefabs are
 * assigned in the inspector, exposed read-only, and bound into the container by
 * DistrictsMapViewInstaller.
 */
namespace XPool.Lobby.UI.DistrictsMap
{
    using System;
    using UnityEngine;

    [Serializable]
    public class DistrictViewPrefabs
    {
        [SerializeField] private DistrictView _districtPrefab;
        [SerializeField] private BossLevelView _bossLevelPrefab;
        [SerializeField] private CommonLevelView _commonLevelPrefab;

        public DistrictView DistrictPrefab => _districtPrefab;
        public BossLevelView BossLevelPrefab => _bossLevelPrefab;
        public CommonLevelView CommonLevelPrefab => _commonLevelPrefab;
    }
}
