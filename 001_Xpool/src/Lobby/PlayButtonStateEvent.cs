/*
 * Tells the Play button whether it may be pressed, e.g. once the map has shown the new progress.
 */
namespace XPool.Lobby
{
    public class PlayButtonStateEvent
    {
        public bool IsActive { get; }

        public PlayButtonStateEvent(bool isActive)
        {
            IsActive = isActive;
        }
    }
}
