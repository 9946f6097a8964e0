/*
 * View contract for an out-of-moves popup: it raises close, quit and play click events and
 * displays the given move, energy and cost values.
 */
using UnityEngine;
using System;
using TMPro;

namespace XPool.UI.Popups
{
    public interface IOutOfMovesPopupView
    {
        event Action CloseButtonClicked;
        event Action QuitButtonClicked;
        event Action PlayButtonClicked;

        int AdditionalMoves { set; }
        int LostEnergy { set; }
        long PlayCost { set; }

        void SetActive(bool isVisible);
    }
}
