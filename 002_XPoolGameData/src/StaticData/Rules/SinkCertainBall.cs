/*
 * Rule data that pairs one byte ball id with a ushort attempts value.
 */
using System;

namespace XPool.GameData.StaticData.Rules
{
    [Serializable]
    public class SinkCertainBall : RuleBaseStaticData
    {
        public byte BallId;
        public ushort Attempts;
        public override RuleType Id => RuleType.SinkCertainBall;
    }
}
