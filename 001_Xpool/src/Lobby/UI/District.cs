/*
 * Enums for club ownership, level progress and level kind in the lobby.
 */
namespace XPool.Lobby.UI
{
    public enum ClubState
    {
        Locked,
        Unlocked,
        Owned,
    }

    public enum LevelState
    {
        Locked,
        Completed,
        Current
    }

    public enum LevelType
    {
        Common,
        Boss
    }
}
