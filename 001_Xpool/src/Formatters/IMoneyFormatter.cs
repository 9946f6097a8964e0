/*
 * Turns a uint money amount into display text.
 */
namespace XPool.Formatters
{
    public interface IMoneyFormatter
    {
        string From(uint value);
    }
}
