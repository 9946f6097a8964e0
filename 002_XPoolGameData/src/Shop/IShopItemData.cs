/*
 * Read-only view of a shop offer: its id, price and coin amount.
 */
namespace XPool.GameData.Shop
{
    public interface IShopItemData
    {
        int Id { get; }
        uint Price { get; }
        uint Coins { get; }
    }
}
