/*
 * Immutable pairing of the level to play and whether the controls tutorial still applies, passed
 * to EcsTableController when the table starts.
 */
using XPool.GameData.StaticData;

namespace XPool.Table
{
    public class TableData
    {
        
        public LevelStaticData LevelData { get; }
        
        public bool IsTutorialScene { get; }

        public TableData(LevelStaticData levelData, bool isTutorialScene)
        {
            LevelData = levelData;
            IsTutorialScene = isTutorialScene;
        }
    }
}
