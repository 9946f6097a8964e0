/*
 * Payment popup contract: Setup passes in the shop items to list, and BuyCoinsItemSelected reports
 * the buyer's choice as an int.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using Zenject;

using TMPro;

using XPool;
using XPool.GameData.Shop;

namespace XPool.UI.Popups
{
    public interface IPaymentPagePopup
    {
        void Close();
        void Open();

        void Setup(IShopItemData[] shopItems);

        event Action<int> BuyCoinsItemSelected;
        event Action CloseButtonClick;

        /// <summary>
        /// Gives a tutorial the item's RectTransform to highlight.
        /// </summary>
        RectTransform GetTutorialHighlightableItem();
    }
}
