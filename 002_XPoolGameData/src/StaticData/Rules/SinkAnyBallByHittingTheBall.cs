/*
 * Rule data that names one ball by byte id for the SinkAnyBallByHittingTheBall rule.
 */
using System;

namespace XPool.GameData.StaticData.Rules
{
    [Serializable]
    public class SinkAnyBallByHittingTheBall : RuleBaseStaticData
    {
        public byte BallId;
        public override RuleType Id => RuleType.SinkAnyBallByHittingTheBall;
    }
}
