/*
 * Supplies shop item data as an array or as a single item by id.
 */
namespace XPool.Shop
{
    public interface IShopItemsProvider
    {
        XPool.GameData.Shop.IShopItemData[] GetShopItems();
        XPool.GameData.Shop.IShopItemData GetItem(int id);
    }
}
