/*
 * Tags of the table's state entity (made by TablePeaceSystem): TableState marks it, InGame while the level
 * is played, InPeace while every ball rests (balls carry InPeace too), and the turn phases that
 * TableTurnSystem switches: CueingStart, Cueing, CueingEnd, TrickShotStart, TrickShot, TrickShotEnd.
 * CueingStartClean marks entities that live for one turn and are destroyed when the next one starts.
 */
using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    public struct TableState : IComponentData { }

    public struct InGame : IComponentData { }

    public struct InPeace : IComponentData { }

    public struct CueingStart : IComponentData { }

    public struct Cueing : IComponentData { }

    public struct CueingEnd : IComponentData { }

    public struct TrickShotStart : IComponentData { }

    public struct TrickShot : IComponentData { }

    public struct TrickShotEnd : IComponentData { }

    public struct CueingStartClean : IComponentData { }
}
