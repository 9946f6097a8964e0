/*
 * The coin shop popup, which holds a fixed set of coin pack rows. Awake subscribes to every row
 * once, so a purchase click from any row is passed on as BuyCoinsItemSelected with that item's id.
 * Setup fills the rows in order from the shop data. Open and Close only toggle the GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using XPool.GameData.Shop;

namespace XPool.UI.Popups
{
    public class PaymentPagePopup : MonoBehaviour, IView, IPaymentPagePopup
    {
        [SerializeField] private Button _closeButton;
        [SerializeField] private BuyCoinsItem[] _buyCoinsItems;

        public event Action<int> BuyCoinsItemSelected;
        public event Action CloseButtonClick;

        private void Awake() {
            _closeButton.onClick.AddListener(OnCloseButtonClick);
            
            foreach (var buyCoinsItem in _buyCoinsItems) {
                buyCoinsItem.BuyButtonClicked += BuyCoinsItem_BuyButtonClicked;
            }
        }

        public void Open() {
            gameObject.SetActive(true);
        }

        public void Setup(IShopItemData[] shopItems) {
            // Rows take the items in order, and rows beyond the item count are hidden. For
            // example, 5 rows and 3 items show the first 3 rows and hide the last 2. Items beyond
            // the number of rows are not shown.
            for (var i = 0; i < _buyCoinsItems.Length; i++) {
                if (i < shopItems.Length) {
                    _buyCoinsItems[i].Show(shopItems[i]);
                } else {
                    _buyCoinsItems[i].Hide();
                }
            }
        }

        public void Close() {
            gameObject.SetActive(false);
        }

        private void OnCloseButtonClick() {
            CloseButtonClick?.Invoke();
        }

        private void BuyCoinsItem_BuyButtonClicked(int id) {
            BuyCoinsItemSelected?.Invoke(id);
        }

        /// <summary>
        /// The tutorial highlights the close button's RectTransform for this popup.
        /// </summary>
        public RectTransform GetTutorialHighlightableItem() => _closeButton.GetComponent<RectTransform>();
    }
}
