/*
 * ECS event component holding the hot streak index of a no-miss combo.
 */
using Unity.Entities;

namespace XPool.Table.ECS.Components
{

    public struct NoMissComboEvent : IComponentData
    {
        public int HotStreakIndex { get; set; }
    }
}
