/*
 * Bubbled up to TableController to end the level: quit (restartTable tells whether to play it again),
 * or won or lost, with the rule that failed. TableController adds the level played.
 */
using GameCode.Table;
using XPool.GameData.StaticData;
using XPool.GameData.StaticData.Rules;

namespace XPool.Table
{
    public class CloseTableEvent
    {
        public GameResult GameResult { get; }

        public RuleType FailedRule { get; }

        public bool RestartTable { get; }

        public LevelStaticData LevelData { get; set; }

        public CloseTableEvent(bool restartTable)
        {
            GameResult = GameResult.Quit;
            RestartTable = restartTable;
        }

        public CloseTableEvent(GameResult gameResult, RuleType failedRule = default(RuleType))
        {
            GameResult = gameResult;
            FailedRule = failedRule;
        }
    }
}
