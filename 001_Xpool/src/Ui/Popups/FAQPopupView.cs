/*
 * FAQ popup view with a fixed set of rows: entries fill rows in order, unused rows are hidden, and
 * showing or hiding resets the scroll to the top.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using XPool.GameData.StaticData.FAQs;

namespace XPool.UI.Popups
{
    public class FAQPopupView : MonoBehaviour, IFAQPopupView
    {
        [FormerlySerializedAs("_closeButton"), SerializeField]
        private Button _closeButton;

        [FormerlySerializedAs("_faqs"), SerializeField]
        private List<FAQView> _faqs;

        [SerializeField] private ScrollRect _scrollView;

        /// <summary>
        /// Removing the handler clears every listener on the close button.
        /// </summary>
        event Action IFAQPopupView.CloseAction
        {
            add => _closeButton.onClick.AddListener(() => value());
            remove => _closeButton.onClick.RemoveAllListeners();
        }

        FAQStaticData[] IFAQPopupView.FAQs
        {
            set
            {
                for (var i = 0; i < _faqs.Count; i++)
                {
                    if (value != null && i < value.Length)
                    {
                        // Rows are numbered from 1, and every row at an odd index gets a
                        // background. E.g. 3 entries on 5 rows fill rows 1–3 with a background on
                        // row 2 only and hide the last two. Entries beyond the row count are
                        // dropped, and null hides every row.
                        _faqs[i].SetData(value[i], i + 1, (i % 2) != 0);
                        _faqs[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        _faqs[i].gameObject.SetActive(false);
                    }
                }
            }
        }

        void IFAQPopupView.SetActive(bool isActive)
        {
            // A normalized position of (0, 1) is the top of the content, so the list opens
            // scrolled to the top.
            _scrollView.normalizedPosition = new Vector2(0, 1);
            gameObject.SetActive(isActive);
        }
    }
}
