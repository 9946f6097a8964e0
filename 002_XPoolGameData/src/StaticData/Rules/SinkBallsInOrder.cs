/*
 * Rule data that lists ball ids as a byte array for the SinkBallsInOrder rule.
 */
using System;

namespace XPool.GameData.StaticData.Rules
{
    [Serializable]
    public class SinkBallsInOrder : RuleBaseStaticData
    {
        public byte[] OrderBallIds;
        public override RuleType Id => RuleType.SinkBallsInOrder;
    }
}
