/*
 * Empty ComponentDataWrapper subclasses, one per ECS component type, so each component can be
 * placed on a GameObject in the editor and added to that object's entity through GameObjectEntity.
 * They contain no logic; the value set in the inspector becomes the component's initial data. Each
 * wrapper is named after the component it wraps.
 */
namespace XPool.Table.ECS.Components.Wrappers
{
    using Unity.Entities;

    public class BallComponentWrapper : ComponentDataWrapper<Ball> { }

    public class BorderComponentWrapper : ComponentDataWrapper<Border> { }

    public class CueComponentWrapper : ComponentDataWrapper<Cue> { }

    public class CueViewComponentWrapper : ComponentDataWrapper<CueView> { }

    public class GuidelineComponentWrapper : ComponentDataWrapper<Guideline> { }

    public class InitPositionComponentWrapper : ComponentDataWrapper<InitPosition> { }

    public class InitRotationComponentWrapper : ComponentDataWrapper<InitRotation> { }

    /// <summary>
    /// The name does not match the wrapped type: this one wraps InteractableTableObjectData.
    /// </summary>
    public class InteractableTableObjectComponentsWrapper : ComponentDataWrapper<InteractableTableObjectData> { }

    public class OptionalBallComponentWrapper : ComponentDataWrapper<OptionalBall> { }

    public class PocketComponentWrapper : ComponentDataWrapper<Pocket> { }

    public class ShiftComponentWrapper : ComponentDataWrapper<Shift> { }

    public class TableBorderComponentWrapper : ComponentDataWrapper<TableBorder> { }

    public class WhiteBallComponentWrapper : ComponentDataWrapper<WhiteBall> { }

    public class BombBallComponentWrapper : ComponentDataWrapper<BombBall> { }

    public class TableObjectComponentWrapper : ComponentDataWrapper<TableObject> { }
}
