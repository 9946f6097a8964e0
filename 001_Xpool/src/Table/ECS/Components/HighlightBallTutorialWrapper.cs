/*
 * Lets HighlightBallTutorial component data be attached to a GameObject in the editor.
 */
using Unity.Entities;
using XPool.Table.Tutorial;

namespace XPool.Table.ECS.Components
{
    public class HighlightBallTutorialWrapper : ComponentDataWrapper<HighlightBallTutorial>
    {
    }
}
