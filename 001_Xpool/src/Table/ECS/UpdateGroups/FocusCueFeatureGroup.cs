/*
 * Empty marker group that orders its systems after the input systems group.
 */
using Unity.Entities;

namespace XPool.Table.ECS.UpdateGroups
{
    [UpdateAfter (typeof(InputSystemsGroup))]
    public class FocusCueFeatureGroup
    {
    }
}
