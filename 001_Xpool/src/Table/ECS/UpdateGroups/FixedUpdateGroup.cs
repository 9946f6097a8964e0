/*
 * Empty marker group whose systems are scheduled before the FixedUpdate phase.
 */
using UnityEngine.Experimental.PlayerLoop;
using Unity.Entities;

namespace XPool.Table.ECS.UpdateGroups
{
    [UpdateBefore(typeof(FixedUpdate))]
    public class FixedUpdateGroup
    {
    }
}
