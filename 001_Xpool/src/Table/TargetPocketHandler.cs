/*
 * Base for blocked-pocket rules: it holds the current blocked pocket ids, reports whether a pocket
 * is allowed, and refreshes the highlights after a subclass picks new ids.
 */
using System.Linq;

namespace XPool.Table
{
    public abstract class TargetPocketHandler
    {
        private readonly IPocketHighlighter _pocketHighlighter;

        protected int[] _blockedPockets;
        
        protected TargetPocketHandler(IPocketHighlighter pocketHighlighter)
        {
            _pocketHighlighter = pocketHighlighter;
            // Empty until the first update, so every pocket counts as correct.
            _blockedPockets = new int[0];
        }
        
        public bool IsCorrectPocket(int pocketId)
        {
            // True when no blocked id equals pocketId; All over an empty array returns true.
            return _blockedPockets.All(item => item != pocketId);
        }

        public virtual void UpdateBlockedPockets()
        {
            // Clears first because Highlight only switches objects on.
            _pocketHighlighter.Unhighlight();
            _pocketHighlighter.Highlight(_blockedPockets);
        }
    }
}
