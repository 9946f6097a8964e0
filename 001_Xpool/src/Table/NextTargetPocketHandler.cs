/*
 * Cycles through a fixed list of blocked-pocket sets, taking the next set on each
 * UpdateBlockedPockets call and wrapping to the first after the last.
 */
namespace XPool.Table
{
    public class NextTargetPocketHandler : TargetPocketHandler
    {
        private readonly int[][] _blockedPocketIds;
        private int _blockedPocketsIndex;

        public NextTargetPocketHandler(IPocketHighlighter pocketHighlighter, int[][] blockedPocketIds) 
            : base(pocketHighlighter)
        {
            _blockedPocketIds = blockedPocketIds;
            _blockedPocketsIndex = 0;
        }

        public override void UpdateBlockedPockets()
        {
            _blockedPockets = _blockedPocketIds[_blockedPocketsIndex];
            // With three sets, successive calls use indexes 0, 1, 2, 0 and so on. An empty outer
            // array throws on the indexing above.
            _blockedPocketsIndex = (_blockedPocketsIndex + 1)%_blockedPocketIds.Length;

            base.UpdateBlockedPockets();
        }
    }
}
