/*
 * Table outcome with None as the empty value, plus win, lose, retry and quit.
 */
namespace XPool.Table
{
    public enum TableResultEnum
    {
        None,
        Win,
        Lose,
        Retry,
        Quit
    }
}
