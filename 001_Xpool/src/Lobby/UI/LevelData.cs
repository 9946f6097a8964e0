/*
 * Mutable data for one map level: its index, state and type.
 */
namespace XPool.Lobby.UI
{
    public class LevelData
    {
        public uint Index;
        public LevelState LevelState;
        public LevelType LevelType;
    }
}
