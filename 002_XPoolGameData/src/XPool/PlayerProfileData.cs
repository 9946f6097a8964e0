/*
 * Serializable player profile holding the balance, progress, completed tutorials, avatar and
 * session state, with a factory for new profiles.
 */
using System;
using XPool.GameData.StaticData.Rules;

namespace XPool
{
    [Serializable]
    public enum TutorialScene
    {
        /// <summary>
        /// The values start at 1, so a zero TutorialScene is not a named scene.
        /// </summary>
        TableControls = 1,
        Harvesting = 2
    }
    
    [Serializable]
    public class PlayerProfileData
    {
        public string Id;

        public uint Balance;
        public long FreeCoinsLastCollect;
       
        public uint LastCompletedLevelId;
        public TutorialScene[] CompletedTutorialScenes;

        public string PlayerAvatarId;

        public uint SessionIndex;
        public bool IsGdprAccepted;

        /// <summary>
        /// Only Id and Balance are set, and all other fields keep their defaults. In the default
        /// unchecked context the cast wraps out-of-range balances, so -1 becomes 4294967295.
        /// </summary>
        public static PlayerProfileData Create(string userId, long balance)
        {
            return new PlayerProfileData()
            {
                Id = userId,
                Balance = (uint) balance,
            };
        }
    }
}
