/*
 * Marker event with no data; its type alone is the signal.
 */
namespace XPool.Lobby
{
    public class ShowHarvestTutorialEvent
    {
    }
}
