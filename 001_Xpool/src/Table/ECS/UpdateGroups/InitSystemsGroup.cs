/*
 * Empty marker group with no ordering of its own; input systems follow it.
 */
namespace XPool.Table.ECS.UpdateGroups
{
    public class InitSystemsGroup
    {
    }
}
