/*
 * A single coin pack row in the payment popup. Show fills the row's labels and keeps the shown
 * item, and the buy button then reports that item's Id to listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using XPool.GameData.Shop;

namespace XPool.UI.Popups {
    public class BuyCoinsItem : MonoBehaviour {
        [SerializeField] private Text _coinsLabel;
        [SerializeField] private Text _priceLabel;
        [SerializeField] private Button _buyButton;

        private IShopItemData _shopItem;

        public event Action<int> BuyButtonClicked;

        private void Awake() {
            // Registered once on wake, so the handler always reports whichever item was passed to
            // the latest Show.
            _buyButton.onClick.AddListener(OnBuyButtonClick);
        }

        private void OnBuyButtonClick() {
            BuyButtonClicked.Invoke(_shopItem.Id);
        }

        public void Show(IShopItemData shopItem) {
            gameObject.SetActive(true);
            _shopItem = shopItem;

            // The amount and the price are both displayed with a "$" appended to the raw value.
            _coinsLabel.text = shopItem.Coins + "$";
            _priceLabel.text = shopItem.Price + "$";
        }

        public void Hide() {
            gameObject.SetActive(false);
        }
    }
}
