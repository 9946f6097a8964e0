/*
 * Rule data that carries only a pocket count for the RandomBlockedPockets rule type.
 */
using System;

namespace XPool.GameData.StaticData.Rules
{
    [Serializable]
    public class RandomBlockedPockets : RuleBaseStaticData
    {
        public int PocketsCount;
        public override RuleType Id => RuleType.RandomBlockedPockets;
    }
}
