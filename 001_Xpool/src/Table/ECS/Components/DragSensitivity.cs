/*
 * ECS component holding one float drag sensitivity.
 */
using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    public struct DragSensitivity : IComponentData
    {
        public float Value;
    }
}
