/*
 * Displays a shot count given as an int.
 */
namespace XPool.Table.UI
{
    public interface IShotCountView
    {
        void SetCount(int count);
    }
}
