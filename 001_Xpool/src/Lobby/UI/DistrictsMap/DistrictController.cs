/*
 * Builds and tears down one district on the map. SetArg must supply DistrictData before OnStart
 * runs. OnStart instantiates the district view under the map, registers it to get its index, and
 * creates an atlas manager for that district. It also registers the view for sounds and spawns its
 * level views in Index order. Images are not loaded at start; they are pulled from the atlas when
 * the map starts moving to, or arrives at, this district. The atlas is unloaded when the map
 * arrives anywhere else. OnStop unloads the atlas, unregisters the view for sounds and destroys
 * it.
 */
namespace XPool.Lobby.UI.DistrictsMap
{
    using System.Collections.Generic;
    using Infra.Controllers.Core;
    using UnityEngine;
    using Object = UnityEngine.Object;
    using System.Linq;
    using XPool.Services;

    public class DistrictController : ControllerBase
    {
        private readonly IDistrictsMapView _districtsMapView;
        private readonly DistrictViewPrefabs _prefabs;
        private readonly AtlasManagerFactory _atlasManagerFactory;
        private readonly ISoundsManager _soundsManager;

        private AtlasManager _atlasManager;
        private DistrictData _districtData;
        private DistrictView _districtView;
        private int _districtIndex;

        public DistrictController(
            ControllerFactory controllerFactory,
            IDistrictsMapView districtsMapView,
            DistrictViewPrefabs prefabs,
            AtlasManagerFactory atlasManagerFactory,
            ISoundsManager soundsManager)
            : base(controllerFactory)
        {
            _districtsMapView = districtsMapView;
            _prefabs = prefabs;
            _atlasManagerFactory = atlasManagerFactory;
            _soundsManager = soundsManager;
        }

        protected override void AddEventHandlers()
        {
            base.AddEventHandlers();

            _districtsMapView.StartMoveToDistrict += OnStartMoveToDistrict;
            _districtsMapView.MovedToDistrict += OnMovedToDistrict;
        }

        protected override void RemoveEventHandlers()
        {
            base.RemoveEventHandlers();

            _districtsMapView.StartMoveToDistrict -= OnStartMoveToDistrict;
            _districtsMapView.MovedToDistrict -= OnMovedToDistrict;
        }

        protected override void OnStart()
        {
            _districtView = Object.Instantiate(_prefabs.DistrictPrefab, _districtsMapView.Transform, false);
            // The returned index identifies this district in the map's move events.
            _districtIndex = _districtsMapView.AddDistrict(_districtView);
            _districtView.Initialize(_districtData.DistrictName);
            // The atlas number is one more than the index from AddDistrict: index 0 uses
            // "district_1".
            _atlasManager = _atlasManagerFactory.Create(DistrictAtlasName.Get(_districtIndex + 1));
            _soundsManager.AddSoundRequester(_districtView);

            CreateLevels(_districtData.LevelsData);
        }

        protected override void SetArg(object arg)
        {
            // Any other argument is ignored, which leaves _districtData null so that OnStart
            // throws on DistrictName.
            if (arg is DistrictData districtData)
            {
                _districtData = districtData;
            }
        }

        protected override void OnStop()
        {
            // The atlas is released and the sound requester removed before the view object is
            // destroyed.
            _atlasManager.Unload();
            _soundsManager.RemoveSoundRequester(_districtView);
            Object.Destroy(_districtView.gameObject);
            base.OnStop();
        }

        private void LoadImages()
        {
            _districtView.UpdateImages(_atlasManager.GetSprite(DistrictSpritesNames.Background),
                _atlasManager.GetSprite(DistrictSpritesNames.Buildings),
                _atlasManager.GetSprite(DistrictSpritesNames.Club),
                _atlasManager.GetSprite(DistrictSpritesNames.LevelBoss));
        }

        /// <summary>
        /// Levels are instantiated in ascending Index order, with Common and Boss types using their
        /// own prefabs. Any other LevelType yields null and is skipped. All are created under the
        /// map transform and then handed to the district view as one array.
        /// </summary>
        private void CreateLevels(LevelData[] levelsData)
        {
            var levels = new List<LevelView>();
            var orderedLevels = levelsData.OrderBy(levelData => levelData.Index);
            foreach (var levelData in orderedLevels)
            {
                LevelView level = null;
                switch (levelData.LevelType)
                {
                    case LevelType.Common:
                        level = Object.Instantiate(_prefabs.CommonLevelPrefab, _districtsMapView.Transform, false);
                        break;
                    case LevelType.Boss:
                        level = Object.Instantiate(_prefabs.BossLevelPrefab, _districtsMapView.Transform, false);
                        break;
                }

                if (level != null)
                {
                    level.UpdateData(levelData);
                    levels.Add(level);
                }
            }

            _districtView.AddLevels(levels.ToArray());
        }

        /// <summary>
        /// On arrival, this district reloads its four sprites and every other district unloads its
        /// atlas. For example, moving to district 1 loads district 1 at the start of the move, then
        /// on arrival reloads it and unloads district 0 and all others.
        /// </summary>
        private void OnMovedToDistrict(int districtIndex)
        {
            if (districtIndex == _districtIndex)
            {
                LoadImages();
            }
            else
            {
                _atlasManager.Unload();
            }
        }

        /// <summary>
        /// Loading when the move begins means the target district has its sprites during the move,
        /// not only after arrival.
        /// </summary>
        private void OnStartMoveToDistrict(int districtIndex)
        {
            if (districtIndex == _districtIndex)
            {
                LoadImages();
            }
        }
    }
}
