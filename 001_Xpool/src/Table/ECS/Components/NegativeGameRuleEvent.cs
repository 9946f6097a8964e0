/*
 * ECS event carrying the RuleType of a negative game rule.
 */
using XPool.GameData.StaticData.Rules;
using Unity.Entities;
using UnityEngine;

namespace XPool.Table.ECS.Components
{
    public struct NegativeGameRuleEvent : IComponentData
    {
        public RuleType RuleType;
    }
}
