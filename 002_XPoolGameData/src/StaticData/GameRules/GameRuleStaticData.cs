/*
 * Serializable game-rule entry that carries only a description string.
 */
using System;

namespace XPool.GameData.StaticData.GameRules
{
    [Serializable]
    public class GameRuleStaticData
    {
        public string Description;
    }
}
