/*
 * Shows only the first remaining ball instead of all, and nothing when Order is empty.
 */
using System.Linq;

namespace XPool.Table.Handler
{
    public class NextBallByRandomOrderPocketedHandler : NextBallPocketedHandler
    {
        protected override void ShowBalls()
        {
            if (Order.Any())
            {
                ShowBalls(Order[0]);
            }
        }
    }
}
