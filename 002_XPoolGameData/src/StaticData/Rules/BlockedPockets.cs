/*
 * Rule data that lists pocket ids as a jagged array of int arrays.
 */
using System;

namespace XPool.GameData.StaticData.Rules
{
    [Serializable]
    public class BlockedPockets : RuleBaseStaticData
    {
        public int[][] BlockedPocketIds;
        public override RuleType Id => RuleType.BlockedPockets;
    }
}
