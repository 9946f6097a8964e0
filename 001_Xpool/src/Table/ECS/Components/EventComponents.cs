/*
 * Event tags. An event entity carries EventLifetime: DisposeSystem marks it ReadyForDestroy at the end of
 * the frame and destroys it at the end of the next. A consumer marks it EventProcessed so that it is not
 * handled again in that next frame. Foul marks a turn's foul, PositiveGameRule a reached goal; the others
 * tell of a cue rotation, an applied cue pull and the combos found at the end of a shot.
 */
using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    public struct EventLifetime : IComponentData { }

    public struct ReadyForDestroy : IComponentData { }

    public struct EventProcessed : IComponentData { }

    public struct Foul : IComponentData { }

    public struct PositiveGameRule : IComponentData { }

    public struct CueRotationUpdateEvent : IComponentData { }

    public struct CuePullingAppliedEvent : IComponentData { }

    public struct MultiBallComboEvent : IComponentData { }

    public struct ThroughBallComboEvent : IComponentData { }

    public struct ThroughWallComboEvent : IComponentData { }
}
