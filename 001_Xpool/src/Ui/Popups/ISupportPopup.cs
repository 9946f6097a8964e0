/*
 * Support popup contract that opens, closes, and reports support and close clicks.
 */
using System;

using UnityEngine;
using UnityEngine.UI;


namespace XPool.UI.Popups
{
    public interface ISupportPopup
    {
        event Action SupportButtonClick;
        event Action CloseButtonClicked;

        void Open();
        void Close();
    }
}
