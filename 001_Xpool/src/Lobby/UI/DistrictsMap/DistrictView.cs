/*
 * Represents one district on the map and maps a district-local level index onto its club view, its
 * progress bar and its scrollable levels list. A negative index means the district is not reached
 * yet. An index at or above LevelsCount means the district is finished and its club is owned.
 * SetCurrentLevel applies this at once. SetCurrentLevelAnimated fills the bar, scrolls the list
 * and then marks the levels, stopping after either await if the token is cancelled. Border events
 * from the list are re-raised so the map can switch districts.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using XPool.Services;

namespace XPool.Lobby.UI.DistrictsMap
{
    [RequireComponent(typeof(RectTransform))]
    public class DistrictView : MonoBehaviour, ISoundRequester
    {
        [SerializeField]
        private ClubView _clubView;

        [SerializeField]
        private DistrictProgressBarView _progressBarView;

        [SerializeField]
        private LevelsListView _levelsListView;

        [SerializeField]
        private SoundRequestedInfo _ownedSoundInfo;

        [Header("Loading images")]
        [SerializeField]
        private Image _backgroundImage;

        [SerializeField]
        private Image _buildingsImage;

        public event Action LeftBorderReached;
        public event Action RightBorderReached;

        public event Action<SoundRequestedInfo> RequestSoundPlay;
        public event Action<SoundRequestedInfo> RequestSoundStop;

        public bool IsScrollEnabled { set => _levelsListView.IsScrollEnabled = value; }

        /// <summary>
        /// Counted from the LevelView children on every read, so it follows levels added through
        /// AddLevels.
        /// </summary>
        public int LevelsCount => _levelsListView.LevelsCount;

        public void Initialize(string districtName)
        {
            gameObject.name = "District '" + districtName + "'";
            _clubView.Initialize(districtName);
        }

        public void SetCurrentLevel(int levelIndex)
        {
            UpdateClub(levelIndex);
            _progressBarView.SetValue(GetProgressFromLevel(levelIndex));
            _levelsListView.SetCurrentLevel(levelIndex);
            _levelsListView.MoveToLevel(levelIndex);
            // The non-animated path stops the owned sound every time, even when the district ends
            // up Owned.
            RequestSoundStop?.Invoke(_ownedSoundInfo);
        }

        public void MoveToLevel(int levelIndex)
        {
            _levelsListView.MoveToLevel(levelIndex);
        }

        public async Task SetCurrentLevelAnimated(int levelIndex, CancellationToken stopToken)
        {
            // Only Unlocked is set here. A district that ends up owned switches to Owned after the
            // list has scrolled.
            if (levelIndex >= 0)
            {
                _clubView.SwitchState(ClubState.Unlocked);
            }
            await _progressBarView.SetValueAnimated(GetProgressFromLevel(levelIndex), stopToken);

            if (stopToken.IsCancellationRequested)
            {
                return;
            }

            await _levelsListView.MoveToLevelAnimated(levelIndex, stopToken);

            if (stopToken.IsCancellationRequested)
            {
                return;
            }

            _levelsListView.SetCurrentLevel(levelIndex);
            // With 5 levels, an index of 5 or more marks every level Completed, owns the club and
            // requests the owned sound.
            if (_levelsListView.LevelsCount <= levelIndex)
            {
                _clubView.SwitchState(ClubState.Owned);
                RequestSoundPlay?.Invoke(_ownedSoundInfo);
            }
        }

        public void AddLevels(params LevelView[] levels)
        {
            _levelsListView.AddLevels(levels);
        }

        public void UpdateImages(Sprite backSprite, Sprite buildingsSprite, Sprite clubSprite, Sprite bossLevelAvatarSprite)
        {
            _backgroundImage.sprite = backSprite;
            _buildingsImage.sprite = buildingsSprite;
            _buildingsImage.SetNativeSize();
            _levelsListView.UpdateBossLevelSprite(bossLevelAvatarSprite);
            _clubView.SetClubSprite(clubSprite);
        }

        private void Awake()
        {
            // Wired in Awake, so the list's border events are forwarded for the whole life of the
            // component.
            _levelsListView.LeftBorderRiched += () => LeftBorderReached?.Invoke();
            _levelsListView.RightBorderRiched += () => RightBorderReached?.Invoke();
        }

        /// <summary>
        /// With 10 levels, index 3 gives 0.3, index -2 clamps to 0 and index 12 clamps to 1.
        /// </summary>
        private float GetProgressFromLevel(int levelIndex)
        {
            var clampedValue = Mathf.Clamp((float)levelIndex, 0, _levelsListView.LevelsCount);
            return clampedValue / _levelsListView.LevelsCount;
        }

        private void UpdateClub(int levelIndex)
        {
            // Below 0 gives Locked, 0 up to LevelsCount - 1 gives Unlocked, and anything higher
            // gives Owned.
            var clubState = levelIndex < 0
                ? ClubState.Locked
                : (levelIndex < _levelsListView.LevelsCount ? ClubState.Unlocked : ClubState.Owned);
            _clubView.SwitchState(clubState);
        }
    }
}
