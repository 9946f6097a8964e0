/*
 * Keeps the base behaviour unchanged, showing every remaining ball in Order.
 */
namespace XPool.Table.Handler
{
    public class NextBallByDefinedOrderPocketedHandler : NextBallPocketedHandler
    {
    }
}
