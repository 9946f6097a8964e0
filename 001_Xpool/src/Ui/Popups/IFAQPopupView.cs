/*
 * FAQ popup filled from an FAQStaticData array, with a close event.
 */
using System;
using UnityEngine;
using XPool.GameData.StaticData.FAQs;

namespace XPool.UI.Popups
{
    public interface IFAQPopupView : IView
    {
        event Action CloseAction;
        FAQStaticData[] FAQs { set; }

        void SetActive(bool isActive);
    }
}
