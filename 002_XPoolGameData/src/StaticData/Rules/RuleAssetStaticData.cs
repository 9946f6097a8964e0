/*
 * Serializable entry per rule type, with description and boss phrase text and a UI prefab resource
 * path that is hidden from the Inspector.
 */
using System;
using UnityEngine;

namespace XPool.GameData.StaticData.Rules
{
    [Serializable]
    public class RuleAssetStaticData
    {
        public string Description;
        public string BossPhrase;
        public RuleType Id;
        [HideInInspector] public string UIPrefabResourcePath;

        /// <summary>
        /// Equality and hashing use only Id, so two entries for the same rule type count as equal.
        /// </summary>
        public override bool Equals(object obj) =>
            obj is RuleAssetStaticData && Id == ((RuleAssetStaticData) obj).Id;

        public override int GetHashCode() => 2108858624 + Id.GetHashCode();
    }
}
