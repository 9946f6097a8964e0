/*
 * Marks any object that exposes an IBalance.
 */
namespace XPool
{
    public interface IHasBalance
    {
        IBalance Balance { get; }
    }
}
