/*
 * ECS component with a pocket id and a float time for a transition.
 */
using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    public struct InPocketTransition : IComponentData
    {
        public int   Id;
        public float Time;
    }
}
