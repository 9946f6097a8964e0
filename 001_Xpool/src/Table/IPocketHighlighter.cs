/*
 * Highlights a set of pockets by id and clears the highlight.
 */
namespace XPool.Table
{
    public interface IPocketHighlighter
    {
        void Highlight(int[] pocketIds);
        void Unhighlight();
    }
}
