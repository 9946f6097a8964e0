/*
 * Serializable level description: identity, display text and flags, the rules that apply, the ball
 * layout and the table objects. It has id-based equality, a copy helper and a typed rule lookup.
 * Rules is a list of the abstract rule base, so its entries rely on the type names that the JSON
 * settings in Utils write for derived classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XPool.GameData.StaticData.Rules;

namespace XPool.GameData.StaticData
{
    [Serializable]
    public class LevelStaticData
    {
        public uint Id;
        public string Name;
        public string BossPhrase;

        public bool IsTargetBallGuidlineShown;
        public bool CanBuyAdditionalShots;
        public bool SkipLobbyOnContinue;

        [HideInInspector] public List<RuleBaseStaticData> Rules = new List<RuleBaseStaticData>();
        public List<BallStaticData> Balls = new List<BallStaticData>();
        public List<TableObjectStaticData> TableObjects = new List<TableObjectStaticData>();

        /// <summary>
        /// Two levels are equal when their Ids match, even if their names, rules or layouts differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is LevelStaticData && Id == ((LevelStaticData) obj).Id;
        }

        public override int GetHashCode()
        {
            // The constant term is the same for every instance, so the hash depends only on Id,
            // which keeps it consistent with Equals.
            return unchecked(-1919740922 * -1521134295) + Id.GetHashCode();
        }

        /// <summary>
        /// The lists are new, but rule and table-object entries are shared references, so editing
        /// one in the clone changes the original; ball entries are structs and are copied.
        /// </summary>
        public LevelStaticData Clone()
        {
            return new LevelStaticData
            {
                Id = Id,
                Name = Name,
                BossPhrase = BossPhrase,

                IsTargetBallGuidlineShown = IsTargetBallGuidlineShown,
                CanBuyAdditionalShots = CanBuyAdditionalShots,
                SkipLobbyOnContinue = SkipLobbyOnContinue,

                Rules = new List<RuleBaseStaticData>(Rules),
                Balls = new List<BallStaticData>(Balls),
                TableObjects = new List<TableObjectStaticData>(TableObjects)
            };
        }
    }

    public static class LevelStaticDataEx
    {
        /// <summary>
        /// Returns the first rule that is a T or a subclass of T, or null if none is. For example,
        /// with Rules [BlockedPockets, SinkCertainBall], GetRuleData&lt;SinkCertainBall&gt;()
        /// returns the second entry.
        /// </summary>
        public static T GetRuleData<T>(this LevelStaticData levelData) where T : RuleBaseStaticData
        {
            var ruleData = levelData.Rules.FirstOrDefault(rule => rule is T);
            if (ruleData != null)
                return ruleData as T;
            return default(T);
        }
    }
}
