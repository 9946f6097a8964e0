/*
 * Unity component that redraws a list of debug name/value rows once per second. Each pass destroys
 * every child under the content object. Unless Hidden is set, it then instantiates one item prefab
 * per registered provider and fills it from that provider's current DebugItemDto. Providers are
 * called again on each pass, so the values shown stay current.
 */
using Boo.Lang;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace XPool
{
    public class DebugDisplay : MonoBehaviour
    {
        [SerializeField] private GameObject _content;
        [SerializeField] private DebugItem _itemPrefab;
        public bool Hidden{get; set;}

        private List<Func<DebugItemDto>> _items = new List<Func<DebugItemDto>>();

        public void AddNewItem(Func<DebugItemDto> func)
        {
            _items.Add(func);
        }
        
        private void Start()
        {
            StartCoroutine(UpdateItems());
        }

        private IEnumerator UpdateItems()
        {
            while (true)
            {
                foreach (Transform instance in _content.transform)
                {
                    Destroy(instance.gameObject);
                }

                // Rows are cleared before this check, so setting Hidden empties the panel by the
                // next pass, within about a second.
                if (!Hidden)
                {
                    foreach (var item in _items)
                    {
                        var instance = Instantiate(_itemPrefab, _content.transform);
                        var dto = item();
                        instance.SetValueName(dto.ValueName);
                        instance.SetValue(dto.Value);
                    }
                }

                yield return new WaitForSeconds(1);
            }
        }
    }
}
