/*
 * Mutable holder pairing a club's name with its ClubState.
 */
namespace XPool.Lobby.UI
{
    public class ClubData
    {
        public string Name;
        public ClubState ClubState;
    }
}
