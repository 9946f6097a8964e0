/*
 * Dev screen that lists the static-data choices as toggle rows, keeps one row as the selection and
 * raises Select with that row's URL when the button is pressed. SetItemsList rebuilds the rows
 * from scratch on every call. A row's Changed event makes it the selection and switches every
 * other row off through SetToggle, which does not re-raise Changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.Config
{
    public class SelectPreloginView : MonoBehaviour, ISelectPreloginView
    {
        [SerializeField] private PreloginItemView _preloginItemPrefab;
        [SerializeField] private GameObject _content;
        [SerializeField] private Button _selectButton;
        
        private readonly List<PreloginItemView> _items = new List<PreloginItemView>();

        public event Action<string> Select;

        private PreloginItemView _selectedItem;
        
        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }

        /// <summary>
        /// Old rows are unsubscribed and destroyed first, so repeated calls never leave duplicate
        /// rows or handlers behind.
        /// </summary>
        public void SetItemsList(List<PreloginDevDataItem> list)
        {
            CleanItems();

            foreach (var d in list)
            {
                _items.Add(CreateItem(d));
            }
        }

        private void Awake()
        {
            _selectButton.onClick.AddListener(OnSelectClicked);
        }

        private void OnSelectClicked()
        {
            // Pressing the button before any row has changed does nothing.
            if (_selectedItem != null)
            {
                Select?.Invoke(_selectedItem.ItemData.GameStaticDataUrl);
            }
        }

        private void CleanItems()
        {
            foreach (var i in _items)
            {
                i.Changed -= ItemViewOnChanged;
                Destroy(i.gameObject);
            }
            _items.Clear();
        }

        private PreloginItemView CreateItem(PreloginDevDataItem item)
        {
            var itemView = Instantiate(_preloginItemPrefab, _content.transform);
            itemView.SetParameters(item);
            itemView.Changed += ItemViewOnChanged;
            return itemView;
        }

        private void ItemViewOnChanged(PreloginItemView selectedItem)
        {
            // Whichever row changed becomes the selection, whether it was switched on or off; all
            // others are turned off silently.
            _selectedItem = selectedItem;
            
            foreach (var item in _items)
            {
                if (item != selectedItem)
                {
                    item.SetToggle(false);
                }
            }
        }
    }
}
