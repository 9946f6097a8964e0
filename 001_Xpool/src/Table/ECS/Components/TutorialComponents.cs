/*
 * Tutorial tags: TutorialState marks the tutorial's entity, CueTutorial and PowerTutorial the step shown
 * on it; InitProcessed marks a cue whose start rotation was set; HighlightBallTutorial marks the ball
 * that blinks in the sink-order tutorial.
 */
using System;
using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    public struct TutorialState : IComponentData { }

    public struct CueTutorial : IComponentData { }

    public struct PowerTutorial : IComponentData { }

    public struct InitProcessed : IComponentData { }

    [Serializable]
    public struct HighlightBallTutorial : IComponentData { }
}
