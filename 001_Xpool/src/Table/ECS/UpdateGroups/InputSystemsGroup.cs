/*
 * Empty marker group ordered after the init group; physics and focus-cue groups follow.
 */
using Unity.Entities;

namespace XPool.Table.ECS.UpdateGroups
{
    [UpdateAfter(typeof(InitSystemsGroup))]
    public class InputSystemsGroup 
    {
    }
}
