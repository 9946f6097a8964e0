/*
 * The live player state built from the stored PlayerProfileData and the districts of the static
 * data: balance, energy, avatar, consent, tutorials and the level to play (the one after the last
 * completed level). Every change is written back into the data and reported through Changed.
 */
using System;
using System.Linq;
using XPool.Energy;
using XPool.GameData.StaticData;

namespace XPool
{
    /// <summary>
    /// Until UpdateProfile has run, the district list is empty, so PlayLevel, GetLastLevel and
    /// IsCurrentLevelBoss reach Last() on no levels and throw; CurrentDistrict is null then.
    /// </summary>
    public class PlayerProfile : IHasBalance
    {
        private readonly Balance _balance = new Balance();
        private PlayerProfileData _data = new PlayerProfileData();
        private DistrictStaticData[] _districts = new DistrictStaticData[0];

        public event Action<string> PlayerAvatarChanged;
        public event Action ProgressChanged;
        public event Action Changed;

        public PlayerProfile(IEnergyService energyService)
        {
            Energy = energyService.PlayerEnergy;
            // The balance object holds the live value. Copying it into _data before raising
            // Changed means a save started from Changed already sees the new balance.
            _balance.Changed += () =>
            {
                _data.Balance = _balance.Value;
                Changed?.Invoke();
            };
        }

        public PlayerProfileData Data => _data;
        public string Id => _data.Id;
        public IBalance Balance => _balance;
        public IPlayerEnergyExtended Energy { get; }

        /// <summary>
        /// Takes the first level, in district order, whose id is above the last completed one.
        /// Example: ids 1 to 10 and LastCompletedLevelId 3 give level 4. With LastCompletedLevelId
        /// 10 none is above it, so the last level, 10, stays the play level.
        /// </summary>
        public LevelStaticData PlayLevel => Levels.FirstOrDefault(level => level.Id > _data.LastCompletedLevelId) ?? GetLastLevel();

        /// <summary>
        /// Finds the district whose level list contains PlayLevel, using that type's equality. If
        /// none does, it falls back to the last district.
        /// </summary>
        public DistrictStaticData CurrentDistrict =>
            _districts.FirstOrDefault(district => district.Levels.Contains(PlayLevel)) ?? _districts.LastOrDefault();

        public string PlayerAvatarId
        {
            get => _data.PlayerAvatarId;
            set
            {
                _data.PlayerAvatarId = value;
                PlayerAvatarChanged?.Invoke(value);
                Changed?.Invoke();
            }
        }

        public uint SessionIndex
        {
            get => _data.SessionIndex;
            set
            {
                _data.SessionIndex = value;
                Changed?.Invoke();
            }
        }

        public bool IsGdprAccepted
        {
            get => _data.IsGdprAccepted;
            set
            {
                _data.IsGdprAccepted = value;
                Changed?.Invoke();
            }
        }

        /// <summary>
        /// Flattens the districts' levels in order. It is re-run on every access, so it always
        /// follows the latest districts passed to UpdateProfile.
        /// </summary>
        private System.Collections.Generic.IEnumerable<LevelStaticData> Levels => _districts.SelectMany(district => district.Levels);

        /// <summary>
        /// Replaces the data and the districts wholesale and raises only ProgressChanged. Changed
        /// is not raised here, so loading a profile does not by itself trigger a save.
        /// </summary>
        public void UpdateProfile(PlayerProfileData data, DistrictStaticData[] districts)
        {
            _data = data;
            _districts = districts;
            _balance.SetMoney(data.Balance);
            ProgressChanged?.Invoke();
        }

        /// <summary>
        /// True when the play level is the last level of its district, unless that district is
        /// coming soon.
        /// </summary>
        public bool IsCurrentLevelBoss() => !CurrentDistrict.IsComingSoon && CurrentDistrict.Levels.Last().Equals(PlayLevel);

        public bool IsTutorialSceneCompleted(TutorialScene scene) =>
            _data.CompletedTutorialScenes != null && _data.CompletedTutorialScenes.Contains(scene);

        public void CompleteTutorialScene(TutorialScene scene)
        {
            if (!IsTutorialSceneCompleted(scene))
            {
                // A null scene array counts as empty. The scene is appended once, and Changed
                // fires only when something was added.
                _data.CompletedTutorialScenes = (_data.CompletedTutorialScenes ?? new TutorialScene[0]).Append(scene).ToArray();
                Changed?.Invoke();
            }
        }

        public void MoveToNextLevel(long reward)
        {
            // A zero or negative reward adds no money, but the level still advances.
            if (reward > 0)
            {
                _balance.AddMoney((uint) reward);
            }

            MoveToLevel(PlayLevel.Id + 1);
        }

        public void MoveToPreviousLevel() => MoveToLevel(PlayLevel.Id - 1);

        /// <summary>Makes the level with the given id the one to play.</summary>
        public void MoveToLevel(uint levelId)
        {
            // Clamps the id to 1..last level id and stores one less as completed, so PlayLevel
            // becomes that id. Example: 0 gives 0 completed, so level 1 is played. With last id
            // 10, an input of 15 gives 9 completed, so level 10 is played.
            _data.LastCompletedLevelId = Math.Max(1, Math.Min(levelId, GetLastLevel().Id)) - 1;
            ProgressChanged?.Invoke();
            Changed?.Invoke();
        }

        /// <summary>
        /// Throws when no district has any level.
        /// </summary>
        public LevelStaticData GetLastLevel() => Levels.Last();
    }
}
