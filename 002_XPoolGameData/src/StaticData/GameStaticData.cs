/*
 * Root of the static game data that the installer deserializes from JSON and binds. It groups
 * version info with arrays of districts, rule assets, game rules and FAQ entries.
 */
using System;
using UnityEngine;
using XPool.GameData.StaticData.FAQs;
using XPool.GameData.StaticData.GameRules;
using XPool.GameData.StaticData.Rules;

namespace XPool.GameData.StaticData
{
    [Serializable]
    public class GameStaticData
    {
        [Header("VersionData")] public ushort Version;
        [Header("VersionId")] public string VersionId;
        /// <summary>
        /// Any of these arrays stays null when the JSON omits it or when the installer falls back
        /// to an empty object.
        /// </summary>
        [Header("Districts")] public DistrictStaticData[] Districts;
        [Header("RulesAsset")] public RuleAssetStaticData[] RulesAsset;
        [Header("GameRules")] public GameRuleStaticData[] GameRules;
        [Header("FAQ")] public FAQStaticData[] FAQ;
    }
}
