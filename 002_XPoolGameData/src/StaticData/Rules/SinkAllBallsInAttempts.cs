/*
 * Rule data with a ushort attempts value, typed as SinkAllBallsInAttempts.
 */
using System;

namespace XPool.GameData.StaticData.Rules
{
    [Serializable]
    public class SinkAllBallsInAttempts : RuleBaseStaticData
    {
        public ushort Attempts;
        public override RuleType Id => RuleType.SinkAllBallsInAttempts;
    }
}
