/*
 * Rule data that holds a ushort seconds value for the SinkAllBallsInSec rule.
 */
using System;

namespace XPool.GameData.StaticData.Rules
{
    [Serializable]
    public class SinkAllBallsInSec : RuleBaseStaticData
    {
        public ushort Seconds;
        public override RuleType Id => RuleType.SinkAllBallsInSec;
    }
}
