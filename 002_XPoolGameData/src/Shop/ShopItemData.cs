/*
 * Shop offer implementing IShopItemData whose values are fixed at construction.
 */
namespace XPool.GameData.Shop
{
    public class ShopItemData : IShopItemData
    {
        public uint Price { get; private set; }
        public uint Coins { get; private set; }
        public int Id { get; private set; }

        /// <summary>
        /// The setters are private, so only this constructor assigns the id, price and coins.
        /// </summary>
        public ShopItemData(int id, uint price, uint coins)
        {
            Id = id;
            Price = price;
            Coins = coins;
        }
    }
}
