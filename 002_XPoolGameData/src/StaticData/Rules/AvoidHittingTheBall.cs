/*
 * Rule data that names a ball by byte id and an object by string id; its rule type is fixed.
 */
using System;

namespace XPool.GameData.StaticData.Rules
{
    [Serializable]
    public class AvoidHittingTheBall : RuleBaseStaticData
    {
        public byte BallId;
        public string ObjectId;
        public override RuleType Id => RuleType.AvoidHittingTheBall;
    }
}
