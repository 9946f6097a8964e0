/*
 * ECS event holding the rule type that failed. Its equality operators compare only FailedRuleType;
 * Equals and GetHashCode are not overridden, so they keep the default value-type behaviour.
 */
using XPool.GameData.StaticData.Rules;
using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    public struct BossPhraseEvent : IComponentData
    {
        public RuleType FailedRuleType;
        public static bool operator ==(BossPhraseEvent b1, BossPhraseEvent b2)
        {
            return b1.FailedRuleType == b2.FailedRuleType;
        }
        
        public static bool operator !=(BossPhraseEvent b1, BossPhraseEvent b2)
        {
            return b1.FailedRuleType != b2.FailedRuleType;
        }
    }
}
