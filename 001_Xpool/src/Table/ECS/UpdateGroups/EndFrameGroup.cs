/*
 * Empty marker group whose systems run after Unity's renderer update.
 */
using Unity.Entities;

namespace XPool.Table.ECS.UpdateGroups
{
    [UpdateAfter(typeof(UnityEngine.Experimental.PlayerLoop.PostLateUpdate.UpdateAllRenderers))]
    public class EndFrameGroup
    {
    }
}
