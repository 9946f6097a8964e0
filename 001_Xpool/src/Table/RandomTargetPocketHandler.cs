/*
 * Picks a random set of blocked pockets from ids 1 to 6 on every UpdateBlockedPockets call, then
 * lets the base class refresh the highlights.
 */
using System.Linq;

namespace XPool.Table
{
    public class RandomTargetPocketHandler : TargetPocketHandler
    {
        private static readonly int[] Pockets = { 1, 2, 3, 4, 5, 6 };

        private readonly System.Random _rand;
        private readonly int _pocketsCount;

        public RandomTargetPocketHandler(IPocketHighlighter pocketHighlighter, int pocketsCount) 
            : base(pocketHighlighter)
        {
            _rand = new System.Random();
            _pocketsCount = pocketsCount;
        }

        public override void UpdateBlockedPockets()
        {
            // Ordering by random keys shuffles the six ids, and Take keeps the first _pocketsCount
            // distinct ones. A count of 6 or more blocks every pocket; 0 or less blocks none.
            _blockedPockets = Pockets.OrderBy(x => _rand.Next()).Take(_pocketsCount).ToArray();

            base.UpdateBlockedPockets();
        }
    }
}
