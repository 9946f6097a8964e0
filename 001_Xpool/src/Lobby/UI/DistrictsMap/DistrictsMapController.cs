/*
 * Builds the districts map from map data and keeps it in step with player progress. On start it
 * creates one child DistrictController per district, sets the current global level and scrolls to
 * it. If it was started with true, it then runs UpdateData. When saved map data exists, UpdateData
 * animates from the saved level to the actual one, with scrolling disabled meanwhile, and then
 * bubbles a ProgressBarAnimationEvent. Without saved data it jumps straight to the actual level.
 * Progress changes and UpdateDistrictsEvent also refresh the view.
 */
using Infra.Controllers.Core;

namespace XPool.Lobby.UI.DistrictsMap
{
    /// <summary>
    /// Empty marker event. HandleEvent answers it by running UpdateData.
    /// </summary>
    public class UpdateDistrictsEvent { }

    public class DistrictsMapController : ControllerBase
    {
        private PlayerProfile _playerProfile;
        private IGameStaticDataProvider _gameStaticDataProvider;

        private readonly MapDataProvider _mapDataProvider;
        private readonly IDistrictsMapView _districtsMapView;

        /// <summary>
        /// Taken from the start argument. When true, OnStart ends with UpdateData.
        /// </summary>
        private bool _isUpdateToNewLevel;

        public DistrictsMapController(
            PlayerProfile playerProfile,
            ControllerFactory controllerFactory,
            MapDataProvider mapDataProvider,
            IDistrictsMapView districtsMapView)
            : base(controllerFactory)
        {
            _playerProfile = playerProfile;
            _mapDataProvider = mapDataProvider;
            _districtsMapView = districtsMapView;
        }

        /// <summary>
        /// The argument is unboxed directly, so anything other than a boxed bool makes this cast
        /// throw.
        /// </summary>
        protected override void SetArg(object arg) => _isUpdateToNewLevel = (bool)arg;

        protected override void OnStart()
        {
            // Saved data is preferred, so the map first shows the level as last saved. UpdateData
            // can then animate towards the actual level.
            var mapData = _mapDataProvider.SavedMapData ?? _mapDataProvider.GetActualMapData();
            CreateDistricts(mapData);

            _districtsMapView.UpdateLevel(mapData.GetGlobalLevelIndex());
            var moveToLevel = mapData.GetGlobalLevelIndex();
            // For a coming-soon district the view scrolls to the level before the global index.
            // For example, 20 becomes 19, while the level states above still use 20.
            if (_playerProfile.CurrentDistrict.IsComingSoon)
            {
                moveToLevel--;
            }
            _districtsMapView.MoveToLevel(moveToLevel);

            if (_isUpdateToNewLevel)
            {
                UpdateData();
            }
        }

        protected override void OnStop()
        {
            _districtsMapView.ClearDistricts();
            base.OnStop();
        }

        protected override void AddEventHandlers() => _playerProfile.ProgressChanged += PlayerProfile_ProgressChanged;
        protected override void RemoveEventHandlers() => _playerProfile.ProgressChanged -= PlayerProfile_ProgressChanged;

        protected override bool HandleEvent(object e)
        {
            if (e is UpdateDistrictsEvent)
            {
                UpdateData();
                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// Being async void, it returns to its caller as soon as the animation starts. The
        /// animation receives StopToken so that stopping the controller can cut it short.
        /// </summary>
        private async void UpdateData()   
        {
            if (_mapDataProvider.SavedMapData != null)  
            {
                _districtsMapView.IsScrollEnabled = false;

                var currentLevelIndex = _mapDataProvider.SavedMapData.GetGlobalLevelIndex();
                var futureLevelIndex = _mapDataProvider.GetActualMapData().GetGlobalLevelIndex();
                // Equal indexes need no animation, so the view is set and scrolled directly.
                if (currentLevelIndex == futureLevelIndex)
                {
                    _districtsMapView.UpdateLevel(futureLevelIndex);
                    _districtsMapView.MoveToLevel(futureLevelIndex);
                }
                else
                {
                    await _districtsMapView.UpdateLevelAnimated(currentLevelIndex, futureLevelIndex, StopToken);
                }
                // Reached even when the animation returned early on cancellation. Scrolling is
                // switched back on only after the event is dispatched.
                DispatchBubblingEvent(new ProgressBarAnimationEvent(true));
                _districtsMapView.IsScrollEnabled = true;
            }
            else
            {
                _districtsMapView.UpdateLevel(_mapDataProvider.GetActualMapData().GetGlobalLevelIndex());
                _districtsMapView.MoveToLevel(_mapDataProvider.GetActualMapData().GetGlobalLevelIndex());
            }
        }

        private void CreateDistricts(MapData mapData)
        {
            foreach (var districtData in mapData.DistrictsData)
            {
                CreateAndStart<DistrictController>(districtData);
            }
        }


        private void UpdateDistricts(MapData mapData)
        {
            _districtsMapView.UpdateLevel(mapData.GetGlobalLevelIndex());
        }

        /// <summary>
        /// On a progress change the view jumps to the actual level without animation.
        /// </summary>
        private void PlayerProfile_ProgressChanged()
        {
            UpdateDistricts(_mapDataProvider.GetActualMapData());
            _districtsMapView.MoveToLevel(_mapDataProvider.GetActualMapData().GetGlobalLevelIndex());
        }
    }
}
