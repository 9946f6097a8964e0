/*
 * Three marker groups. Negative rules run after both physics and table state, and the
 * positive-rule and training groups each follow negative rules.
 */
using Unity.Entities;

namespace XPool.Table.ECS.UpdateGroups
{
    [UpdateAfter(typeof(PhysicSystemsGroup))]
    [UpdateAfter(typeof(TableStateGroup))]
    public class NegativeRulesSystemsGroup{ }

    [UpdateAfter(typeof(NegativeRulesSystemsGroup))]
    public class PositiveRulesSystemsGroup{ }

    [UpdateAfter(typeof(NegativeRulesSystemsGroup))]
    public class TrainingSystemsGroup { }
}
