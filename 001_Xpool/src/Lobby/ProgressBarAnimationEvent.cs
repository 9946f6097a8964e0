/*
 * Immutable event payload carrying whether a progress bar animation has finished.
 */
namespace XPool.Lobby
{
    public class ProgressBarAnimationEvent
    {
        public bool IsAnimationCompleted { get; }

        public ProgressBarAnimationEvent(bool isAnimationComplete)
        {
            IsAnimationCompleted = isAnimationComplete;
        }
    }
}
