/*
 * Controller result carrying the table outcome, the level it refers to and the controller that
 * produced it. LevelData has a public setter, while Result is fixed at construction.
 */
using Infra.Controllers.Core;
using XPool.GameData.StaticData;


namespace XPool.Table
{
    public class TableResult : ControllerResultBase
    {
        public TableResultEnum Result { get; }

        public LevelStaticData LevelData { get; set; }

        public TableResult(TableResultEnum tableResult, LevelStaticData levelData, ControllerBase controller) 
            : base(controller)
        {
            Result = tableResult;
            LevelData = levelData;
        }
    }
}
