/*
 * Rule data with no fields beyond the inherited Count; only its type id is set.
 */
using System;

namespace XPool.GameData.StaticData.Rules
{
    [Serializable]
    public class SinkBallsInRandomOder : RuleBaseStaticData
    {
        public override RuleType Id => RuleType.SinkBallsInRandomOder;
    }
}
