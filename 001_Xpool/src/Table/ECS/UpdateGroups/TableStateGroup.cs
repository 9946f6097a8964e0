/*
 * Empty marker group ordered after physics; negative-rule systems are ordered after it.
 */
using Unity.Entities;

namespace XPool.Table.ECS.UpdateGroups
{
    [UpdateAfter(typeof(PhysicSystemsGroup))]
    public class TableStateGroup
    {
    }
}
