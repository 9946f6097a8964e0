/*
 * View for choosing a prelogin entry: it lists PreloginDevDataItem entries, toggles visibility and
 * raises Select with a string.
 */
using System;
using System.Collections.Generic;

namespace XPool.Config
{
    public interface ISelectPreloginView
    {
        event Action<string> Select;
        void SetActive(bool value);
        void SetItemsList(List<PreloginDevDataItem> list);
    }
}
