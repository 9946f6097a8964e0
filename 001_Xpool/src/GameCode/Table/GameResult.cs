/*
 * Outcome of a played table: win, lose or quit.
 */
namespace GameCode.Table
{
    public enum GameResult
    {
        Win,
        Lose,
        Quit
    }
}
